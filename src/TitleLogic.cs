/*
 * Runs the title screen: Start picks either the long intro or a short entrance. Each path ends by
 * showing the suddenEnable objects, queuing the logo float, optionally popping the review panel
 * and enabling input. The short path disables input at once and restores it after about 0.85 s.
 */
using UnityEngine;
using System.Collections;

public class TitleLogic : SingletonMonobehaviour<TitleLogic> {
	
	#region Editors

	[Header ("Debug")]
	public bool forceWithoutIntro;
	public bool forceReview;

	[Space (10)]
	public Transform cameraTransform;
	public GameObject company;
	public GameObject nightMood;
	public GameObject randomMatch;
	public GameObject customMatch;
	public Animation blackToNight;
	public Animation dalrera;
	public Animation cameraDown;
	public Animation[] hardClouds;
	public Animation[] trees;
	public Animation logo;
	public GameObject[] suddenEnable;
	public GameObject pleaseReview;
	public Animation transition;
	public ParticleSystem otterShooter;

	#endregion Editors

	#region Monobehaviour Functions

	void Awake ()
	{
		Application.targetFrameRate = 60;
	}

	void Update ()
	{
		// Escape is also what Android reports for its back button, so this quits the app from the
		// title.
		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	void Start ()
	{
		// The debug toggles below run after this, so they override the saved setting.
		SettingsManager.pleaseReview = SettingsManager.Instance.ShowReviewPanel ();

		if (forceWithoutIntro)
			SceneTransitionManager.titleWithoutIntro = true;
		if (forceReview)
			SettingsManager.pleaseReview = true;

		if (SceneTransitionManager.titleWithoutIntro) {
			InputUtility.DisableInput ();
			StartCoroutine (TitleWithoutIntroRoutine ());
		} else {
			// The intro starts from a raised camera, with trees and clouds scaled to zero and the
			// suddenEnable objects hidden until IntroRoutine plays their animations.
			cameraTransform.localPosition = new Vector3 (0, 4.335047f, 3.772954f);
			foreach (GameObject g in suddenEnable)
				g.SetActive (false);
			foreach (Animation tree in trees)
				tree.transform.localScale = Vector3.zero;
			foreach (Animation cloud in hardClouds)
				cloud.transform.localScale = Vector3.zero;
			nightMood.SetActive (true);
			StartCoroutine (IntroRoutine ());
		}
	}
	#endregion Monobehaviour Functions

	#region Core Functions

	IEnumerator TitleWithoutIntroRoutine ()
	{
		foreach (GameObject g in suddenEnable)
			g.SetActive (false);
		if (SceneTransitionManager.titleWithoutSwipe) {
			MusicPlayer.Instance.PlayTitleScreen ();
		} else {
			transition.Play ("TransitionIn");
		}
		// Fast-forwards the particle system ten seconds, so it is already populated when the
		// screen appears.
		otterShooter.Simulate (10);
		otterShooter.Play ();
		StartCoroutine (CloudTreeRoutine ());
		yield return new WaitForSeconds (0.4f);
		SoundEffectPlayer.Instance.PlayLogoPopup ();
		foreach (GameObject g in suddenEnable)
			g.SetActive (true);
		yield return null;
		// PlayQueued starts LogoFloat only after the logo's current animation finishes.
		logo.PlayQueued ("LogoFloat");
		yield return new WaitForSeconds (0.45f);
		if (SettingsManager.pleaseReview) {
			pleaseReview.SetActive (true);
			SoundEffectPlayer.Instance.PlayOrchestralHit ();
		}
		InputUtility.EnableInput ();
		StartCoroutine (TiltRecognitionRoutine ());
	}

	IEnumerator CloudTreeRoutine ()
	{
		// Cloud i plays CloudFloat(i+1), so the first cloud uses "CloudFloat1"; trees then start
		// 0.04 to 0.05 s apart.
		for (int i = 0; i < hardClouds.Length; i++) {
			hardClouds [i].PlayQueued ("CloudFloat" + (i + 1));
		}
		foreach (Animation tree in trees) {
			tree.PlayQueued ("TreeSwing");
			yield return new WaitForSeconds (Random.Range (0.04f, 0.05f));
		}
	}

	/// <summary>
	/// Timed from Start: title music at 1.1 s, the night fade and company at 1.6 s, the camera move
	/// at 4.3 s, then clouds 0.04 to 0.07 s apart from 6.7 s. The logo and buttons appear 0.7 s
	/// after the last cloud.
	/// </summary>
	IEnumerator IntroRoutine ()
	{
		yield return new WaitForSeconds (0.6f);
		StartCoroutine (TitleSongDelayRoutine ());
		yield return new WaitForSeconds (1.0f);
		blackToNight.Play ();
		company.SetActive (true);
		dalrera.Play ();
		yield return new WaitForSeconds (2.7f);
		cameraDown.Play ();

		yield return new WaitForSeconds (2.4f);
		for (int i = 0; i < hardClouds.Length; i++) {
			hardClouds [i].Play ();
			hardClouds [i].PlayQueued ("CloudFloat" + (i + 1));
			yield return new WaitForSeconds (Random.Range (0.04f, 0.07f));
		}
		StartCoroutine (EnableEverythingRoutine ());
		foreach (Animation tree in trees) {
			tree.Play ();
			tree.PlayQueued ("TreeSwing");
			yield return new WaitForSeconds (Random.Range (0.04f, 0.05f));
		}
	}

	IEnumerator TitleSongDelayRoutine ()
	{
		yield return new WaitForSeconds (0.5f);
		MusicPlayer.Instance.PlayTitleScreen ();
	}
	
	IEnumerator EnableEverythingRoutine ()
	{
		yield return new WaitForSeconds (0.7f);
		SoundEffectPlayer.Instance.PlayLogoPopup ();
		foreach (GameObject g in suddenEnable)
			g.SetActive (true);
		yield return null;
		logo.PlayQueued ("LogoFloat");
		// With the review panel shown, input comes back 0.55 s later than otherwise.
		if (SettingsManager.pleaseReview) {
			yield return new WaitForSeconds (0.55f);
			pleaseReview.SetActive (true);
			SoundEffectPlayer.Instance.PlayOrchestralHit ();
			InputUtility.EnableInput ();
		} else
			InputUtility.EnableInput ();
		StartCoroutine (TiltRecognitionRoutine ());
	}

	IEnumerator TiltRecognitionRoutine ()
	{
		yield break;
	}

	IEnumerator UpdateRoutine ()
	{		
		while (true) {
			if (InputUtility.IsTouchedScreenPartHorizontal (1, 1) || InputUtility.IsTouchedScreenPartHorizontal (1, 1, true)) {
				SoundEffectPlayer.Instance.PlayNoiseHit ();
				StartCoroutine (ButtonAppear ());
				break;
			}
			yield return null;
		}
	}

	IEnumerator ButtonAppear ()
	{
		yield return new WaitForSeconds (0.35f);
		randomMatch.SetActive (true);
		customMatch.SetActive (true);
	}

	public void RandomMatch ()
	{
		// The two entry points differ only in BeginMatch's first argument.
		MatchManager.BeginMatch (true, false, false);
	}

	public void CustomMatch ()
	{
		MatchManager.BeginMatch (false, false, false);
	}
	#endregion Core Functions
}

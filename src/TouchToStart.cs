/*
 * While enabled, checks every frame for a press on its sprite, then leaves for mode select.
 */
using UnityEngine;
using System.Collections;

public class TouchToStart : MonoBehaviour {
	
	SpriteRenderer sr;

	#region Editors
	public SpriteRenderer reviewBoundary;
	public Animation transition;
	public Animation touched;
	#endregion Editors

	#region Monobehaviour Functions

	void Awake ()
	{
		sr = GetComponent<SpriteRenderer> ();
	}

	void OnEnable ()
	{
		StartCoroutine (UpdateRoutine ());
	}

	#endregion Monobehaviour Functions

	#region Core Functions

	IEnumerator UpdateRoutine ()
	{
		while (true) {
			if (InputUtility.GetTouchStateInSprite (sr) == TouchState.Press) {
				// A press that also lands on the review area while the review request is shown is
				// ignored here, leaving it to the review button.
				if (InputUtility.GetTouchStateInSprite (reviewBoundary) == TouchState.Press && SettingsManager.pleaseReview) {
					print ("Touched review too...");
				} else {
					SoundEffectPlayer.Instance.PlayBig ();
					MusicPlayer.Instance.DontDestroy ();
					print ("Go to next screen!");
					touched.Play ("TouchToStartTouched");
					CameraControl.Instance.FlashOnce (1);
					// Input stays disabled through the 0.25 s flash and the 0.6 s transition until
					// the scene change; yield break ends the loop so this runs once.
					InputUtility.DisableInput ();
					yield return new WaitForSeconds (0.25f);
					transition.Play ("TransitionOut");
					SoundEffectPlayer.Instance.PlayNext ();
					yield return new WaitForSeconds (0.6f);
					SceneTransitionManager.ToModeSelect ();
					yield break;
				}
			}
			yield return null;
		}
	}
	#endregion Core Functions
}

/*
 * On a press of its sprite, plays the touch animation and click and fades out the music. It starts
 * the black transition after 0.3 s and opens the memorial hall one second later, with input
 * disabled throughout.
 */
using UnityEngine;
using System.Collections;

public class MemorialHallButton : MonoBehaviour {

	SpriteRenderer sr;

	#region Editors
	public Animation touchAnimation;
	public Animation blackTransition;
	#endregion Editors

	void Awake ()
	{
		sr = GetComponent<SpriteRenderer> ();
	}

	void Update ()
	{
		if (InputUtility.GetTouchStateInSprite (sr) == TouchState.Press) {
			StartCoroutine (CRClick ());
		}
	}

	IEnumerator CRClick ()
	{
		InputUtility.DisableInput ();
		SoundEffectPlayer.Instance.PlayClick ();
		touchAnimation.Stop ();
		touchAnimation.Play ();
		MusicPlayer.Instance.FadeOut ();
		yield return new WaitForSeconds (0.3f);
		blackTransition.Play ();
		yield return new WaitForSeconds (1f);
		print ("Go to Memorial Hall!");
		SceneTransitionManager.ToMemorialHall ();
		InputUtility.EnableInput ();
	}
}

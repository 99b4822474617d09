/*
 * Plays a press animation and click sound when its sprite is pressed, then opens the fan page
 * after half a second, with input disabled meanwhile.
 */
using UnityEngine;
using System.Collections;

public class FacebookButton : MonoBehaviour {

	SpriteRenderer sr;

	#region Editors
	public Animation touchAnimation;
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

	/// <summary>
	/// Stop before Play restarts the touch animation from its beginning even if it is still
	/// running.
	/// </summary>
	IEnumerator CRClick ()
	{
		InputUtility.DisableInput ();
		SoundEffectPlayer.Instance.PlayClick ();
		touchAnimation.Stop ();
		touchAnimation.Play ();
		yield return new WaitForSeconds (0.5f);
		SettingsManager.Instance.OpenUrlToFacebookFanPageIOS ();
		print ("Go to FaceBook!");
		InputUtility.EnableInput ();
	}
}

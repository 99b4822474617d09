/*
 * On a press, plays the review-touched animation and opens the app review page after half a
 * second; input comes back three seconds later.
 */
using UnityEngine;
using System.Collections;

public class ReviewButton : MonoBehaviour {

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

	IEnumerator CRClick ()
	{
		InputUtility.DisableInput ();
		SoundEffectPlayer.Instance.PlayClick ();
		touchAnimation.Stop ();
		touchAnimation.Play ("PleaseReviewTouched");
		yield return new WaitForSeconds (0.5f);
		SettingsManager.Instance.OpenUrlToReviewApp ();
		print ("Go to review!");
		yield return new WaitForSeconds (3f);
		InputUtility.EnableInput ();
		// Marks the review as done and clears the static flag and panel, so the title stops
		// showing the request and TouchToStart stops ignoring touches there.
		SettingsManager.Instance.SetReview (true);
		SettingsManager.pleaseReview = false;
		TitleLogic.Instance.pleaseReview.SetActive (false);
	}
}

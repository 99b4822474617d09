/*
 * Tutorial page that hides itself at start and later slides in at a given point. Its child effect
 * animations start only after the slide-in clip ends, unless SlideOut came first. The slide clips
 * live on the first child's Animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeachPage : MonoBehaviour {

	#region Editors

	public StringLocalized explainText;
	public FXAnimation[] pageAnimations;

	#endregion Editors

	#region Core Variables

	private const string slideInName = "TutorialSlideIn";
	private const string slideOutName = "TutorialSlideOut";
	private Animation a;
	private Transform t;
	private bool slidedOut;

	#endregion Core Variables

	#region Monobehaviour Functions

	void Start ()
	{
		t = transform;

		base.gameObject.SetActive (false);
		a = base.transform.GetChild (0).GetComponent<Animation> ();
	}

	#endregion Monobehaviour Functions

	#region Core Functions

	public void SlideIn (Vector3 moveToBeforeSlide)
	{
		// Resetting the flag lets a page that slid out be shown again; x and y come from the
		// argument while z is kept.
		slidedOut = false;
		base.gameObject.SetActive (true);

		Vector3 v = t.position;
		v.x = moveToBeforeSlide.x;
		v.y = moveToBeforeSlide.y;
		t.position = v;
		
		a.Play (slideInName);
		StartCoroutine (WaitAndShowAnimationRoutine (a [slideInName].length));
	}

	IEnumerator WaitAndShowAnimationRoutine (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);

		// Skips the effects when SlideOut was called while the slide-in clip was still playing.
		if (slidedOut)
			yield break;

		foreach (FXAnimation pageAnimation in pageAnimations) {
			if (pageAnimation != null)
				pageAnimation.Play ();
		}
	}

	/// <summary>
	/// Editor helper that keeps only FXAnimations on direct children, since GetComponentsInChildren
	/// also returns this object's own and deeper ones.
	/// </summary>
	[ContextMenu ("Auto Fill Animations")]
	protected void AutoFill ()
	{
		FXAnimation[] cs = base.GetComponentsInChildren<FXAnimation> ();
		List<FXAnimation> res = new List<FXAnimation> ();
		foreach (FXAnimation c in cs) {
			if (c.transform.parent == base.transform)
				res.Add (c);
		}
		pageAnimations = res.ToArray ();
		
		Debug.Log ("Filled with " + res.Count + " FXAnimations.");
	}

	public void SlideOut ()
	{
		slidedOut = true;
		foreach (FXAnimation pageAnimation in pageAnimations) {
			if (pageAnimation != null)
				pageAnimation.Stop ();
		}
		a.Play (slideOutName);
	}

	#endregion Core Functions
}

/*
 * Walk button polled every frame by a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class SRWalkButton : MonoBehaviour {

	SpriteRenderer sr;

	#region Editors
	public Animation ani;
	public bool right;
	#endregion Editors

	#region Monobehaviour Functions

	private void Start ()
	{
		sr = GetComponent<SpriteRenderer> ();
		StartCoroutine (UpdateRoutine ());
	}

	#endregion Monobehaviour Functions

	#region Core Functions

	private IEnumerator UpdateRoutine ()
	{
		while (true) {
			TouchState tst = InputUtility.GetTouchStateInSprite (sr);
			// A press plays the feedback animation, runs the center button's registered off event
			// and plays a sound; holding calls WalkRight or WalkLeft every frame, chosen by right.
			if (tst == TouchState.Press) {
				ani.Stop ();
				ani.Play ();

				SRCenterButton.Instance.RunOffEvent ();
				SoundEffectPlayer.Instance.PlayFlowerDrop (555);
			}

			if (tst == TouchState.Hold) {
				if (right)
					SRCharacterControl.Instance.WalkRight ();
				else
					SRCharacterControl.Instance.WalkLeft ();
			}

			yield return null;
		}
	}
	#endregion Core Functions
}

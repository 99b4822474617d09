/*
 * Drives a character's skeleton through idle, serve, swing, detect, win and fall states. A swing
 * plays briefly, then returns to detecting or idle depending on the detecting flag, which Detect
 * sets and the main logic clears after a landed hit. During falls a legacy Animation moves the
 * transform, and ResetTransform undoes it.
 */
using UnityEngine;
using System.Collections;

public class BFSpine : MonoBehaviour {
	const string idleName = "Fencing";
	const string repelName = "Header";
	const string fallName = "WaitForAbove";
	const string winName = "HeadSlide";
	const string detectName = "WaitForAbove";
	const string coolDownName = "Pump";

	SkeletonAnimation skel;
	Animation ani;
	bool isRepelling;

	public bool detecting;

	void Start() {
		ani = animation;
		skel = GetComponent<SkeletonAnimation>();

		detecting = true;
	}

	void Update() {
		// Pressing Z restores the transform at any time.
		if(Input.GetKeyDown(KeyCode.Z)) {
			ResetTransform();
		}
	}

	public void ResetTransform() {
		ani.Stop();
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		transform.localScale = Vector3.one;
	}

	public void Idle() {
		detecting = false;
		skel.timeScale = 1f;
		skel.state.SetAnimation(0, idleName, true);
	}

	public void Serve() {
		// A time scale of 0 holds the idle animation still while serving.
		skel.timeScale = 0f;
		skel.state.SetAnimation(0, idleName, false);
	}

	public void Repel() {
		skel.timeScale = 2f;
		skel.state.SetAnimation(0, repelName, false);
		StartCoroutine(BackToIdleRoutine());
	}

	/// <summary>
	/// After 0.2 s of swing and 0.25 s of cooldown pose, it goes to detecting if Detect was called
	/// meanwhile; otherwise it goes to idle.
	/// </summary>
	IEnumerator BackToIdleRoutine() {
		isRepelling = true;

		yield return new WaitForSeconds(0.2f);
		skel.timeScale = 2f;
		skel.state.SetAnimation(0, coolDownName, false);

		yield return new WaitForSeconds(0.25f);

		if(detecting) {
			// Cleared first so that Detect's own check passes and replays the animation.
			detecting = false;
			isRepelling = false;
			Detect();
		}
		else {
			isRepelling = false;
			Idle();
		}
	}

	public void Win() {
		// Cancels any pending return to idle so the win pose stays.
		StopAllCoroutines();
		isRepelling = false;
		skel.timeScale = 2f;
		skel.state.SetAnimation(0, winName, true);
	}

	public void Fall() {
		skel.timeScale = 0f;
		skel.state.SetAnimation(0, fallName, false);
	}

	public void FallNormal() {
		ani.Play("FallNormal");
	}
	public void FallCritical() {
		ani.Play("FallCritical");
	}

	public void Detect() {
		// During a swing only the flag is recorded; BackToIdleRoutine plays detection when the
		// swing ends.
		if(isRepelling)
			detecting = true;

		if(!detecting) {
			skel.timeScale = 1f;
			skel.state.SetAnimation(0, detectName, true);

			detecting = true;
		}
	}
}

/*
 * Switches a catcher's skeleton between starting, catching, waiting and end poses. nowCatching
 * makes Catching and Waiting restart their loops only on a change, and it starts true so the first
 * Waiting call switches.
 */
using UnityEngine;

public class CTSpine : MonoBehaviour {
	const string catchingName = "WaitForAbove";
	const string waitingName = "Fencing";
	const string startingName = "HeadSlide";
	const string endPoseName = "Pump2";

	SkeletonAnimation skel;

	bool nowCatching;

	void Start() {
		skel = GetComponent<SkeletonAnimation>();

		nowCatching = true;
		Starting();
	}

	public void Starting() {
		skel.timeScale = 0.5f;
		skel.state.SetAnimation(0, startingName, true);
	}

	public void EndPose() {
		skel.state.SetAnimation(0, endPoseName, false);
		// A time scale of 0 holds the end pose still.
		skel.timeScale = 0f;
	}

	public void Catching() {
		if(!nowCatching) {
			skel.state.SetAnimation(0, catchingName, true);
			nowCatching = true;
		}
	}
	public void Waiting() {
		skel.timeScale = 1f;
		if(nowCatching) {
			skel.state.SetAnimation(0, waitingName, true);
			nowCatching = false;
		}
	}
	public void Freeze() {
		skel.timeScale = 0f;
	}
}

/*
 * Once Begin is called, the candle plays its jump with a random tilt and facing, then loops a
 * cheer. GoHome undoes the flip and slides the candle right without end.
 */
using UnityEngine;
using System.Collections;

public class CTCandleKun : MonoBehaviour {
	const string jumpName = "CandleJump";
	const string cheerName = "CandleCheer";
	
	private Animation ani;
	private bool flipped;
	private Transform child;

	void Start() {
		ani = GetComponentInChildren<Animation>();
		child = transform.GetChild(0);
	}

	public void Begin() {
		// The int overload gives a tilt from -15 to 14 degrees.
		child.Rotate(new Vector3(0f, 0f, Random.Range(-15, 15)));

		if(Random.value > 0.5f) {
			Vector3 sc = child.localScale;
			sc.x *= -1f;
			child.localScale = sc;
			flipped = true;
		}

		StartCoroutine(JumpCheerRoutine());
	}

	public void SpeedUp() {
		ani[cheerName].speed = 2f;
	}

	public void GoHome() {
		StartCoroutine(GoHomeRoutine());
	}

	IEnumerator GoHomeRoutine() {
		if(flipped) {
			Vector3 sc = child.localScale;
			sc.x *= -1f;
			child.localScale = sc;
		}

		while(true) {
			Vector3 loc = transform.localPosition;
			loc.x += 0.14f;
			transform.localPosition = loc;

			yield return new WaitForSeconds(0.03f);
		}
	}

	IEnumerator JumpCheerRoutine() {
		ani.Play(jumpName);

		// Waits for the jump clip's length before switching to the cheer.
		yield return new WaitForSeconds(ani[jumpName].length);

		ani.Play(cheerName);
	}
}

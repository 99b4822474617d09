/*
 * Background penguin that walks in a straight line between points chosen by AHPenguinManager. Its
 * status goes from WaitDelay to Available when the delay ends, to Moving after Spawn, and back to
 * Available on arrival; the manager spawns only Available penguins. Start launches the first delay
 * and a per-frame loop that advances the penguin only while Moving.
 */
using UnityEngine;
using System.Collections;

public class AHPenguin : MonoBehaviour {

	public enum Status {
		Available, Moving, WaitDelay
	}

	public enum MoveType {
		Line,
		Worm,
		Snake
	}

	public Status status = Status.WaitDelay;

	private Vector3 from;
	private Vector3 to;
	public float minSpeed;
	public float maxSpeed;

	private float speed;

	private MoveType moveType;

	public float waitDelay;

	[HideInInspector]
	public bool firstSpawn = true;
	public Animation animation;

	// Use this for initialization
	void Start() {
		StartCoroutine(CRWaitDelay(waitDelay));
		StartCoroutine(CRMoving());
	}

	/// <summary>
	/// Stops both the wait and movement coroutines, so the penguin freezes where it stands.
	/// </summary>
	public void StopAnimation() {
		animation.Stop();
		StopAllCoroutines();
	}

	public void Spawn(Vector3 from, Vector3 to, float speedRatio, MoveType moveType) {
		firstSpawn = false;
		this.from = from;
		this.to = to;
		this.speed = Random.Range(minSpeed, maxSpeed) * speedRatio;
		this.moveType = moveType;
		this.status = Status.Moving;

		Transform trans = transform;
		trans.position = from;

		Vector3 direction = new Vector3(to.x, to.y, 0) - new Vector3(trans.position.x, trans.position.y, 0);
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		// Subtracting 90 degrees points the sprite's up axis along the path: a target straight to
		// the right (0°) gives a rotation of -90°.
		trans.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
	}

	public void WaitDelay(float ratio) {
		StartCoroutine(CRWaitDelay(waitDelay * ratio));
	}

	IEnumerator CRWaitDelay(float second) {
		status = Status.WaitDelay;
		yield return new WaitForSeconds(second);
		status = Status.Available;
	}

	IEnumerator CRMoving() {

		while (true) {
			if (status == Status.Moving) {
				Transform trans = transform;

				// MoveTowards never overshoots, so the position reaches the target exactly and the
				// equality check ends the walk.
				trans.position = Vector3.MoveTowards(trans.position, to, speed * Time.deltaTime);
				if(trans.position == to) {
					this.status = Status.Available;
				}
			}

			yield return null;
		}
	}
}

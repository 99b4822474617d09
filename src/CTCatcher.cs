/*
 * Each frame, the catcher moves sideways toward one small cookie on its own side: the lowest for
 * the lower catcher and the highest for the upper one. It keeps its last target when no cookie is
 * present. While walking it bobs above its starting height and flips its sprite to face its
 * direction of travel. After UnReady, it also switches its skeleton between catching and waiting
 * poses depending on whether a cookie was found.
 */
using UnityEngine;

public class CTCatcher : MonoBehaviour {
	public bool upper;

	public float movementSpeed = 0.15f;
	public float pingpongRange = 0.48f;
	public float pingpongFrequency = 4.64f;
	public float soundFrequency = 0.1f;

	public Transform spriteTransform;
	public Transform leftBound, rightBound;

	float pingponged;
	float rememberYPosition;
	Transform cachedTransform;
	CTSpine spine;

	float xDest;
	bool found;
	bool firstTime;

	void Start() {
		cachedTransform = gameObject.transform;
		rememberYPosition = cachedTransform.position.y;

		spine = GetComponentInChildren<CTSpine>();
	}

	void Update() {
		// Starting value is 999 for the lower catcher and -999 for the upper one, so any real
		// cookie beats it.
		float lowestHeight = 999 * (upper ? -1 : 1);
		
		found = false;
		foreach(CTSmallCookie i in CTSmallCookie.AllSmallCookies) {
			// Cookies flagged reversedSide belong to the upper catcher.
			if(i.reversedSide != upper) continue;

			Transform cki = i.transform;
			float cy = cki.position.y;
			float cx = cki.position.x;

			if(upper) {
				if(cy > lowestHeight) {
					lowestHeight = cy;
					xDest = cx;
					found = true;
				}
			}
			else {
				if(cy < lowestHeight) {
					lowestHeight = cy;
					xDest = cx;
					found = true;
				}
			}
		}

		if(firstTime) {
			if(found) {
				spine.Catching();
			} else {
				spine.Waiting();
			}
		}
		
		float xAbs = Mathf.Abs(cachedTransform.position.x - xDest);
		// Stops within 0.1 units. Otherwise it steps 0.15 per frame when within 2 units and 0.3
		// when farther; the step is not scaled by frame time.
		if(xAbs < 0.1f) return;
		movementSpeed = xAbs <= 2f ? 0.15f : 0.3f;

		if(!upper) {
			if(cachedTransform.position.x > xDest)	WalkLeft();
			else									WalkRight();
		}
		else {
			if(cachedTransform.position.x < xDest)	WalkRight();
			else									WalkLeft();
		}
	}

	void WalkLeft() {
		// Face left
		if(spriteTransform.localScale.x < 0) {
			spriteTransform.localScale = new Vector3(-spriteTransform.localScale.x, spriteTransform.localScale.y);
		}

		// actual movement
		if(cachedTransform.position.x > leftBound.position.x) {
			cachedTransform.position = cachedTransform.position - new Vector3(movementSpeed, 0f);
		}
		
		// pingpong
		PingPong();
	}
	void WalkRight() {
		// Face right
		if(spriteTransform.localScale.x > 0) {
			spriteTransform.localScale = new Vector3(-spriteTransform.localScale.x, spriteTransform.localScale.y);
		}

		// actual movement
		if(cachedTransform.position.x < rightBound.position.x) {
			cachedTransform.position = cachedTransform.position + new Vector3(movementSpeed, 0f);
		}
		
		// pingpong
		PingPong();
	}

	void PingPong() {
		// PingPong
		pingponged = Mathf.PingPong(Time.time * pingpongFrequency, pingpongRange);
		// Halves the offset, so the 0 to 0.48 bounce becomes 0 to 0.24 above the remembered
		// height.
		pingponged -= pingponged / 2f;
		cachedTransform.position = new Vector3( cachedTransform.position.x, 
												rememberYPosition + pingponged, 
												cachedTransform.position.z);
	}

	public void Ready() {
		spine.Starting();
	}

	public void UnReady() {
		firstTime = true;
	}

	public void GoToCenter() {
		// Holds only while no cookie is found, since Update overwrites xDest otherwise.
		xDest = 0f;
	}

	public void EndPose() {
		spine.EndPose();
	}
}

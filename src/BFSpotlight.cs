/*
 * Starts each animation clip at a random time so that spotlights move out of step; does nothing
 * while the Animation is unset.
 */
using UnityEngine;

public class BFSpotlight : MonoBehaviour {
	Animation a;

	void Start() {
		a = animation;
		Random();
	}

	public void Random() {
		if(a == null) return;
		foreach(AnimationState state in a) {
			state.time = UnityEngine.Random.Range(0f, state.length);
		}
		a.Play();
	}
}

using UnityEngine;

public class BFSpotlight : MonoBehaviour {
	Animation a;

	void Start() {
		a = animation;
		// Starting at a random time stops several spotlights moving in step.
		Random();
	}

	public void Random() {
		if(a == null) return;
		foreach(AnimationState i in a) {
			i.time = UnityEngine.Random.Range(0f, i.length);
		}
		a.Play();
	}
}

using UnityEngine;

// Destroys the object when its animation is complete
public class DestroyWhenAnimationStop : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {

		// The check runs from the first frame, so an animation that is not already playing
		// destroys the object immediately.
		if (!animation.isPlaying) {
			Destroy(gameObject);
		}
	}
}

/*
 * Plays the default animation clip whenever Bounce is called.
 */
using UnityEngine;

public class CTStar : MonoBehaviour {
	Animation ani;

	void Start() {
		ani = animation;
	}

	public void Bounce() {
		ani.Play();
	}
}

/*
 * A head the bomb collides with: GrowHead plays the head's animation on a hit, and SetCollider
 * switches its circle collider on or off.
 */
using UnityEngine;

public class AHCharacterHead : MonoBehaviour {

	public Animation headAnimation;
	public AHPlayer player;
	private CircleCollider2D cCollider;
	public SpriteRenderer headSprite;

	public void Start() {
		cCollider = GetComponent<CircleCollider2D>();
	}

	public void GrowHead() {
		headAnimation.Play();
	}

	public void SetCollider(bool flag) {
		cCollider.enabled = flag;
	}
}

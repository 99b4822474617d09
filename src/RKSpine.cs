/*
 * Drives one character's Spine skeleton animations. Once hit, it launches the character away with
 * physics and deactivates it after 0.6 seconds, and RKPlayer reads isDroppedDown to skip it from
 * then on.
 */
using UnityEngine;
using System.Collections;

public class RKSpine : MonoBehaviour 
{
	const string yayName = "WaitForAbove";
	const string cheerShootName = "Surrender";
	const string normalName = "Fencing";
	const string wrongName = "Cheer";
	
	SkeletonAnimation skel;
	
	float shootForce = 2500f;
	
	public bool isDroppedDown;
	
	public SpriteRenderer shadow;
	
	public void Awake()
	{
		skel = GetComponent<SkeletonAnimation>();
	}
	
	[ContextMenu("DropDown")]
	public void DropDown()
	{
		// Moves the renderer to the Effects layer at order 999 so the falling figure draws over
		// the scene.
		gameObject.renderer.sortingLayerName = "Effects";
		gameObject.renderer.sortingOrder = 999;//order for head(spine)
		shadow.enabled = false;
		
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		rb.isKinematic = false;
		// The push is mostly upward, with a random sideways part of at most a fiftieth of
		// shootForce; the torque direction is also picked at random.
		rb.AddRelativeForce(Vector2.up * shootForce + new Vector2(UnityEngine.Random.Range(-0.2f, 0.2f), 0) * shootForce/10);
		rb.AddTorque(UnityEngine.Random.Range(100, 200) * (UnityEngine.Random.value > 0.5 ? 1:-1));
		
		isDroppedDown = true;
		
		StartCoroutine(InactiveRoutine());
	}
	
	IEnumerator InactiveRoutine()
	{
		yield return new WaitForSeconds(0.6f);
		gameObject.SetActive(false);
	}
	
	public void Normal()
	{
		skel.timeScale = 1.0f;
		skel.state.SetAnimation(0, normalName, true);
	}
	
	public void Yay()
	{
		skel.timeScale = 1.2f;
		skel.state.SetAnimation(0, yayName, true);
	}
	
	public void CheerShoot()
	{
		skel.timeScale = 1.0f;
		skel.state.SetAnimation(0, cheerShootName, false);
		// The one-shot cheer is followed by a queued, looping normal animation.
		skel.state.AddAnimation(0, normalName, true, 0);
	}
	
	public void Wrong()
	{
		// A zero time scale holds the wrong animation on its first pose.
		skel.timeScale = 0f;
		skel.state.SetAnimation(0, wrongName, false);
	}
}

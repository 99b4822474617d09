/*
 * Drives one fighter's Spine skeleton animation, its facing and its position. MoveCharacterToPoint
 * runs as a coroutine started by SBFLogic: it plays the run animation, turns the character toward
 * the target and slides it there at constant speed, then switches to the waiting pose. SetStandBy
 * and DropOut put the character back in its start pose or knock it out.
 */
using UnityEngine;
using System.Collections;

public class SBFCharacter : MonoBehaviour {

	public SkeletonAnimation skeletonAnim;
	public Animation charAnimation;
	
	public Vector3 standByPos;
	
	public bool isFlip;
	
	public SpriteRenderer shadow;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	public IEnumerator MoveCharacterToPoint(float x, float duration)
	{
		Transform trans = transform;

		float currentX = trans.position.x;
		// Speed is fixed from the start distance, so the slide lasts about duration seconds; for
		// example, 3 units over 0.5 s gives 6 units per second.
		float speed = Mathf.Abs(x - currentX) / duration;
	
		PlayRunHurry();
	
		// Facing is set by the sign of localScale.x, which isFlip inverts; when x equals the
		// current position the scale is left unchanged.
		if (x > currentX)
		{
			float direction = !isFlip ? -1 : 1;
			trans.localScale = new Vector3(direction * Mathf.Abs(trans.localScale.x), trans.localScale.y, trans.localScale.z);
		}
		else if (x < currentX)
		{
			float direction = !isFlip ? 1 : -1;
			trans.localScale = new Vector3(direction * Mathf.Abs(trans.localScale.x), trans.localScale.y, trans.localScale.z);
		}

		while (true)
		{
			trans.position = Vector3.MoveTowards(trans.position, new Vector3(x, trans.position.y, trans.position.z), speed * Time.deltaTime);
			yield return null;
			// Exact equality works because MoveTowards returns the target itself once it is within
			// one step.
			if (trans.position.x == x)
			{
				break;
			}
		}

		PlayWaitForAbove();
	}
	
	public void PlayRunHurry ()
	{
		skeletonAnim.timeScale = 1;
		skeletonAnim.AnimationName = "RunHurry";
	}
	
	public void PlayHeadSlide ()
	{
		skeletonAnim.timeScale = 1;
		skeletonAnim.AnimationName = "HeadSlide";
	}
	
	public void PlayWaitForAbove ()
	{
		skeletonAnim.timeScale = 1;
		skeletonAnim.AnimationName = "WaitForAbove";
	}

	public void PlayFencing ()
	{
		skeletonAnim.timeScale = 2;
		skeletonAnim.AnimationName = "Fencing";
	}
	
	public void SetStandBy ()
	{
		shadow.enabled = true;
		skeletonAnim.transform.localPosition = Vector3.zero;
		transform.localPosition = standByPos;
		PlayHeadSlide();
	}

	public void DropOut ()
	{
		shadow.enabled = false;
		FreezeAnimation();
		charAnimation.Play("DropOutChar");
	}

	/// <summary>
	/// A timeScale of 0 holds the skeleton on its current frame until a Play method sets it back to
	/// 1 (or 2 for fencing).
	/// </summary>
	public void FreezeAnimation ()
	{
		skeletonAnim.timeScale = 0;
	}
}

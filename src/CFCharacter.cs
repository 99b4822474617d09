using UnityEngine;
using System.Collections;

/// <summary>
/// The spine character of a frog-count player; each PlayX plays the animation X on track 0.
/// </summary>
public class CFCharacter : MonoBehaviour {

	public SkeletonAnimation skeletonAnim;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	public void PlayRunHurry ()
	{
		skeletonAnim.timeScale = 1;
		skeletonAnim.state.SetAnimation(0, "RunHurry", true);
	}
	
	public void PlayHeadSlide ()
	{
		skeletonAnim.timeScale = 1;
		skeletonAnim.state.SetAnimation(0, "HeadSlide", true);
	}
	
	public void PlayWaitForAbove ()
	{
		skeletonAnim.timeScale = 1;
		skeletonAnim.state.SetAnimation(0, "WaitForAbove", true);
	}

	/// <summary>
	/// Restarts EatRecoil on every call, so each eaten frog gives one recoil.
	/// </summary>
	public void PlayOnceEatRecoil ()
	{
		skeletonAnim.timeScale = 1;
		skeletonAnim.state.SetAnimation(0, "EatRecoil", false);
	}
	
	/// <summary>
	/// Zero time scale holds the first frame until another Play call restores it to 1.
	/// </summary>
	public void PlayFirstFrameEatRecoil ()
	{
		skeletonAnim.timeScale = 0;
		skeletonAnim.state.SetAnimation(0, "EatRecoil", false);
	}
	
	public void PlayFirstFrameHeader ()
	{
		skeletonAnim.timeScale = 0;
		skeletonAnim.state.SetAnimation(0, "Header", false);
	}
	
	public void PlayFirstFramePump2 ()
	{
		skeletonAnim.timeScale = 0;
		skeletonAnim.state.SetAnimation(0, "Pump2", false);
	}
}

/*
 * Wraps a result character's Spine animation: each Play method loops one clip on track 0, and
 * NextBanner hands out the games entries in order, one per call.
 */
using UnityEngine;

public class MatchResultChar : MonoBehaviour
{
	public SkeletonAnimation spine = null;
	public Animation anim = null;
	public MatchResultGame[] games = null;

	int count = 0;

	public MatchResultGame NextBanner()
	{
		// The index only grows, so calls past the array's length throw.
		return games[ count++ ];
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void PlayRunHurry()
	{
		spine.timeScale = 1.0f;
		spine.state.SetAnimation( 0, "RunHurry", true );
	}

	public void PlayHeadSlide()
	{
		spine.timeScale = 1.0f;
		spine.state.SetAnimation( 0, "HeadSlide", true );
	}

	public void PlayWaitForAbove()
	{
		spine.timeScale = 1.0f;
		spine.state.SetAnimation( 0, "WaitForAbove", true );
	}

	public void PlayFirstFrameEatRecoil()
	{
		// A time scale of zero holds EatRecoil on its first frame.
		spine.timeScale = 0.0f;
		spine.state.SetAnimation( 0, "EatRecoil", true );
	}
}

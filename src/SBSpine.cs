/*
 * Wraps a Spine SkeletonAnimation for one stacking character. Start and Remember save the local
 * scale and world position, which the Reset methods restore. The Add methods play a one-shot
 * animation on track 0 at normal speed, and StartWait shows the center animation frozen.
 */
using UnityEngine;

public class SBSpine : MonoBehaviour
{
	const string startWaitName = "BackActionCenter";
	const string centerName = "BackActionCenter";
	const string leftName = "BackActionLeft";
	const string rightName = "BackActionRight";
	const string successName = "HeadBang";
	
	SkeletonAnimation skel;
	
	Vector3 rememberScale;
	Vector3 rememberPosition;
	
	void Start ()
	{
		skel = GetComponent<SkeletonAnimation>();
		
		rememberScale = transform.localScale;
		rememberPosition = transform.position;
	}
	
	public void Remember ()
	{
		rememberScale = transform.localScale;
		rememberPosition = transform.position;
	}
	
	public void StartWait ()
	{
		// With timeScale 0 the center animation is set but does not play until an Add method sets
		// the speed back to 1.
		skel.timeScale = 0;
		skel.state.SetAnimation(0, centerName, false);
	}
	
	public void ResetPosition ()
	{
		transform.position = rememberPosition;
	}
	
	public void ResetScale ()
	{
		transform.localScale = rememberScale;
	}
	
	public void AddLeft ()
	{
		skel.timeScale = 1;
		skel.state.SetAnimation(0, leftName, false);
	}
	
	public void AddCenter ()
	{
		skel.timeScale = 1;
		skel.state.SetAnimation(0, centerName, false);
	}
	
	public void AddRight ()
	{
		skel.timeScale = 1;
		skel.state.SetAnimation(0, rightName, false);
	}
	
	public void AddSuccess ()
	{
		skel.timeScale = 1;
		skel.state.SetAnimation(0, successName, false);
	}
}

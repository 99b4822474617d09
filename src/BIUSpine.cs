/*
 * Switches the pump figure's Spine skeleton between three non-looping pump clips on track 0. The
 * StartWait variants set a clip at time scale zero so it holds still, and the Add variants play it
 * at normal speed. Remember, ResetPosition and ResetScale save and restore the world position and
 * local scale.
 */
using UnityEngine;
using Spine;

public class BIUSpine : MonoBehaviour
{
	const string pump1Name = "Pump"; 
	const string pump2Name = "Pump2";
	const string pump3Name = "Pump3";

	SkeletonAnimation skel;

	Vector3 rememberScale;
	Vector3 rememberPosition;

	// Use this for initialization
	void Start ()
	{
		skel = GetComponent<SkeletonAnimation>();

		this.rememberScale = this.transform.localScale;
		this.rememberPosition = this.transform.position;

	}

	public void Remember()
	{
		this.rememberScale = this.transform.localScale;
		this.rememberPosition = this.transform.position;
	
	}

	public void ResetPosition()
	{
		this.transform.position = this.rememberPosition;
	
	}

	public void ResetScale()
	{
		this.transform.localScale = rememberScale;
	}

	public void StartWaitPump1()
	{
		skel.timeScale = 0f;
		// BIUPlayer calls this every frame while waiting to win, so the clip restarts each frame
		// and stays frozen at its start.
		skel.state.SetAnimation(0, pump1Name, false);
	}

	public void StartWaitPump2()
	{
		skel.timeScale = 0f;
		skel.state.SetAnimation(0, pump2Name, false);
	}

	public void StartWaitPump3()
	{
		skel.timeScale = 0f;
		skel.state.SetAnimation(0, pump3Name, false);
	}

	public void AddPump1()
	{
		skel.timeScale = 1f;
		skel.state.SetAnimation(0, pump1Name, false);
	}

	public void AddPump2()
	{
		skel.timeScale = 1f;
		skel.state.SetAnimation(0, pump2Name, false);
	}

	public void AddPump3()
	{
		skel.timeScale = 1f;
		skel.state.SetAnimation(0, pump3Name, false);
	}

	
}

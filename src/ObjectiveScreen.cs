/*
 * Plays a timed intro on Start in which three groups of legacy Animations are activated and played
 * in stages, with an impact sound. It then waits until lastWait runs out or IsEnd becomes true,
 * sends "Done" to sendMessageDone and deactivates itself. CanSkip becomes true only once the last
 * group has started.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveScreen : SingletonMonobehaviour<ObjectiveScreen>
{
	public bool IsEnd{ get; set; }
	public bool CanSkip { get; set; }
	
	public GameObject sendMessageDone;
	public Camera objectiveScreenCamera;
	[HideInInspector]
	public float startDelay = 0.5f;
	[Space(8)]
	public SkeletonAnimation spine1;
	public SkeletonAnimation spine2;
	public Animation[] playOnStart;
	public Animation[] playOnImpact;
	public Animation[] playAfterImpact;
	[HideInInspector]
	public float lastWait = 4;
	[HideInInspector]
	public float delayAfterOnStart = 0.3f;
	[HideInInspector]
	public float delayAfterOnImpact = 0.07f;
	
	void Start()
	{
		spine1.timeScale = 0;
		spine2.timeScale = 0;
		
		StartCoroutine(ImpactRoutine());
	}
	
	/// <summary>
	/// Counts down in scaled time, one frame at a time, and returns at once if second is already
	/// zero or less or IsEnd is already true.
	/// </summary>
	public IEnumerator WaitOrSkip(float second)
	{
		while(true)
		{
			if(second <= 0) break;
			if(IsEnd) break;
			second -= Time.deltaTime;
			yield return null;
		}
	}
	
	IEnumerator ImpactRoutine()
	{
		yield return new WaitForSeconds(startDelay);
		
		foreach(Animation a in playOnStart)
		{
			a.gameObject.SetActive(true);
			a.Play();
		}
		
		yield return new WaitForSeconds(delayAfterOnStart);
		
		foreach(Animation a in playOnImpact)
		{
			a.gameObject.SetActive(true);
			a.Play();
		}
		
		SoundEffectPlayer.Instance.PlayUIObjective();
		
		yield return new WaitForSeconds(delayAfterOnImpact);
		
		foreach(Animation a in playAfterImpact)
		{
			a.gameObject.SetActive(true);
			a.Play();
		}
		
		CanSkip = true;
		
		// With the default delays, the screen ends about 5.17 seconds after Start unless IsEnd
		// cuts this wait short: 0.5 + 0.3 + 0.07 + 4 + 0.3.
		yield return StartCoroutine(WaitOrSkip(lastWait));
		
		yield return new WaitForSeconds(0.3f);
		
		IsEnd = true;
		sendMessageDone.SendMessage("Done");
		gameObject.SetActive(false);
		
		Debug.Log("ObjectiveScreen ended.");
	}
}

/*
 * Drives the computer opponent's on-screen hand through one swipe per round: wait, move the hand
 * to a slot, animate a downward swipe, then report that swipe to the swipe zone. Each timing is
 * interpolated from a weak value to a perfect value by the current round from SBFLogic. From a set
 * round on, the hand may first go to a wrong slot once and then restart the sequence toward the
 * correct slot. SBFLogic calls StartAI when play begins and ResetAI while preparing each round,
 * and the sequence only advances on frames when the swipe zone allows swiping.
 */
using UnityEngine;
using System.Collections;

public class SBFAIManager : SingletonMonobehaviour<SBFAIManager>
{
	public GhostHand hand;
	public Vector2 standByPos;

	float kRoundFrom = 1;
	float kRoundTo = 8;
	
	float kBeginWeak;
	float kBeginPerfect;
	
	float kMoveToTargetWeak =0.7f;
	float kMoveToTargetPerfect =  0.3f;
	
	float kSwipeTimeWeak = 0.1f;
	float kSwipeTimePerfect = 0.08f;
	
	float kRoundWrongFrom = 7;
	float kRoundWrongTo = 8;
	
	float kWrongMin = 0.3f;
	float kWrongMax = 0.3f;
	
	
	// Use this for initialization
	void Start ()
	{
		if (!MatchManager.isAi)
		{
			hand.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	IEnumerator CRRunAI ()
	{
		int swipeDir = -1;
		int round = SBFLogic.Instance.GetRound();

		// InverseLerp clamps to 0..1, so round 1 or lower gives 0, round 8 or higher gives 1, and
		// round 4 gives 3/7 ≈ 0.43, which makes the move take 0.7 + (0.3 − 0.7) × 0.43 ≈ 0.53 s.
		float ratio = Mathf.InverseLerp(kRoundFrom, kRoundTo, round);
		
		float beginDelay = Mathf.Lerp(kBeginWeak, kBeginPerfect, ratio);
		float moveToTargetDuration = Mathf.Lerp(kMoveToTargetWeak, kMoveToTargetPerfect, ratio);
		float swipeTime = Mathf.Lerp(kSwipeTimeWeak, kSwipeTimePerfect, ratio);
		
		float tSwipeTime = swipeTime;
		
		float wrong = 0;
		
		// The wrong-slot chance only applies from round 7 on; with both bounds at 0.3, wrong is
		// 0.3 for every such round.
		if (round >= kRoundWrongFrom)
		{
			float errorRatio = Mathf.InverseLerp(kRoundWrongFrom, kRoundWrongTo, round);
			wrong = Mathf.Lerp(kWrongMin, kWrongMax, errorRatio);
		}
		
		bool alreadyWrong = false;
		bool isWrong = false;
		
		// State 0 counts down the start delay and picks a slot, state 1 waits for the hand to
		// arrive, and state 2 waits for the swipe animation to end.
		int state = 0;
		SBFSwipeSlot targetSlot = null;

		bool finish = false;
		while (true)
		{
			if (SBFSwipeZone.Instance.IsSwipeAble())
			{
				if (state == 0)
				{
					if (beginDelay <= 0)
					{
						state++;
						
						float rand = Random.Range(0f, 1f);
						// alreadyWrong limits the detour to one wrong slot per run, so the retry
						// always targets the item slot.
						if (!alreadyWrong && rand < wrong)
						{
							Debug.Log("Wrong");
							isWrong = true;
							targetSlot = SBFSwipeZone.Instance.GetRandomNonCorrectSlot();
						}
						else
						{
							targetSlot = SBFSwipeZone.Instance.GetItemSlot();
						}
						hand.MoveTo(targetSlot.GetSpawnPosition(), moveToTargetDuration, ()=>
						{
							finish = true;
						});
					}
					else
					{
						beginDelay -= Time.deltaTime;
					}
				}
				else if (state == 1)
				{
					// Both the countdown and the MoveTo callback must have finished before the
					// swipe starts.
					if (moveToTargetDuration <= 0 && finish)
					{
						state++;
						
						// finish is cleared before SwipeBy so that state 2 waits for the swipe's
						// own callback and not the one left over from the move.
						finish = false;
						hand.SwipeBy(new Vector3(0,-targetSlot.swipeThreshold * 3, 0), swipeTime*3, ()=>
						{
							finish = true;
						});
					}
					else
					{
						moveToTargetDuration -= Time.deltaTime;
					}
				}
				else if (state == 2)
				{
					if (tSwipeTime <= 0 && finish)
					{
						state ++;
						
						// After a wrong swipe the timers are restored from the same round ratio
						// and the loop restarts at state 0 without reporting anything.
						if (isWrong)
						{
							finish = false;
							beginDelay = Mathf.Lerp(kBeginWeak, kBeginPerfect, ratio);
							moveToTargetDuration = Mathf.Lerp(kMoveToTargetWeak, kMoveToTargetPerfect, ratio);
							swipeTime = Mathf.Lerp(kSwipeTimeWeak, kSwipeTimePerfect, ratio);
							state = 0;
							
							alreadyWrong = true;
							isWrong = false;
						}
						else
						{
							// Reports a downward swipe (direction −1) on the chosen slot and ends
							// the coroutine.
							SBFSwipeZone.Instance.SlotGetSwipeTo(targetSlot, swipeDir);
							break;
						}
					}
					else
					{
						tSwipeTime -= Time.deltaTime;
					}
				}
			}
			
			yield return null;
		}
	}
	
	public void ResetAI ()
	{
		hand.WarpTo(standByPos);
		
		// Stopping earlier coroutines first ensures only one run of CRRunAI drives the hand at a
		// time.
		StopAllCoroutines();
		StartCoroutine(CRRunAI());
	}
	
	public void StartAI ()
	{
		Debug.Log ("Start AI");
		StartCoroutine(CRRunAI());
	}
}

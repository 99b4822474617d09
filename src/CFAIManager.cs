using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the upper player against P1: counts the round's frogs, steps the amount to that count
/// with the arrow buttons, then confirms.
/// </summary>
public class CFAIManager : SingletonMonobehaviour<CFAIManager>
{
	// Amount
	float kWrongMin = 0.0f;
	float kFrogFrom = 3.0f;
	float kFrogTo = 9.0f;
	float kWrongMax = 0.3f;
	
	// Score difference
	//  <0 player weak
	//  >0 player perfect
	float kDifFrom = -8f;
	float kDifTo = 8f;

	// Time
	float kThinkWeak = 2.0f;
	float kThinkPerfect = 0.8f;
	float kIntervalClickWeak = 0.3f;
	float kIntervalClickPerfect = 0.15f;
	
	void Start()
	{
		
	}

	void Update()
	{
		
	}
	
	/// <summary>
	/// State 0 thinks, then picks the count to enter (at most one wrong count per round); state 1
	/// taps an arrow per interval until the amount matches, then confirms and thinks again, so a
	/// wrong count is followed by the right one once the stun is over.
	/// </summary>
	IEnumerator CRRunAI()
	{
		CFPlayer player = CFLogic.Instance.playerAbove;
		
		// Difficulty of ai
		int difScore = ScoreManager.Instance.ScoreP1 - ScoreManager.Instance.ScoreP2;
		float difRatio = Mathf.InverseLerp(kDifFrom, kDifTo, difScore);
		// thinking delay before each entry
		float thinkDelay = Mathf.Lerp(kThinkWeak, kThinkPerfect, difRatio);
		float tThinkDelay = thinkDelay;
		// interval of click
		float tIntervalClick = 0;
		float intervalClick = Mathf.Lerp(kIntervalClickWeak, kIntervalClickPerfect, difRatio);
		
		bool alreadyWrong = false;
		int target = 0;
		int state = 0;
		while(true)
		{
			// Time is not counted while the player is not playable (between rounds, stunned).
			if (!player.IsPlayable())
			{
				yield return null;
				continue;
			}
			// Thinking state
			if(state == 0)
			{
				if(tThinkDelay <= 0.0f)
				{
					state = 1;
					int frogs = CFLogic.Instance.GetCurrentFrogs();
					target = frogs;
					
					// More frogs make a miscount more likely: 6 frogs give a 0.15 chance.
					float wrong = Mathf.Lerp(kWrongMin, kWrongMax, Mathf.InverseLerp(kFrogFrom, kFrogTo, frogs));
					if(!alreadyWrong && UnityEngine.Random.Range(0.0f, 1.0f) < wrong)
					{
						Debug.Log("Wrong");
						alreadyWrong = true;
						// One off, kept inside the 0 to 9 the button can show.
						target = frogs < 9 ? frogs + 1 : frogs - 1;
					}
				}
				else
				{
					tThinkDelay -= Time.deltaTime;
				}
			}
			// Tapping state
			else if(state == 1)
			{
				if(tIntervalClick <= 0.0f)
				{
					if(player.amount < target)
					{
						player.rightButton.Pressed();
						yield return new WaitForSeconds(intervalClick/2);
						player.rightButton.Released();
					}
					else if(player.amount > target)
					{
						player.leftButton.Pressed();
						yield return new WaitForSeconds(intervalClick/2);
						player.leftButton.Released();
					}
					else
					{
						player.amountButton.Pressed();
						state = 0;
						tThinkDelay = thinkDelay;
					}
					tIntervalClick = intervalClick;
				}
				else
				{
					tIntervalClick -= Time.deltaTime;
				}
			}
			yield return null;
		}
	}
	
	public void ResetAI()
	{
		// Stops every coroutine on this object so only one AI loop runs after a reset.
		StopAllCoroutines();
		StartCoroutine(CRRunAI());
	}
	
	public void StartAI()
	{
		Debug.Log("Start AI");
		StartCoroutine(CRRunAI());
	}
}

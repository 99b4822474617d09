/*
 * Plays SBLogic's playerAbove as an AI by pressing its three touch inputs. CRRunAI maps the score
 * difference between player one and player two into a ratio that sets the start delay and the
 * click interval. The total required amount sets the chance of one deliberate overcount. The
 * coroutine waits while the player is not playable, then moves from a start delay to clicking and
 * finally to a done state in which it idles.
 */
using UnityEngine;
using System.Collections;

public class SBAIManager : SingletonMonobehaviour<SBAIManager> 
{
	// Amount
	float kWrongMin = 0.0f;
	float kBurgerFrom = 4.0f;
	float kBurgerTo = 12.0f;
	float kWrongMax = 0.4f;
	
	// Score difference
	//  <0 player weak
	//  >0 player perfect
	float kDifFrom = -6f;
	float kDifTo = 6f;

	// Time
	float kBeginWeak = 1.5f;
	float kBeginPerfect = 0.5f;
	float kIntervalClickWeak = 0.3f;	
	float kIntervalClickPerfect = 0.15f;
	
	void Start() 
	{
		
	}

	void Update() 
	{
		
	}
	
	IEnumerator CRRunAI()
	{
		var player = SBLogic.Instance.playerAbove;
		int[] reqAmount = new int[3]{player.reqLeft, player.reqCenter, player.reqRight};
		
		// Difficulty of ai
		int difScore = ScoreManager.Instance.ScoreP1 - ScoreManager.Instance.ScoreP2;
		// InverseLerp clamps, so a difference of 0 gives 0.5, a start delay of 1.0 seconds and a
		// click interval of 0.225 seconds; a lead of 6 or more gives the perfect values.
		float difRatio = Mathf.InverseLerp(kDifFrom, kDifTo, difScore);
		// auto delay when begin
		float beginDelay = Mathf.Lerp(kBeginWeak, kBeginPerfect, difRatio);
		float tBeginDelay = beginDelay;
		// interval of click
		float tIntervalClick = 0;
		float intervalClick = Mathf.Lerp(kIntervalClickWeak, kIntervalClickPerfect, difRatio);
		
		// chance of weak mistake
		float amountRatio = Mathf.InverseLerp(kBurgerFrom, kBurgerTo, reqAmount[0]+reqAmount[1]+reqAmount[2]);
		// A total of 8 gives ratio 0.5 and a 0.2 chance of mistake; totals of 4 or less never err.
		float wrong = Mathf.Lerp(kWrongMin, kWrongMax, amountRatio);
		bool alreadyWrong = false;
		
		bool isWrong = false;
		// state 0: begin state, 1: playing, 2: done
		int state = 0;
		// count how many hit
		int[] count = new int[3];
		int[] target = new int[3]{reqAmount[0], reqAmount[1], reqAmount[2]};
		while(true)
		{
			if (!player.IsPlayable())
			{
				yield return null;
				continue;
			}
			// Begin state
			if(state == 0)			
			{
				if(tBeginDelay <= 0.0f)
				{	
					state = 1;
					count = new int[3]{0,0,0};
					
					// just once 
					float rand = UnityEngine.Random.Range(0.0f, 1.0f);
					// chance of mistake
					if(!alreadyWrong && rand < wrong)
					{
						Debug.Log("Wrong");
						isWrong = true;
						int wrongIndex = UnityEngine.Random.Range(0, 2); // one by one
						// A mistake raises one target one above its required amount.
						target[wrongIndex] = reqAmount[wrongIndex]+1;
					}
					Debug.Log(target[0] +" "+ target[1]+" "+ target[2]);
				}
				else
				{
					tBeginDelay -= Time.deltaTime;
				}
				
			}
			// playing state
			else if(state == 1)
			{
				// click one by one
				if(tIntervalClick <= 0.0f)
				{
					// random burger
					int rand = UnityEngine.Random.Range(0, 3);
					// When the randomly picked slot is already full, the first unfilled one in
					// left, center, right order is pressed instead; with none left the AI is done
					// and presses nothing.
					if(count[rand] >= target[rand])
					{
						// check if filled
						bool isDone = true;
						for(int i=0; i<3; i++)
						{
							if(count[i] < target[i])
							{
								rand = i;
								isDone = false;
								break;
							}
						}
						
						// done, skip remaining time
						if(isDone)
						{
							state = 2;
							rand = -1;
						}
					}
					if(rand == 0)
					{
						player.touchLeft.Pressed();
						count[0]++;
						// Each press lasts half the interval, and then the full interval is
						// counted down in frame time, so presses are about 1.5 intervals apart.
						yield return new WaitForSeconds(intervalClick/2);
						player.touchLeft.Released();
					}
					else if(rand == 1)
					{
						player.touchCenter.Pressed();
						count[1]++;
						yield return new WaitForSeconds(intervalClick/2);
						player.touchCenter.Released();
					}
					else if(rand == 2)
					{
						player.touchRight.Pressed();
						count[2]++;
						yield return new WaitForSeconds(intervalClick/2);
						player.touchRight.Released();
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
		// Stopping every coroutine first keeps an earlier run from clicking alongside the new one.
		StopAllCoroutines();
		StartCoroutine(CRRunAI());
	}
	
	public void StartAI()
	{
		Debug.Log("Start AI");
		StartCoroutine(CRRunAI());
	}
}

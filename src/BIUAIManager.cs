/*
 * Acts as a computer opponent for the upper player by pressing its blow button in a three-state
 * loop. It waits a start delay, clicks at a fixed interval until air passes a rising threshold,
 * then recomputes the delay and interval from the current air and starts over. Fuller balloons
 * give shorter delays and faster clicks.
 */
using UnityEngine;
using System.Collections;

public class BIUAIManager : SingletonMonobehaviour<BIUAIManager>
{
	float kAirFrom;
	float kAirTo = 60f;
	float kBeginWeak = 0.5f;
	float kBeginPerfect = 0.1f;
	float kIntervalClickWeak = 0.2f;
	float kIntervalClickPerfect = 0.05f;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	IEnumerator CRRunAI()
	{
		BIUPlayer player = BIULogic.Instance.playerAbove;

		float airRatio = Mathf.InverseLerp(kAirFrom, kAirTo, player.air);
		// Example: air 30 gives a ratio of 0.5, a 0.3 second start delay and a 0.125 second click
		// interval.
		float beginDelay = Mathf.Lerp(kBeginWeak, kBeginPerfect, airRatio);
		float tBeginDelay = beginDelay;
		float tIntervalClick = 0f;
		float intervalClick = Mathf.Lerp(kIntervalClickWeak, kIntervalClickPerfect, airRatio);

		int state = 0;

		int airMin = 20;

		while (true)
		{
	
			if (player.IsPlayable())
			{
				if (state == 0)
				{
					if (tBeginDelay <= 0f)
					{
						state = 1;
					}
					else
					{
						tBeginDelay -= Time.deltaTime;
					}
				} else if (state == 1)
				{
					if (tIntervalClick <= 0f)
					{
						player.blowButton.Pressed();
						// Holds the button for half the interval before releasing it.
						yield return new WaitForSeconds(intervalClick/2f);
						player.blowButton.Released();

						if (player.air > airMin)
						{
							state = 2;
						}
						else
						{
							tIntervalClick = intervalClick;
						}
					}
					else
					{
						tIntervalClick -= Time.deltaTime;
					}
				} else if (state == 2)
				{
					// Each pass raises the threshold by 20, so bursts end once air passes 20, then
					// 40, then 60.
					airMin += 20;

					airRatio = Mathf.InverseLerp(kAirFrom, kAirTo, player.air);
					beginDelay = Mathf.Lerp(kBeginWeak, kBeginPerfect, airRatio);
					tBeginDelay = beginDelay;
					tIntervalClick = 0f;
					intervalClick = Mathf.Lerp(kIntervalClickWeak, kIntervalClickPerfect, airRatio);

					state = 0;
				}
			}
	
			yield return null;
		}
	}

	public void ResetAI()
	{
		// Stopping every coroutine first leaves only one AI loop running.
		StopAllCoroutines();
		StartCoroutine(CRRunAI());
	}

	public void StartAI()
	{
		Debug.Log("Start AI");
		StartCoroutine(CRRunAI());
	}

}

/*
 * Drives one bomb's flight between the two sides and reports each landing to mainLogic. GoToBBJ or
 * GoToLDB picks either a straight critical shot or a random high or low lob, and Update calls
 * AboveBombed or BelowBombed once the clip stops. RestartBomb reseeds the hit count, the critical
 * guard and the playback speed, so it belongs before each rally.
 */
using UnityEngine;
using System.Collections;

public class BFBomb : MonoBehaviour 
{
	public BFMainLogic mainLogic;

	public Animation ani;
	public bool critical;
	public float criticalChance = 0.3f;

	bool shooted;
	bool goingToAbove;

	int hitCounter;
	int noCriticalCounter;
	public int noCriticalPeriod = 3;

	bool warmedUp;
	int restartCount;

	SpriteRenderer[] sr;

	public float speedForRead;

	IEnumerator blinkEnumerator;

	// Use this for initialization
	void Awake () 
	{
		sr = GetComponentsInChildren<SpriteRenderer>();
		ani = animation;
	}

	public void Hide()
	{
		foreach(SpriteRenderer s in sr){
			s.enabled = false;
		}
	}

	public void Show()
	{
		foreach(SpriteRenderer s in sr){
			s.enabled = true;
		}
	}

	public void StartBlink()
	{
		// Stopping first keeps at most one blink coroutine running.
		StopBlink();
		blinkEnumerator = BlinkRoutine();
		StartCoroutine(blinkEnumerator);
	}

	public void StopBlink()
	{
		if(blinkEnumerator != null){
			StopCoroutine(blinkEnumerator);
			// Clears a red frame that the stopped blink may have left on the first sprite.
			sr[0].color = Color.white;
		}
	}

	IEnumerator BlinkRoutine()
	{
		while(true){
			sr[0].color = Color.red;
			yield return new WaitForSeconds(0.07f);
			sr[0].color = Color.white;
			yield return new WaitForSeconds(0.07f);
		}
	}

	public void RestartBomb()
	{
		critical = false;
		shooted = false;

		hitCounter = ScoreManager.Instance.ScoreSum;
		SpeedUp();

		noCriticalCounter = noCriticalPeriod;

		// Later thresholds override earlier ones, so a score sum of 6 ends with chance 0.7 and a
		// guard of one hit; below 5, criticalChance keeps its current value.
		if(ScoreManager.Instance.ScoreSum >= 4){
			noCriticalCounter = 2;
		}
		if(ScoreManager.Instance.ScoreSum >= 5){
			criticalChance = 0.5f;
			noCriticalCounter = 2;
		}
		if(ScoreManager.Instance.ScoreSum >= 6){
			criticalChance = 0.7f;
			noCriticalCounter = 1;
		}

		restartCount++;
		// From the second restart on, SpeedUp drops its 0.2 penalty.
		if(restartCount >= 2){
			warmedUp = true;
		}
	}

	public void Update()
	{
		if(!ani.isPlaying && shooted){
			shooted = false;
			if(goingToAbove){
				mainLogic.AboveBombed();
			} else {
				mainLogic.BelowBombed();
			}
		}
	}

	void SpeedUp()
	{
		foreach(AnimationState s in ani){
			// Example: hitCounter 4 gives 0.7 before warm-up and 0.9 after, and each non-critical
			// hit adds 0.05.
			s.speed = 0.7f + hitCounter*0.05f - (warmedUp ? 0 : 0.2f);

			speedForRead = s.speed;
		}

		Debug.Log("Speed is : " + speedForRead);
	}

	public void GoToBBJ()
	{
		goingToAbove = true;
		shooted = true;
		// A critical needs the roll to pass and the guard counter to have reached zero; criticals
		// leave hitCounter and the speed unchanged.
		if(Random.value < criticalChance && noCriticalCounter <= 0){
			ani.Play("StraightToBBJ");
			critical = true;
			SoundEffectPlayer.Instance.PlayNoiseHit(OptionVariables.soundFXVolume);
		} else {
			critical = false;
			SoundEffectPlayer.Instance.PlayNoiseHitDamped(OptionVariables.soundFXVolume);
			if(Random.value < 0.5f){
				ani.Play("HighToBBJ");
			} else {
				ani.Play("LowToBBJ");
			}

			noCriticalCounter--;
			hitCounter++;
			SpeedUp();
		}
	}

	public void GoToLDB()
	{
		goingToAbove = false;
		shooted = true;
		if(Random.value < criticalChance && noCriticalCounter <= 0){
			ani.Play("StraightToLDB");
			critical = true;
			SoundEffectPlayer.Instance.PlayNoiseHit(OptionVariables.soundFXVolume);
		} else {
			critical = false;
			SoundEffectPlayer.Instance.PlayNoiseHitDamped(OptionVariables.soundFXVolume);
			if(Random.value < 0.5f){
				ani.Play("HighToLDB");
			} else {
				ani.Play("LowToLDB");
			}	

			noCriticalCounter--;
			hitCounter++;
			SpeedUp();
		}
	}
}

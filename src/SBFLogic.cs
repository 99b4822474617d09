/*
 * Runs the rounds of a two-player bomb duel. SetPlayState starts PrepareNextRound, which waits,
 * resets both players, the cover and the AI, waits again, then sets Play and has the swipe zone
 * generate an item. When the item reaches a player, ItemToPlayer bombs that player, adds a point,
 * plays flower animations scaled by round progress, then increments round and either prepares the
 * next round or, after maxRound rounds, runs Finish to open the result screen. IsInPlay lets other
 * code act only during the Play state.
 */
using UnityEngine;
using System.Collections;

public class SBFLogic : SingletonMonobehaviour<SBFLogic>
{
	public enum LogicState
	{
		Tutorial,
		Prepare,
		Play,
		Result
	}
	
	public SBFPlayer playerAbove;
	public SBFPlayer playerBelow;
	
	public FXAnimation explode1;
	public FXAnimation explode2;
	public FXAnimation explode3;
	
	int round;
	public InputMode inputMode;
	
	LogicState state = LogicState.Prepare;
	
	int maxRound = 9;
	
	/// <summary>
	/// Indexed by round in PrepareNextRound, so round 0 waits 0.5 s before the flash; round never
	/// reaches 9 here, because reaching maxRound runs Finish instead.
	/// </summary>
	float[] beforeFlashDurations = 
	{
		0.5f, 2.6f, 2.4f, 2.2f, 2f, 1.9f, 1.8f, 1.8f, 1.7f, 1.7f
	};
	
	float[] afterFlashDurations = 
	{
		1, 0.9f, 0.8f, 0.7f, 0.6f, 0.55f, 0.5f, 0.5f, 0.5f
	};
	
	float flowerDropFromDelay = 0.35f;
	float flowerDropToDelay = 0.2f;

	float flowerPotFromDelay = 0.6f;
	float flowerPotToDelay = 0.55f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// An input mode left at Default is treated as Touches.
	/// </summary>
	public InputMode GetInputMode ()
	{
		if (inputMode == InputMode.Default)
		{
			return InputMode.Touches;
		}

		return inputMode;
	}
	
	public int GetRound ()
	{
		return round;
	}
	
	public int GetMaxRound ()
	{
		return maxRound;
	}
	
	public float GetRoundRatio ()
	{
		// Fraction of rounds already played, for example round 3 gives 3/9 ≈ 0.33.
		return round / (float)maxRound;
	}
	
	void StopAllAnimation ()
	{
		playerAbove.character.FreezeAnimation();
		playerBelow.character.FreezeAnimation();
	}
	
	IEnumerator Finish ()
	{
		state = LogicState.Result;
		
		yield return new WaitForSeconds(2);
		
		CameraControl.Instance.GameSet();
		
		StopAllAnimation();
		
		yield return new WaitForSeconds(2);
		// Passes both scores, the two labels and the score manager's judgment to the result
		// screen.
		SceneTransitionManager.GoToResultScreen(ScoreManager.Instance.ScoreP1, ScoreManager.Instance.ScoreP2, "Bombed", "Times", ScoreManager.Instance.Judgment());
	}
	
	IEnumerator PrepareNextRound ()
	{
		state = LogicState.Prepare;
		yield return new WaitForSeconds(beforeFlashDurations[round]);
		
		if (round > 0)
		{
			CameraControl.Instance.WhiteSwipe(1);
			CameraControl.Instance.LetterboxOff();
		}
		
		playerAbove.StandBy();
		playerBelow.StandBy();
		
		SBFSwipeZone.Instance.SetCoverBackToNormal();
		
		if (MatchManager.isAi)
		{
			SBFAIManager.Instance.ResetAI();
		}
		
		yield return new WaitForSeconds(afterFlashDurations[round]);
		
		state = LogicState.Play;
		
		SBFSwipeZone.Instance.GenerateItem();
	}
	
	public void ItemToBelow ()
	{
		ItemToPlayer(playerBelow);
	}
	
	public void ItemToAbove ()
	{
		ItemToPlayer(playerAbove);
	}
	
	public void MovePlayerToGetBomb (int direction, float x, float duration)
	{
		SBFPlayer player = null;
		
		// Direction 1 moves the upper player; any other value moves the lower one.
		if (direction == 1)
		{
			player = playerAbove;
		}
		else
		{
			player = playerBelow;
		}
		
		StartCoroutine(player.character.MoveCharacterToPoint(x, duration));
	}
	
	void ItemToPlayer (SBFPlayer player)
	{
		player.BombPlayer(round);
		
		// Being hit by the item adds to ScoreP2 for playerBelow and to ScoreP1 for playerAbove,
		// and the other player plays the fencing animation.
		if (player == playerBelow)
		{
			ScoreManager.Instance.ScoreP2 ++;
			
			playerBelow.character.DropOut();
			playerAbove.character.PlayFencing();

			// At ratio 0.33 the flower pots change after 0.6 + (0.55 − 0.6) × 0.33 ≈ 0.58 s at
			// speed 1.17, and the flower drops about 0.3 s after that.
			float delay = Mathf.Lerp(flowerPotFromDelay, flowerPotToDelay, GetRoundRatio());
			
			playerBelow.PlayFlowerShrink(delay, Mathf.Lerp(1, 1.5f, GetRoundRatio()));
			playerAbove.PlayFlowerGrow(delay, Mathf.Lerp(1, 1.5f, GetRoundRatio()));
			
			playerBelow.scorePack.DropFlower(delay + Mathf.Lerp(flowerDropFromDelay, flowerDropToDelay, GetRoundRatio()), Mathf.Lerp(1, 1.5f, GetRoundRatio()));
		}
		
		if (player == playerAbove)
		{
			ScoreManager.Instance.ScoreP1 ++;
			
			playerAbove.character.DropOut();
			playerBelow.character.PlayFencing();

			float delay = Mathf.Lerp(flowerPotFromDelay, flowerPotToDelay, GetRoundRatio());
			
			playerAbove.PlayFlowerShrink(delay, Mathf.Lerp(1, 1.5f, GetRoundRatio()));
			playerBelow.PlayFlowerGrow(delay, Mathf.Lerp(1, 1.5f, GetRoundRatio()));

			playerAbove.scorePack.DropFlower(delay + Mathf.Lerp(flowerDropFromDelay, flowerDropToDelay, GetRoundRatio()), Mathf.Lerp(1, 1.5f, GetRoundRatio()));
		}
		
		// round is incremented only after BombPlayer has used it, so the explosion effects use the
		// round that just ended.
		round ++;
		
		if (round < maxRound)
		{
			StartCoroutine("PrepareNextRound");
		}
		else
		{
			StartCoroutine("Finish");
		}
	}
	
	public bool IsInPlay ()
	{
		if (state != LogicState.Play) return false;
		
		return true;
	}
	
	public void SetTutorialState ()
	{
		state = LogicState.Tutorial;
		CameraControl.Instance.LetterboxOn();
	}
	
	public void PrepareIntro ()
	{
		playerAbove.SetCharacterX(-4);
		playerBelow.SetCharacterX(4);
	}
	
	IEnumerator CRCharacterRunning (SBFCharacter character, float toX, float duration)
	{
		character.PlayRunHurry();
		SoundEffectPlayer.Instance.PlayRunningSound(duration, 0.1f);
		
		float time = 0;
		float fromX = character.transform.position.x;
		float y = character.transform.position.y;
		
		while (true)
		{
			// Lerp clamps time/duration at 1, and the break comes after the position is set, so
			// the last frame places the character exactly at toX.
			float x = Mathf.Lerp(fromX, toX, time / duration);
			
			character.transform.position = new Vector3(x, y, 0);
			
			if (time >= duration) break;
			
			yield return null;
			time += Time.deltaTime;
		}
		
		character.PlayHeadSlide();
		CameraControl.Instance.LetterboxOff();
	}
	
	public void PlayIntro ()
	{
		StartCoroutine(CRCharacterRunning(playerAbove.character, -1.87f, 0.5f));
		StartCoroutine(CRCharacterRunning(playerBelow.character, 1.87f, 0.5f));
	}
	
	public void LetterOff ()
	{
		
	}
	
	/// <summary>
	/// The AI is started here and restarted by ResetAI inside PrepareNextRound, so it runs with
	/// that round's settings.
	/// </summary>
	public void SetPlayState ()
	{
		if (MatchManager.isAi)
		{
			SBFAIManager.Instance.StartAI();
		}
		
		StartCoroutine("PrepareNextRound");
	}
}

/*
 * Referees a two-player balloon duel. BlowBelow and BlowAbove are accepted only while Playing:
 * each adds air to that side's balloon, plays the other side's pump figure and cycles pooled smoke
 * and cable effects. When a balloon reaches airCapacity its owner loses, both buttons are
 * disabled, and Flash runs the explosion, sound and camera finale before loading the result
 * screen. SetPlayState hands the upper player to the AI in AI matches.
 */
using UnityEngine;
using System.Collections;

public class BIULogic : SingletonMonobehaviour<BIULogic> 
{
	public BIUPlayer playerAbove;
	public BIUPlayer playerBelow;

	public MusicPlayer bgm;

	public Transform pumpAbove;
	public Transform pumpBelow;

	public GameObject[] pumpYellowBelow;
	public GameObject[] pumpYellowAbove;
	public GameObject[] pumpRedBelow;
	public GameObject[] pumpRedAbove;

	public FXAnimation[] blowSmokes;
	public FXAnimation megaExplosion;

	public BIULogicState state;

	BIUPlayer playerWinner;

	int pumpYellowBelowIndex;
	int pumpYellowAboveIndex;
	int pumpRedBelowIndex;
	int pumpRedAboveIndex;
	int blowSmokeIndex;

	public static int airCapacity = 60;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		playerAbove.UpdateBalloon();
		playerBelow.UpdateBalloon();
	}

	public void StartGameRoutine()
	{
		state = BIULogicState.Playing;
		playerAbove.EnableButton();
		playerBelow.EnableButton();
	}

	public void StopGameRoutine()
	{
		state = BIULogicState.Ended;
		playerAbove.DisableButtonLose();
		playerBelow.DisableButtonLose();
	}

	public void BlowBelow()
	{
		if (state == BIULogicState.Playing)
		{
			playerBelow.BlowBalloon();
			playerAbove.PlaySpineBlow();
			blowSmokes[blowSmokeIndex].Play(new Vector3(-0.2f, 3.4f, 0f), true);
			// Smokes, pumps and cables are round-robin pools, and the modulo wraps the index, so
			// with 4 smokes it runs 0, 1, 2, 3, 0.
			blowSmokeIndex = (blowSmokeIndex + 1) % blowSmokes.Length;
			
			// check game end here
			CheckBalloon(playerBelow);
			
			pumpAbove.animation.Stop();
			pumpAbove.animation.Play();
			pumpRedAbove[pumpRedAboveIndex].animation.Play("CablePump");
			pumpRedAboveIndex = (pumpRedAboveIndex + 1) % pumpRedAbove.Length;

			// The far-side cable starts 0.5 seconds later. The index is passed by value, so
			// advancing it on the next line does not change which cable plays.
			StartCoroutine(PlayAnimationWithDelay(pumpRedBelow, "CablePump2", pumpRedBelowIndex, 0.5f));
			pumpRedBelowIndex = (pumpRedBelowIndex + 1) % pumpRedBelow.Length;
		}
	}

	public void BlowAbove()
	{
		if (state == BIULogicState.Playing)
		{
			playerAbove.BlowBalloon();
			playerBelow.PlaySpineBlow();
			blowSmokes[blowSmokeIndex].Play(new Vector3(0.18f, -3.47f, 0f), false);
			blowSmokeIndex = (blowSmokeIndex + 1) % blowSmokes.Length;

			// check game end here
			CheckBalloon(playerAbove);

			pumpBelow.animation.Stop();
			pumpBelow.animation.Play();
			pumpYellowBelow[pumpYellowBelowIndex].animation.Play("CablePump");
			pumpYellowBelowIndex = (pumpYellowBelowIndex + 1) % pumpYellowBelow.Length;
			
			StartCoroutine(PlayAnimationWithDelay(pumpYellowAbove, "CablePump2", pumpYellowAboveIndex, 0.5f));
			pumpYellowAboveIndex = (pumpYellowAboveIndex + 1) % pumpYellowAbove.Length;
		}
	}

	IEnumerator PlayAnimationWithDelay(GameObject[] obj, string animName, int index, float delay)
	{
		yield return new WaitForSeconds(delay);
		obj[index].animation.Play(animName);
	}

	void CheckBalloon(BIUPlayer player)
	{
		// The unchecked player is the one who wins if the checked balloon bursts.
		BIUPlayer playerNonCheck = player != playerAbove ? playerAbove : playerBelow;

		if (player.air >= airCapacity)
		{
			// Setting Ended here turns further Blow calls into no-ops while the finale plays.
			state = BIULogicState.Ended;
			playerWinner = playerNonCheck;

			if (player == playerAbove)
			{
				megaExplosion.Play(new Vector3(0.39f, 1.28f, 0f), true);
			}
			else
			{
				megaExplosion.Play(new Vector3(-0.47f, -1.44f, 0f), false);
			}
			
			playerNonCheck.DisableButtonWin();
			playerNonCheck.StopAllCoroutines();
			
			player.DisableButtonLose();
			player.StopAllCoroutines();

			player.PlayerDisappearCall();

			StartCoroutine(Flash());
		}
	}

	IEnumerator Flash()
	{
		CameraControl.Instance.Shake(0.5f, 0.5f);
		CameraControl.Instance.FlashBlink(0.06f, 1);

		bgm.audio.Stop();

		// Six bomb sounds 0.2 seconds apart, then pauses of 0.8 and 2.5 seconds, give about 4.5
		// seconds before the scene changes.
		for(int i=0; i<6; i++){
			SoundEffectPlayer.Instance.PlayBomb(OptionVariables.soundFXVolume);
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(0.8f);

		CameraControl.Instance.GameSet();

		yield return new WaitForSeconds(2.5f);

		// The result screen gets 1 when the lower player won and 2 otherwise.
		SceneTransitionManager.GoToResultScreen(playerWinner == playerBelow ? 1 : 2);
	}

	public void SetPlayState()
	{
		if(MatchManager.isAi){
			playerAbove.isAI = true;
			BIUAIManager.Instance.StartAI();
		}
	}
}

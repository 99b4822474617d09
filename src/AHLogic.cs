/*
 * Singleton that runs the match as a state machine: Tutorial during the intro, Prepare while
 * waiting to launch, Play while the bomb is live and Result at the end. SetTutorialState and
 * PlayIntro stage the intro. SetPlayState then starts PrepareNextRound, which shows both heads and
 * calls bomb.PlayBomb with the round number. When the bomb enters a dead zone, EndRound scores for
 * the other player, explodes the loser and the bomb, and either prepares the next round or, after
 * round 7, runs Finish, which leads to the result screen.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class AHLogic : SingletonMonobehaviour<AHLogic> {

	private int round = 1;
	private int maxRound = 7;

	public AHPlayer playerBelow;
	public AHPlayer playerAbove;
	public AHBomb bomb;

	public enum LogicState {
		Tutorial, Prepare, Play, Result
	} 
	public LogicState state = LogicState.Prepare;

	public Animation ladyFall;
	public FXAnimation circle;
	public FXAnimation star;

	public InputMode inputMode;

	/// <summary>
	/// Seconds to wait at the start of each round before the bomb is launched, indexed by round (1
	/// to 7).
	/// </summary>
	private float[] beforeFlashDurations = new float[] { 0, 0.5f, 1.8f, 1.6f, 1.4f, 1.2f, 1.1f, 1f, 1f};


	private void Start() {

	}

	private void StopAllAnimations() {
		// Freezes the scene at game end. Animation components listed in CameraControl.gameSet keep
		// playing, and every Animator is paused by setting its speed to zero.
		var anims = FindObjectsOfType<Animation>();
		foreach (var a in anims) {
			if (System.Array.IndexOf(CameraControl.Instance.gameSet, a)==-1) {
				a.Stop();
			}
		}
		var animators = FindObjectsOfType<Animator>();
		foreach (var a in animators) {
			a.speed = 0;
		}
	}

	public InputMode GetInputMode() {
		if(inputMode == InputMode.NOINPUT) {
			// NOINPUT is treated as touch input.
			return InputMode.Touches;
		}
		return inputMode;
	}

	public int GetRound() {
		return round;
	}

	public int GetMaxRound() {
		return maxRound;
	}

	public float GetRoundRatio() {
		return (float)round / (float)maxRound;
	}
	//called from player button(moving)
	public void MoveSliderButton(AHButton button, AHPlayer player, float x) {
		button.MoveButton(x);
		player.MoveHead(x);
	}
	//called from deadzone(result)
	public void EndRound(AHPlayer deadPlayer) {

		AHPlayer otherPlayer;

		// The surviving player scores: a bomb in playerBelow's zone credits ScoreP2, and one in
		// playerAbove's zone credits ScoreP1. The new total selects which score sprite lights up.
		if (deadPlayer == playerBelow) {
			otherPlayer = playerAbove;
			ScoreManager.Instance.ScoreP2 += 1;
			otherPlayer.scorePack.LightUpScore(ScoreManager.Instance.ScoreP2);
		}
		else if (deadPlayer == playerAbove) {
			otherPlayer = playerBelow;
			ScoreManager.Instance.ScoreP1 += 1;
			otherPlayer.scorePack.LightUpScore(ScoreManager.Instance.ScoreP1);
		}

		deadPlayer.BombPlayer();
		bomb.BombBomb();
		CameraControl.Instance.Shake(0.5f, 0.2f);

		// Rounds 1 to 7 are played; the increment after round 7 makes round 8, which runs Finish
		// instead of reading beforeFlashDurations again.
		round++;
		if (round <= maxRound) {
			StartCoroutine("PrepareNextRound");
		}
		else {
			StartCoroutine("Finish");
		}
	}

	IEnumerator Finish() {
		state = LogicState.Result;
		yield return new WaitForSeconds(1.5f);

		CameraControl.Instance.GameSet();
		AHPenguinManager.Instance.Stop();
		StopAllAnimations();
		yield return new WaitForSeconds(2f);

		SceneTransitionManager.GoToResultScreen(ScoreManager.Instance.ScoreP1, ScoreManager.Instance.ScoreP2, "Bombed", "Times", ScoreManager.Instance.Judgment());
	}

	IEnumerator PrepareNextRound() {

		state = LogicState.Prepare;
		yield return new WaitForSeconds(beforeFlashDurations[round]);
		// Round 1 follows straight after the intro, so penguins, the white swipe and the letterbox
		// are reset only from round 2 on.
		if (round > 1) {
			AHPenguinManager.Instance.Reset();
			CameraControl.Instance.WhiteSwipe(1f);
			CameraControl.Instance.LetterboxOff();
		}
		if (MatchManager.isAi) {
			AHAIManager.Instance.ResetAI();
		}
		playerAbove.ShowHead(true);
		playerBelow.ShowHead(true);
		state = LogicState.Play;
		bomb.PlayBomb(round);
	}

	public bool IsInPlay() {

		if (state != LogicState.Play) {
			return false;
		}
		return true;
	}

	public bool CanSlideButton() {

		// Sliding is allowed while waiting to launch as well as during play, so players can
		// position their heads before the bomb moves.
		if (state == LogicState.Play || state == LogicState.Prepare) {
			return true;
		}
		return false;
	}

	//called from tutorial
	public void SetTutorialState() {

		state = LogicState.Tutorial;
		CameraControl.Instance.LetterboxOn();
		playerBelow.charFall.transform.parent.transform.localPosition = new Vector3(-0.065f, -5f);
		playerAbove.charFall.transform.parent.transform.localPosition = new Vector3(-0.065f, -5f);
		playerBelow.PrepareIntro();
		playerAbove.PrepareIntro();
		if (MatchManager.isAi) {
			// In AI matches the upper player is the AI, and its button intro is skipped in
			// AHPlayer.CRPlayIntro.
			playerAbove.isAI = true;
			AHAIManager.Instance.StartAI();
		}
	}

	public void PlayIntro() {
		StartCoroutine(playerAbove.CRPlayIntro(0.1f, 0.6666667f, 0.5f));
		StartCoroutine(playerBelow.CRPlayIntro(0.1f, 0.6666667f, 0.5f));
	}

	public void LetterOff() {
	}

	public void SetPlayState() {
		GameUICamera.Instance.DisableCamera();
		CameraControl.Instance.BecomeMainCamera();
		StartCoroutine("PrepareNextRound");
	}
}

/*
 * Runs the round cycle of the frog-counting duel between two players. SetPlayState starts
 * WaitBeforeShow, which spawns a random number of frogs on the lotus leaves and enables both
 * players. A player's guess goes through ConfirmValue. A correct guess starts MovingFrogsToPlayer,
 * which flies every frog into the winner's eat zone and waits for the leaves to empty. It then
 * either ends the match through Finish or loops via WaitAfterConfirm back to WaitBeforeShow. The
 * state field gates player input through IsInPlay.
 */
using UnityEngine;
using System.Collections;

public enum CFLogicState {
	Prepare,
	OnCenter,
	Confirm,
	FlyOut,
	FlyIn,
	Result,
	Tutorial,
}

public class CFLogic : SingletonMonobehaviour<CFLogic> {

	public CFLogicState state = CFLogicState.Prepare;
	
	public CFPlayer playerAbove;
	public CFPlayer playerBelow;

	public SpriteRenderer turtleSprite;
	public Vector2 spawnBound;
	public CFLotusLeaf[] lotusLeaves;

	public float gapBetweenTurtle = 0.5f;

	/// <summary>
	/// These per-round tables are indexed by countGame and must hold at least totalGame entries.
	/// For example, round 0 spawns 3 to 5 frogs with 1.2 s waits, and round 7 spawns 5 to 9 frogs
	/// with 0.45 s waits.
	/// </summary>
	int[] minFrogs = new int[] {3,3,4,4,4,5,5,5};
	int[] maxFrogs = new int[] {5,6,6,7,7,7,8,9};
	int totalGame = 8;
	float[] tweenTimes = new float[] {1.2f, 1f, 0.9f,0.8f,0.7f,0.6f, 0.5f, 0.45f};
	
	int currentFrogs;
	int countGame;

	// Use this for initialization
	void Start () {
	}

	public int GetCurrentRound() {
		return countGame;
	}
	
	public int GetCurrentFrogs() {
		return currentFrogs;
	}
	
	/// <summary>
	/// Legacy Animation components listed in CameraControl's gameSet keep playing, and all others
	/// are stopped. Every Animator is frozen by setting its speed to 0 rather than being stopped.
	/// </summary>
	void StopAllAnimations()
	{
		
		Animation[] allAnims = FindObjectsOfType<Animation>();
		
		foreach(Animation anim in allAnims)
		{
			if(System.Array.IndexOf(CameraControl.Instance.gameSet, anim) == -1)
			{
				anim.Stop();
			}
		}
		
		Animator[] allAnimators = FindObjectsOfType<Animator>();
		
		foreach(Animator anim in allAnimators)
		{
			anim.speed = 0;
		}
	}
	
	/// <summary>
	/// Waits 1 s, shows the game-set effect, freezes bubbles and animations, then waits 2 s before
	/// handing both scores and the judgment to the result screen.
	/// </summary>
	IEnumerator Finish() {
		yield return new WaitForSeconds(1.0f);
		CameraControl.Instance.GameSet();
		
		CFBubbleManager.Instance.StopAllBubbles();
		StopAllAnimations();
		
		yield return new WaitForSeconds(2.0f);
		
		SceneTransitionManager.GoToResultScreen(
			ScoreManager.Instance.ScoreP1,
			ScoreManager.Instance.ScoreP2,
			"Bombed",
			"Times",
			ScoreManager.Instance.Judgment()
		);
	}

	/// <summary>
	/// This is only started after countGame has been incremented, so the restore block runs between
	/// rounds: it brings back buttons and resets each player's amount and stun.
	/// </summary>
	IEnumerator WaitAfterConfirm () {
		state = CFLogicState.FlyOut;
		yield return new WaitForSeconds(tweenTimes[countGame]);
		
		if (countGame > 0) {
			CameraControl.Instance.WhiteSwipe(1.0f);
			CameraControl.Instance.LetterboxOff();
			
			playerAbove.ShowButtons(true);
			playerBelow.ShowButtons(true);
			
			playerAbove.character.PlayHeadSlide();
			playerBelow.character.PlayHeadSlide();
			
			playerAbove.ResetRound();
			playerBelow.ResetRound();
		}
		
		
		state = CFLogicState.Prepare;
		// It is started by name, so StopCoroutine with the same string could cancel it.
		StartCoroutine("WaitBeforeShow");
		yield return null;
	}

	/// <summary>
	/// This flies in for the round's tween time, then opens the round by setting OnCenter, which
	/// makes IsInPlay true.
	/// </summary>
	IEnumerator WaitBeforeShow () {
		state = CFLogicState.FlyIn;
		yield return new WaitForSeconds(tweenTimes[countGame]);
		
		playerAbove.character.PlayHeadSlide();
		playerBelow.character.PlayHeadSlide();
		state = CFLogicState.OnCenter;
		// The integer Random.Range excludes its maximum, hence the +1; in round 0 this yields 3, 4
		// or 5.
		currentFrogs = Random.Range(minFrogs[countGame], maxFrogs[countGame]+1);
    
        if(MatchManager.isAi)
        {
            CFAIManager.Instance.ResetAI();
        }
		
		SoundEffectPlayer.Instance.PlayFrogAppear(555f);
		
		CreateFrogs(currentFrogs);
		CameraControl.Instance.FlashOnce(1.0f);
		playerAbove.EnablePlayer();
		playerBelow.EnablePlayer();
        
        playerAbove.exclaimation.Play();
		playerBelow.exclaimation.Play();
		
		playerAbove.character.PlayWaitForAbove();
		playerBelow.character.PlayWaitForAbove();
	}

	void OnDrawGizmos () {
	}

	/// <summary>
	/// The eat zone is enabled before the frogs start moving so that each arrival is caught. The
	/// loop waits until every leaf reports zero tagged children, which happens as the eat zone
	/// destroys them.
	/// </summary>
	IEnumerator MovingFrogsToPlayer(CFPlayer player) {
		player.eatZone.EnableEatZone();
		
		foreach (CFLotusLeaf leaf in lotusLeaves) {
			leaf.MoveFrogsToPlayer(player);
		}
		
		while(true) {
			int count = 0;
			foreach (CFLotusLeaf leaf in lotusLeaves) {
				count = count + leaf.GetCurrentFrogs();
			}
			
			if (count == 0) break;
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// Incremented only after a round is won, so a match lasts exactly totalGame correct
		// answers.
		countGame++;
		if (countGame == totalGame)
		{
			state = CFLogicState.Result;
			StartCoroutine(Finish());
		}
		else
		{
			StartCoroutine("WaitAfterConfirm");
		}
	}

	/// <summary>
	/// A correct count locks both players, shows Win and Lose, and starts the frog flight to the
	/// guesser. A wrong count only stuns the guesser for 0.75 s, and the round continues.
	/// </summary>
	public void ConfirmValue(CFPlayer player) {
		CFPlayer anotherPlayer = player == playerAbove ? playerBelow : playerAbove;
		if (player.amount == currentFrogs) {
			state = CFLogicState.Confirm;
			
			playerAbove.ShowButtons(false);
			playerBelow.ShowButtons(false);
			CameraControl.Instance.LetterboxOn();
			player.PlayNice();
			player.PlayStarBurst();
			player.PlayCorrectSound();
			
			player.ShowWinText();
			anotherPlayer.ShowLoseText();
			
			player.DisablePlayer();
			anotherPlayer.DisablePlayer();
			
			player.character.PlayFirstFrameEatRecoil();
			anotherPlayer.character.PlayFirstFrameHeader();
			
			StartCoroutine(MovingFrogsToPlayer(player));
			
		} else {
			player.PlayWrongSound();
			player.Stun(0.75f);
		}
	}
	
	/// <summary>
	/// This splits number frogs into random batches on leaves drawn from a shuffle bag of leaf
	/// indexes. Each batch is between 1 and the smaller of the frogs left and that leaf's maxFrog.
	/// For example, with 5 frogs left and maxFrog 3, a batch is 1 to 3 frogs, leaving 2 to 4 for
	/// later draws.
	/// </summary>
	public void CreateFrogs(int number)
	{
		int amount = number;
		
		ShuffleBag<int> lotteryBag = new ShuffleBag<int>();
		for(int i = 0; i < lotusLeaves.Length; i++)
		{
			lotteryBag.Add(i, 1);
		}
		
		while(amount > 0)
		{
			CFLotusLeaf currentLeaf = lotusLeaves[lotteryBag.Next()];
			int currentAmount = Random.Range (1, Mathf.Min(amount, currentLeaf.maxFrog)+1);
			
			currentLeaf.Spawn(currentAmount);
			
			amount -= currentAmount;
		}
	}

	public bool IsInPlay() {
		if (state != CFLogicState.OnCenter) return false;
		return true;
	}
	
	public void SetTutorialState()
	{
		state = CFLogicState.Tutorial;
		CameraControl.Instance.LetterboxOn();
		
		playerAbove.DisablePlayer();
		playerBelow.DisablePlayer();
		
		playerAbove.ShowButtons(false);
		playerBelow.ShowButtons(false);
	}
	
	/// <summary>
	/// Mathf.Lerp clamps its fraction, so the check after moving guarantees a final frame exactly
	/// at toX even when time overshoots duration.
	/// </summary>
	IEnumerator CRCharacterRunning(CFCharacter character, float toX, float duration)
	{
		character.PlayRunHurry();
		SoundEffectPlayer.Instance.PlayRunningSound(duration, 0.1f);
		
		float time = 0;
		
		float fromX = character.transform.position.x;
		float y = character.transform.position.y;
		
		while(true)
		{
			float x = Mathf.Lerp (fromX, toX, time/duration);
			
			character.transform.position = new Vector3(x, y, 0);
			
			if(time >= duration)
			{
				break;
			}
			
			yield return null;
			time += Time.deltaTime;
		}
		
		character.PlayHeadSlide();
	}
	
	/// <summary>
	/// Places the characters off to either side so PlayIntro can run them in to plus or minus 1.78.
	/// </summary>
	public void PrepareIntro()
	{
		playerAbove.SetCharacterX(5.0f);
		playerBelow.SetCharacterX(-5.0f);
	}
	
	IEnumerator CRButtonShowing(CFPlayer player, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		CameraControl.Instance.LetterboxOff();
		
		player.ShowButtons(true);
		
		if(player == playerAbove)
		{
			player.PlayButtonIntro("CFButtonUpAbove");
		}
		else if(player == playerBelow)
		{
			player.PlayButtonIntro("CFButtonUp");
		}
	}
	
	public void PlayIntro()
	{
		StartCoroutine(CRCharacterRunning(playerAbove.character, 1.78f, 0.5f));
		StartCoroutine(CRCharacterRunning(playerBelow.character, -1.78f, 0.5f));
		
		StartCoroutine(CRButtonShowing(playerAbove, 0.7f));
		StartCoroutine(CRButtonShowing(playerBelow, 0.7f));
	}
	
	/// <summary>
	/// In AI matches the upper player is the AI; it is flagged before the first round so
	/// EnableButton leaves its buttons inactive.
	/// </summary>
	public void SetPlayState()
	{
		GameUICamera.Instance.BecomeUntaggedCamera();
		CameraControl.Instance.BecomeMainCamera();
		
        if(MatchManager.isAi)
        {
            playerAbove.isAI = true;
            CFAIManager.Instance.StartAI();
        }
        
		StartCoroutine(WaitBeforeShow());
	}
}

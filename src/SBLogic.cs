/*
 * Runs a two-player burger-stacking round on one screen, where each side has three rows with
 * required counts and each tap adds a piece to one row. Update does the shared round setup once
 * after StartGameRoutine sets the state to Start. After that, each Stack method passes a press
 * through StackBurger, which spawns and animates a piece, and then CheckAmount, which judges it. A
 * loss starts a ResetRoundWrong coroutine. A win scores, runs ServeBurger to carry the stack off
 * with the customer and then starts a ResetRoundCorrect coroutine, unless a score has reached 7,
 * in which case Flash ends the match. The top player is drawn as a point mirror of the bottom one,
 * with negated positions and sprites turned 180 degrees.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Picks which of a player's three rows a piece or shadow goes to; StackBurger and
/// CreateShadowBurgerRow map it to that row's required count, x offset and parent object.
/// </summary>
enum SBLogicRow
{
	Left,
	Center,
	Right,
}


/// <summary>
/// stacking burger game script
/// </summary>
public class SBLogic : SingletonMonobehaviour<SBLogic> {
		
	/// <summary>
	/// playerAbove is the mirrored top side and scores into ScoreP2, while playerBelow scores into
	/// ScoreP1.
	/// </summary>
	public SBPlayer playerAbove;
	public SBPlayer playerBelow;
	/// <summary>
	/// Only index 0 is used, because CreateShadowBurgerRow fixes shadowType at 0.
	/// </summary>
	public GameObject[] shadowSprite;
	/// <summary>
	/// One of these prefabs is picked at random for each stacked piece.
	/// </summary>
	public GameObject[] BurgerSprite;
	public GameObject customerSprite;
	
	/// <summary>
	/// The first child of each base object carries the Animation that plays when its row is tapped.
	/// </summary>
	public GameObject baseAboveLeft;
	public GameObject baseAboveCenter;
	public GameObject baseAboveRight;
	public GameObject baseBelowLeft;
	public GameObject baseBelowCenter;
	public GameObject baseBelowRight;
	/// <summary>
	/// ldbAnimation reacts to the bottom player's presses and bbjAnimation to the top player's.
	/// </summary>
	public SBSpine ldbAnimation;
	public SBSpine bbjAnimation;
	
	
	/// <summary>
	/// Both pools are used round robin: the index wraps with modulo, so with four entries the fifth
	/// piece reuses entry 0.
	/// </summary>
	public FXAnimation[] starBurstCuteAbove;
	private int starBurstCuteAboveIndex;
	public FXAnimation[] starBurstCuteBelow;
	private int starBurstCuteBelowIndex;
	
	
	/// <summary>
	/// Passed to SBPlayer.ResetRound at the start of every round.
	/// </summary>
	public int minAmount = 1;
	public int maxAmount = 5;
	/// <summary>
	/// gapX is the horizontal distance between rows, gapY the vertical step per piece, gapFromBelow
	/// the offset from this object's y to the lowest slot, and the scales apply to pieces, shadows
	/// and customers.
	/// </summary>
	private float gapX = 1.75f;
	private float gapY = 0.5f;
	private float gapFromBelow = 4.2f;
	private float scaleX = 0.5f;
	private float scaleY = 0.5f;
	
	/// <summary>
	/// Start makes Update run the setup, Playing lets the Stack methods accept presses, and Prepare
	/// blocks them.
	/// </summary>
	public SBLogicState state = SBLogicState.Start;
	
	
	
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update () 
	{	
		// Runs once per StartGameRoutine call, because the state becomes Playing at the end.
		// ResetRound comes before CreateShadowBurger because the shadows are laid from the
		// required counts.
		if(state == SBLogicState.Start)
		{
			playerAbove.ResetRound(minAmount, maxAmount);
			playerBelow.ResetRound(minAmount, maxAmount);
			CreateCustomer(playerAbove);
			CreateCustomer(playerBelow);
			CreateShadowBurger(playerAbove);
			CreateShadowBurger(playerBelow);
			if(MatchManager.isAi)
			{
				SBAIManager.Instance.ResetAI();
			}
			
			state = SBLogicState.Playing;
			
		}
	}
	
	/// <summary>
	/// Only sets Start and enables the buttons; the setup itself happens on the next Update.
	/// </summary>
	public void StartGameRoutine()
	{
		state = SBLogicState.Start;
		playerAbove.EnableButton();
		playerBelow.EnableButton();
	}
	
	/// <summary>
	/// Prepare makes every Stack method ignore presses, in addition to the disabled buttons.
	/// </summary>
	public void StopGameRoutine()
	{
		state = SBLogicState.Prepare;
		playerAbove.DisableButton();
		playerBelow.DisableButton();		
	}
	
	/// <summary>
	/// Starts the top player's next round after a served burger, holding the buttons off for 0.2 s.
	/// It restores the rows that ServeBurger moved and shrank, then lays new shadows and a new
	/// customer.
	/// </summary>
	IEnumerator ResetRoundCorrectAbove()
	{		
		playerAbove.DisableButton();
		yield return new WaitForSeconds(0.2f);

		playerAbove.ResetRound(minAmount, maxAmount);
			
		// The top rows are mirrored, so its left row sits at positive x, matching the negated
		// positions in StackBurger.
		playerAbove.burgerLeft.transform.position = new Vector3(1.75f, 4.46f, 0.0f);
		playerAbove.burgerCenter.transform.position = new Vector3(0.0f, 4.46f, 0.0f);
		playerAbove.burgerRight.transform.position = new Vector3(-1.75f, 4.46f, 0.0f);

		playerAbove.burgerLeft.transform.localScale = Vector3.one;
		playerAbove.burgerCenter.transform.localScale = Vector3.one;
		playerAbove.burgerRight.transform.localScale = Vector3.one;
	
		CreateShadowBurger(playerAbove);
		CreateCustomer(playerAbove);
		if(MatchManager.isAi)
		{
			SBAIManager.Instance.ResetAI();
		}
		
		playerAbove.EnableButton();
		playerAbove.crossLeft.gameObject.SetActive(false);
		playerAbove.crossCenter.gameObject.SetActive(false);
		playerAbove.crossRight.gameObject.SetActive(false);
		
		bbjAnimation.ResetPosition();
		bbjAnimation.StartWait();
	}
	
	/// <summary>
	/// Runs after an overfilled row; the 1.5 s wait leaves the cross visible before anything is
	/// cleared. Unlike the correct path, it keeps the current customer and destroys the pieces
	/// still under the rows.
	/// </summary>
	IEnumerator ResetRoundWrongAbove()
	{
		playerAbove.DisableButton();
		yield return new WaitForSeconds(1.5f);

		playerAbove.ResetRound(minAmount, maxAmount);
			
		playerAbove.burgerLeft.transform.position = new Vector3(1.75f, 4.46f, 0.0f);
		playerAbove.burgerCenter.transform.position = new Vector3(0.0f, 4.46f, 0.0f);
		playerAbove.burgerRight.transform.position = new Vector3(-1.75f, 4.46f, 0.0f);

		playerAbove.burgerLeft.transform.localScale = Vector3.one;
		playerAbove.burgerCenter.transform.localScale = Vector3.one;
		playerAbove.burgerRight.transform.localScale = Vector3.one;
		
		// Clears the row children tagged Respawn before new shadows are parented to the same rows.
		RemoveBurgerWrong(playerAbove);
		CreateShadowBurger(playerAbove);
		if(MatchManager.isAi)
		{
			SBAIManager.Instance.ResetAI();
		}
		
		playerAbove.EnableButton();
		playerAbove.crossLeft.gameObject.SetActive(false);
		playerAbove.crossCenter.gameObject.SetActive(false);
		playerAbove.crossRight.gameObject.SetActive(false);
		
		bbjAnimation.ResetPosition();
		bbjAnimation.StartWait();
	}
	
	/// <summary>
	/// Same steps as ResetRoundCorrectAbove for the bottom side, with positions not negated and no
	/// AI reset.
	/// </summary>
	IEnumerator ResetRoundCorrectBelow()
	{
		playerBelow.DisableButton();
		yield return new WaitForSeconds(0.2f);

		playerBelow.ResetRound(minAmount, maxAmount);
			
		playerBelow.burgerLeft.transform.position = new Vector3(-1.75f, -4.46f, 0.0f);
		playerBelow.burgerCenter.transform.position = new Vector3(0.0f, -4.46f, 0.0f);
		playerBelow.burgerRight.transform.position = new Vector3(1.75f, -4.46f, 0.0f);

		playerBelow.burgerLeft.transform.localScale = Vector3.one;
		playerBelow.burgerCenter.transform.localScale = Vector3.one;
		playerBelow.burgerRight.transform.localScale = Vector3.one;
	
		CreateShadowBurger(playerBelow);
		CreateCustomer(playerBelow);
		
		playerBelow.EnableButton();
		playerBelow.crossLeft.gameObject.SetActive(false);
		playerBelow.crossCenter.gameObject.SetActive(false);
		playerBelow.crossRight.gameObject.SetActive(false);
		
		ldbAnimation.ResetPosition();
		ldbAnimation.StartWait();
	}
	
	IEnumerator ResetRoundWrongBelow()
	{
		playerBelow.DisableButton();
		yield return new WaitForSeconds(1.5f);

		playerBelow.ResetRound(minAmount, maxAmount);
			
		playerBelow.burgerLeft.transform.position = new Vector3(-1.75f, -4.46f, 0.0f);
		playerBelow.burgerCenter.transform.position = new Vector3(0.0f, -4.46f, 0.0f);
		playerBelow.burgerRight.transform.position = new Vector3(1.75f, -4.46f, 0.0f);

		playerBelow.burgerLeft.transform.localScale = Vector3.one;
		playerBelow.burgerCenter.transform.localScale = Vector3.one;
		playerBelow.burgerRight.transform.localScale = Vector3.one;
		
		RemoveBurgerWrong(playerBelow);
		CreateShadowBurger(playerBelow);
		
		playerBelow.EnableButton();
		playerBelow.crossLeft.gameObject.SetActive(false);
		playerBelow.crossCenter.gameObject.SetActive(false);
		playerBelow.crossRight.gameObject.SetActive(false);
		
		ldbAnimation.ResetPosition();
		ldbAnimation.StartWait();
	}
	
	/// <summary>
	/// Destroys the direct children tagged Respawn of the player's current customer, first
	/// collecting them in a list and then destroying them in a second loop.
	/// </summary>
	public void RemoveBurgerCorrect(SBPlayer player)
	{
		List<Transform> removeObject = new List<Transform>();
		foreach(Transform child in player.currentCustomer.transform)
		{
			if(child.CompareTag("Respawn"))
			{
				removeObject.Add(child);
			}
		}
		
		foreach(Transform child in removeObject)
		{
			GameObject.Destroy(child.gameObject);
		}
	}
	
	/// <summary>
	/// Uses the same two-pass removal across the player's three row objects.
	/// </summary>
	public void RemoveBurgerWrong(SBPlayer player)
	{
		List<Transform> removeObject = new List<Transform>();
		foreach(Transform child in player.burgerLeft.transform)
		{
			if(child.CompareTag("Respawn"))
			{
				removeObject.Add(child);
			}
		}
		
		foreach(Transform child in player.burgerCenter.transform)
		{
			if(child.CompareTag("Respawn"))
			{
				removeObject.Add(child);
			}
		}
		
		foreach(Transform child in player.burgerRight.transform)
		{
			if(child.CompareTag("Respawn"))
			{
				removeObject.Add(child);
			}
		}
		
		foreach(Transform child in removeObject)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Handles a press on the bottom player's left row and is ignored unless the game is Playing
	/// and the player's own state is Normal. The SBPlayer count is updated first, so StackBurger
	/// places the piece at the new height and CheckAmount judges the new totals.
	/// </summary>
	public void StackBelowLeft()
	{
		if(state == SBLogicState.Playing && playerBelow.state == SBPlayerState.Normal)
		{
			playerBelow.StackLeft();
			
			ldbAnimation.AddLeft();
			// Only this row stops its base animation before playing it again.
			baseBelowLeft.transform.GetChild(0).animation.Stop();
			baseBelowLeft.transform.GetChild(0).animation.Play();
			
			StackBurger(playerBelow, SBLogicRow.Left);
			CheckAmount(playerBelow);
		}
	}
	
	public void StackBelowCenter()
	{
		if(state == SBLogicState.Playing && playerBelow.state == SBPlayerState.Normal)
		{
			playerBelow.StackCenter();
			
			ldbAnimation.AddCenter();
			baseBelowCenter.transform.GetChild(0).animation.Play();
			
			StackBurger(playerBelow, SBLogicRow.Center);
			CheckAmount(playerBelow);
		}
	}
	
	public void StackBelowRight()
	{
		if(state == SBLogicState.Playing && playerBelow.state == SBPlayerState.Normal)
		{
			playerBelow.StackRight();
			
			ldbAnimation.AddRight();
			baseBelowRight.transform.GetChild(0).animation.Play();
			
			StackBurger(playerBelow, SBLogicRow.Right);
			CheckAmount(playerBelow);
		}
	}
	
	
	/// <summary>
	/// Top-side counterparts of the bottom handlers; they drive bbjAnimation instead.
	/// </summary>
	public void StackAboveLeft()
	{
		if(state == SBLogicState.Playing && playerAbove.state == SBPlayerState.Normal)
		{
			playerAbove.StackLeft();
			
			bbjAnimation.AddLeft();
			baseAboveLeft.transform.GetChild(0).animation.Play();
			
			StackBurger(playerAbove, SBLogicRow.Left);
			CheckAmount(playerAbove);
		}
	}
	
	public void StackAboveCenter()
	{
		if(state == SBLogicState.Playing && playerAbove.state == SBPlayerState.Normal)
		{
			playerAbove.StackCenter();
			
			bbjAnimation.AddCenter();
			baseAboveCenter.transform.GetChild(0).animation.Play();
			
			StackBurger(playerAbove, SBLogicRow.Center);
			CheckAmount(playerAbove);
		}
	}
	
	public void StackAboveRight()
	{
		if(state == SBLogicState.Playing && playerAbove.state == SBPlayerState.Normal)
		{
			playerAbove.StackRight();
			
			bbjAnimation.AddRight();
			baseAboveRight.transform.GetChild(0).animation.Play();
			
			StackBurger(playerAbove, SBLogicRow.Right);
			CheckAmount(playerAbove);
		}
	}
	
	/// <summary>
	/// Spawns one piece for the tapped row and slides it into its slot. Worked example with this
	/// object at the origin, gapY 0.5 and gapFromBelow 4.2: the first piece (cur 1) ends at y -4.2
	/// and the third at -3.2, and on the top side they end at 4.2 and 3.2.
	/// </summary>
	private void StackBurger(SBPlayer player, SBLogicRow row)
	{
		int req = player.reqLeft;
		int cur = player.leftAmount;
		float move = -gapX;
		GameObject burger = player.burgerLeft;
		if(row == SBLogicRow.Center)
		{
			req = player.reqCenter;
			cur = player.centerAmount;
			move = 0;
			burger = player.burgerCenter;
		}
		else if(row == SBLogicRow.Right)
		{
			req = player.reqRight;
			cur = player.rightAmount;
			move = gapX;
			burger = player.burgerRight;
		}
		
		float posX = this.transform.position.x + move;
		float posY = this.transform.position.y - gapFromBelow + ((cur - 1) * gapY);
		// z drops by 0.05 per piece below an offset of -0.5, so pieces keep distinct depths
		// ordered by height; cur 3 gives -0.65.
		float posZ = this.transform.position.z - 0.5f - (cur * 0.05f);
		
		// Pieces start at y 0 and move vertically to their slot.
		Vector3 startPos = new Vector3(posX, 0.0f, posZ);
		Vector3 finishPos = new Vector3(posX, posY, posZ);
		// Negating x and y mirrors the slot through the origin for the top player.
		if(player == playerAbove)
		{
			startPos = new Vector3(-posX, 0.0f, posZ);
			finishPos = new Vector3(-posX, -posY, posZ);
		}
		
		int burgerType = Random.Range(0, BurgerSprite.Length);
		Transform burgerClone = ((GameObject)Instantiate(BurgerSprite[burgerType], startPos, Quaternion.identity)).transform;
		// The step per frame is the distance times this frame's deltaTime, divided by 0.2, so the
		// move takes about 0.2 s while frame time stays near this value. A 4.2-unit drop at 1/60 s
		// gives 0.35 per frame, about 12 frames.
		StartCoroutine(MoveToTarget(burgerClone, finishPos, (Vector3.Distance(burgerClone.position, finishPos) * Time.deltaTime)/0.2f));
		StartCoroutine(PlayBurgerSound());
		burgerClone.transform.localScale = new Vector3(scaleX, scaleY, 1.0f);
		if(player == playerAbove)
		{
			// Rotating about its own position only turns the sprite over and does not move it.
			burgerClone.RotateAround(burgerClone.transform.position, Vector3.forward, 180.0f);
		}
		// Parenting to the row object makes the piece follow the row when ServeBurger moves and
		// scales it.
		burgerClone.parent = burger.transform;
	
		
		if(player == playerAbove)
		{
			// The burst waits 0.2 s, matching the slide time, and plays at the piece's finish
			// point.
			starBurstCuteAbove[starBurstCuteAboveIndex].delayBeforePlay = 0.2f;
			starBurstCuteAbove[starBurstCuteAboveIndex].Play(finishPos, true, false, false);
			starBurstCuteAboveIndex = (starBurstCuteAboveIndex + 1) % starBurstCuteAbove.Length;
		}
		else
		{
			starBurstCuteBelow[starBurstCuteBelowIndex].delayBeforePlay = 0.2f;
			starBurstCuteBelow[starBurstCuteBelowIndex].Play(finishPos, false, false, false);
			starBurstCuteBelowIndex = (starBurstCuteBelowIndex + 1) % starBurstCuteBelow.Length;
		}
	}
	
	/// <summary>
	/// Plays two layered sounds, 0.05 s apart, for each placed piece.
	/// </summary>
	IEnumerator PlayBurgerSound()
	{
		SoundEffectPlayer.Instance.PlayNoiseHitDamped(555.0f);
		yield return new WaitForSeconds(0.05f);
		SoundEffectPlayer.Instance.PlaySwing(555.0f);
	}
	
	/// <summary>
	/// Steps obj toward finishPos by a fixed distance each frame until they are equal; MoveTowards
	/// does not overshoot, so the loop ends exactly on the target. It stops only on arrival, which
	/// is why ServeBurger stops it before placing a customer elsewhere.
	/// </summary>
	IEnumerator MoveToTarget(Transform obj, Vector3 finishPos, float speed)
	{
		while(obj.transform.position != finishPos)
		{
			obj.transform.position = Vector3.MoveTowards(obj.transform.position, finishPos, speed);
			yield return null;
		}
	}
	
	/// <summary>
	/// Uses the same fixed-step approach on localScale.
	/// </summary>
	IEnumerator ScaleTo(Transform obj, Vector3 finishScale, float speed)
	{
		while(obj.transform.localScale != finishScale)
		{
			obj.transform.localScale = Vector3.MoveTowards(obj.transform.localScale, finishScale, speed);
			yield return null;
		}
	}
	
	/// <summary>
	/// Judges the player after each piece, checking loss before win. On a loss, only the first
	/// overfilled row in left, center, right order shows its cross.
	/// </summary>
	private void CheckAmount(SBPlayer player)
	{
		SBPlayer other = (player == playerAbove) ? playerBelow : playerAbove;
		if(player.IsPlayerLose())
		{
			SoundEffectPlayer.Instance.PlayWrong(555.0f);
			if(player.leftAmount > player.reqLeft)
			{
				player.crossLeft.gameObject.SetActive(true);
				player.crossLeft.Play();
			}
			else if(player.centerAmount > player.reqCenter)
			{
				player.crossCenter.gameObject.SetActive(true);
				player.crossCenter.Play();
			}
			else if(player.rightAmount > player.reqRight)
			{
				player.crossRight.gameObject.SetActive(true);
				player.crossRight.Play();
			}
			
			if(player == playerAbove)
			{
				// Started by name, as is the win path's next-round coroutine.
				StartCoroutine("ResetRoundWrongAbove");
			}
			else
			{
				StartCoroutine("ResetRoundWrongBelow");
			}
			
		}
		else if(player.IsPlayerWin())
		{
			// The buttons stay off until a ResetRoundCorrect coroutine enables them again.
			player.DisableButton();
			StartCoroutine(PlaySoundDelay());

			if(player == playerAbove)
			{
				// A top-side win counts for P2; ServeBurger uses the same score to pick the
				// customer's slot.
				ScoreManager.Instance.ScoreP2++;
				
				bbjAnimation.Remember();

				// Shifts the character 2 units toward the middle (down for the top side, up for
				// the bottom); the next round's reset calls ResetPosition on it.
				bbjAnimation.transform.position = new Vector3(bbjAnimation.transform.position.x, bbjAnimation.transform.position.y - 2.0f, bbjAnimation.transform.position.z);
				bbjAnimation.AddSuccess();
				StartCoroutine(ServeBurger(player));
			}
			else
			{															
				ScoreManager.Instance.ScoreP1++;
				
				ldbAnimation.Remember();
				
				ldbAnimation.transform.position = new Vector3(ldbAnimation.transform.position.x, ldbAnimation.transform.position.y + 2.0f, ldbAnimation.transform.position.z);
				ldbAnimation.AddSuccess();
				StartCoroutine(ServeBurger(player));
			}
			
			// When a score reaches 7, the other player is locked out and Flash ends the match, and
			// ServeBurger then skips the next-round reset.
			if(ScoreManager.Instance.IsEitherPlayerEqualToOrOver(7))
			{
				other.DisableButton();
				StartCoroutine(Flash());
			}
		}
	}
	
	
	IEnumerator PlaySoundDelay()
	{
		yield return new WaitForSeconds(0.2f);
		SoundEffectPlayer.Instance.PlayCorrect(555.0f);
	}
	
	/// <summary>
	/// Carries a finished stack to the customer and leaves the customer on screen as a score
	/// marker. After 0.3 s the rows move to serve points and shrink to 0.35 over serveTime, and the
	/// Respawn-tagged pieces are reparented onto the customer's first child. The customer then
	/// moves and shrinks to 0.2 over walkTime and is finally placed in the slot for the current
	/// score.
	/// </summary>
	IEnumerator ServeBurger(SBPlayer player)
	{
		float serveTime = 0.3f;
		float walkTime = 0.3f;
		yield return new WaitForSeconds(0.3f);
		if(player == playerAbove)
		{
			
			StartCoroutine(MoveToTarget(player.burgerLeft.transform, new Vector3(0.83f, 3.07f, 0.0f), ((Vector3.Distance(player.burgerLeft.transform.position, new Vector3(0.83f, 3.07f, 0.0f))) / serveTime) * Time.deltaTime));
			StartCoroutine(ScaleTo(player.burgerLeft.transform, new Vector3(0.35f, 0.35f, 1.0f), ((Vector3.Distance(player.burgerLeft.transform.localScale, new Vector3(0.35f, 0.35f, 1.0f))) / serveTime) * Time.deltaTime));
		
			StartCoroutine(MoveToTarget(player.burgerCenter.transform, new Vector3(0.15f, 1.87f, 0.0f), ((Vector3.Distance(player.burgerCenter.transform.position, new Vector3(0.15f, 1.87f, 0.0f))) / serveTime) * Time.deltaTime));
			StartCoroutine(ScaleTo(player.burgerCenter.transform, new Vector3(0.35f, 0.35f, 1.0f), ((Vector3.Distance(player.burgerCenter.transform.localScale, new Vector3(0.35f, 0.35f, 1.0f))) / serveTime) * Time.deltaTime));
			
			StartCoroutine(MoveToTarget(player.burgerRight.transform, new Vector3(-0.51f, 3.07f, 0.0f), ((Vector3.Distance(player.burgerRight.transform.position, new Vector3(-0.51f, 3.07f, 0.0f))) / serveTime) * Time.deltaTime));
			StartCoroutine(ScaleTo(player.burgerRight.transform, new Vector3(0.35f, 0.35f, 1.0f), ((Vector3.Distance(player.burgerRight.transform.localScale, new Vector3(0.35f, 0.35f, 1.0f))) / serveTime) * Time.deltaTime));
			
			// The extra 0.05 s lets the move and scale coroutines reach their targets before the
			// pieces are reparented.
			yield return new WaitForSeconds(serveTime + 0.05f);
			
			// move all to inside customer object
			List<Transform> removeObject = new List<Transform>();
			foreach(Transform child in player.burgerLeft.transform)
			{
				if(child.CompareTag("Respawn"))
				{
					removeObject.Add(child);
				}
			}
			
			foreach(Transform child in player.burgerCenter.transform)
			{
				if(child.CompareTag("Respawn"))
				{
					removeObject.Add(child);
				}
			}
			
			foreach(Transform child in player.burgerRight.transform)
			{
				if(child.CompareTag("Respawn"))
				{
					removeObject.Add(child);
				}
			}
			
			foreach(Transform child in removeObject)
			{
				// Reparenting makes the pieces travel and scale with the customer and keeps them
				// out of the rows that the next round resets.
				child.parent = player.currentCustomer.transform.GetChild(0).transform;
			}
			
			SoundEffectPlayer.Instance.PlayNext(555.0f);
			
			System.Collections.IEnumerator moveRoutine = MoveToTarget(player.currentCustomer.transform, new Vector3(0.0f, 1.55f, 0.0f), ((Vector3.Distance(player.currentCustomer.transform.position, new Vector3(0.0f, 1.55f, 0.0f))) / walkTime) * Time.deltaTime);
			StartCoroutine(moveRoutine);
			StartCoroutine(ScaleTo(player.currentCustomer.transform, new Vector3(0.2f, 0.2f, 1.0f), ((Vector3.Distance(player.currentCustomer.transform.localScale, new Vector3(0.2f, 0.2f, 1.0f))) / walkTime) * Time.deltaTime));
			
			yield return new WaitForSeconds(walkTime + 0.02f);
			
			// Stops the move routine so that, if it had not arrived yet, it cannot keep pulling
			// the customer toward (0, 1.55) after the direct placement below; the scale routine
			// keeps running.
			StopCoroutine(moveRoutine);
			
			SoundEffectPlayer.Instance.PlaySunScore2(555.0f);
			
			// Seven slots along a shallow arc, indexed by score minus one; a ScoreP2 of 3 gives x
			// 0.75, y 1.43.
			float[] posX = new float[7] { 2.25f,
				                          1.50f,
			    					      0.75f,
									      0.00f,
									      -0.75f,
					                      -1.50f,
								          -2.25f};
			
			float[] posY = new float[7] { 1.52f,
				                          1.47f,
			    					      1.43f,
									      1.40f,
									      1.43f,
					                      1.47f,
								          1.52f};
			
			player.currentCustomer.transform.position = new Vector3(posX[ScoreManager.Instance.ScoreP2-1],
								                                    posY[ScoreManager.Instance.ScoreP2-1],
								                                    0.0f);
			
			
			// Sets fixed sorting orders: 4 for the customer sprite and 5 for the first child of
			// each of its children.
			player.currentCustomerSprite.sortingOrder = 4;
			foreach(Transform child in player.currentCustomerSprite.transform)
			{
				child.GetChild(0).renderer.sortingOrder = 5;
			}
			
			player.currentCustomer.transform.GetChild(0).animation.Play("CustomerShow");
			player.currentCustomer.transform.GetChild(0).animation.PlayQueued("CustomerBounce");
			// Clearing the references leaves this customer in the scene but unlinked;
			// CreateCustomer sets new references next round.
			player.currentCustomer = null;
			player.currentCustomerSprite = null;
		
			if(!ScoreManager.Instance.IsEitherPlayerEqualToOrOver(7))
			{
				StartCoroutine("ResetRoundCorrectAbove");
			}
		}
		else
		{
			// Bottom branch: the same steps with mirrored targets, indexed by ScoreP1.
			StartCoroutine(MoveToTarget(player.burgerLeft.transform, new Vector3(-0.83f, -3.07f, 0.0f), ((Vector3.Distance(player.burgerLeft.transform.position, new Vector3(-0.83f, -3.07f, 0.0f))) / serveTime) * Time.deltaTime));
			StartCoroutine(ScaleTo(player.burgerLeft.transform, new Vector3(0.35f, 0.35f, 1.0f), ((Vector3.Distance(player.burgerLeft.transform.localScale, new Vector3(0.35f, 0.35f, 1.0f))) / serveTime) * Time.deltaTime));
		
			StartCoroutine(MoveToTarget(player.burgerCenter.transform, new Vector3(-0.15f, -1.87f, 0.0f), ((Vector3.Distance(player.burgerCenter.transform.position, new Vector3(-0.15f, -1.87f, 0.0f))) / serveTime) * Time.deltaTime));
			StartCoroutine(ScaleTo(player.burgerCenter.transform, new Vector3(0.35f, 0.35f, 1.0f), ((Vector3.Distance(player.burgerCenter.transform.localScale, new Vector3(0.35f, 0.35f, 1.0f))) / serveTime) * Time.deltaTime));
			
			StartCoroutine(MoveToTarget(player.burgerRight.transform, new Vector3(0.51f, -3.07f, 0.0f), ((Vector3.Distance(player.burgerRight.transform.position, new Vector3(0.51f, -3.07f, 0.0f))) / serveTime) * Time.deltaTime));
			StartCoroutine(ScaleTo(player.burgerRight.transform, new Vector3(0.35f, 0.35f, 1.0f), ((Vector3.Distance(player.burgerRight.transform.localScale, new Vector3(0.35f, 0.35f, 1.0f))) / serveTime) * Time.deltaTime));
			
			yield return new WaitForSeconds(serveTime + 0.05f);
			
			// move all to customer object
			List<Transform> removeObject = new List<Transform>();
			foreach(Transform child in player.burgerLeft.transform)
			{
				if(child.CompareTag("Respawn"))
				{
					removeObject.Add(child);
				}
			}
			
			foreach(Transform child in player.burgerCenter.transform)
			{
				if(child.CompareTag("Respawn"))
				{
					removeObject.Add(child);
				}
			}
			
			foreach(Transform child in player.burgerRight.transform)
			{
				if(child.CompareTag("Respawn"))
				{
					removeObject.Add(child);
				}
			}
			
			foreach(Transform child in removeObject)
			{
				child.parent = player.currentCustomer.transform.GetChild(0).transform;
			}
			
			SoundEffectPlayer.Instance.PlayNext(555.0f);
			
			System.Collections.IEnumerator moveRoutine = MoveToTarget(player.currentCustomer.transform, new Vector3(0.0f, -1.55f, 0.0f), ((Vector3.Distance(player.currentCustomer.transform.position, new Vector3(0.0f, -1.55f, 0.0f))) / walkTime) * Time.deltaTime);
			StartCoroutine(moveRoutine);
			StartCoroutine(ScaleTo(player.currentCustomer.transform, new Vector3(0.2f, 0.2f, 1.0f), ((Vector3.Distance(player.currentCustomer.transform.localScale, new Vector3(0.2f, 0.2f, 1.0f))) / walkTime) * Time.deltaTime));
			
			yield return new WaitForSeconds(walkTime + 0.02f);
			
			StopCoroutine(moveRoutine);
			
			SoundEffectPlayer.Instance.PlaySunScore1(555.0f);
			
			// A ScoreP1 of 3 gives x -0.75, y -1.43.
			float[] posX = new float[7] { -2.25f,
				                          -1.50f,
			    					      -0.75f,
									      0.00f,
									      0.75f,
					                      1.50f,
								          2.25f};
			
			float[] posY = new float[7] { -1.52f,
				                          -1.47f,
			    					      -1.43f,
									      -1.40f,
									      -1.43f,
					                      -1.47f,
								          -1.52f};
			
			player.currentCustomer.transform.position = new Vector3(posX[ScoreManager.Instance.ScoreP1-1],
								                                    posY[ScoreManager.Instance.ScoreP1-1],
								                                    0.0f);
			
			player.currentCustomerSprite.sortingOrder = 4;
			foreach(Transform child in player.currentCustomerSprite.transform)
			{
				child.GetChild(0).renderer.sortingOrder = 5;
			}
			
			player.currentCustomer.transform.GetChild(0).animation.Play("CustomerShow");
			player.currentCustomer.transform.GetChild(0).animation.PlayQueued("CustomerBounce");
			
			player.currentCustomer = null;
			player.currentCustomerSprite = null;
			if(!ScoreManager.Instance.IsEitherPlayerEqualToOrOver(7))
			{
				StartCoroutine("ResetRoundCorrectBelow");
			}
		}
	}
	
	/// <summary>
	/// Spawns a player's customer below the screen at y -6.15 and walks it to the player's edge at
	/// 4.15 or -4.15, moving 0.1 units per frame.
	/// </summary>
	private void CreateCustomer(SBPlayer player)
	{
		Vector3 startPos = new Vector3(0.0f, -6.15f, 0.0f);
		Vector3 finishPos = new Vector3(0.0f, -4.15f, 0.0f);
		if(player == playerAbove)
		{
			finishPos = new Vector3(0.0f, 4.15f, 0.0f);
		}
		
		Transform customerClone = ((GameObject)Instantiate(customerSprite, startPos, Quaternion.identity)).transform;
		StartCoroutine(MoveToTarget(customerClone, finishPos, 0.1f));
		StartCoroutine(PlayAnimationWithDelay(customerClone));
		customerClone.transform.localScale = new Vector3(scaleX, scaleY, 1.0f);
		if(player == playerAbove)
		{
			// Rotating 180 degrees about the origin moves the clone to the top and turns it over,
			// so the top customer comes down from about y 6 to 4.15.
			customerClone.RotateAround(Vector3.zero, Vector3.forward, 180.0f);
		}
		customerClone.parent = player.transform;
		player.currentCustomer = customerClone.gameObject;
		// The first child's renderer is cast to SpriteRenderer; ServeBurger raises its sorting
		// order later.
		player.currentCustomerSprite = (SpriteRenderer)player.currentCustomer.transform.GetChild(0).renderer;
	}
	
	/// <summary>
	/// Plays the appear sound, then the show animation followed by the queued bounce, 0.1 s after
	/// spawn.
	/// </summary>
	IEnumerator PlayAnimationWithDelay(Transform obj)
	{
		yield return new WaitForSeconds(0.1f);
		SoundEffectPlayer.Instance.PlayOrchestralHit(555.0f);
		obj.transform.GetChild(0).animation.Play("CustomerShow");
		obj.transform.GetChild(0).animation.PlayQueued("CustomerBounce");
	}
	
	private void CreateShadowBurger(SBPlayer player)
	{
		CreateShadowBurgerRow(player, SBLogicRow.Left);
		CreateShadowBurgerRow(player, SBLogicRow.Center);
		CreateShadowBurgerRow(player, SBLogicRow.Right);
	}
	
	/// <summary>
	/// Lays one shadow for each required piece in the row, at the same slots StackBurger fills.
	/// With req 3, i 0 gets y -3.2, i 1 gets -3.7 and i 2 gets -4.2, matching pieces 3, 2 and 1.
	/// </summary>
	private void CreateShadowBurgerRow(SBPlayer player, SBLogicRow row)
	{
		int req = player.reqLeft;
		float move = -gapX;
		GameObject burger = player.burgerLeft;
		if(row == SBLogicRow.Center)
		{
			req = player.reqCenter;
			move = 0;
			burger = player.burgerCenter;
		}
		else if(row == SBLogicRow.Right)
		{
			req = player.reqRight;
			move = gapX;
			burger = player.burgerRight;
		}
		
		for(int i = 0; i < req; i++)
		{
			float posX = this.transform.position.x + move;
			float posY = this.transform.position.y - gapFromBelow + ((req - i - 1) * gapY);
			// Shadows sit at this object's z plus 0.05 per step, while pieces sit from 0.5 below
			// it, so pieces always have lower z than shadows.
			float posZ = this.transform.position.z + (i*0.05f);
			Vector3 pos = new Vector3(posX, posY, posZ);
			int shadowType = 0;
			
			Transform shadow = ((GameObject)Instantiate(shadowSprite[shadowType], pos, Quaternion.identity)).transform;
			shadow.transform.localScale = new Vector3(scaleX, scaleY, 1.0f);
			if(player == playerAbove)
			{
				shadow.RotateAround(Vector3.zero, Vector3.forward, 180.0f);
			}
			shadow.parent = burger.transform;
		}
	}
	
	/// <summary>
	/// Ends the match: both sides are locked, after 1.25 s the camera's GameSet runs, and 2 s later
	/// the result screen opens with both scores and the judgment.
	/// </summary>
	IEnumerator Flash()
	{
		StopGameRoutine();
		
		yield return new WaitForSeconds(1.25f);
		CameraControl.Instance.GameSet();
		yield return new WaitForSeconds(2.0f);
		
		SceneTransitionManager.GoToResultScreen (
		                                         ScoreManager.Instance.ScoreP1,
		                                         ScoreManager.Instance.ScoreP2,
		                                         "Stacked",
		                                         "Burger",
			                                     ScoreManager.Instance.Judgment()
		                                        );
	}
	
	/// <summary>
	/// In AI matches, marks the top player as AI and starts SBAIManager; otherwise nothing changes.
	/// </summary>
	public void SetPlayState()
	{
		// we should switch the ai
		if(MatchManager.isAi)
		{
			playerAbove.isAI = true;
			SBAIManager.Instance.StartAI();
		}
		
	}
}

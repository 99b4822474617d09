/*
 * Runs the bomb volley between a lower and an upper character. A per-frame coroutine turns screen
 * touches into hits, counts down each side's hit cooldown, and raises a warning while the bomb is
 * near the side it is heading to. A hit that lands within hitableRadius sends the bomb to the
 * other side and flips goingToAbove, which both the warning check and the AI routine read.
 * AboveBombed and BelowBombed award the point to the opposite side and start BombShakeRestart.
 * That coroutine locks input, plays the explosion, then either ends the match or resets the round.
 * When enabled, the AI controls only the upper side.
 */
using UnityEngine;
using System.Collections;

public class BFMainLogic : MonoBehaviour {
	// Above and below refers to normal direction.
	public GameObject bombEffect;
	public Transform hittingZoneBelow;
	public Transform hittingZoneAbove;				// These two are for calculations.
	public Transform characterBelow;
	public Transform characterAbove;				// These two are for visuals.(Image Scaling, Pivot, etc.)
	public Transform bombTransform;
	public BFBomb bomb;
	public BFSpine ldb, bbj;
	public BFCats catsBelow, catsAbove;
	public BFFortress fortressBelow, fortressAbove;
	public BFSpotlight spotlightBelow, spotlightAbove;
	public FXAnimation handBelow, handAbove;
	public float hitableRadius = 0.4f;			// The distance that each characters can hit the bomb.
	public float hitCooldown = 0.6f;

	[Header("Effects")]
	public FXAnimation critAbove;
	public FXAnimation critBelow;
	public FXAnimation critLineAbove, critLineBelow;
	public FXAnimation cuteStar;
	public FXAnimation nice;
	public FXAnimation smoke;
	public FXAnimation bombAnimation;
	public FXAnimation arrowDown;
	public FXAnimation exclaimation;

	/// <summary>
	/// Seconds left before each side may swing again; counted down every frame and set to
	/// hitCooldown by each swing, whether or not it connects.
	/// </summary>
	private float aboveCooldown, belowCooldown;
	/// <summary>
	/// Squared hitableRadius (0.16 for the default 0.4), so the per-frame distance checks can
	/// compare sqrMagnitude without a square root.
	/// </summary>
	private float sqrRadius;
	/// <summary>
	/// True while an explosion plays out; both hit methods return at once, so neither player nor AI
	/// can hit until the round resets.
	/// </summary>
	private bool locked;
	private IEnumerator updateEnumerator;
	private float sqrDistBelow, sqrDistAbove;
	/// <summary>
	/// goingToAbove is true while the bomb travels toward the upper side; warningOn stops the
	/// warning effects from restarting every frame.
	/// </summary>
	private bool goingToAbove, warningOn;

	/// <summary>
	/// Set once the AI has rolled its early-hit chance for the current approach, so it rolls at
	/// most once; cleared by a close AI hit or a round reset.
	/// </summary>
	private bool isEarlyHitCalculated;

	/// <summary>
	/// Set by ResetRound when the AI's upper side must serve; AIRoutine then swings once after a
	/// short random delay and clears it.
	/// </summary>
	private bool isAiServing;
	private float notNoticeCounter;

	void Start() {
		sqrRadius = hitableRadius * hitableRadius;
		StartLogic();
	}

	IEnumerator UpdateRoutine() {
		while(true) {
			aboveCooldown -= Time.deltaTime;
			belowCooldown -= Time.deltaTime;

			// The lower half of the screen drives the lower side; the upper half is read only when
			// no AI controls that side.
			if(InputUtility.IsTouchedScreenPartHorizontal(1, 1, false)) {
				BelowHit();
				fortressBelow.Blink();
			}
			if(!MatchManager.isAi && InputUtility.IsTouchedScreenPartHorizontal(1, 1, true)) {
				AboveHit();
				fortressAbove.Blink();
			}

			// The warning fires only for the side the bomb is heading toward, so a bomb still
			// inside the zone it was just hit from raises nothing.
			sqrDistBelow = (bombTransform.position - hittingZoneBelow.position).sqrMagnitude;
			sqrDistAbove = (bombTransform.position - hittingZoneAbove.position).sqrMagnitude;
			if(sqrDistBelow < sqrRadius && !goingToAbove) {
				ldb.Detect();
				if(!warningOn) {
					exclaimation.Play(ldb.transform.position);
					bomb.StartBlink();
					handBelow.Play();
					warningOn = true;
				}
			}
			else if(sqrDistAbove < sqrRadius && goingToAbove) {
				bbj.Detect();
				if(!warningOn) {
					exclaimation.Play(bbj.transform.position, true);
					bomb.StartBlink();
					if(!MatchManager.isAi)
						handAbove.Play();
					warningOn = true;
				}
			}
			else {
				exclaimation.Stop();
				bomb.StopBlink();
				warningOn = false;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Stops only the update coroutine; an AIRoutine started by RunAI keeps running.
	/// </summary>
	public void StopLogic() {
		if(updateEnumerator != null)
			StopCoroutine(updateEnumerator);
	}

	public void Setup() {
		ResetRound();

		handAbove.Stop();
		handBelow.Stop();
	}

	public void Intro() {
		CameraControl.Instance.GetComponent<BFFollowBomb>().PlayIntroSequence();
	}

	public void StartLogic() {
		// Shows the tap hint for the side that holds the bomb; the upper hint is skipped under AI.
		if(goingToAbove) handBelow.Play();
		else if(!MatchManager.isAi) handAbove.Play();

		updateEnumerator = UpdateRoutine();
		StartCoroutine(updateEnumerator);
	}

	/// <summary>
	/// Each call starts another AIRoutine, so it should run once per match.
	/// </summary>
	public void RunAI() {
		if(MatchManager.isAi) {
			Debug.Log("AI : Starting AI");
			StartCoroutine(AIRoutine());
		}
	}

	IEnumerator AIRoutine() {
		// Bomb speeds at or below perfectThreshold give the AI its best odds, and speeds at or
		// above weakestThreshold give its worst; the hard AI uses a higher band.
		float perfectThreshold = MatchManager.isHardAi ? 1f : 0.8f;
		float weakestThreshold = MatchManager.isHardAi ? 1.3f : 0.95f;
		// Random multiple of hitableRadius marking the outer edge of the early-hit band; rerolled
		// after each early roll.
		float earlyHitRadius = Random.Range(1.1f, 1.5f);
		notNoticeCounter = 0f;

		while(true) {
			if(isAiServing) {					// AI serve
				Debug.Log("AI : Wait for serve");
				yield return new WaitForSeconds(Random.Range(0.5f, 1.1f));
				AboveHit();			// hits
				Debug.Log("AI : Serve");
				isAiServing = false;
			}
			else if(aboveCooldown < 0f && !locked && goingToAbove) {
				// Maps the bomb speed into 0..1 across the band; for example, an easy AI at speed
				// 0.875 gets 0.5.
				float lerpValue = Mathf.InverseLerp (perfectThreshold, weakestThreshold, bomb.speedForRead);
				float dist = Vector3.Distance(hittingZoneAbove.position, bombTransform.position);
				// Inside half the radius (0.2 with the default 0.4) a swing always lands, so the
				// AI only rolls whether it notices the bomb.
				if(dist < hitableRadius * 0.5f) {
					// ai should miss sometimes
					float noticeChance = Mathf.Lerp(1f, 0.5f, lerpValue);
					float noticeRandomized = Random.value;
					if(noticeRandomized < noticeChance) {
						// AI hitted
						Debug.Log("AI : Hitted after " + notNoticeCounter + " tries. CHANCE : " + noticeChance);
						AboveHit();
						isEarlyHitCalculated = false;
						notNoticeCounter = 0f;
					}
					else {
						notNoticeCounter ++;
						// AI not notice
						yield return new WaitForSeconds(Random.Range(MatchManager.isHardAi ? 0.02f : 0.035f, MatchManager.isHardAi ? 0.04f : 0.07f));
						Debug.Log("AI : <color=red>Not notice #" + notNoticeCounter + " CHANCE : " + noticeChance + "</color>");
					}
				}
				else if(!isEarlyHitCalculated && dist < hitableRadius * earlyHitRadius){
					// ai should hit early
					float earlyHitPercentage = Mathf.Lerp(0f, MatchManager.isHardAi ? 0.25f : 0.4f, lerpValue);
					float earlyHitRandomized = Random.value;
					Debug.Log("AI : Early hit RADIUS : " + earlyHitRadius + " RAND : " + earlyHitRandomized + " PERCENT : " + earlyHitPercentage);
					if(earlyHitRandomized < earlyHitPercentage) {
						Debug.Log("AI : <color=red>Early hitted.</color>");
						AboveHit();
					}
					// Marked as rolled whether or not it swung.
					isEarlyHitCalculated = true;
					earlyHitRadius = Random.Range(1.1f, 1.5f);
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Any swing that passes the lock and cooldown checks plays the animation and restarts the
	/// cooldown, but only one within hitableRadius of the lower zone sends the bomb up.
	/// </summary>
	public void BelowHit() {
		if(locked) return;		// player input locked
		if(belowCooldown > 0f){
			return;			// hitting cooldown not passed
		}

		ldb.Repel();
		SoundEffectPlayer.Instance.PlaySwing();

		belowCooldown = hitCooldown;
		float dist = Vector3.Distance(hittingZoneBelow.position, bombTransform.position);
		if(dist < hitableRadius) {
			if(bomb.critical) nice.Play(ldb.transform.position);

			bomb.GoToBBJ();
			// Flipping direction moves the warning check and the AI's gating to the other side.
			goingToAbove = true;
			
			ldb.detecting = false;			// let the fencer have a chance at aiming again
			bbj.detecting = false;

			// detection animation
			handBelow.Stop();

			// starbuzz upon success
			if(bomb.critical) { critBelow.Play(); critLineBelow.Play(); }
			else cuteStar.Play(ldb.transform.position);
		}
	}
	/// <summary>
	/// Mirrors BelowHit for the upper side; both the player and AIRoutine call it.
	/// </summary>
	public void AboveHit() {
		if(locked) return;		// player input locked
		if(aboveCooldown > 0f) {
			Debug.Log("Waiting for cooldown..");
			return;			// hitting cooldown not passed
		}

		bbj.Repel();
		SoundEffectPlayer.Instance.PlaySwing();

		// Set before the range check, so a missed swing also blocks the next one for hitCooldown
		// seconds.
		aboveCooldown = hitCooldown;
		float dist = Vector3.Distance(hittingZoneAbove.position, bombTransform.position);
		if(dist < hitableRadius) {
			if(bomb.critical) nice.Play(bbj.transform.position, true);

			bomb.GoToLDB();
			goingToAbove = false;
			
			ldb.detecting = false;			// let the fencer have a chance at aiming again
			bbj.detecting = false;

			// detection animation
			handAbove.Stop();

			// starbuzz upon success
			if(bomb.critical) { critAbove.Play(); critLineAbove.Play(); }
			else cuteStar.Play(bbj.transform.position, true);
		}
	}

	/// <summary>
	/// The lower side wins the point. The fall animation and fortress state depend on whether the
	/// bomb was critical; BelowBombed mirrors this and gives the point to ScoreP2.
	/// </summary>
	public void AboveBombed() {
		ldb.Win();

		smoke.Play(bbj.transform.position, true);

		handAbove.Stop();

		bbj.Fall();
		if(bomb.critical) {
			bbj.FallCritical();
			fortressAbove.Critical();
		}
		else {
			bbj.FallNormal();
			fortressAbove.Normal();
		}
		ScoreManager.Instance.ScoreP1 ++;

		// screen effect
		Instantiate(bombEffect, hittingZoneAbove.position, Quaternion.identity);
		StartCoroutine(BombShakeRestart());

		// bomb animation
		bombAnimation.Play(bbj.transform.position, true);
		catsBelow.Scored(arrowDown, false);
	}

	public void BelowBombed() {
		bbj.Win();
		
		smoke.Play(ldb.transform.position, false);

		handBelow.Stop();

		ldb.Fall();
		if(bomb.critical) {
			ldb.FallCritical();
			fortressBelow.Critical();
		}
		else {
			ldb.FallNormal();
			fortressBelow.Normal();
		}
		ScoreManager.Instance.ScoreP2 ++;

		// screen effect
		Instantiate(bombEffect, hittingZoneBelow.position, Quaternion.identity);
		StartCoroutine(BombShakeRestart());

		// bomb animation
		bombAnimation.Play(ldb.transform.position);
		catsAbove.Scored(arrowDown, true);
	}

	/// <summary>
	/// After 1.45 s, a combined score of seven or more (for example 4 to 3) plays the game-set
	/// effect, waits 3 s and opens the result screen, leaving locked set. Otherwise the round
	/// resets and input unlocks.
	/// </summary>
	IEnumerator BombShakeRestart() {
		locked = true;
		bomb.Hide();
		exclaimation.Stop();

		CameraControl.Instance.LetterboxOn();
		SoundEffectPlayer.Instance.PlayBomb();
		if (bomb.critical) {
			SoundEffectPlayer.Instance.PlayCheers();
		}
		CameraControl.Instance.Shake(0.50f, 0.50f);

		yield return new WaitForSeconds(1.45f);

		if (ScoreManager.Instance.IsSumEqualToOrOver(7))
		{
			CameraControl.Instance.GameSet();

			yield return new WaitForSeconds(3);

			SceneTransitionManager.GoToResultScreen(
				ScoreManager.Instance.ScoreP1, 
				ScoreManager.Instance.ScoreP2, 
				"Bombed",
				"Times", 
				ScoreManager.Instance.Judgment()
			);
		} else {
			
		CameraControl.Instance.WhiteSwipe(1f);
		CameraControl.Instance.LetterboxOff();
		ResetRound();
		locked = false;
		
		}
	}

	/// <summary>
	/// Prepares a fresh round: restarts the scenery, clears the AI's per-approach state, picks the
	/// server and places the bomb at that server's zone.
	/// </summary>
	private void ResetRound() {
		spotlightAbove.Random();
		spotlightBelow.Random();
		fortressBelow.Reset();
		fortressAbove.Reset();
		isEarlyHitCalculated = false;
		notNoticeCounter = 0f;

		// The trailing side serves. If ScoreP1 leads, goingToAbove is false and the upper side
		// serves; a tie picks the server at random.
		goingToAbove = ScoreManager.Instance.ScoreP1 > ScoreManager.Instance.ScoreP2 ? false
						: ScoreManager.Instance.ScoreP1 < ScoreManager.Instance.ScoreP2 ? true
						: Random.value < 0.5f;

		// Under AI the upper side serves by itself through AIRoutine.
		if(MatchManager.isAi && !goingToAbove)
			isAiServing = true;

		// goingToAbove true means the lower side holds the bomb and serves it upward.
		if(goingToAbove) {
			bombTransform.position = hittingZoneBelow.position;
			ldb.Serve();
			bbj.Idle();

			handBelow.Play();
			handAbove.Stop ();
		}
		else {
			bombTransform.position = hittingZoneAbove.position;
			bbj.Serve ();
			ldb.Idle ();

			if(!MatchManager.isAi)
				handAbove.Play();
			handBelow.Stop();
		}
		

		// Restarts the bomb and clears any leftover blink and the transform offsets left by the
		// fall animations.
		bomb.Show();
		bomb.RestartBomb();
		bomb.StopBlink();
		bbj.ResetTransform();
		ldb.ResetTransform();
	}
}

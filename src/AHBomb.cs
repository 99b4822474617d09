/*
 * Drives the single bomb of each round. PlayBomb starts MoveBomb, which waits a round-scaled
 * delay, resets the bomb at the origin and shows it, then launches it vertically toward one side
 * at the round's initial speed. Each frame, Update spins the bomb, applies currentSpeed to the
 * physics velocity and keeps its path at least 30 degrees off horizontal. Head collisions raise
 * currentSpeed, scaled by how fast that player's head was sliding. Entering a dead zone hands the
 * round to AHLogic.EndRound, which calls BombBomb to hide the bomb.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class AHBomb : MonoBehaviour {

	public SpriteRenderer bombSprite;
	public Animation bombSpawnAnim;
	public AHCharacterHead[] characterHeads;
	public FXAnimation hitHeadEffect;
	public FXAnimation hitWallEffect;

	public ParticleSystem snowflake;

	private const float maxIncreaseSpeedMultiplier = 1;
	private const float maxCapSpeed = 70f;

	private int hitCount = 0;

	/// <summary>
	/// Both tables are indexed by round (1 to 7 in play; index 0 is unused). speedGrowAdds[round]
	/// lists the speed added on the first, second and later head hits, and its last entry is reused
	/// for every further hit.
	/// </summary>
	private float[] initialSpeeds = new float[] { 0, 5, 5, 5.5f, 5.5f, 6f, 6.5f, 6.5f};
	private float[][] speedGrowAdds = new float[][] { new float[1], new float[] { 1.5f, 1}, new float[] { 1.5f, 1.25f, 1 }, new float[] { 2, 1.5f, 1 }, new float[] { 2, 2, 1.5f, 1 }, new float[] { 2.5f, 2, 2, 1 }, new float[] { 2.5f, 2.5f, 2, 1 }, new float[] { 3, 2.5f, 2, 1.5f, 1 }};

	/// <summary>
	/// Seconds the bomb stays visible and still after spawning before it is launched, indexed by
	/// round.
	/// </summary>
	private float[] bombDelayMoving = new float[] { 0, 1.0f, 0.9f, 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.6f};
	private const float minScaleHitEffect = 0.55f;
	private const float maxScaleHitEffect = 1.20f;

	private float delaySpawnFrom = 0.5f;
	private float delaySpawnTo = 0.3f;

	public bool showEffectOnReflect = true;

	private int currentRound = 0;

	private float currentSpeed = 0;
	private float rotationFactor = 100f;

	private Rigidbody2D r2d;
	private Transform bombTransform;
	private float rotationSpeed;
	/// <summary>
	/// A head hit sets this and Update clears it, so several head contacts reported before the next
	/// frame count as one reflection.
	/// </summary>
	private bool justReflect = false;
	/// <summary>
	/// A head hit adds speed only when that head differs from the previous scoring head, so the
	/// bomb must pass between the players to speed up.
	/// </summary>
	private AHCharacterHead lastHitHead = null;

	// Use this for initialization
	void Start() {
		r2d = GetComponent<Rigidbody2D>();
		bombTransform = transform;
		bombSprite.enabled = false;
	}

	public float GetCurrentSpeed() {
		return currentSpeed;
	}

	public float GetDirection() {
		return Mathf.Sign(r2d.velocity.y);
	}

	void OnCollisionEnter2D(Collision2D col) {

		var head = col.collider.GetComponent<AHCharacterHead>();

		if (!justReflect && head != null) {
			justReflect = true;
			if (lastHitHead != head) {
				float velo = head.player.GetVelo();
				// Lerp clamps velo/70 to 0..1, so a head speed of 35 gives a multiplier of 1.5,
				// and 70 or more gives 2. On the first hit in round 3, 2 * 1.5 = 3 is added to the
				// starting 5.5.
				float hitSpeedMultiplier = 1 + Mathf.Lerp(0, maxIncreaseSpeedMultiplier, velo / maxCapSpeed);
				currentSpeed += speedGrowAdds[currentRound][Mathf.Min(hitCount, speedGrowAdds[currentRound].Length - 1)] * hitSpeedMultiplier;

				rotationSpeed = currentSpeed * rotationFactor;
				hitCount++;

				// The same ratio sizes the hit effect: a head speed of 35 gives 0.875, between
				// 0.55 and 1.2.
				float size = Mathf.Lerp(minScaleHitEffect, maxScaleHitEffect, velo / maxCapSpeed);
				hitHeadEffect.Play(col.contacts[0].point, false, false, false, new Vector3(size, size, size));
				head.GrowHead();

				lastHitHead = head;

				// Play swipe sound depending on attacker
				if (head.player == AHLogic.Instance.playerBelow) {
					SoundEffectPlayer.Instance.PlaySwipeBomb1();
				} else if (head.player == AHLogic.Instance.playerAbove) {
					SoundEffectPlayer.Instance.PlaySwipeBomb2();
				}
			}
		}

		var wall = col.collider.GetComponent<AHWall>();
		// Wall hits make sound and effects only while the bomb is visible.
		if (wall != null && bombSprite.enabled) {
			SoundEffectPlayer.Instance.PlayBaseballHit1();

			if (showEffectOnReflect) {
				hitWallEffect.Play(col.contacts[0].point);
			}
		}
	}

	// Update is called once per frame
	void Update() {
		bombTransform.rotation *= Quaternion.Euler(0, 0, rotationSpeed * Time.deltaTime);

		// Physics bounces change only the direction; the speed always comes from currentSpeed.
		r2d.velocity = r2d.velocity.normalized * currentSpeed;

		justReflect = false;

		float MIN_BOMB_SLOPE_SIN2 = Mathf.Sin(30 * Mathf.Deg2Rad);
		float currentSin = r2d.velocity.normalized.y;
		float currentAbsSin = Mathf.Abs(currentSin);
		// If the direction is within 30 degrees of horizontal (|sin| below 0.5), it is snapped to
		// exactly 30 degrees, keeping the signs of both axes and the magnitude. A zero velocity
		// stays zero because its magnitude is 0.
		if (currentAbsSin < MIN_BOMB_SLOPE_SIN2) {
			bool caseTurnX = true;
			//do not need to consider case move up or move down, only consider horizontal is larger or vertical is larger
			if (caseTurnX) {
				float newCos = Mathf.Sign(r2d.velocity.x) * Mathf.Sqrt(1 - Mathf.Pow(MIN_BOMB_SLOPE_SIN2, 2));
				r2d.velocity = r2d.velocity.magnitude * new Vector2(newCos, MIN_BOMB_SLOPE_SIN2 * Mathf.Sign(r2d.velocity.y));
			}
		}
	}

	void FixedUpdate() {

	}

	public void PlayBomb(int round) {

		currentRound = round;
		StartCoroutine(MoveBomb());
	}

	IEnumerator MoveBomb() {

		// The ratio round/maxRound moves the delay from 0.5 s toward 0.3 s: round 1 waits about
		// 0.47 s and round 7 waits 0.3 s.
		yield return new WaitForSeconds(Mathf.Lerp(delaySpawnFrom, delaySpawnTo, AHLogic.Instance.GetRoundRatio()));

		bombTransform.position = Vector3.zero;
		bombTransform.rotation = Quaternion.identity;
		bombSprite.enabled = true;
		bombSpawnAnim.Play();
		snowflake.Play();
		showEffectOnReflect = true;
		SoundEffectPlayer.Instance.PlayOrchestralHit();

		// Clears the previous round's motion and hit history, so the first hit of the new round
		// uses the first speedGrowAdds entry.
		r2d.velocity = Vector2.zero;
		rotationSpeed = 0;
		hitCount = 0;
		lastHitHead = null;
		justReflect = false;

		yield return new WaitForSeconds(bombDelayMoving[currentRound]);

		//if P1 score is not higher than P2 score, the bomb moves downward (-1), otherwise upward (+1)
		int comparedSide = -1;
		if (ScoreManager.Instance.ScoreP1 <= ScoreManager.Instance.ScoreP2) {
			comparedSide = -1;
		}
		else {
			comparedSide = 1;
		}
		// Before normalizing, x is random in -1..1 and y is ±1, so the launch is at least 45
		// degrees from horizontal. The bomb moves downward whenever ScoreP1 does not exceed
		// ScoreP2, ties included.
		Vector2 dir = Vector2.Lerp(new Vector2(-1, comparedSide), new Vector2(1, comparedSide), Random.Range(0, 1f)).normalized;
		currentSpeed = initialSpeeds[currentRound];
		rotationSpeed = currentSpeed * rotationFactor;
		r2d.velocity = dir * currentSpeed;
	}

	void OnTriggerStay2D(Collider2D col) {
		var noEffectZone = col.GetComponent<AHNoEffectZone>();
		if (noEffectZone != null) {
			// Wall effects stop while the bomb's centre is inside a no-effect zone, and the flag
			// is restored only at the next spawn.
			if (col.bounds.Contains(this.transform.position)) {
				showEffectOnReflect = false;
			}
		}
	}


	void OnTriggerEnter2D(Collider2D col) {
		var deadZone = col.GetComponent<AHDeadZone>();
		if (deadZone != null) {

			AHLogic.Instance.EndRound(deadZone.player);

		}
	}

	public void BombBomb() {
		snowflake.Stop();
		bombSprite.enabled = false;

		SoundEffectPlayer.Instance.PlayBomb();
	}
}

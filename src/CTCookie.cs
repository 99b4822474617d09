/*
 * Breaks a big cookie apart when Explode is called. It plays particles, destroys itself, throws
 * two halves apart and spawns cookieGiveOut small cookies. A special cookie flips vertical forces
 * and gravity so the pieces head upward, and marks its small cookies reversedSide so the upper
 * catcher targets them. A super cookie also plays cheers and the bomb sound.
 */
using UnityEngine;

public class CTCookie : MonoBehaviour {
	public int cookieGiveOut;
	public bool special;
	public bool super;
	public GameObject splitPiece1, splitPiece2;
	public GameObject[] cookiePieces;

	[HideInInspector]
	public SpriteRenderer sr;
	[HideInInspector]
	public Transform t;
	private float splitXForce = 140f;
	private float splitSpin = 750f;

	void Start() {
		sr = GetComponent<SpriteRenderer>();
		t = transform;
	}

	/// <summary>
	/// Tests a point against the sprite's bounds.
	/// </summary>
	public bool IsInCookie(Vector3 position) {
		return sr.bounds.Contains(position);
	}

	public void Explode() {
		if(transform != null) {
			CTParticlePlayer.Instance.PlayCriticalParticle(transform.position);
			// Unity applies Destroy at the end of the frame, so the position is still readable by
			// the calls below.
			Destroy(gameObject);
			SplitInTwo();

			SpawnSmallCookies( cookieGiveOut );

			if (super) {
				SoundEffectPlayer.Instance.PlayCheers();
				SoundEffectPlayer.Instance.PlayBomb();
			}
		}
	}

	private void SplitInTwo() {
		GameObject rightPrefab, leftPrefab;
		
		// Randomly chooses which piece flies right.
		if(Random.value > 0.5f) {
			rightPrefab = splitPiece1;
			leftPrefab = splitPiece2;
		}
		else {
			rightPrefab = splitPiece2;
			leftPrefab = splitPiece1;
		}
		

		float spinSign = Random.value > 0.5f ? 1 : -1;

		GameObject rightHalf = Instantiate(rightPrefab, gameObject.transform.position, Quaternion.identity) as GameObject;
		// Sideways push of 210 to 420, with a vertical push of 500 that is negated for special
		// cookies.
		rightHalf.rigidbody2D.AddForce( new Vector2 (splitXForce * 3f * Random.Range(0.5f, 1f), (special ? -1 : 1) *500));
		rightHalf.rigidbody2D.AddTorque( spinSign * splitSpin * Random.Range(0.7f, 1f));
		
		GameObject leftHalf = Instantiate(leftPrefab, gameObject.transform.position, Quaternion.identity) as GameObject;
		leftHalf.rigidbody2D.AddForce( new Vector2 (-splitXForce * 3f * Random.Range(0.5f, 1f), (special ? -1 : 1) * 500));
		leftHalf.rigidbody2D.AddTorque( - spinSign * splitSpin * Random.Range(0.7f, 1f));

		if(special) {
			// Reversed gravity keeps the halves moving toward the upper side.
			rightHalf.rigidbody2D.gravityScale *= -1f;
			leftHalf.rigidbody2D.gravityScale *= -1f;
		}
	}

	private void SpawnSmallCookies(int pieces) {
		for(int i = 0; i < pieces; i++) {
			GameObject a = Instantiate(
								cookiePieces[ Random.Range(0, cookiePieces.Length)], 
								gameObject.transform.position, 
								Quaternion.identity) as GameObject;
			CTSmallCookie ckk = a.GetComponent<CTSmallCookie>();
			if(special) {
				a.rigidbody2D.gravityScale *= -1f;
				ckk.reversedSide = true;
			}


			// Even indices fly right and odd ones left, at up to 70 sideways and 550 to 1100
			// vertically.
			a.rigidbody2D.AddForce( new Vector2 (	(i % 2 == 0 ? 1 : -1) * splitXForce * Random.Range(0f, 0.5f), 
													(special ? -1 : 1) * 1100 * Random.Range(0.5f, 1f)));
			a.rigidbody2D.AddTorque( (Random.value > 0.5f ? 1 : -1) * splitSpin * Random.Range(1.2f, 1.6f));
		}
	}
	
}

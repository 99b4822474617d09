/*
 * Drives a results scene. Walker copies stream from a start point to an end point, while the
 * result character first runs across and can later drop by a fixed offset. CRSpawn owns the walker
 * pool and also starts the character's run. CROriginalDown reads flags that SpeedGoDown and
 * BounceUp set, once per frame, so those calls act on its next frame. The walkers array exists
 * only after CRSpawn has run, so StopSpawnAndStop and StartJumpAgain rely on Spawn having been
 * called first.
 */
using UnityEngine;
using System.Collections;

public class CharWalkingManager : MonoBehaviour
{
	public bool isLadyBomb = true;

	public CharWalking prefab = null;
	public GameObject startPoint = null;
	public GameObject endPoint = null;

	public MatchResultChar originalChar = null;
	private IEnumerator spawnCR = null;

	/// <summary>
	/// A pool of ten slots that CRSpawn fills lazily; unused slots stay null, which is why the
	/// loops below check for null.
	/// </summary>
	private CharWalking[] walkers = null;
	private bool isSpeedGoDown = false;
	private bool isLoserBounceUp = false;

	[Header( "Loser Bounce Up" )]
	public Animation loserBounceUpAnim = null;
	public SkeletonAnimation loserBounceUpChar = null;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Spawn()
	{
		spawnCR = CRSpawn();
		StartCoroutine( spawnCR );
	}

	public void StopSpawnAndStop()
	{
		// Halts spawning and movement only: walkers stay where they are, and a JumpLittle speed of
		// zero freezes their hop in place until StartJumpAgain sets it back to 1.
		StopCoroutine( spawnCR );

		foreach ( var w in walkers )
		{
			if ( w != null )
			{
				w.jumpAnim[ "JumpLittle" ].speed = 0.0f;
			}
		}
	}

	public void StartJumpAgain()
	{
		foreach ( var w in walkers )
		{
			if ( w != null )
			{
				w.jumpAnim[ "JumpLittle" ].speed = 1.0f;
			}
		}
	}

	public void SpeedGoDown()
	{
		// Read and cleared by the descent loop in CROriginalDown, which then finishes the drop in
		// 0.05 seconds.
		isSpeedGoDown = true;
	}

	public void BounceUp()
	{
		// Picked up by the endless loop at the end of CROriginalDown, which plays
		// loserBounceUpAnim once for each request.
		isLoserBounceUp = true;
	}

	private IEnumerator CROriginalDown( float downTime )
	{
		float rDowntime = 0.0f;
		float rStatetime = 0.0f;
		float duration1 = 0.1f;
		float duration2 = 0.1f;
		// Ladybomb drops by 250 units of local y, and the other character rises by the same
		// amount.
		float offsetY = ( isLadyBomb ? -250.0f : 250.0f );
		int state = 0;

		Vector3 originalPos = originalChar.transform.localPosition;
		Vector3 startPos = Vector3.zero;
		Vector3 endPos = Vector3.zero;

		originalChar.spine.state.SetAnimation( 0, "Cheer", false );
		yield return new WaitForSeconds( 0.5f );

		// Stepped descent: each cycle moves for duration1, then holds for duration2. Each step
		// covers offsetY divided by the number of cycles, e.g. 7 s / 0.2 s = 35 steps of about
		// 7.14 units, 250 in total.
		while ( rDowntime < downTime )
		{
			if ( isSpeedGoDown )
			{
				// Restarting the timer and zeroing both durations switches to the smooth branch,
				// which lerps from wherever the character is to originalPos plus offsetY over 0.05
				// seconds.
				rDowntime = Time.deltaTime;
				downTime = 0.05f;
				duration1 = 0.0f;
				duration2 = 0.0f;
				state = 0;
				isSpeedGoDown = false;
			}

			if ( duration1 == 0.0f || duration2 == 0.0f )
			{
				if ( state == 0 )
				{
					startPos = originalChar.transform.localPosition;
					endPos = new Vector3( originalPos.x, originalPos.y + offsetY, originalPos.z );
					state = 1;
				}

				if ( state == 1 )
				{
					originalChar.transform.localPosition = Vector3.Lerp( startPos, endPos, rDowntime / downTime );
				}
			}
			else
			{
				if ( state == 0 )
				{
					startPos = originalChar.transform.localPosition;
					endPos = new Vector3( startPos.x, startPos.y + offsetY / ( downTime / ( duration1 + duration2 ) ), startPos.z );
					state = 1;
				}

				if ( state == 1 )
				{
					// The lerp factor grows from 0 toward 1 over duration1; subtracting instead of
					// resetting carries leftover frame time into the next state.
					originalChar.transform.localPosition = Vector3.Lerp( startPos, endPos, rStatetime / duration1 );
					rStatetime += Time.deltaTime;

					if ( rStatetime >= duration1 )
					{
						rStatetime -= duration1;
						state = 2;
					}
				}

				if ( state == 2 )
				{
					rStatetime += Time.deltaTime;

					if ( rStatetime >= duration2 )
					{
						rStatetime -= duration1;
						state = 0;
					}
				}
			}

			yield return null;
			rDowntime += Time.deltaTime;
		}

		// Never exits once the drop is over, so it polls isLoserBounceUp every frame for as long
		// as this coroutine lives.
		while ( true )
		{
			if ( isLoserBounceUp )
			{
				loserBounceUpAnim.Play();
				isLoserBounceUp = false;
			}

			yield return null;
		}
	}

	public void OriginalDown( float second = 7.0f )
	{
		StartCoroutine( CROriginalDown( second ) );
	}

	private IEnumerator CROriginalRun( float runningtime )
	{
		float rRuntime = 0.0f;
		Vector3 startPos = originalChar.transform.position;
		// Keeps the character's own y and z, so it only slides horizontally to the end point's x.
		Vector3 endPos = new Vector3( endPoint.transform.position.x, originalChar.transform.position.y, originalChar.transform.position.z );

		// Doubles the playback speed of the character's Spine animation while it crosses.
		originalChar.spine.state.TimeScale = 2.0f;

		while ( rRuntime < runningtime )
		{
			originalChar.transform.position = Vector3.Lerp( startPos, endPos, rRuntime / runningtime );
			yield return null;
			rRuntime += Time.deltaTime;
		}
	}

	private IEnumerator CRSpawn()
	{
		int maxChars = 10;
		walkers = new CharWalking[ maxChars ];
		bool[] isWalkings = new bool[ maxChars ];
		float[] rTimes = new float[ maxChars ];

		Vector3 startPos = startPoint.transform.position;
		Vector3 endPos = endPoint.transform.position;

		float runningTime = 1.0f;
		float spawnGapTime = 0.2f;
		// Starting at the gap makes the first walker spawn on the first frame. With a 0.2-second
		// gap and a 1-second walk, about six walkers are on the way at once, within the ten slots.
		float rSpawnTime = spawnGapTime;

		// The character's run takes 0.8 seconds, so it reaches the end point ahead of the first
		// walker, which needs the full second.
		StartCoroutine( CROriginalRun( runningTime * 0.8f ) );

		while ( true )
		{
			if ( rSpawnTime >= spawnGapTime )
			{
				// Subtracting keeps the spawns on a 0.2-second grid despite uneven frames; when
				// all ten slots are busy, nothing spawns this tick.
				rSpawnTime -= spawnGapTime;
				CharWalking cw = null;

				for ( int i = 0; i < walkers.Length; ++i )
				{
					if ( !isWalkings[ i ] )
					{
						// A slot's instance is created on its first use and reused afterwards,
						// keeping its skin and playing jump animation.
						if ( walkers[ i ] == null )
						{
							cw = Instantiate( prefab ) as CharWalking;
							cw.transform.parent = transform;
							cw.SetCharacter( isLadyBomb );
							cw.jumpAnim.Play();
							walkers[ i ] = cw;
						}

						isWalkings[ i ] = true;
						rTimes[ i ] = 0.0f;
						walkers[ i ].transform.position = startPos;

						if ( !isLadyBomb )
						{
							walkers[ i ].transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 180.0f );
						}

						break;
					}
				}
			}

			for ( int i = 0; i < walkers.Length; ++i )
			{
				if ( isWalkings[ i ] )
				{
					Transform tr = walkers[ i ].transform;
					float sqrDistance = Vector3.SqrMagnitude( tr.position - endPos );

					// Lerp clamps at t = 1, so once rTimes passes runningTime the walker sits
					// exactly on endPos and is freed on the next frame; a squared distance of
					// 0.00001 is about 0.003 units.
					if ( sqrDistance <= 0.00001f )
					{
						isWalkings[ i ] = false;
						continue;
					}

					tr.position = Vector3.Lerp( startPos, endPos, rTimes[ i ] / runningTime );
				}
			}

			yield return null;

			// Times advance only after the yield, so a new walker is drawn at startPos for one
			// frame before it moves.
			for ( int i = 0; i < walkers.Length; ++i )
			{
				if ( isWalkings[ i ] )
				{
					rTimes[ i ] += Time.deltaTime;
				}
			}

			rSpawnTime += Time.deltaTime;
		}
	}
}

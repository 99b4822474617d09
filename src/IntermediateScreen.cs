/*
 * Runs a tutorial screen as cooperating coroutines. MainRoutine fades in and plays the hold and
 * phone animations with sounds, while CheckSkipRoutine watches for taps. A tap during MainRoutine
 * stops it and jumps its animations to the end. A tap after that fades everything out and starts
 * NextSceneRoutine, which loads the next game. The inMainRoutine, finishMainRoutine and
 * inPauseRoutine flags, shared between these coroutines, decide what a tap does.
 */
using UnityEngine;
using System.Collections;

public class IntermediateScreen : MonoBehaviour
{
	public Animation[] howToHold;
	public Animation[] howToHold2;
	public Animation phoneSpinIn;
	public Animation phoneBurst;
	public Animation[] handsUp;
	public Animation[] howToPauses;
	public Animation[] pausePulses;

	public GameObject pauseTeach;
	public GameObject[] pauseTeachPulse;

	/// <summary>
	/// Taps before this is set match no branch and do nothing.
	/// </summary>
	private bool inMainRoutine = false;
	private bool finishMainRoutine = false;
	private bool inPauseRoutine = false;
	private IEnumerator mainRoutine = null;
	private IEnumerator pauseRoutine = null;
	private IEnumerator phoneSoundRoutine = null;
	private IEnumerator pulseSoundRoutine = null;

	// Use this for initialization
	void Start()
	{
		CameraControl.Instance.CompletelyDark();
		mainRoutine = MainRoutine();
		StartCoroutine( mainRoutine );
		StartCoroutine( CheckSkipRoutine() );
	}

	private IEnumerator CheckSkipRoutine()
	{
		while ( true )
		{
			Vector3 touchPosition;

			// Reacts only to a fresh press; the release wait below keeps one held touch from
			// triggering two steps.
			if ( InputUtility.GetTouchStateAnywhere( out touchPosition ) == TouchState.Press )
			{
				if ( inMainRoutine && !finishMainRoutine )
				{
					if ( phoneSoundRoutine != null )
					{
						StopCoroutine( phoneSoundRoutine );
					}

					CameraControl.Instance.FlashOnce( 0.4f );
					// Stopping MainRoutine leaves its animations mid-way, so the calls below jump
					// them ahead; finishMainRoutine makes the next tap take the exit branch.
					StopCoroutine( mainRoutine );
					SoundEffectPlayer.Instance.PlayClick( 555f );
					Debug.Log( "FW to end of mainRoutine" );

					//di riprodurre animazione conclusiva di mainRoutine
					finishMainRoutine = true;

					foreach ( var a in howToHold )
					{
						a.gameObject.SetActive( false );
					}

					Tools.FastForwardAnimation( phoneSpinIn, string.Empty );
					Tools.FastForwardAnimation( phoneBurst, "PhoneBurst" );
					Tools.FastForwardAnimation( phoneBurst, "PhoneBlink" );

					foreach ( var a in handsUp )
					{
						Tools.FastForwardAnimation( a, string.Empty );
					}

					foreach ( var a in howToHold2 )
					{
						Tools.FastForwardAnimation( a, string.Empty );
					}

					finishMainRoutine = true;
				}
				else if ( finishMainRoutine && pauseRoutine == null )
				{
					SoundEffectPlayer.Instance.PlayClick( 555f );
					SoundEffectPlayer.Instance.PlayTutorial2( 555f );

					phoneSpinIn.Play( "FadeOut" );
					phoneBurst.Play( "FadeOut" );

					foreach ( var a in handsUp )
					{
						a.Play( "FadeOutHand" );
					}

					foreach ( var a in howToHold2 )
					{
						a.gameObject.SetActive( false );
					}

					// yield break ends this watcher, so taps are ignored while the scene changes.
					StartCoroutine( NextSceneRoutine() );
					yield break;
				}
				else if ( inPauseRoutine )
				{
					SoundEffectPlayer.Instance.PlayBig( 555f );
					StartCoroutine( NextSceneRoutine() );
					yield break;
				}
			}

			// Waits for the finger to lift before checking again, even after a press that matched
			// no branch.
			while ( InputUtility.GetTouchStateAnywhere( out touchPosition ) != TouchState.Release )
			{
				yield return null;
			}

			yield return null;
		}
	}

	private IEnumerator PhoneSoundRoutine()
	{
		// Four ticks 0.105 s apart, then a bomb sound and, 0.4 s later, a tutorial sound; a skip
		// stops the sequence.
		float timeWait = 0.105f;

		for ( int i = 0; i < 4; ++i )
		{
			SoundEffectPlayer.Instance.PlayNext( 555f );
			yield return new WaitForSeconds( timeWait );
		}

		SoundEffectPlayer.Instance.PlaySoftBomb( 555f );
		yield return new WaitForSeconds( 0.4f );
		SoundEffectPlayer.Instance.PlayTutorial1( 555f );
	}

	private IEnumerator PulseSoundRoutine()
	{
		while ( true )
		{
			// Repeats every 0.8833 seconds until NextSceneRoutine stops it through
			// pulseSoundRoutine.
			SoundEffectPlayer.Instance.PlayGlitter( 555f );
			yield return new WaitForSeconds( 0.8833f );
		}
	}

	private IEnumerator PauseRoutine()
	{
		// In AI mode this routine does the same music start and fade-in as MainRoutine before
		// showing anything.
		if ( MatchManager.isAi )
		{
			yield return new WaitForSeconds( 1.0f );
			MusicPlayer.Instance.PlayIntermediateScreen();
			CameraControl.Instance.DarkToClear( 0.2f );
		}

		yield return new WaitForSeconds( 0.5f );

		SoundEffectPlayer.Instance.PlayNotification( 555f );
		pauseTeach.SetActive( true );

		foreach ( var a in howToPauses )
		{
			a.gameObject.SetActive( true );
			a.Play();

			// In AI mode only the first entry of each array is shown.
			if ( MatchManager.isAi )
			{
				break;
			}
		}

		yield return new WaitForSeconds( 0.5f );

		pulseSoundRoutine = PulseSoundRoutine();
		StartCoroutine( pulseSoundRoutine );

		foreach ( var a in pausePulses )
		{
			a.gameObject.SetActive( true );
			a.Play();

			if ( MatchManager.isAi )
			{
				break;
			}
		}

		foreach ( var pp in pauseTeachPulse )
		{
			pp.SetActive( true );
		}

		// From here, a tap leads straight to the next game.
		inPauseRoutine = true;
	}

	private IEnumerator MainRoutine()
	{
		yield return new WaitForSeconds( 1.0f );
		MusicPlayer.Instance.PlayIntermediateScreen();
		CameraControl.Instance.DarkToClear( 0.2f );
		yield return new WaitForSeconds( 0.5f );
		// Taps start to count only after these 1.5 seconds of fade-in.
		inMainRoutine = true;

		SoundEffectPlayer.Instance.PlayPhang( 555f );

		foreach ( var a in howToHold )
		{
			a.gameObject.SetActive( true );
			a.Play();
		}

		yield return new WaitForSeconds( 1.5f );

		phoneSpinIn.gameObject.SetActive( true );
		phoneSpinIn.Play();
		phoneSoundRoutine = PhoneSoundRoutine();
		StartCoroutine( phoneSoundRoutine );

		// Waits for the spin-in to end so the burst and blink clips queue after it.
		while ( phoneSpinIn.isPlaying )
		{
			yield return null;
		}

		phoneBurst.PlayQueued( "PhoneBurst" );

		yield return new WaitForSeconds( 0.5f );

		phoneBurst.PlayQueued( "PhoneBlink" );

		foreach ( var a in handsUp )
		{
			a.gameObject.SetActive( true );
			a.Play();
		}

		yield return new WaitForSeconds( 0.2f );

		SoundEffectPlayer.Instance.PlayNotification( 555f );

		foreach ( var a in howToHold2 )
		{
			a.gameObject.SetActive( true );
			a.Play();
		}

		// The skip path also sets this, so either way the next tap fades out and leaves.
		finishMainRoutine = true;
	}

	private IEnumerator NextSceneRoutine()
	{
		if ( pulseSoundRoutine != null )
		{
			StopCoroutine( pulseSoundRoutine );
		}

		MusicPlayer.Instance.FadeOut();

		// One second for the music fade, then the pause visuals are hidden, the camera goes dark
		// and, a second later, the next game loads.
		yield return new WaitForSeconds( 1.0f );

		foreach ( var a in howToPauses )
		{
			a.gameObject.SetActive( false );
		}

		foreach ( var a in pausePulses )
		{
			a.gameObject.SetActive( false );
		}

		CameraControl.Instance.CompletelyDark();
		yield return new WaitForSeconds( 1f );
		MatchManager.ToNextGame();
	}
}

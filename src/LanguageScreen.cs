/*
 * Lets the player pick English or Thai by tapping a sprite, stores the choice and moves on to the
 * title screen. If a language is already set, the transition starts at once.
 */
using UnityEngine;
using System.Collections;

public class LanguageScreen : MonoBehaviour
{
	public SpriteRenderer english = null;
	public SpriteRenderer thai = null;
	public GameObject black = null;

	IEnumerator updateRoutine = null;

	// Use this for initialization
	void Start()
	{
		black.SetActive( true );

		SettingsManager.RefreshLanguage();

		if ( SettingsManager.Instance.IsLanguageSet() )
		{
			Debug.Log( "Skipped LanguageScreen" );
			SceneTransitionManager.ToTitleScreenFromSky();
		}

		// This starts even when the language was already set above.
		updateRoutine = UpdateRoutine();
		StartCoroutine( updateRoutine );
	}

	IEnumerator UpdateRoutine()
	{
		yield return new WaitForSeconds( 0.6f );

		black.SetActive( false );

		while ( true )
		{
			if ( InputUtility.GetTouchStateInSprite( english ) == TouchState.Press )
			{
				SettingsManager.Instance.SetLanguage( LanguageOption.English );
				english.animation.Play();
                StartCoroutine( ContinueRoutine() );
			}

			if ( InputUtility.GetTouchStateInSprite( thai ) == TouchState.Press )
			{
				SettingsManager.Instance.SetLanguage( LanguageOption.Thai );
				thai.animation.Play();
                StartCoroutine( ContinueRoutine() );
			}

			yield return null;
		}
	}


    IEnumerator ContinueRoutine()
    {
        SoundEffectPlayer.Instance.PlayClick( 555f );
        SettingsManager.Instance.SetLanguageSet( true );
        // Stopping the poll loop keeps a later tap from changing the choice during the 0.7-second
        // wait.
        StopCoroutine( updateRoutine );

        yield return new WaitForSeconds( 0.7f );

        SceneTransitionManager.ToTitleScreenFromSky();
    }
}

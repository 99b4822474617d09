/*
 * Drives the upper egg of the mode-select screen: Start clears the static playing2p flag and,
 * after 0.92 seconds, hides the touch group, hatches the upper egg with sounds and, 0.4 seconds
 * later, starts its easter egg. UpdateRoutine holds a tap-driven version of the same hatch that
 * first sets playing2p, plays sounds, flashes the camera and swaps the button for the grab and
 * strip animations.
 */
using UnityEngine;
using System.Collections;

public class JoinTwoPlayerButton : MonoBehaviour 
{
    private SpriteRenderer sr;
    public Animation goAway;
    public Animation grabAppear;
    public Animation stripAppear;
    public GameObject pulse;

    /// <summary>
    /// Static so it can be read without a reference to this component; set to false on every Start.
    /// </summary>
    public static bool playing2p;
    
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        playing2p = false;
        StartCoroutine(ImmediatelyHatch());
    }


    IEnumerator ImmediatelyHatch()
    {
        yield return new WaitForSeconds(0.92f);
        ModeSelect.Instance.touchGroup.SetActive(false);
        ModeSelect.Instance.eggAbove.Play("EggSpawn");
        SoundEffectPlayer.Instance.PlayBaseballHit2(0.2f);
        SoundEffectPlayer.Instance.PlayEggShatter(0.5f);
        yield return new WaitForSeconds(0.4f);
        //easterEggShow
        ModeSelect.Instance.easterAbove.BeginEasterEgg();
    }

    IEnumerator UpdateRoutine()
    {
        while (true)
        {
            if (InputUtility.GetTouchStateInSprite(sr) == TouchState.Begin)
            {
                playing2p = true;
                SoundEffectPlayer.Instance.PlayBig();
                SoundEffectPlayer.Instance.PlayPhang();
                SoundEffectPlayer.Instance.PlayGlitter();
                CameraControl.Instance.FlashOnce(1f);
                goAway.Play();

                yield return new WaitForSeconds(0.3f);

                grabAppear.Play();
                stripAppear.Play();

                yield return new WaitForSeconds(0.3f);

                // The hatch steps match ImmediatelyHatch apart from the louder hit sound and the
                // default shatter volume, and the pulse object is turned on at the end.
                ModeSelect.Instance.touchGroup.SetActive(false);
                ModeSelect.Instance.eggAbove.Play("EggSpawn");
                SoundEffectPlayer.Instance.PlayBaseballHit2(0.5f);
                SoundEffectPlayer.Instance.PlayEggShatter();
               
                yield return new WaitForSeconds(0.4f);
                //easterEggShow
                ModeSelect.Instance.easterAbove.BeginEasterEgg();
                pulse.SetActive(true);
                break;
            }
            yield return null;
        }
    }
}

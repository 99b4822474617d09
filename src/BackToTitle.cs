/*
 * Returns to the title screen when its own sprite is tapped or when Back is called; both paths
 * disable input, play the click and button animation, wait 0.14 seconds, play the back transition,
 * and swipe to the title 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BackToTitle : SingletonMonobehaviour<BackToTitle> 
{
    private SpriteRenderer sr;

    public Animation buttonAnimation ;
    public Animation transition ;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine(UpdateRoutine());
    }

    IEnumerator UpdateRoutine()
    {
        while (true)
        {
            // Checked every frame; the loop breaks after the first tap, so this routine triggers
            // the return once.
            if (InputUtility.GetTouchStateInSprite(sr) == TouchState.Begin)
            {
                InputUtility.DisableInput();
                SoundEffectPlayer.Instance.PlayClick();
                buttonAnimation.Play();
                yield return new WaitForSeconds(0.14f);

                transition.Play("TransitionBack");
                SoundEffectPlayer.Instance.PlayPrev();
                yield return new WaitForSeconds(0.2f);
                SceneTransitionManager.ToTitleScreenWithSwipe();
                break;
            }
            yield return null;
        }
    }

    public void Back()
    {
        StartCoroutine(BackRoutine());
    }

    /// <summary>
    /// Same steps as the tap branch, run for callers such as ModeSelect's Escape check.
    /// </summary>
    IEnumerator BackRoutine()
    {
        InputUtility.DisableInput();
        SoundEffectPlayer.Instance.PlayClick();
        buttonAnimation.Play();
         yield return new WaitForSeconds(0.14f);

        transition.Play("TransitionBack");
        SoundEffectPlayer.Instance.PlayPrev();
        yield return new WaitForSeconds(0.2f);
        SceneTransitionManager.ToTitleScreenWithSwipe();
    }
}

/*
 * When the trigger fires, it disables input, plays the dark animation backward from its end and
 * fades the music. After 1.6 seconds it re-enables input and loads the language screen.
 */
using UnityEngine;
using System.Collections;

public class SRLangEvent : SRTrigger
{
    public Animation darkAni;

    protected override void Event()
    {
        StartCoroutine(LangRoutine());
    }

    protected override void OffEvent() { }

    IEnumerator LangRoutine()
    {
        InputUtility.DisableInput();

        foreach (AnimationState ast in darkAni)
        {
            ast.speed = -1f;
            ast.normalizedTime = 1f;
        }
        darkAni.Play();

        MusicPlayer.Instance.FadeOut();

        yield return new WaitForSeconds(1.6f);

        InputUtility.EnableInput();

        SceneTransitionManager.ToLanguageScreen();
    }
}

/*
 * On scene start, input is disabled, the secret-room music starts at 1 second, the dark animation
 * plays at 2.4 seconds and input returns at 3 seconds. The first collider to enter plays the dark
 * animation backward, fades the music and loads the title screen 1.6 seconds later.
 */
using UnityEngine;
using System.Collections;

public class SRExitTrigger : MonoBehaviour
{
    public Animation darkAni;

    bool inAction;

    /// <summary>
    /// The first collider entering the trigger starts the return to the title screen.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (inAction) return;
        inAction = true;
        StartCoroutine(ToTitleRoutine());
    }

    void Start()
    {
        StartCoroutine(StartRoutine());
    }

    IEnumerator StartRoutine()
    {
        InputUtility.DisableInput();

        yield return new WaitForSeconds(1f);

        MusicPlayer.Instance.PlaySecretRoom();

        yield return new WaitForSeconds(1.4f);

        darkAni.Play();

        yield return new WaitForSeconds(0.6f);

        InputUtility.EnableInput();
    }

    IEnumerator ToTitleRoutine()
    {
        // A speed of -1 from normalized time 1 plays each clip backward from its end.
        foreach (AnimationState ast in darkAni)
        {
            ast.speed = -1f;
            ast.normalizedTime = 1f;
        }
        darkAni.Play();

        MusicPlayer.Instance.FadeOut();

        yield return new WaitForSeconds(1.6f);

        SceneTransitionManager.ToTitleScreen();
    }
}

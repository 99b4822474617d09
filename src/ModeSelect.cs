/*
 * Runs the mode-select intro: plays the transition in, hatches the lower egg after 0.7 seconds,
 * enables input, and 0.4 seconds later starts the lower easter egg, while a second routine watches
 * for Escape.
 */
using UnityEngine;
using System.Collections;

public class ModeSelect : SingletonMonobehaviour<ModeSelect> 
{
    public Animation transition;
    public Animation eggAbove;
    public Animation eggBelow;
    public EasterEgg easterBelow;
    public EasterEgg easterAbove;
    public GameObject touchGroup;
    void Start()
    {
        transition.gameObject.SetActive(true);
        transition.Play("TransitionIn");
        StartCoroutine(ModeSelectRoutine());
        StartCoroutine(BackCheckRoutine());
    }

    IEnumerator BackCheckRoutine()
    {
        while (true)
        {
            // Escape is ignored while input is disabled; after one call to Back the loop ends, so
            // Back fires only once from here.
            if (Input.GetKey(KeyCode.Escape))
            {
                if (!InputUtility.disabledInput)
                {
                    BackToTitle.Instance.Back();
                    break;
                }
            }
            yield return null;
        }
    }

    IEnumerator ModeSelectRoutine()
    {
        yield return new WaitForSeconds(0.7f);
        
        eggBelow.Play("EggSpawn");
        SoundEffectPlayer.Instance.PlayBaseballHit1(0.5f);
        SoundEffectPlayer.Instance.PlayEggShatter();
        // Input becomes enabled at the moment the lower egg hatches.
        InputUtility.EnableInput();
        yield return new WaitForSeconds(0.4f);
        //easterEggShow
        easterBelow.BeginEasterEgg();
    }
}

/*
 * StartTieBreaker shows the gradients, then after 0.3 seconds loops a sound, shows the touch
 * prompts and plays animation a. It waits for a touch-down on either of two sprites, then shakes
 * the camera, clears the prompts, stops the sound and animation, and plays the hit effects. One
 * second later it sets result and finished, which the result screen polls, and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class TieBreaker : MonoBehaviour
{
    public Animation a;
    public GameObject messageReceiver;
    public GameObject[] touchTexts;
    public GameObject[] gradients;
    public SpriteRenderer[] sr;
    public FXAnimation effect;

    /// <summary>
    /// result is 1 or 2 once finished is true.
    /// </summary>
    public bool finished;
    public int result;

    IEnumerator soundRoutine;

    public void StartTieBreaker()
    {
        StartCoroutine(TieWaitRoutine());
    }

    /// <summary>
    /// Calls PlayLidOpen3 every 0.1 seconds until TieWaitRoutine stops it through the stored
    /// enumerator.
    /// </summary>
    IEnumerator SoundRoutine()
    {
        while (true)
        {
            SoundEffectPlayer.Instance.PlayLidOpen3(0.25f);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator TieWaitRoutine()
    {
        foreach (GameObject g in gradients) g.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        soundRoutine = SoundRoutine();
        StartCoroutine(soundRoutine);

        foreach (GameObject g in touchTexts) g.SetActive(true);
        a.gameObject.SetActive(true);
        a.Play();

        // sr must hold at least two sprites; a touch on either one ends the wait.
        while (true)
        {
            if (InputUtility.GetTouchStateInSprite(sr[0]) == TouchState.DOWN || InputUtility.GetTouchStateInSprite(sr[1]) == TouchState.DOWN)
            {
                break;
            }

            yield return null;
        }

        CameraControl.Instance.Shake(0.5f, 0.5f);

        foreach (GameObject g in gradients) g.SetActive(false);
        foreach (GameObject g in touchTexts) g.SetActive(false);

        StopCoroutine(soundRoutine);

        a.transform.localPosition = Vector3.zero;
        a.Stop();

        
        SoundEffectPlayer.Instance.PlayOrchestralHit();
        SoundEffectPlayer.Instance.PlayBomb();

        effect.Play();

        yield return new WaitForSeconds(1f);

        // The result depends on whether sr[1] is enabled at this point, not on which sprite was
        // touched: enabled gives 2, otherwise 1.
        result = sr[1].enabled ? 2 : 1;

        // finished is set before the object is deactivated, so the waiting result screen sees it;
        // deactivating also ends this object's coroutines.
        finished = true;
        gameObject.SetActive(false);
    }
}

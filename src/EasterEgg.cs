/*
 * Records taps on an egg sprite into a sequence shared by every instance, each instance adding U
 * or D according to its upper flag, and unlocks an artwork when the latest 21 taps match a fixed
 * pattern. BeginEasterEgg starts the per-frame tap polling and EndEasterEgg stops it.
 */
using UnityEngine;
using System.Collections;

public class EasterEgg : MonoBehaviour 
{
    /// <summary>
    /// Static, so the upper and lower eggs write into one string; Start on any instance clears it
    /// along with both counters.
    /// </summary>
    static string sequence;

    public Animation eggAnimation;
    private IEnumerator easterEggRoutine;

    static int lowerCount;
    static int upperCount;

    private SpriteRenderer sr;
    public bool upper;
    void Start()
    {
        sequence = string.Empty;
        lowerCount = 0;
        upperCount = 0;
    }

    public void BeginEasterEgg()
    {
        sr = GetComponent<SpriteRenderer>();
        easterEggRoutine = EasterEggRoutine();
        StartCoroutine(easterEggRoutine);
    }

    public void EndEasterEgg()
    {
        if (easterEggRoutine != null)
        {
            StopCoroutine(easterEggRoutine);
        }
    }

    IEnumerator EasterEggRoutine()
    {
        while (true)
        {
            if (InputUtility.GetTouchStateInSprite(sr) == TouchState.Begin)
            {
                eggAnimation.Stop();
                eggAnimation.Play("EasterEgg");
                SoundEffectPlayer.Instance.PlayFlowerDrop();
                RegisterSequence();
            }
            yield return null;
        }
    }

    void RegisterSequence()
    {
        sequence += (upper ? "U" : "D" );
        
        // Only the last 21 taps are compared, for example seven lower taps, then seven upper, then
        // seven lower; anything before them is ignored.
        if (sequence.Length >= 21)
        {
            if (sequence.Substring(sequence.Length - 21, 21) == "DDDDDDDUUUUUUUDDDDDDD")
            {
                Debug.Log("Correct");
                SoundEffectPlayer.Instance.PlayGameStart();
                CameraControl.Instance.FlashOnce(1);
                SettingsManager.Instance.UnlockArtwork(1);
            }
        }
    }
}

/*
 * Starts a one-player match against the normal AI when its sprite is tapped: it hides the listed
 * objects, rewinds and plays the press effects, shrinks the other buttons, blocks input and
 * flashes, then after one second re-enables input and calls MatchManager.BeginMatch.
 */
using UnityEngine;
using System.Collections;

public class OnePlayerButton : MonoBehaviour 
{
    private SpriteRenderer sr;
    public Animation push, pulse;
    public Animation a;
    public Animation[] others;
    public Animation stop;
    public GameObject[] turnOffs;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine(UpdateRoutine());
    }

    IEnumerator UpdateRoutine()
    {
        while (true)
        {
            if (InputUtility.GetTouchStateInSprite(sr) == TouchState.Begin)
            {
                foreach (var g in turnOffs)
                {
                    g.SetActive(false);
                }

                // Iterating an Animation yields its AnimationStates; setting each time to 0
                // rewinds every clip of a without stopping it.
                foreach (AnimationState ast in a) 
                { 
                    ast.time = 0f; 
                }

                SoundEffectPlayer.Instance.PlayGameStart();
                if (MusicPlayer.Instance != null)
                    MusicPlayer.Instance.FadeOut();
                stop.Stop();
                // After stopping, the object is also collapsed to zero scale so it no longer
                // shows.
                stop.transform.localScale = Vector3.zero;
                push.Play("PlayStylePress");
                pulse.Play("CrystalPulseUp");
                foreach (var ani in others)
                {
                    ani.Play("ButtonShrink");
                }

                Debug.Log("Starting 1P");
                InputUtility.DisableInput();

                CameraControl.Instance.FlashOnce(1f);
                yield return new WaitForSeconds(1f);
                InputUtility.EnableInput();
                MatchManager.BeginMatch(isRandom: false, ai: true, hardAi: false);
            }
            yield return null;
        }
    }
}

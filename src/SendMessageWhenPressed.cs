/*
 * Turns a sprite into a touch button. A coroutine polls the touch state over the sprite every
 * frame and calls Pressed or Released only when the state changes. Each side plays an optional
 * sound, swaps an optional sprite, and animates either by playing an Animation forward or backward
 * or by shrinking the scale to 95%. It then sends an optional message to every receiver.
 * DisableButton stops the polling coroutine and EnableButton starts a new one.
 */
using UnityEngine;
using System.Collections;

public class SendMessageWhenPressed : MonoBehaviour
{
    public string onPressMessage;
    public string onReleaseMessage;
    public string onPressSound;
    public string onReleaseSound;
    public GameObject[] messageReceivers;
    public Sprite unpressedSprite;
    public Sprite pressedSprite;
    public SpriteRenderer sr;
    /// <summary>
    /// When set, this renderer's sprite decides the hit area instead of sr.
    /// </summary>
    public SpriteRenderer customBounds;
    [Header("Animation Play/Rewind")]
    public Animation playTarget;


    /// <summary>
    /// Last state acted on; it moves to Begin only from Release and back, so holding a touch fires
    /// Pressed once.
    /// </summary>
    TouchState touchState = TouchState.Release;
    Touch rememberedTouch;
    Vector3 rememberedScale;

    void Start()
    {
        // Released restores the scale captured here, so the 95% shrink never builds up over
        // repeated presses.
        rememberedScale = gameObject.transform.localScale;
        StartCoroutine(TouchCheckingRoutine());
    }

    public void DisableButton()
    {
        // touchState is left unchanged, so a button stopped while held still waits for a release
        // once polling restarts.
        StopAllCoroutines();
    }

    public void EnableButton()
    {
        StartCoroutine(TouchCheckingRoutine());
    }

    IEnumerator TouchCheckingRoutine()
    {
        while (true)
        {
            TouchState state = GetTouchState();

            if (state == TouchState.Begin)
            {
                if (touchState == TouchState.Release)
                {
                    touchState = TouchState.Begin;

                    Pressed();

                }
            }
            else
            {
                // States other than Begin and Release leave the button as it is.
                if (state == TouchState.Release && touchState != TouchState.Release)
                {
                    touchState = TouchState.Release;
                    Released();
                }
            }
            yield return null;
        }
    }

    public void Pressed()
    {
        if(!string.IsNullOrEmpty(onPressSound))
        {
            SoundEffectPlayer.Instance.PlaySoundByName(onPressSound);
        }

        if (pressedSprite != null)
        {
            sr.sprite = pressedSprite;
        }

        if (playTarget != null)
        {
            foreach (AnimationState state in playTarget.animation)
            {
                // Each clip is rewound to its start and played forward, so every press begins the
                // animation from the beginning.
                state.normalizedTime = 0;
                state.speed = 1;
            }
            playTarget.Play();
        }
        else
        {
            gameObject.transform.localScale *= 0.95f;
        }

        // The message is sent by name to each receiver GameObject and reaches its components that
        // define a method with that name.
        if (onPressMessage != string.Empty)
            foreach (GameObject g in messageReceivers)
                g.SendMessage(onPressMessage);
    }
	
    public void Released()
    {
        if (!string.IsNullOrEmpty(onReleaseSound))
        {
            SoundEffectPlayer.Instance.PlaySoundByName(onReleaseSound);
        }

        if (unpressedSprite != null)
        {
            sr.sprite = unpressedSprite;
        }

        if (playTarget != null)
        {
            foreach (AnimationState state in playTarget.animation)
            {
                // Each clip starts at its end with negative speed, so the press animation plays
                // back in reverse.
                state.normalizedTime = 1;
                state.speed = -1;
            }
            playTarget.Play();
        }
        else
        {
            gameObject.transform.localScale = rememberedScale;
        }

        if (onReleaseMessage != string.Empty)
            foreach (GameObject g in messageReceivers)
                g.SendMessage(onReleaseMessage);
    }

    TouchState GetTouchState()
    {
        if (customBounds != null)
        {
            return InputUtility.GetTouchStateInSprite(customBounds);
        }
        return InputUtility.GetTouchStateInSprite(sr);
    }
}

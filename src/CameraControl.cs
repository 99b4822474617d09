/*
 * Drives full-screen camera effects using one shared overlay sprite and several animated
 * letterbox, swipe and game-set sprites. The whiteFlash overlay carries darkening, fades and white
 * flashes alike. Each of those effects overwrites its color and active state, so the latest call
 * wins. Shakes jitter the camera's local position under this object while this object's own
 * transform stays put, and each new shake stops the previous one. GameSet chains darkening, the
 * game-set animation, a whistle stop and a blink routine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class CameraControl : SingletonMonobehaviour<CameraControl> {

    public Camera camera;
    public GameObject whiteFlash;
    public SpriteRenderer[] letterBoxes, whiteSwipes;
    public Animation[] gameSet;
    public SpriteRenderer[] gameSetBright, gameSetDark;
    private Transform shakeTransform, movingTransform;
    private SpriteRenderer whiteFlashRenderer;
    private IEnumerator shakeEnumerator;
    private bool isShaking;
    private Vector3 currentShakeDisplacement;
    private Vector3 rememberedPositionBeforeShake;


    void Awake()
    {
        whiteFlash.SetActive (false);
        whiteFlashRenderer = whiteFlash.GetComponent<SpriteRenderer> ();
        movingTransform = this.transform;
        // Shakes write the camera's local position directly and return it to zero, so the camera
        // rests at its parent's origin.
        shakeTransform = camera.transform;
    }
    
    public void LetterboxOn () {
        foreach(SpriteRenderer sp in this.letterBoxes) {
            sp.enabled = true;
            foreach( AnimationState anim in sp.animation ) {
                anim.speed = 1f;
            }
            sp.animation.Play ();
        }
    }

    public void LetterboxOff () {
        foreach(SpriteRenderer sp in this.letterBoxes) {
            // Playing every state backwards from its end reverses the slide-in; the renderers stay
            // enabled afterwards.
            foreach( AnimationState anim in sp.animation ) {
                anim.speed = -1f;
                anim.time = anim.length;
            }
            sp.animation.Play ();
        }
    }

    /// <summary>
    /// speed scales every swipe clip; 2 plays them twice as fast.
    /// </summary>
    public void WhiteSwipe (float speed = 1) {
        foreach (SpriteRenderer sp in this.whiteSwipes) {
            foreach( AnimationState anim in sp.animation ) {
                anim.speed = speed;
            }
            sp.enabled = true;
            sp.animation.Play ();
        }
    }

    public void GameSet () {
        PauseScreen.Instance.CanPause = false;

        this.Darken ();

        // In AI matches only the first game-set animation plays.
        foreach( Animation g in gameSet) {
            g.Play("GameSetAnimation");
            if(MatchManager.isAi)
            {
                break;
            }
        }

        MusicPlayer.Instance.WhistleStop ();

        StartCoroutine (GameSetBlinkRoutine ());
    }

    private IEnumerator GameSetBlinkRoutine() {
        // Sixteen steps of 0.06 s blink for about a second. Even steps show the bright sprites and
        // hide the dark ones, so the last step (15) leaves the dark ones showing. In AI matches
        // only the first sprite of each array is toggled.
        for(int i = 0; i < 16; i++) {
            foreach(SpriteRenderer s in gameSetBright) {
                s.enabled = i % 2 == 0 ? true : false;
                if(MatchManager.isAi)
                {
                    break;
                }
            }
            foreach(SpriteRenderer s in gameSetDark) {
                s.enabled = i % 2 == 0 ? false : true;
                if(MatchManager.isAi)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.06f);
        }
    }

    public void Darken () {
        whiteFlash.SetActive (true);
        whiteFlashRenderer.color = new Color (0f, 0f, 0f, 0.5f);
    }

    public void CompletelyDark () {
        whiteFlash.SetActive (true);
        whiteFlashRenderer.color = Color.black;
    }

    public void RestoreScreenEffect () {
        whiteFlash.SetActive (false);
    }

    public void DarkToClear (float inSeconds) {
        StartCoroutine (DarkToClearRoutine (inSeconds));
    }

    /// <summary>
    /// This routine only recolors the overlay and never activates it, so the fade shows only if
    /// Darken or CompletelyDark left the overlay active. With inSeconds zero or less it jumps
    /// straight to clear.
    /// </summary>
    IEnumerator DarkToClearRoutine (float inSeconds) {
        float timeLeft = inSeconds;

        while (timeLeft > 0) {
            Color c = Color.black;
            // Alpha falls linearly with the time left: with inSeconds 2, after 0.5 s the alpha is
            // 0.75.
            c.a = timeLeft / inSeconds;
            whiteFlashRenderer.color = c;

            yield return null;

            timeLeft -= Time.deltaTime;
        }

        // The overlay is left active but fully transparent.
        whiteFlashRenderer.color = Color.clear;
    }

    public void BecomeMainCamera () {
        // Camera.main finds its camera by this tag.
        tag = "MainCamera";
    }
    #region Effect
    /// <summary>
    /// Shake the specified length and intensity.
    /// </summary>
    /// <param name="length">Length.</param>
    /// <param name="intensity">Intensity.</param>
    public void Shake(float length, float intensity)
    {
        // Stopping the stored enumerator keeps only one shake running at a time.
        if (shakeEnumerator != null)
        {
            StopCoroutine(shakeEnumerator);
        }
        // The radius is half the intensity: intensity 1 jitters the camera within 0.5 units of
        // rest.
        shakeEnumerator = ShakeRoutine(intensity / 2f, length);
        StartCoroutine(shakeEnumerator);
    }

    public void FlashOnce(float flashOpacity)
    {
        StopCoroutine("FlashOnceRoutine");
        // The overlay shows white at flashOpacity for 0.04 s and is then deactivated.
        StartCoroutine(FlashOnceRoutine(0.04f, flashOpacity));
    }

    public void FlashBlink(float length, float flashOpacity)
    {
        StopCoroutine("FlashBlinkRoutine");
        StartCoroutine(FlashBlinkRoutine(length, flashOpacity));
    }

    IEnumerator FlashOnceRoutine(float length, float flashOpacity)
    {
        this.whiteFlash.SetActive(true);
        this.whiteFlashRenderer.color = new Color(1f, 1f, 1f, flashOpacity);

        yield return new WaitForSeconds(length);

        this.whiteFlash.SetActive(false);
    }

    IEnumerator FlashBlinkRoutine(float length, float flashOpacity)
    {
        float remainingTime = length;
        while (remainingTime > 0f)
        {
            // Each step toggles the overlay and gives it flashOpacity while visible; it ends
            // hidden.
            whiteFlash.SetActive(!whiteFlash.activeSelf);
            whiteFlashRenderer.color = new Color(1f, 1f, 1f, whiteFlash.activeSelf ? flashOpacity : 0f);

            yield return new WaitForSeconds(0.03f);

            remainingTime -= Time.deltaTime;
        }

        whiteFlash.SetActive(false);
    }

    IEnumerator ShakeRoutine(float intensity, float length)
    {
        float remainingTime = length;
        // A shake stopped by a newer Shake call never reaches its own reset, so each run starts by
        // re-centring the camera.
        shakeTransform.localPosition = Vector3.zero;
        while (remainingTime > 0f)
        {
            var circle = UnityEngine.Random.insideUnitCircle * intensity;
            currentShakeDisplacement = new Vector3(circle.x, circle.y, 0f);

            shakeTransform.localPosition = currentShakeDisplacement;

            yield return new WaitForSeconds(0.02f);

            // Each pass subtracts the frame time plus the 0.02 s wait. At 60 fps that is about
            // 0.037 s, so a 0.3 s shake makes about nine jitters.
            remainingTime -= (Time.deltaTime + 0.02f);
        }
        shakeTransform.localPosition = Vector3.zero;

    }
    #endregion
}

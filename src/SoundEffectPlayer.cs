/*
 * Plays named one-shot sound effects through a single shared AudioSource. The Instance getter
 * finds or spawns the player and caches both it and its AudioSource, so every Play method depends
 * on Instance having been read once. Each Play method passes its SoundEffect field to a private
 * helper, where 555 stands for the clip's own volume. A coroutine alternates the left and right
 * walk clips to make a running sound, and only one such run is kept at a time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sound effect player. SoundEffectPlayer plays the sound effects assigned to it.
/// If a player is placed in a scene, it loads and works as usual, but if none,
/// loads it from Resources folder as prefab and initialize it.
/// </summary>
[ExecuteInEditMode]
public class SoundEffectPlayer : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, filled on the first read of Instance and looked up again if the object is
    /// destroyed, since a destroyed Unity object compares equal to null.
    /// </summary>
    private static SoundEffectPlayer instance;
    /// <summary>
    /// Static AudioSource shared by all effects; it is assigned only inside the Instance getter, so
    /// PlaySoundEffect needs Instance read beforehand.
    /// </summary>
    private static AudioSource player;
    /// <summary>
    /// Handle of the current running-sound coroutine, kept so it can be stopped later; it is not
    /// cleared when the run ends.
    /// </summary>
    private IEnumerator runningSoundRoutine;

    #region Sound clips
    /// <summary>
    /// Each SoundEffect pairs a clip with its default volume, both read by PlaySoundEffect.
    /// </summary>
    [Header("UI Sounds")]
    public SoundEffect big;
    public SoundEffect click;
    public SoundEffect click2;
    public SoundEffect correct;
    public SoundEffect gameStart;
    public SoundEffect logoPopup;
    public SoundEffect next;
    public SoundEffect notification;
    public SoundEffect pause;
    public SoundEffect phang;
    public SoundEffect prev;
    public SoundEffect tutorial1;
    public SoundEffect tutorial2;
    public SoundEffect tutorial3;
    public SoundEffect tutorial4;
    public SoundEffect uIObjective;
    public SoundEffect wrong;

    /// <summary>
    /// Action sounds follow the same pattern; walkLeft and walkRight are also used by the
    /// running-sound coroutine.
    /// </summary>
    [Header("Action Sounds")]
    public SoundEffect ballTravel;
    public SoundEffect balloonPop;
    public SoundEffect baseballHit1;
    public SoundEffect baseballHit2;
    public SoundEffect blink;
    public SoundEffect blinkLost;
    public SoundEffect blow;
    public SoundEffect bomb;
    public SoundEffect cheers;
    public SoundEffect collect;
    public SoundEffect crumble;
    public SoundEffect cuteJump;
    public SoundEffect dash;
    public SoundEffect earthQuake;
    public SoundEffect eggShatter;
    public SoundEffect fever;
    public SoundEffect flowerChime1;
    public SoundEffect flowerChime2;
    public SoundEffect flowerDrop;
    public SoundEffect frogAppear;
    public SoundEffect frogButtonPress;
    public SoundEffect frogButtonRelease;
    public SoundEffect frogEaten1;
    public SoundEffect frogEaten2;
    public SoundEffect frogEaten3;
    public SoundEffect frogEaten4;
    public SoundEffect glitter;
    public SoundEffect incoming;
    public SoundEffect lidOpen1;
    public SoundEffect lidOpen2;
    public SoundEffect lidOpen3;
    public SoundEffect no1;
    public SoundEffect no2;
    public SoundEffect no3;
    public SoundEffect noiseHit;
    public SoundEffect noiseHitDamped;
    public SoundEffect orchestralHit;
    public SoundEffect softBomb;
    public SoundEffect step1;
    public SoundEffect step2;
    public SoundEffect sunScore1;
    public SoundEffect sunScore2;
    public SoundEffect swing;
    public SoundEffect swipeBomb1;
    public SoundEffect swipeBomb2;
    public SoundEffect tambourine;
    public SoundEffect walkLeft;
    public SoundEffect walkRight;
    public SoundEffect whistle;
    public SoundEffect yeah;
    #endregion

    public static SoundEffectPlayer Instance
    {
        get
        {
            // Lookup order: an existing SoundEffectPlayer anywhere in the loaded scenes first, and
            // only if none exists, a fresh copy of the "+SoundEffectPlayer" prefab from a
            // Resources folder.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SoundEffectPlayer)) as SoundEffectPlayer;
                if (instance == null)
                {
                    GameObject prefab = Resources.Load("+SoundEffectPlayer") as GameObject;
                    // If the prefab is missing, Resources.Load returns null and instantiation
                    // fails, so the prefab must exist and carry this component.
                    instance = (Instantiate(prefab) as GameObject).GetComponent<SoundEffectPlayer>();
                }

                // The AudioSource is read from the same object via the legacy audio property, so
                // the object must have one.
                player = instance.gameObject.audio;
            }
            return instance;
        }
    }

    /// <summary>
    /// Steps every 0.08 seconds of frame time, alternating left then right, until duration seconds
    /// have passed. The step timer starts full, so the first step comes after 0.08 seconds, not at
    /// once. With duration 0.3 that gives roughly three steps, left, right, left, before the loop
    /// ends.
    /// </summary>
    IEnumerator CRPlayRunningSound(float duration, float interval)
    {
        // time counts total elapsed seconds; tWalkInterval counts down to the next step.
        float time = 0.0f;
        float walkInterval = 0.08f;
        float tWalkInterval = walkInterval;

        int count = 0;
        while (true)
        {
            // Timers drop by Time.deltaTime per frame, so steps land on the first frame at or past
            // each 0.08 second mark.
            if (tWalkInterval <= 0.0f)
            {
                if (count == 0)
                    Instance.PlayWalkLeft();
                else if (count == 1)
                    Instance.PlayWalkRight();

                // count toggles 0, 1, 0, 1, which is what alternates the two walk clips.
                count = (count + 1) % 2;

                tWalkInterval = walkInterval;
            }

            // The duration check comes after the step check, so a step due on the last frame still
            // plays.
            if (time >= duration)
                break;

            yield return null;

            tWalkInterval -= Time.deltaTime;
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Starting a new run stops the stored one first, so only one run plays and StopRunningSound
    /// can always stop it.
    /// </summary>
    public void PlayRunningSound(float duration, float interval)
    {
        StopRunningSound();
        runningSoundRoutine = CRPlayRunningSound(duration, interval);
        StartCoroutine(runningSoundRoutine);
    }

    public void StopRunningSound()
    {
        // Before the first run the handle is null and nothing is stopped.
        if (runningSoundRoutine != null)
            StopCoroutine(runningSoundRoutine);
    }

    public void PlaySoundByName(string name)
    {
        // SendMessage calls the method with this exact name on every script of this object,
        // passing 555 so the clip's own volume is used; name must therefore be a Play method such
        // as "PlayBomb".
        SendMessage(name, 555);
    }

    /// <summary>
    /// Checks each frame and destroys this object once its AudioSource is no longer playing.
    /// </summary>
    IEnumerator DestroyRoutine()
    {
        while (true)
        {
            if (!audio.isPlaying)
                DestroyImmediate(gameObject);

            yield return null;
        }
    }

    private void PlaySoundEffect(SoundEffect sfx, float forceVolume = 555)
    {
        // 555 is the "no override" marker: any other value, including 0, replaces the clip's
        // volume. PlayOneShot lets several effects overlap on the one source.
        player.PlayOneShot(sfx.audioClip, forceVolume == 555f ? sfx.volume : forceVolume);
    }

    /// <summary>
    /// Each Play method below has the same shape: it hands its clip and an optional volume override
    /// to PlaySoundEffect.
    /// </summary>
    public void PlayBig(float forceVolume = 555)
    {
        PlaySoundEffect(big, forceVolume);
    }

    public void PlayClick(float forceVolume = 555)
    {
        PlaySoundEffect(click, forceVolume);
    }

    public void PlayClick2(float forceVolume = 555)
    {
        PlaySoundEffect(click2, forceVolume);
    }

    public void PlayCorrect(float forceVolume = 555)
    {
        PlaySoundEffect(correct, forceVolume);
    }

    public void PlayGameStart(float forceVolume = 555)
    {
        PlaySoundEffect(gameStart, forceVolume);
    }

    public void PlayLogoPopup(float forceVolume = 555)
    {
        PlaySoundEffect(logoPopup, forceVolume);
    }

    public void PlayNext(float forceVolume = 555)
    {
        PlaySoundEffect(next, forceVolume);
    }

    public void PlayNotification(float forceVolume = 555)
    {
        PlaySoundEffect(notification, forceVolume);
    }

    public void PlayPause(float forceVolume = 555)
    {
        PlaySoundEffect(pause, forceVolume);
    }

    public void PlayPhang(float forceVolume = 555)
    {
        PlaySoundEffect(phang, forceVolume);
    }

    public void PlayPrev(float forceVolume = 555)
    {
        PlaySoundEffect(prev, forceVolume);
    }

    public void PlayTutorial1(float forceVolume = 555)
    {
        PlaySoundEffect(tutorial1, forceVolume);
    }

    public void PlayTutorial2(float forceVolume = 555)
    {
        PlaySoundEffect(tutorial2, forceVolume);
    }

    public void PlayTutorial3(float forceVolume = 555)
    {
        PlaySoundEffect(tutorial3, forceVolume);
    }

    public void PlayTutorial4(float forceVolume = 555)
    {
        PlaySoundEffect(tutorial4, forceVolume);
    }

    public void PlayUIObjective(float forceVolume = 555)
    {
        PlaySoundEffect(uIObjective, forceVolume);
    }

    public void PlayWrong(float forceVolume = 555)
    {
        PlaySoundEffect(wrong, forceVolume);
    }

    /// <summary>
    /// Gameplay action sounds start here; like the UI ones, each takes the default 555 so callers
    /// can omit the volume.
    /// </summary>
    public void PlayBallTravel(float forceVolume = 555)
    {
        PlaySoundEffect(ballTravel, forceVolume);
    }

    public void PlayBalloonPop(float forceVolume = 555)
    {
        PlaySoundEffect(balloonPop, forceVolume);
    }

    public void PlayBaseballHit1(float forceVolume = 555)
    {
        PlaySoundEffect(baseballHit1, forceVolume);
    }

    public void PlayBaseballHit2(float forceVolume = 555)
    {
        PlaySoundEffect(baseballHit2, forceVolume);
    }

    public void PlayBlink(float forceVolume = 555)
    {
        PlaySoundEffect(blink, forceVolume);
    }

    public void PlayBlinkLost(float forceVolume = 555)
    {
        PlaySoundEffect(blinkLost, forceVolume);
    }

    public void PlayBlow(float forceVolume = 555)
    {
        PlaySoundEffect(blow, forceVolume);
    }

    /// <summary>
    /// Also used by the game intro for its impact beat.
    /// </summary>
    public void PlayBomb(float forceVolume = 555)
    {
        PlaySoundEffect(bomb, forceVolume);
    }

    public void PlayCheers(float forceVolume = 555)
    {
        PlaySoundEffect(cheers, forceVolume);
    }

    public void PlayCollect(float forceVolume = 555)
    {
        PlaySoundEffect(collect, forceVolume);
    }

    public void PlayCrumble(float forceVolume = 555)
    {
        PlaySoundEffect(crumble, forceVolume);
    }

    public void PlayCuteJump(float forceVolume = 555)
    {
        PlaySoundEffect(cuteJump, forceVolume);
    }

    public void PlayDash(float forceVolume = 555)
    {
        PlaySoundEffect(dash, forceVolume);
    }

    public void PlayEarthQuake(float forceVolume = 555)
    {
        PlaySoundEffect(earthQuake, forceVolume);
    }

    public void PlayEggShatter(float forceVolume = 555)
    {
        PlaySoundEffect(eggShatter, forceVolume);
    }

    public void PlayFever(float forceVolume = 555)
    {
        PlaySoundEffect(fever, forceVolume);
    }

    public void PlayFlowerChime1(float forceVolume = 555)
    {
        PlaySoundEffect(flowerChime1, forceVolume);
    }

    public void PlayFlowerChime2(float forceVolume = 555)
    {
        PlaySoundEffect(flowerChime2, forceVolume);
    }

    public void PlayFlowerDrop(float forceVolume = 555)
    {
        PlaySoundEffect(flowerDrop, forceVolume);
    }

    public void PlayFrogAppear(float forceVolume = 555)
    {
        PlaySoundEffect(frogAppear, forceVolume);
    }

    public void PlayFrogButtonPress(float forceVolume = 555)
    {
        PlaySoundEffect(frogButtonPress, forceVolume);
    }

    public void PlayFrogButtonRelease(float forceVolume = 555)
    {
        PlaySoundEffect(frogButtonRelease, forceVolume);
    }

    public void PlayFrogEaten1(float forceVolume = 555)
    {
        PlaySoundEffect(frogEaten1, forceVolume);
    }

    public void PlayFrogEaten2(float forceVolume = 555)
    {
        PlaySoundEffect(frogEaten2, forceVolume);
    }

    public void PlayFrogEaten3(float forceVolume = 555)
    {
        PlaySoundEffect(frogEaten3, forceVolume);
    }

    public void PlayFrogEaten4(float forceVolume = 555)
    {
        PlaySoundEffect(frogEaten4, forceVolume);
    }

    public void PlayGlitter(float forceVolume = 555)
    {
        PlaySoundEffect(glitter, forceVolume);
    }

    public void PlayIncoming(float forceVolume = 555)
    {
        PlaySoundEffect(incoming, forceVolume);
    }

    public void PlayLidOpen1(float forceVolume = 555)
    {
        PlaySoundEffect(lidOpen1, forceVolume);
    }

    public void PlayLidOpen2(float forceVolume = 555)
    {
        PlaySoundEffect(lidOpen2, forceVolume);
    }

    public void PlayLidOpen3(float forceVolume = 555)
    {
        PlaySoundEffect(lidOpen3, forceVolume);
    }

    public void PlayNo1(float forceVolume = 555)
    {
        PlaySoundEffect(no1, forceVolume);
    }

    public void PlayNo2(float forceVolume = 555)
    {
        PlaySoundEffect(no2, forceVolume);
    }

    public void PlayNo3(float forceVolume = 555)
    {
        PlaySoundEffect(no3, forceVolume);
    }

    public void PlayNoiseHit(float forceVolume = 555)
    {
        PlaySoundEffect(noiseHit, forceVolume);
    }

    public void PlayNoiseHitDamped(float forceVolume = 555)
    {
        PlaySoundEffect(noiseHitDamped, forceVolume);
    }

    public void PlayOrchestralHit(float forceVolume = 555)
    {
        PlaySoundEffect(orchestralHit, forceVolume);
    }

    public void PlaySoftBomb(float forceVolume = 555)
    {
        PlaySoundEffect(softBomb, forceVolume);
    }

    public void PlayStep1(float forceVolume = 555)
    {
        PlaySoundEffect(step1, forceVolume);
    }

    public void PlayStep2(float forceVolume = 555)
    {
        PlaySoundEffect(step2, forceVolume);
    }

    public void PlaySunScore1(float forceVolume = 555)
    {
        PlaySoundEffect(sunScore1, forceVolume);
    }

    public void PlaySunScore2(float forceVolume = 555)
    {
        PlaySoundEffect(sunScore2, forceVolume);
    }

    public void PlaySwing(float forceVolume = 555)
    {
        PlaySoundEffect(swing, forceVolume);
    }

    public void PlaySwipeBomb1(float forceVolume = 555)
    {
        PlaySoundEffect(swipeBomb1, forceVolume);
    }

    public void PlaySwipeBomb2(float forceVolume = 555)
    {
        PlaySoundEffect(swipeBomb2, forceVolume);
    }

    public void PlayTambourine(float forceVolume = 555)
    {
        PlaySoundEffect(tambourine, forceVolume);
    }

    /// <summary>
    /// PlayWalkLeft and PlayWalkRight are called alternately by the running-sound coroutine through
    /// Instance.
    /// </summary>
    public void PlayWalkLeft(float forceVolume = 555)
    {
        PlaySoundEffect(walkLeft, forceVolume);
    }

    public void PlayWalkRight(float forceVolume = 555)
    {
        PlaySoundEffect(walkRight, forceVolume);
    }

    public void PlayWhistle(float forceVolume = 555)
    {
        PlaySoundEffect(whistle, forceVolume);
    }

    public void PlayYeah(float forceVolume = 555)
    {
        PlaySoundEffect(yeah, forceVolume);
    }
}

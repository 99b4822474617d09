/*
 * Runs the pre-game intro. The two round-intro entry points block pausing, push the camera back,
 * play the black overlay and start the round-label coroutine, then ask the slot manager to spin
 * for the current game. The title sequence is started separately and ends by loading the game
 * scene for MatchManager.CurrentGame.
 */
using UnityEngine;
using System.Collections;

public class GameIntro : SingletonMonobehaviour<GameIntro>
{
    public UILabel belowGameName;
    public UILabel aboveGameName;
    public Animation[] gameNameAnimations;
    public GameObject black;
    public GameObject blackBG;
    public GameObject bigPinwheel;
    public Animation pinwheelBouncer;
    public ParticleSystem[] phangs;
    public ParticleSystem spaceBurst;
    public FXAnimation bannerDiamond;
    public FXAnimation bannerDiamondSmaller;
    public UILabel roundBelow;
    public UILabel roundAbove;

    public GameObject gameSelectorUI;
    public GameObject groupBanners;

    void Start()
    {

    }

    public void PlayCustomGameIntro(string systemGameName)
    {
        // Pausing is turned off for the whole intro; nothing in this class turns it back on.
        PauseScreen.Instance.CanPause = false;

        // The offset adds to the current z, so each call pushes the camera another 1000 units
        // back.
        CameraControl.Instance.transform.localPosition += new Vector3(0.0f, 0.0f, -1000.0f); // to hide behind gameplay
        black.GetComponent<Animation>().Play();
        StartCoroutine(CRRoundIntro());
        
        SlotGameManager.Instance.SpinCustom(MatchManager.CurrentGame.systemGameName);
    }

    public void PlayRandomGameIntro()
    {
        PauseScreen.Instance.CanPause = false;

        CameraControl.Instance.transform.localPosition += new Vector3(0.0f, 0.0f, -1000.0f); // to hide behind gameplay
        black.GetComponent<Animation>().Play();
        StartCoroutine(CRRoundIntro());
        
        SlotGameManager.Instance.SpinRandom(MatchManager.CurrentGame.systemGameName);
    }

    public void PlayIntroRoutine()
    {
        StartCoroutine(IntroRoutine());
    }

    IEnumerator CRRoundIntro()
    {
        roundAbove.animation.Play();
        roundBelow.animation.Play();

        // The 1.3 second wait lets the round-label animations play before they and the selector UI
        // are swapped out for the plain black background.
        yield return new WaitForSeconds(1.3f);

        roundBelow.gameObject.SetActive(false);
        roundAbove.gameObject.SetActive(false);
        black.SetActive(false);
        blackBG.SetActive(true);
        
        gameSelectorUI.SetActive(false);
        groupBanners.SetActive(false);

        yield return null;
    }

    IEnumerator IntroRoutine()
    {
        pinwheelBouncer.gameObject.SetActive(true);
        pinwheelBouncer.Play();
        bigPinwheel.SetActive(true);
        bannerDiamond.Play();
        foreach (ParticleSystem ps in phangs)
            ps.Play();
        spaceBurst.Play();

        MusicPlayer.Instance.PlayGameIntro();

        // The 0.8 second wait separates the build-up from the impact beat, where the flash, shake
        // and bomb sound fire together with a second space burst.
        yield return new WaitForSeconds(0.8f);

        CameraControl.Instance.FlashOnce(1.0f);
        CameraControl.Instance.Shake(0.2f, 0.5f);
        SoundEffectPlayer.Instance.PlayBomb();
        spaceBurst.Play();
        bannerDiamondSmaller.Play();

        foreach (Animation a in gameNameAnimations)
            a.Play();
        belowGameName.gameObject.SetActive(true);
        if (!MatchManager.isAi)
            aboveGameName.gameObject.SetActive(true);

        // Thai picks the Thai name; every other language, Japanese included, falls back to the
        // English name.
        if (SettingsManager.language == LanguageOption.Thai)
        {
            belowGameName.text = MatchManager.CurrentGame.thaiGameName;
            aboveGameName.text = MatchManager.CurrentGame.thaiGameName;
        }
        else
        {
            belowGameName.text = MatchManager.CurrentGame.englishGameName;
            aboveGameName.text = MatchManager.CurrentGame.englishGameName;
        }

        // The name stays on screen for 2 seconds, about 2.8 seconds after the routine started,
        // before the game scene loads.
        yield return new WaitForSeconds(2.0f);
        SceneTransitionManager.ToGameScreen(MatchManager.CurrentGame.systemGameName);
    }
}

/*
 * Runs the game-select screen. CRStart plays the intro sequence and then builds rows of banners
 * ("sets") from GameInfoList, placing each banner by its signed rank around the centred one with
 * the per-rank tables below. CRTouchChecking polls input every frame but acts only while state is
 * Available. Up and down taps switch rows through CRSetChange, left and right taps or horizontal
 * drags step within a row through CRTrackChange, and pressing and releasing on the centre banner
 * registers that game with MatchManager and starts its intro. The animation coroutines set state
 * to NotAvailable while they run and back to Available at the end, so input waits for them, and
 * MemBannerPosition saves the selection that CRStart restores on its next run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GSLogic : MonoBehaviour
{
    /// <summary>
    /// Delay before the game name label appears after the centred banner changes; CRStart also uses
    /// it as one of its intro pauses.
    /// </summary>
    const float gameNameWaitTime = 0.2f;
    /// <summary>
    /// Pause after the row buttons appear, and after a game is chosen before its intro starts.
    /// </summary>
    const float gameNameWaitTimeGroup = 0.4f;

    /// <summary>
    /// Loaded from Resources in CRStart; the row count comes from its totalSet.
    /// </summary>
    GameInfoList gameInfoList;

    /// <summary>
    /// One entry per row, in totalSet order. It stays null until CRStart fills it, and CRStart sets
    /// state to Available only afterwards, so input never reaches it early.
    /// </summary>
    SetBanner[] bannerSets;
    /// <summary>
    /// Index of the row shown in the middle. Rows with a larger index sit lower on screen.
    /// </summary>
    int currentSet;

    /// <summary>
    /// Starts as NotAvailable, the enum's default value, so taps are ignored until CRStart
    /// finishes.
    /// </summary>
    LogicState state;
    public enum LogicState
    {
        NotAvailable,
        Available
    }

    //NGUI
    [Header("--NGUI--")]
    public Animation[] propInNgui;
    public GameObject panelButton;
    public GSSelectLeft selectLeft;
    public GSSelectRight selectRight;
    public GSSelectUp selectUp;
    public GSSelectDown selectDown;
    public UILabel roundUp;
    public UILabel roundDown;
    public GSScorePack scoreDown;
    public GSScorePack scoreUp;
    public Animation yellowMaskAnim;
    public Animation blackMaskAnim;
    public UISprite blackMaskSprite;
    public Animation introWordAbove;
    public Animation introWordBelow;
    public UILabel topRoundLabel;
    public GameNameLabel gameNameLabel;

    //Input
    [Header("--Input--")]
    public SpriteRenderer upArea;
    public SpriteRenderer downArea;
    public SpriteRenderer leftArea;
    public SpriteRenderer rightArea;
    public SpriteRenderer centerArea;

    /// <summary>
    /// Tracks a press that started on the centre area. It moves from Begin to Hold once the pointer
    /// leaves the area or a swipe step fires, and returns to Release when the button is let go.
    /// </summary>
    TouchState centerState = TouchState.Release;
    /// <summary>
    /// World-space horizontal drag needed to step one banner. Any distance left over is carried
    /// into the next step.
    /// </summary>
    float swipeDistancePerBanner = 0.2f;
    /// <summary>
    /// Drag accumulated since the press or since the last step, signed: positive means the pointer
    /// moved right.
    /// </summary>
    float sumDistance = 0.0f;
    /// <summary>
    /// Pointer world x from the previous frame, used to get each frame's drag delta.
    /// </summary>
    float oldX = 0.0f;

    //Banner
    [Header("--Banner--")]
    public Sprite randomBannerSprite;
    public GSGroupBanner groupBannerPrefab;
    public GSGameBanner prefab;

    public FXAnimation bannerDiamondAnim;

    /// <summary>
    /// Scale for banners in the middle row, indexed by absolute rank. Rank 0 is the centre, so a
    /// banner two places away uses 0.4.
    /// </summary>
    public float[] mainScales =
        {
         0.9f
        ,0.6f
        ,0.4f
        ,0.2f
        ,0.1f
        };
    /// <summary>
    /// Scales for banners in the other rows, indexed by absolute rank like mainScales.
    /// </summary>
    public float[] subScales =
        {
         0.6f
        ,0.4f
        ,0.2f
        ,0.1f
        ,0.05f
        ,0.3f
        };

    /// <summary>
    /// Horizontal offset by absolute rank. The sign of the rank picks the side, so rank -2 sits at
    /// x = -2.95.
    /// </summary>
    public float[] mainX =
        {
         0.0f
        ,1.7f
        ,2.95f
        ,3.8f
        ,4.2f
        };
    public float[] subX =
        {
         0.0f
        ,1.3f
        ,2.2f
        ,2.6f
        ,2.8f
        };

    /// <summary>
    /// Vertical spacing between rows. A row's y is its distance from the middle row times this
    /// value.
    /// </summary>
    public float gapY = 2.5f;

    /// <summary>
    /// Sorting orders by absolute rank, so nearer banners draw over farther ones. Every middle-row
    /// value is higher than every subDepth value, so the middle row draws on top.
    /// </summary>
    public int[] mainDepth =
        {
         100
        ,90
        ,80
        ,70
        ,60
        };
    public int[] subDepth =
        {
         10
        ,9
        ,8
        ,7
        ,6
        };

    /// <summary>
    /// Alpha per absolute rank; the other rows use the fainter subAlpha.
    /// </summary>
    public float[] mainAlpha =
        {
         1.0f
        ,1.0f
        ,1.0f
        ,1.0f
        ,1.0f
        };
    public float[] subAlpha =
        {
         0.3f
        ,0.3f
        ,0.3f
        ,0.3f
        ,0.3f
        };

    /// <summary>
    /// Grey level written to the r, g and b channels of each banner's colour, so lower values
    /// darken the sprite.
    /// </summary>
    public float[] mainTintWhite =
        {
         1.0f
        ,1.0f
        ,1.0f
        ,1.0f
        ,1.0f
        };
    public float[] subTintWhite =
        {
         0.4f
        ,0.4f
        ,0.4f
        ,0.4f
        ,0.4f
        };

    /// <summary>
    /// Grey level that replaces the table value for banners whose game is not available.
    /// </summary>
    public float unavailableBannerTintWhite = 0.4f;

    /// <summary>
    /// Holds an Animation on its first frame by setting every state's speed to 0 and then playing
    /// it; SetSpeedToNormal later releases it.
    /// </summary>
    void FreezeFirstFrame(Animation anim)
    {
        foreach (AnimationState state in anim)
        {
            state.speed = 0;
        }
        anim.Play();
    }

    void SetSpeedToNormal(Animation anim)
    {
        foreach (AnimationState state in anim)
        {
            state.speed = 1;
        }
    }

    /// <summary>
    /// Applies FreezeFirstFrame to each animation in propInNgui.
    /// </summary>
    void FreezeFirstFrameAllAnimationInPropNgui()
    {
        foreach (Animation anim in propInNgui)
        {
            FreezeFirstFrame(anim);
        }
    }

    void SetSpeedToNormalAllAnimationInPropNgui()
    {
        foreach (Animation anim in propInNgui)
        {
            SetSpeedToNormal(anim);
        }
    }

    public string thaiRound, engRound;
    /// <summary>
    /// Writes "round N" in the chosen language to both round labels, where N is
    /// MatchManager.RoundsPlayed + 1 (3 rounds played shows 4), and sets both score packs from the
    /// match scores.
    /// </summary>
    void ChangeLabelRoundAndScorePack()
    {
        string round = (SettingsManager.language == LanguageOption.Thai) ? thaiRound : engRound;
        int number = MatchManager.RoundsPlayed + 1;
        roundDown.text = round + " " + number;
        roundUp.text = round + " " + number;

        scoreDown.SetScore(MatchManager.P1MatchScore);
        scoreUp.SetScore(MatchManager.P2MatchScore);
    }

    /// <summary>
    /// Moves the middle row to the previous set. The caller checks currentSet &gt; 0. Unless skip
    /// is true, it blocks input, plays the press animation and waits 0.15 s before animating.
    /// </summary>
    IEnumerator ClickUp(bool skip = false)
    {
        if (!skip)
        {
            SoundEffectPlayer.Instance.PlayClick();
            state = LogicState.NotAvailable;
            selectUp.PlayPress();
            yield return new WaitForSeconds(0.15f);
            SoundEffectPlayer.Instance.PlaySwipeBomb2();
        }
        // Both coroutines capture their row index at once, so currentSet can be decremented right
        // after. The old middle row slides to the row below (yLevel 1) and the previous row moves
        // into the middle.
        StartCoroutine(CRSetChange(currentSet, 1));
        StartCoroutine(CRSetChange(currentSet - 1, 0));
        currentSet--;
        var newBanner = bannerSets[currentSet].GetCurrentTrack().banner;
        if (newBanner.gameInfo.isAvailable)
        {
            gameNameLabel.AppearAfterWait(newBanner.gameInfo.GameName, gameNameWaitTime);
        }
        else
        {
            gameNameLabel.Disappear();
        }
        // The arrow labels show 1-based row numbers. If currentSet becomes 0, the down arrow shows
        // 2 ("2ND") and the up arrow's number is hidden.
        selectDown.ChangeNumber(currentSet + 1 + 1);
        if (currentSet == 0) selectUp.Hide();
        else selectUp.ChangeNumber(currentSet - 1 + 1);
    }

    /// <summary>
    /// Mirror of ClickUp: moves the middle row to the next set. The caller checks currentSet &lt;
    /// totalSet - 1.
    /// </summary>
    IEnumerator ClickDown(bool skip = false)
    {
        if (!skip)
        {
            SoundEffectPlayer.Instance.PlayClick();
            state = LogicState.NotAvailable;
            selectDown.PlayPress();
            yield return new WaitForSeconds(0.15f);
            SoundEffectPlayer.Instance.PlaySwipeBomb2();
        }
        // The old middle row moves to yLevel -1, which places it one gapY above the middle.
        StartCoroutine(CRSetChange(currentSet, -1));
        StartCoroutine(CRSetChange(currentSet + 1, 0));
        currentSet++;
        var newBanner = bannerSets[currentSet].GetCurrentTrack().banner;
        if (newBanner.gameInfo.isAvailable)
        {
            gameNameLabel.AppearAfterWait(newBanner.gameInfo.GameName, gameNameWaitTime);
        }
        else
        {
            gameNameLabel.Disappear();
        }
        selectUp.ChangeNumber(currentSet - 1 + 1);
        // On the last row only the down arrow's number is hidden; CRTouchChecking's bounds check
        // is what stops further moves.
        if (currentSet == gameInfoList.totalSet - 1) selectDown.Hide();
        else selectDown.ChangeNumber(currentSet + 1 + 1);
    }

    /// <summary>
    /// Steps the current row one banner back and slides the banners one rank to the right, so the
    /// banner on the left comes to the centre.
    /// </summary>
    void ClickLeft()
    {
        SoundEffectPlayer.Instance.PlayClick();
        state = LogicState.NotAvailable;
        var set = bannerSets[currentSet];
        // Adds Count before the modulo so the index wraps instead of going negative. With 5
        // banners, index 0 becomes 4.
        set.currentIndex = (set.currentIndex - 1 + set.banners.Count) % set.banners.Count;
        selectLeft.PlayPress();
        var newBanner = bannerSets[currentSet].GetCurrentTrack().banner;
        if (newBanner.gameInfo.isAvailable)
        {
            gameNameLabel.AppearAfterWait(newBanner.gameInfo.GameName, gameNameWaitTime);
        }
        else
        {
            gameNameLabel.Disappear();
        }
        selectLeft.PlayIdleAfterDelay();
        selectRight.Stop();
        selectRight.PlayIdleAfterDelay();
        // A dir of +1 raises every rank by one. The banner that had rank -1 gets rank 0, which is
        // the new currentIndex.
        StartCoroutine(CRTrackChange(set, 1));
    }

    /// <summary>
    /// Steps the current row one banner forward and slides the banners one rank to the left.
    /// </summary>
    void ClickRight()
    {
        SoundEffectPlayer.Instance.PlayClick();
        state = LogicState.NotAvailable;
        var set = bannerSets[currentSet];
        // With 5 banners, index 4 wraps to 0.
        set.currentIndex = (set.currentIndex + 1) % set.banners.Count;
        selectRight.PlayPress();
        var newBanner = bannerSets[currentSet].GetCurrentTrack().banner;
        if (newBanner.gameInfo.isAvailable)
        {
            gameNameLabel.AppearAfterWait(newBanner.gameInfo.GameName, gameNameWaitTime);
        }
        else
        {
            gameNameLabel.Disappear();
        }
        selectRight.PlayIdleAfterDelay();
        selectLeft.Stop();
        selectLeft.PlayIdleAfterDelay();
        StartCoroutine(CRTrackChange(set, -1));
    }

    /// <summary>
    /// Loads the objective screen additively only for the first round of a match.
    /// </summary>
    void Awake()
    {
        if (MatchManager.RoundsPlayed == 0)
        {
            Application.LoadLevelAdditive("ObjectiveScreen");
        }
    }

    /// <summary>
    /// When an objective screen exists, it sets that screen's timings and shifts it 2000 units
    /// along -z. It turns pausing off until CRStart re-enables it, then starts the input loop and
    /// the intro.
    /// </summary>
    void Start()
    {
        //------Preset
        if (ObjectiveScreen.Instance != null)
        {
            ObjectiveScreen.Instance.startDelay = 1.0f;
            ObjectiveScreen.Instance.lastWait = 4.0f;
            ObjectiveScreen.Instance.transform.position += new Vector3(0.0f, 0.0f, -2000.0f);
        }
        PauseScreen.Instance.CanPause = false;
        //------

        if (MatchManager.RoundsPlayed == 0 && ObjectiveScreen.Instance != null)
        {
            // On the first round the objective screen is given this GameObject as its
            // sendMessageDone target.
            ObjectiveScreen.Instance.sendMessageDone = gameObject;
        }

        StartCoroutine(CRTouchChecking());
        StartCoroutine(CRStart());
    }

    /// <summary>
    /// Empty body, so a call to Done has no effect.
    /// </summary>
    void Done()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Saves the middle row and each row's centred index into MatchManager so the next CRStart can
    /// restore them. It expects MemGameCenterSet to already hold an entry for every row, which
    /// CRStart ensures.
    /// </summary>
    void MemBannerPosition()
    {
        MatchManager.MemCurrentSet = currentSet;

        for (int a = 0; a < bannerSets.Length; ++a)
        {
            MatchManager.MemGameCenterSet[a] = bannerSets[a].currentIndex;
        }
    }

    /// <summary>
    /// Fades the black mask's alpha from its current value to 0 over the given seconds. With 0
    /// seconds it uses t = 1 and clears in a single pass.
    /// </summary>
    IEnumerator CRBlack50ToClear(float second)
    {
        float runtime = 0;
        Color old = blackMaskSprite.color;
        while (true)
        {
            // Mathf.Lerp clamps t, so a last frame that overshoots the duration still lands
            // exactly on 0.
            blackMaskSprite.color = new Color(old.r, old.g, old.b, Mathf.Lerp(old.a, 0.0f, second > 0 ? runtime / second : 1.0f));

            if (runtime >= second) break;
            yield return null;
            runtime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Input loop that runs once per frame for the life of the screen. Any yield inside it, such as
    /// the Facebook wait or the selection pause, suspends all input handling until it resumes.
    /// </summary>
    IEnumerator CRTouchChecking()
    {
        while (true)
        {
            //Wait for ObjectiveScreen Load
            if (ObjectiveScreen.Instance != null && ObjectiveScreen.Instance.CanSkip && !ObjectiveScreen.Instance.IsEnd)
            {
                // A tap anywhere while the objective screen can be skipped marks it ended.
                Vector3 pos;
                if (InputUtility.GetTouchStateAnywhere(out pos) == TouchState.Begin)
                {
                    ObjectiveScreen.Instance.IsEnd = true;
                }
            }

            // The areas are tested in order up, down, left, right; only when none was tapped does
            // the centre banner logic run.
            if (state == LogicState.Available && !InputUtility.disabledInput)
            {
                //------Up Area
                if (InputUtility.GetTouchStateInSprite(upArea) == TouchState.Begin)
                {
                    // Tapping up on the top row does nothing.
                    if (currentSet > 0)
                    {
                        StartCoroutine(ClickUp());
                    }
                }
                //------

                //------Down Area
                else if (InputUtility.GetTouchStateInSprite(downArea) == TouchState.Begin)
                {
                    if (currentSet < gameInfoList.totalSet - 1)
                    {
                        StartCoroutine(ClickDown());
                    }
                }
                //------

                //------Left Area
                else if (InputUtility.GetTouchStateInSprite(leftArea) == TouchState.Begin)
                {
                    ClickLeft();
                }
                //------

                //------Right Area
                else if (InputUtility.GetTouchStateInSprite(rightArea) == TouchState.Begin)
                {
                    ClickRight();
                }
                //------

                else
                {
                    // Re-read every frame so the logic below always acts on the banner currently
                    // at the centre.
                    var set = bannerSets[currentSet];
                    var banner = set.GetCurrentTrack().banner;
                    //------Banner

                    //------Press check
                    if (Input.GetMouseButtonDown(0))
                    {
                        // A press counts only if it starts inside the centre area.
                        if (InputUtility.IsScreenPositionInSprite(Input.mousePosition, centerArea))
                        {
                            // For the three listed games, when the like flag is not yet set, the
                            // first centre press opens the fan page instead of selecting the game.
                            // The flag is set first, so this happens only once.
                            if (!SettingsManager.Instance.HasLikeFacebook() &&
                                (banner.gameInfo.systemGameName.ToLower() == "cookietap" ||
                                banner.gameInfo.systemGameName.ToLower() == "rocket" ||
                                banner.gameInfo.systemGameName.ToLower() == "pulley"))
                            {
                                // Input is disabled for the whole sequence, and this loop is
                                // itself suspended by the yields below.
                                InputUtility.DisableInput();
                                SoundEffectPlayer.Instance.PlayBig();

                                SettingsManager.Instance.SetLikeFacebook(true);

                                blackMaskSprite.color = new Color(blackMaskSprite.color.r, blackMaskSprite.color.g, blackMaskSprite.color.b, 0.5f);
                                yield return new WaitForSeconds(0.1f);

                                SettingsManager.Instance.OpenUrlToFacebookFanPageIOS();

                                yield return new WaitForSeconds(3.0f);

                                // A duration of 0 makes the half-black mask clear at once.
                                yield return StartCoroutine(CRBlack50ToClear(0.0f));

                                banner.HideFacebookLike();

                                InputUtility.EnableInput();
                            }

                            else if (banner.gameInfo.isAvailable)
                            {
                                // Starts press tracking; the shrink is undone by BannerGrow on
                                // drag-out, on a swipe step or on release.
                                centerState = TouchState.Begin;
                                sumDistance = 0;
                                oldX = InputUtility.ConvertScreenToWorldPoint(Input.mousePosition).x;
                                banner.anim.Play("BannerShrink");
                                SoundEffectPlayer.Instance.PlayFrogButtonPress();
                            }
                            else
                            {
                                // Unavailable banners can still be dragged but play no shrink, and
                                // the release branch below does not select them.
                                centerState = TouchState.Begin;
                                sumDistance = 0;
                                oldX = InputUtility.ConvertScreenToWorldPoint(Input.mousePosition).x;
                                SoundEffectPlayer.Instance.PlayLidOpen1();
                            }
                        }
                    }

                    //------Hold check
                    else if (Input.GetMouseButton(0))
                    {
                        // Drags are tracked only for presses that started on the centre area.
                        if (centerState == TouchState.Begin || centerState == TouchState.Hold)
                        {
                            if (centerState == TouchState.Begin)
                            {
                                //Press
                                if (!InputUtility.IsScreenPositionInSprite(Input.mousePosition, centerArea))
                                {
                                    // Leaving the centre area cancels the tap, so a later release
                                    // will not select the game.
                                    centerState = TouchState.Hold;
                                    banner.anim.Play("BannerGrow");
                                }
                            }

                            // The delta runs from the last frame that ran this branch. Frames
                            // skipped while state was NotAvailable during a step animation are
                            // therefore counted on the next frame.
                            float curX = InputUtility.ConvertScreenToWorldPoint(Input.mousePosition).x;
                            sumDistance += (curX - oldX);

                            // Dragging right past the threshold brings the left neighbour in. For
                            // example, with sumDistance at 0.25 it calls ClickLeft and keeps the
                            // 0.05 remainder.
                            if (sumDistance >= swipeDistancePerBanner)
                            {
                                sumDistance -= swipeDistancePerBanner;
                                centerState = TouchState.Hold;
                                banner.anim.Play("BannerGrow");
                                ClickLeft();
                            }
                            else if (sumDistance <= -swipeDistancePerBanner)
                            {
                                // Subtracting the negative threshold moves the total back toward
                                // zero; -0.3 becomes -0.1.
                                sumDistance -= -swipeDistancePerBanner;
                                centerState = TouchState.Hold;
                                banner.anim.Play("BannerGrow");
                                ClickRight();
                            }

                            oldX = curX;
                        }
                    }
                    //Release
                    else
                    {
                        //Hold > Release
                        if (centerState == TouchState.Begin && banner.gameInfo.isAvailable)
                        {
                            // Only presses still in Begin reach here, meaning no drag-out and no
                            // swipe step.
                            banner.anim.Play("BannerGrow");

                            if (InputUtility.IsScreenPositionInSprite(Input.mousePosition, centerArea))
                            {
                                // State is left NotAvailable, and nothing in this loop sets it
                                // back, so the screen takes no more input after a game is chosen.
                                state = LogicState.NotAvailable;
                                PauseScreen.Instance.CanPause = false;

                                SoundEffectPlayer.Instance.PlayBomb();

                                gameNameLabel.Disappear();

                                bannerDiamondAnim.Play(Vector3.zero);

                                MusicPlayer.Instance.FadeOut();
                                CameraControl.Instance.Shake(0.3f, 0.5f);
                                CameraControl.Instance.FlashOnce(1.0f);

                                // Lets the flash and shake play before the positions are saved and
                                // the intro starts.
                                yield return new WaitForSeconds(gameNameWaitTimeGroup);

                                MemBannerPosition();

                                // The random banner registers a random game; any other banner
                                // registers its own system name.
                                if (banner.gameInfo.isRandomBanner)
                                {
                                    MatchManager.RegisterRandomGame();
                                    GameIntro.Instance.PlayRandomGameIntro();
                                }
                                else
                                {
                                    MatchManager.RegisterCustomGame(banner.gameInfo.systemGameName);
                                    GameIntro.Instance.PlayCustomGameIntro(banner.gameInfo.systemGameName);
                                }

                            }
                        }

                        // Runs on every frame with no button held, including after a selection, so
                        // no press tracking carries over.
                        centerState = TouchState.Release;
                    }
                }
            }
            yield return null;
        }
    }




    /// <summary>
    /// Intro sequence, then banner construction. Its order matters: the camera and prop animations
    /// are frozen at their first frame and released only after the mask fades, and state becomes
    /// Available only after bannerSets exists and the buttons are shown.
    /// </summary>
    IEnumerator CRStart()
    {
        gameNameLabel.Disappear();

        FreezeFirstFrame(CameraControl.Instance.camera.animation);
        FreezeFirstFrameAllAnimationInPropNgui();

        ChangeLabelRoundAndScorePack();

        // The arrow panel stays hidden until the banners have bounced in.
        panelButton.SetActive(false);

        var oScreen = ObjectiveScreen.Instance;

        if (oScreen != null)
        {
            // With an objective screen, the black mask is cleared after 0.37 s. The wait then runs
            // until the screen's full duration minus the 0.37 s already spent, or until the screen
            // is skipped.
            Color blackColor = blackMaskAnim.GetComponent<UISprite>().color;
            yield return new WaitForSeconds(0.37f);
            blackMaskAnim.GetComponent<UISprite>().color = new Color(blackColor.r, blackColor.g, blackColor.b, 0.0f);
            float time = oScreen.startDelay + oScreen.delayAfterOnStart + oScreen.delayAfterOnImpact + oScreen.lastWait - 0.37f;
            yield return StartCoroutine(ObjectiveScreen.Instance.WaitOrSkip(time));
        }
        else
        {
            // Without an objective screen, the black mask animation plays instead and the yellow
            // mask starts fully opaque.
            blackMaskAnim.Play();
            Color yellowColor = yellowMaskAnim.GetComponent<UISprite>().color;
            yellowMaskAnim.GetComponent<UISprite>().color = new Color(yellowColor.r, yellowColor.g, yellowColor.b, 1.0f);
        }

        MusicPlayer.Instance.PlayGameSelector();

        //ถ้าไม่ใช่ AI เล่น
        if (!MatchManager.isAi)
        {
            introWordAbove.gameObject.SetActive(true);
            introWordAbove.Play();
            topRoundLabel.enabled = true;
        }
        introWordBelow.gameObject.SetActive(true);
        introWordBelow.Play();

        if (oScreen != null)
        {
            // The yellow mask fades in only in the objective-screen case, because the other case
            // already set it opaque.
            yellowMaskAnim.Play("FadeAlphaIn");
        }

        yield return new WaitForSeconds(0.75f);

        yield return new WaitForSeconds(0.5f);

        yellowMaskAnim.Play("FadeAlpha");

        yield return new WaitForSeconds(0.25f);

        // Releases the camera animation held by FreezeFirstFrame. The props follow
        // gameNameWaitTime later.
        SetSpeedToNormal(CameraControl.Instance.camera.animation);
        yield return new WaitForSeconds(gameNameWaitTime);

        SetSpeedToNormalAllAnimationInPropNgui();

        yield return new WaitForSeconds(0.3f);

        // Pausing is allowed again from here until a game is selected.
        PauseScreen.Instance.CanPause = true;

        gameInfoList = (GameInfoList)Resources.Load("GameInfoList");

        currentSet = MatchManager.MemCurrentSet;

        var memGameCenterSet = MatchManager.MemGameCenterSet;
        // First time only: the remembered centred index starts at 0 for every row. It is written
        // back to MatchManager so MemBannerPosition can index it later.
        if (memGameCenterSet == null)
        {
            memGameCenterSet = new List<int>();
            for (int a = 0; a < gameInfoList.totalSet; ++a)
            {
                memGameCenterSet.Add(0);
            }
            MatchManager.MemGameCenterSet = memGameCenterSet;
        }

        var randomSprite = randomBannerSprite;

        // All banners are parented under the group's bounce-up animation object, so playing that
        // animation moves every row together.
        var groupBanner = Instantiate(groupBannerPrefab) as GSGroupBanner;
        var bounceUpAnim = groupBanner.moveBounceUpAnim;

        bannerSets = new SetBanner[gameInfoList.totalSet];
        for (int a = 0; a < gameInfoList.totalSet; ++a)
        {
            List<GameInfo> gameInfos = new List<GameInfo>();
            if (a == 0)
            {
                // Rows 0 and 1 read their games from gameInfos1 and gameInfos2; any other row
                // keeps the empty list.
                gameInfos = gameInfoList.gameInfos1;
            }
            else if (a == 1)
            {
                gameInfos = gameInfoList.gameInfos2;
            }

            bannerSets[a] = new SetBanner();
            bannerSets[a].currentIndex = memGameCenterSet[a];

            // Signed row distance from the middle row, used for vertical placement.
            var diffSet = a - currentSet;

            var bannerCount = gameInfos.Count;
            if (a == 0)
            {
                // Row 0 gets one extra slot for the random banner, which becomes its last element.
                bannerCount++;
            }

            for (int b = 0; b < bannerCount; ++b)
            {
                // Position of banner b counted from the remembered centre, wrapped into
                // 0..Count-1.
                int bannerPos = (b - memGameCenterSet[a] + bannerCount) % bannerCount;
                // Positions past the halfway point become negative ranks on the left. With Count 5
                // and centre 0, b = 0..4 gives ranks 0, 1, 2, -2, -1; with Count 4 and centre 1 it
                // gives -1, 0, 1, 2. absRank must stay below the table lengths.
                int rank = bannerPos <= bannerCount / 2 ? bannerPos : bannerPos - bannerCount;

                int absRank = rank < 0 ? -rank : rank;
                int sign = rank < 0 ? -1 : 1;

                TrackBanner track = new TrackBanner();
                track.rank = rank;
                track.banner = Instantiate(prefab) as GSGameBanner;
                track.banner.transform.parent = bounceUpAnim.transform;

                Vector3 pos;
                Vector3 scale;
                int depth;
                float alpha, tintWhite;
                if (a == currentSet)
                {
                    // In the middle row diffSet is 0, so y is 0.
                    pos = new Vector3(sign * mainX[absRank], (diffSet) * gapY);
                    scale = new Vector3(mainScales[absRank], mainScales[absRank], mainScales[absRank]);
                    depth = mainDepth[absRank];
                    alpha = mainAlpha[absRank];
                    tintWhite = mainTintWhite[absRank];
                }
                else
                {
                    // The negation places lower-index rows above; row 0 while row 1 is in the
                    // middle sits at y = +2.5.
                    pos = new Vector3(sign * subX[absRank], -(diffSet) * gapY);
                    scale = new Vector3(subScales[absRank], subScales[absRank], subScales[absRank]);
                    depth = subDepth[absRank];
                    alpha = subAlpha[absRank];
                    tintWhite = subTintWhite[absRank];
                }

                // The last slot of row 0 is the random banner.
                if (a == 0 && b == bannerCount - 1)
                {
                    track.banner.SetRandomBanner(randomSprite, depth, pos, scale);
                }
                else
                {
                    track.banner.SetBanner(gameInfos[b], depth, pos, scale);
                }

                // Availability is checked after SetBanner or SetRandomBanner, since those set the
                // banner's gameInfo.
                if (!track.banner.gameInfo.isAvailable)
                {
                    tintWhite = unavailableBannerTintWhite;
                }

                // Tint is written equally to r, g and b; CRSetChange reads it back from the red
                // channel alone.
                track.banner.sprite.color = new Color(tintWhite, tintWhite, tintWhite, alpha);

                bannerSets[a].banners.Add(track);
            }
        }

        //------Show Facebook Like
        ShowBannerLikeOrComingSoon(bannerSets[currentSet].GetCurrentTrack());
        //------

        bounceUpAnim.Play();

        yield return new WaitForSeconds(0.5f);

        // Buttons appear after the 0.5 s bounce-in wait.
        panelButton.SetActive(true);

        selectLeft.PlayIn();
        selectLeft.anim.PlayQueued("SelectGameIdle");
        selectRight.PlayIn();
        selectRight.anim.PlayQueued("SelectGameIdle");

        selectUp.PlayIdle();
        selectDown.PlayIdle();
        // The arrow on the edge that has no neighbouring row loses its number.
        if (currentSet == 0)
        {
            selectUp.Hide();
        }
        else if (currentSet == gameInfoList.totalSet - 1)
        {
            selectDown.Hide();
        }

        yield return new WaitForSeconds(gameNameWaitTimeGroup);


        // From here CRTouchChecking begins handling taps.
        state = LogicState.Available;

        GSGameBanner banner = bannerSets[currentSet].GetCurrentTrack().banner;
        if (banner.gameInfo.isAvailable)
        {
            gameNameLabel.AppearAfterWait(banner.gameInfo.GameName, 0.0f);
        }
        else
        {
            gameNameLabel.Disappear();
        }
    }

    /// <summary>
    /// One banner in a row. rank is its signed slot from the centre: 0 is centred and negative
    /// ranks sit on the left.
    /// </summary>
    class TrackBanner
    {
        public GSGameBanner banner;
        public int rank;
    }

    /// <summary>
    /// One row of banners in creation order. currentIndex is the list index of the centred banner.
    /// </summary>
    class SetBanner
    {
        public List<TrackBanner> banners;
        public int currentIndex;

        public SetBanner()
        {
            banners = new List<TrackBanner>();
            currentIndex = 0;
        }

        public TrackBanner GetCurrentTrack()
        {
            return banners[currentIndex];
        }
    }

    /// <summary>
    /// Slides every banner in the row to the slot for its new rank over 0.15 s. The first pass
    /// captures the start values, updates ranks and hides the overlays; later passes interpolate
    /// until time reaches totalTime.
    /// </summary>
    IEnumerator CRTrackChange(SetBanner set, int dir, bool skip = false)
    {
        state = LogicState.NotAvailable;

        float time = 0;
        float totalTime = 0.15f;
        if (skip)
        {
            totalTime = 0;
        }

        bool first = true;

        // Start values are stored per banner so each frame interpolates from the same origin.
        Vector3[] firstPos = new Vector3[set.banners.Count];
        float[] firstScale = new float[set.banners.Count];
        int[] firstDepth = new int[set.banners.Count];

        while (true)
        {
            for (int a = 0; a < set.banners.Count; ++a)
            {
                TrackBanner track = set.banners[a];

                if (first)
                {
                    //------Wrap
                    Vector3 pos = track.banner.transform.position;
                    float scale = track.banner.transform.localScale.x;
                    int sortOrder = track.banner.sprite.sortingOrder;

                    // Shifts the rank in the direction of travel. A banner pushed past half the
                    // row size wraps to the far opposite side.
                    track.rank += dir;

                    int absRank = track.rank < 0 ? -track.rank : track.rank;
                    // With 5 banners and dir +1, rank 2 becomes 3 (> 2). The banner restarts at
                    // -mainX[3] = -3.8 with rank -2, then slides to -2.95.
                    if (absRank > set.banners.Count / 2)
                    {
                        int startRank = -track.rank;
                        if (set.banners.Count % 2 == 0)
                        {
                            // For even counts, the extra step keeps the rank range asymmetric.
                            // With 4 banners and dir +1, rank 2 restarts at -mainX[2] and ends at
                            // rank -1, keeping ranks -1..2.
                            startRank += dir;

                            absRank = startRank < 0 ? -startRank : startRank;
                        }
                        int sign = startRank < 0 ? -1 : 1;
                        pos = new Vector3(sign * mainX[absRank], pos.y, pos.z);
                        scale = mainScales[absRank];
                        sortOrder = mainDepth[absRank];

                        track.rank = startRank + dir;
                    }
                    //------

                    firstPos[a] = pos;
                    firstScale[a] = scale;
                    firstDepth[a] = sortOrder;

                    // Badges on every banner are hidden while moving; ShowBannerLikeOrComingSoon
                    // puts back the centred banner's badges at the end.
                    track.banner.HideFacebookLike();
                    track.banner.HideComingSoon();
                }
                else
                {
                    int rank = track.rank;

                    int absRank = rank < 0 ? -rank : rank;
                    int sign = rank < 0 ? -1 : 1;

                    //Main
                    {
                        // Mathf.Lerp clamps t, so the frame where time passes totalTime snaps
                        // exactly onto the target slot.
                        float newPx = Mathf.Lerp(firstPos[a].x, sign * mainX[absRank], time / totalTime);
                        float newS = Mathf.Lerp(firstScale[a], mainScales[absRank], time / totalTime);
                        // The cast truncates: halfway from 90 to 100 gives 95, and 92.5 would give
                        // 92.
                        int depth = (int)Mathf.Lerp(firstDepth[a], mainDepth[absRank], time / totalTime);

                        track.banner.transform.position = new Vector3(newPx, firstPos[a].y);
                        track.banner.transform.localScale = new Vector3(newS, newS, newS);
                        track.banner.sprite.sortingOrder = depth;
                    }
                }
            }

            first = false;

            // The break comes after a pass has been applied, so the final pass uses time >=
            // totalTime, which is the target values.
            if (time >= totalTime) break;
            yield return null;
            time += Time.deltaTime;
        }

        //------Show Facebook Like
        ShowBannerLikeOrComingSoon(bannerSets[currentSet].GetCurrentTrack());
        //------

        state = LogicState.Available;
    }

    /// <summary>
    /// Moves one row to a vertical level over 0.15 s, using the middle-row tables when yLevel is 0
    /// and the other-row tables otherwise. Ranks are not changed. The arrow panel is hidden while
    /// it runs.
    /// </summary>
    IEnumerator CRSetChange(int setIndex, int yLevel, bool skip = false)
    {
        panelButton.SetActive(false);

        state = LogicState.NotAvailable;

        float time = 0;
        float totalTime = 0.15f;
        if (skip)
        {
            totalTime = 0;
        }

        bool first = true;

        SetBanner set = bannerSets[setIndex];

        Vector3[] firstPos = new Vector3[set.banners.Count];
        float[] firstScale = new float[set.banners.Count];
        int[] firstDepth = new int[set.banners.Count];
        float[] firstAlpha = new float[set.banners.Count];
        float[] firstTintWhite = new float[set.banners.Count];

        while (true)
        {
            for (int a = 0; a < set.banners.Count; ++a)
            {
                TrackBanner track = set.banners[a];

                if (first)
                {
                    firstPos[a] = track.banner.transform.position;
                    firstScale[a] = track.banner.transform.localScale.x;
                    firstDepth[a] = track.banner.sprite.sortingOrder;
                    firstAlpha[a] = track.banner.sprite.color.a;
                    // The red channel stands for the grey tint because every banner colour has
                    // equal r, g and b.
                    firstTintWhite[a] = track.banner.sprite.color.r;

                    track.banner.HideFacebookLike();
                    track.banner.HideComingSoon();
                }
                else
                {
                    int rank = track.rank;

                    int absRank = rank < 0 ? -rank : rank;
                    int sign = rank < 0 ? -1 : 1;

                    if (yLevel == 0) //Main
                    {
                        float newPx = Mathf.Lerp(firstPos[a].x, sign * mainX[absRank], time / totalTime);
                        // Target y is -yLevel * gapY: yLevel 1 goes to -2.5 (below) and yLevel -1
                        // goes to +2.5 (above).
                        float newPy = Mathf.Lerp(firstPos[a].y, -yLevel * gapY, time / totalTime);
                        float newS = Mathf.Lerp(firstScale[a], mainScales[absRank], time / totalTime);
                        int depth = (int)Mathf.Lerp(firstDepth[a], mainDepth[absRank], time / totalTime);
                        float alpha = Mathf.Lerp(firstAlpha[a], mainAlpha[absRank], time / totalTime);
                        float targetTintWhite;
                        // Unavailable banners keep the darker tint in every row.
                        if (track.banner.gameInfo.isAvailable)
                        {
                            targetTintWhite = mainTintWhite[absRank];
                        }
                        else
                        {
                            targetTintWhite = unavailableBannerTintWhite;
                        }
                        float tintWhite = Mathf.Lerp(firstTintWhite[a], targetTintWhite, time / totalTime);

                        track.banner.transform.position = new Vector3(newPx, newPy);
                        track.banner.transform.localScale = new Vector3(newS, newS, newS);
                        track.banner.sprite.sortingOrder = depth;
                        track.banner.sprite.color = new Color(tintWhite, tintWhite, tintWhite, alpha);
                    }
                    else //Sub
                    {
                        float newPx = Mathf.Lerp(firstPos[a].x, sign * subX[absRank], time / totalTime);
                        float newPy = Mathf.Lerp(firstPos[a].y, -yLevel * gapY, time / totalTime);
                        float newS = Mathf.Lerp(firstScale[a], subScales[absRank], time / totalTime);
                        int depth = (int)Mathf.Lerp(firstDepth[a], subDepth[absRank], time / totalTime);
                        float alpha = Mathf.Lerp(firstAlpha[a], subAlpha[absRank], time / totalTime);
                        float targetTintWhite;
                        if (track.banner.gameInfo.isAvailable)
                        {
                            targetTintWhite = subTintWhite[absRank];
                        }
                        else
                        {
                            targetTintWhite = unavailableBannerTintWhite;
                        }
                        float tintWhite = Mathf.Lerp(firstTintWhite[a], targetTintWhite, time / totalTime);

                        track.banner.transform.position = new Vector3(newPx, newPy);
                        track.banner.transform.localScale = new Vector3(newS, newS, newS);
                        track.banner.sprite.sortingOrder = depth;
                        track.banner.sprite.color = new Color(tintWhite, tintWhite, tintWhite, alpha);
                    }
                    //------
                }
            }

            first = false;

            if (time >= totalTime) break;
            yield return null;
            time += Time.deltaTime;
        }

        //------Show Facebook Like
        ShowBannerLikeOrComingSoon(bannerSets[currentSet].GetCurrentTrack());
        //------

        state = LogicState.Available;

        // ClickUp and ClickDown start two of these coroutines, so each one re-enables the panel
        // and state when it finishes.
        panelButton.SetActive(true);
    }

    /// <summary>
    /// Restores the badges on the centred banner only: the like badge for the three listed games
    /// until the like flag is set, and the coming-soon badge for unavailable games.
    /// </summary>
    void ShowBannerLikeOrComingSoon(TrackBanner cTrack)
    {
        if (!SettingsManager.Instance.HasLikeFacebook())
        {
            if (cTrack.banner.gameInfo.systemGameName.ToLower() == "cookietap" ||
                cTrack.banner.gameInfo.systemGameName.ToLower() == "rocket" ||
                cTrack.banner.gameInfo.systemGameName.ToLower() == "pulley")
            {
                cTrack.banner.ShowFacebookLike();
            }
        }

        if (!cTrack.banner.gameInfo.isAvailable)
        {
            cTrack.banner.ShowComingSoon();
        }
    }
}

/*
 * Plays the end-of-match result sequence and then waits for a rematch or return-to-title tap.
 * ResultRoutine drives the timeline: black bars slide away, both characters run in, CRBannerRunIn
 * flies one icon per played game onto a banner, then the winning side is lit and, after 2.2
 * seconds, the buttons appear. The state field links it to CRTouchCheckRoutine, which reads
 * buttons only once state is 2 and sets 3 when one is pressed so no second press is taken. whoWin,
 * set inside CRBannerRunIn, picks which side is lit and which walking manager jumps or bounces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchResultScreen : MonoBehaviour 
{
    public Animation cameraAnim;
    public GameObject resultTextAbove;
    public GameObject resultTextBelow;
    public GameObject winLightAbove;
    public GameObject winLightBelow;
    
    public SpriteRenderer winnerTextBelow;
    public SpriteRenderer winnerTextAbove;
    public SpriteRenderer loserTextBelow;
    public SpriteRenderer loserTextAbove;

    /// <summary>
    /// Shadow, furniture and floor arrays come in Below and Above sets; only the set of the winning
    /// side is changed.
    /// </summary>
    public SpriteRenderer[] normalShadowBelow;
    public SpriteRenderer[] normalShadowAbove;

    public SpriteRenderer[] longShadowBelow;
    public SpriteRenderer[] longShadowAbove;

    public SpriteRenderer[] furnitureBelow;
    public SpriteRenderer[] floorBelow;
    public SpriteRenderer[] furnitureAbove;
    public SpriteRenderer[] floorAbove;

    public Color furnitureLit;
    public Color floorLit;

    public SpriteRenderer blackTop;
    public SpriteRenderer blackBottom;

    public SpriteRenderer blackFade;

    [Header("RunningIcons")]
    public RunningIcon[] icons;

    [Header("Character")]
    public MatchResultChar ladybomb;
    public MatchResultChar bomberjack;

    public CharWalkingManager ladybombWM;
    public CharWalkingManager bomberjackWM;

    /// <summary>
    /// 1 when ladybomb won at least as many games as bomberjack, -1 otherwise; written by
    /// CRBannerRunIn before ResultRoutine reads it.
    /// </summary>
    private int whoWin = 1;
    /// <summary>
    /// Extra wait after the banners: 0 for five games, 0.4 for four, 0.9 for three, so fewer played
    /// games get a longer pause; any other count leaves it at 0.
    /// </summary>
    private float addDelayAfterBanner;

    [Header("Rematch-ToTitle Button")]
    public Animation anchorLeftButton;
    public Animation anchorRightButton;
    public SpriteRenderer rematch1PArea;
    public Animation rematch1PAnim;
    public Animation rematch1PAnimExpand;
    public SpriteRenderer rematch2PArea;
    public Animation rematch2PAnim;
    public Animation rematch2PAnimExpand;

    public SpriteRenderer toTitle1PArea;
    public Animation toTitle1PAnim;

    public SpriteRenderer toTitle2PArea;
    public Animation toTitle2PAnim;

    /// <summary>
    /// Objects hidden when playing against the AI, at the moment the buttons appear.
    /// </summary>
    public GameObject[] thingsOf2P;

    /// <summary>
    /// 0 while the intro runs, 1 after the winner is shown, 2 when buttons accept taps, 3 once a
    /// button is chosen.
    /// </summary>
    private int state = 0;

    void Start()
    {   
        StartCoroutine(ResultRoutine());  
        StartCoroutine(CRTouchCheckRoutine());       
    }


    IEnumerator CRTouchCheckRoutine()
    {
        while (true)
        {
            // Buttons are checked in this order each frame and at most one branch runs; the 2P
            // buttons are ignored in AI matches.
            if (state == 2)
            {
                if (InputUtility.GetTouchStateInSprite(toTitle1PArea) == TouchState.Begin)
                {
                    toTitle1PAnim.Play("ButtonPress");
                    // Set before any wait so later frames skip every button check while this
                    // branch finishes.
                    state = 3;
                    SoundEffectPlayer.Instance.PlayClick();
                    
                    yield return new WaitForSeconds(0.35f);
                    yield return StartCoroutine(CRBlackFadeOut(0.8f));
                    // The played games are saved and the gameplay count raised only when
                    // MatchManager has a list; a null list goes straight to the title.
                    if (MatchManager.GetPlayedGames() != null)
                    {
                        ParseManager.Instance.SaveFinishMatch(MatchManager.GetPlayedGames().ToArray());
                        SettingsManager.Instance.AddGameplayCount();
                    }
                        
                    SceneTransitionManager.ToTitleScreen();
                }
                else if (InputUtility.GetTouchStateInSprite(toTitle2PArea) == TouchState.Begin && !MatchManager.isAi)
                {
                    toTitle2PAnim.Play("ButtonPress");
                    state = 3;
                    SoundEffectPlayer.Instance.PlayClick();
                    
                    yield return new WaitForSeconds(0.35f);
                    yield return StartCoroutine(CRBlackFadeOut(0.8f));       
                    if (MatchManager.GetPlayedGames() != null)
                    {
                        ParseManager.Instance.SaveFinishMatch(MatchManager.GetPlayedGames().ToArray());
                        SettingsManager.Instance.AddGameplayCount();
                    }
                             
                    SceneTransitionManager.ToTitleScreen();
                }
                else if (InputUtility.GetTouchStateInSprite(rematch1PArea) == TouchState.Begin)
                {
                    // Both rematch branches play the same sequence: flash twice, hide the title
                    // buttons, shake and expand both rematch buttons, start the rematch music and
                    // move both anchors to the center.
                    state = 3;
                    
                    MusicPlayer.Instance.Stop();                
                    SoundEffectPlayer.Instance.PlayBig();
                    rematch1PAnim.Play("ButtonPress");
                    toTitle1PAnim.gameObject.SetActive(false);
                    toTitle2PAnim.gameObject.SetActive(false);
                    CameraControl.Instance.FlashOnce(1f);
                    yield return new WaitForSeconds(0.1f);
                    CameraControl.Instance.FlashOnce(1f);
                    yield return new WaitForSeconds(0.2f);
                    rematch1PAnimExpand.Play();
                    rematch1PAnim.Play("ButtonShake");
                    rematch2PAnimExpand.Play();
                    rematch2PAnim.Play("ButtonShake");
                    MusicPlayer.Instance.PlayRematch();
                    yield return new WaitForSeconds(0.1f);
                    anchorLeftButton.Play("AnchorLeftToCenter");
                    anchorRightButton.Play("AnchorRightToCenter");

                    // The winner's walking manager stops spawning and jumps again, while the
                    // loser's slows down and then bounces up after 0.2 seconds.
                    if (whoWin == 1)
                    {
                        ladybombWM.StopSpawnAndStop();
                        bomberjackWM.SpeedGoDown();
                        yield return new WaitForSeconds(0.2f);
                        ladybombWM.StartJumpAgain();
                        bomberjackWM.BounceUp();
                    }
                    else
                    {
                        bomberjackWM.StopSpawnAndStop();
                        ladybombWM.SpeedGoDown();
                        yield return new WaitForSeconds(0.2f);
                        bomberjackWM.StartJumpAgain();
                        ladybombWM.BounceUp();
                    }

                    yield return new WaitForSeconds(2.2f);
                    // The fade sprite is made opaque at once rather than faded, hiding the scene
                    // during the 0.3 second wait before the new match.
                    blackFade.enabled = true;
                    blackFade.color = Color.black;
                    yield return new WaitForSeconds(0.3f);

                    // Marks the next match as a rematch and reuses the current random, AI and
                    // hard-AI settings.
                    MatchManager.isRematched = true;
                    MatchManager.BeginMatch(MatchManager.isPlayingRandom, MatchManager.isAi, MatchManager.isHardAi);

                }
                else if (InputUtility.GetTouchStateInSprite(rematch2PArea) == TouchState.Begin && !MatchManager.isAi)
                {
                    state = 3;
                     MusicPlayer.Instance.Stop();                
                    SoundEffectPlayer.Instance.PlayBig();
                    rematch2PAnim.Play("ButtonPress");
                    toTitle1PAnim.gameObject.SetActive(false);
                    toTitle2PAnim.gameObject.SetActive(false);
                    CameraControl.Instance.FlashOnce(1f);
                    yield return new WaitForSeconds(0.1f);
                    CameraControl.Instance.FlashOnce(1f);
                    yield return new WaitForSeconds(0.2f);
                    rematch1PAnimExpand.Play();
                    rematch1PAnim.Play("ButtonShake");
                    rematch2PAnimExpand.Play();
                    rematch2PAnim.Play("ButtonShake");
                    MusicPlayer.Instance.PlayRematch();
                    yield return new WaitForSeconds(0.1f);
                    anchorLeftButton.Play("AnchorLeftToCenter");
                    anchorRightButton.Play("AnchorRightToCenter");

                    if (whoWin == 1)
                    {
                        ladybombWM.StopSpawnAndStop();
                        bomberjackWM.SpeedGoDown();
                        yield return new WaitForSeconds(0.2f);
                        ladybombWM.StartJumpAgain();
                        bomberjackWM.BounceUp();
                    }
                    else
                    {
                        bomberjackWM.StopSpawnAndStop();
                        ladybombWM.SpeedGoDown();
                        yield return new WaitForSeconds(0.2f);
                        bomberjackWM.StartJumpAgain();
                        ladybombWM.BounceUp();
                    }
                    
                    yield return new WaitForSeconds(2.2f);
                    blackFade.enabled = true;
                    blackFade.color = Color.black;
                    yield return new WaitForSeconds(0.3f);
                    MatchManager.isRematched = true;
                    MatchManager.BeginMatch(MatchManager.isPlayingRandom, MatchManager.isAi, MatchManager.isHardAi);
                }
            }

            yield return null;
        }
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Moves the character horizontally from its current x to toX over duration seconds, keeping y
    /// and setting z to 0, then plays the head slide.
    /// </summary>
    IEnumerator CRCharacterRunning(MatchResultChar character, float toX, float duration)
    {
        character.PlayRunHurry();
        SoundEffectPlayer.Instance.PlayRunningSound(duration, 0.1f);
        float time = 0;
        float fromX = character.transform.localPosition.x;
        float y = character.transform.localPosition.y;

        while (true)
        {
            // Lerp clamps t to 1, and time advances only after the frame yield, so the last pass
            // places the character exactly at toX before breaking; duration 0.3 at 60 fps takes
            // about 19 passes.
            float x = Mathf.Lerp(fromX, toX, time / duration);
            character.transform.localPosition = new Vector3(x, y, 0);

            if (time >= duration)
                break;

            yield return null;
            time += Time.deltaTime;
        }
        character.PlayHeadSlide();
        
    }

    /// <summary>
    /// Counts wins from MatchManager's played games, sets whoWin, then animates one icon per game
    /// in order, finishing each before the next.
    /// </summary>
    IEnumerator CRBannerRunIn()
    {
        GameInfoList list = Resources.Load<GameInfoList>("GameInfoList");

        // One entry per game: 1 for a winner value of 1 (ladybomb), -1 for any other value
        // (bomberjack).
        List<int> diffScores = new List<int>();
        List<GameInfo> gamePlayed = MatchManager.GetPlayedGames();
        int scoreLDB = 0;
        int scoreBBJ = 0;

        if (gamePlayed != null && gamePlayed.Count > 0)
        {
            foreach (var playedGame in gamePlayed)
            {
                Debug.Log(playedGame.systemGameName + "_" + playedGame.p1ScoreHistory + "_" + playedGame.p2ScoreHistory + "_" + playedGame.winner);
                if (playedGame.winner == 1)
                {
                    diffScores.Add(1);
                    scoreLDB++;
                }
                else
                {
                    diffScores.Add(-1);
                    scoreBBJ++;
                }
            }
        }
        else
        {
            // With no played games, fixed sample data is used: three games from the GameInfoList
            // asset and a 2 to 3 score, so bomberjack wins; only the first three diffScores
            // entries are read, since the loop follows gamePlayed.
            diffScores = new List<int>(){-1, 1, -1, -1, 1};
            scoreLDB = 2;
            scoreBBJ = 3;
            gamePlayed = new List<GameInfo>();
            gamePlayed.Add(list.gameInfos1[0]);
            gamePlayed.Add(list.gameInfos1[0]);
            gamePlayed.Add(list.gameInfos2[0]);
        }
            

        // A tie goes to ladybomb, so 2 to 2 gives whoWin 1.
        if (scoreLDB >= scoreBBJ) 
        {
            whoWin = 1;
        }
        else
        {
            whoWin = -1;
        }

        float duration1 = 0.14f;
        float delayShow = 0.14f;
        float duration2 = 0.14f;


        if (gamePlayed.Count == 5)
        {
           addDelayAfterBanner = 0; 
        }
        else if (gamePlayed.Count == 4)
        {
            addDelayAfterBanner = 0.4f; 
        }
        else if (gamePlayed.Count == 3)
        {
            addDelayAfterBanner = 0.9f; 
        }
        
        for (int i = 0; i < gamePlayed.Count; i++)
        {
            // icons must hold at least as many entries as games played; ResultRoutine later hides
            // the first five.
            RunningIcon icon = icons[i];
            icon.sr.sprite = gamePlayed[i].gameIcon;
            icon.transform.localScale = new Vector3(2f, 2f, 2f);

            MatchResultGame banner;
            // Bomberjack's icons are turned 180 degrees and go to that character's next banner.
            if (diffScores[i] == 1)
                banner = ladybomb.NextBanner();
            else
            {   
                banner = bomberjack.NextBanner();
                icon.transform.rotation *= Quaternion.Euler(0, 0, 180);
            }
            
            float runtime = 0;
            int phase = 0;

            Transform t = icon.transform;
            Vector3 fromPos = t.position;
            Vector3 targetPos = icon.centerAnchor.transform.position;

            Vector3 fromScale = icon.transform.localScale;
            Vector3 targetScale = Vector3.one;

            // Phase 0 moves the icon to the center anchor over duration1; on arrival it plays the
            // collect sound, waits delayShow and switches to phase 1, starting from the center
            // toward the banner.
            while (phase == 0)
            {
                t.position = Vector3.Lerp(fromPos, targetPos, runtime / duration1);
                if (runtime >= duration1)
                {
                    phase = 1;
                    runtime = 0;
                    fromPos = targetPos;
                    targetPos = banner.transform.position;

                    SoundEffectPlayer.Instance.PlayCollect();
                    yield return new WaitForSeconds(delayShow);
                }
                

                // Runs only once phase 1 is set: the icon moves to the banner and shrinks from
                // scale 2 to 1 over duration2, then the banner shows its star for this game's
                // result and both loops end.
                while (phase == 1)
                {
                    t.position = Vector3.Lerp(fromPos, targetPos, runtime / duration2);
                    t.localScale = Vector3.Lerp(fromScale, targetScale, runtime / duration2);
                    if (runtime >= duration2)
                    {
                        phase = 2;
                        banner.StarOut(diffScores[i]);
                    }
                    
                    yield return null;
                    runtime += Time.deltaTime;
                }

                yield return null;
                runtime += Time.deltaTime;
            }

            
        }

       

        
    }

    void SetInitialCharacterPos(MatchResultChar character, float x)
    {
        Transform t = character.transform;
        t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
    }

    /// <summary>
    /// Slides the top black bar to local y 700 and the bottom one to -700 over targetTime seconds;
    /// a targetTime of 0 snaps them there in one step, which also avoids dividing by zero.
    /// </summary>
    IEnumerator CRBlackGoOut(float targetTime = 0.8f)
    {
        float runtime = 0;
        Vector3 startTop = blackTop.transform.localPosition;
        Vector3 endTop = new Vector3(startTop.x, 700, startTop.z);

        Vector3 startBot = blackBottom.transform.localPosition;
        Vector3 endBot = new Vector3(startBot.x, -700, startBot.z);

        if (targetTime == 0)
        {
            blackTop.transform.localPosition = endTop;
            blackBottom.transform.localPosition = endBot;
        }
        else
        {
            while (true)
            {
                blackTop.transform.localPosition = Vector3.Lerp(startTop, endTop, runtime / targetTime);
                blackBottom.transform.localPosition = Vector3.Lerp(startBot, endBot, runtime / targetTime);

                if (runtime >= targetTime)
                    break;

                yield return null;
                runtime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Fades the black sprite from clear to opaque over second seconds, keeping its RGB, while the
    /// music fades out.
    /// </summary>
    IEnumerator CRBlackFadeOut(float second)
    {
        float runtime = 0;
        Color oldColor = blackFade.color;
        blackFade.enabled = true;
        MusicPlayer.Instance.FadeOut();
        while (true)
        {
            blackFade.color = new Color(oldColor.r, oldColor.g, oldColor.b, runtime / second);

            if (runtime >= second)
                break;

            yield return null;
            runtime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Main timeline, started once from Start alongside the touch check.
    /// </summary>
    IEnumerator ResultRoutine()
    {
         anchorLeftButton.gameObject.SetActive(false);
        anchorRightButton.gameObject.SetActive(false);

        // Characters start at x -100 and 100 and run to 98 and -98, each crossing to the far side
        // in 0.3 seconds.
        SetInitialCharacterPos(ladybomb, -100);
        SetInitialCharacterPos(bomberjack, 100);

        blackTop.enabled = true;
        blackBottom.enabled = true;

        yield return new WaitForSeconds(0.5f);

        MusicPlayer.Instance.PlayMatchResult();
        yield return StartCoroutine(CRBlackGoOut(0.3f));

        // Both runs start together and are not awaited; the 0.4 second wait covers their 0.3
        // second duration.
        StartCoroutine(CRCharacterRunning(ladybomb, 98, 0.3f));
        StartCoroutine(CRCharacterRunning(bomberjack, -98, 0.3f));

        yield return new WaitForSeconds(0.4f);

        // Awaited, so whoWin and addDelayAfterBanner are set before anything below reads them.
        yield return StartCoroutine(CRBannerRunIn());
        
        // Three games wait 1.8 seconds here; five games wait 0.9.
        yield return new WaitForSeconds(0.9f + addDelayAfterBanner);

        // Hides all five icon slots, which requires icons to hold at least five entries.
        for (int i = 0; i < 5; i++)
        {
            icons[i].gameObject.SetActive(false);
        }


        CameraControl.Instance.FlashOnce(0.5f);
        CameraControl.Instance.Shake(0.4f, 0.5f);
        
        // State 1 has no effect on the touch check, which acts only at 2.
        state = 1;
        SoundEffectPlayer.Instance.PlayCheers();
        SoundEffectPlayer.Instance.PlayNoiseHit();
        CameraControl.Instance.FlashOnce(0.8f);
        DiscoBall.Instance.GetComponent<SpriteRenderer>().color = Color.white;
        cameraAnim.Play();
        DiscoBall.Instance.Spin();
        




        // whoWin 1 lights the lower set and calls Spawn on ladybomb's walking manager; the other
        // case lights the upper set and spawns bomberjack's, while the loser's manager calls
        // OriginalDown.
        if (whoWin == 1)
        {
            foreach (var sr in normalShadowBelow)
            {
                sr.enabled = false;
            }

            foreach (var sr in longShadowBelow)
            {
                sr.enabled = true;
            }

            foreach (var sr in furnitureBelow)
            {
                sr.color = furnitureLit;
            }

            foreach (var sr in floorBelow)
            {
                sr.color = floorLit;
            }

            winnerTextBelow.enabled = true;

            // The upper-side text is shown only in two-player matches.
            if (!MatchManager.isAi)
            loserTextAbove.enabled = true;
            
            winLightBelow.SetActive(true);


            ladybombWM.Spawn();
            bomberjackWM.OriginalDown(7f);
        }
        else //bombb win
        {
            foreach (var sr in normalShadowAbove)
            {
                sr.enabled = false;
            }

            foreach (var sr in longShadowAbove)
            {
                sr.enabled = true;
            }

            foreach (var sr in furnitureAbove)
            {
                sr.color = furnitureLit;
            }

            foreach (var sr in floorAbove)
            {
                sr.color = floorLit;
            }


            loserTextBelow.enabled = true;

            if (!MatchManager.isAi)
            winnerTextAbove.enabled = true;

            winLightAbove.SetActive(true);
            
            ladybombWM.OriginalDown(7f);
            bomberjackWM.Spawn();
        }

        // The result texts stay for 2.2 seconds and are hidden as the buttons appear.
        yield return new WaitForSeconds(2.2f);

        winnerTextAbove.enabled = false;
        winnerTextBelow.enabled = false;
        loserTextAbove.enabled = false;
        loserTextBelow.enabled = false;
         anchorLeftButton.gameObject.SetActive(true);
        anchorRightButton.gameObject.SetActive(true);

       
        if (MatchManager.isAi)
        {
            foreach (var g in thingsOf2P)
            {
                g.SetActive(false);
            }
        }
       

        // Lets CRTouchCheckRoutine start reading the buttons.
        state = 2;
        //enable touch
        

      
    }
}

/*
 * Plays the end-of-game result sequence as a chain of coroutines: a text slide, both scores
 * counting up, a short pause, a tie breaker when needed, the winner's lighting and animations, the
 * match-score pips, and finally a move to the next game or to the match result. Each stage starts
 * the next one when it ends. CheckSkipRoutine lets a tap stop the current stage and start the next
 * one itself. The game's result arrives through static fields set by SetupResultInformation, which
 * must run before this screen's routines read them. Match totals are kept in MatchManager.
 */
using UnityEngine;
using System.Collections;

public class ResultScreen : MonoBehaviour
{
    public SpriteRenderer black;
    public GameObject resultTextAbove;
    public GameObject resultTextBelow;
    public GameObject[] animatingAbove;
    public GameObject[] animatingBelow;
    public GameObject winLightAbove;
    public GameObject winLightBelow;
    public GameObject youBelow;
    public GameObject youAbove;
    public UILabel[] p1Scores;
    public UILabel[] p2Scores;
    public SpriteRenderer winnerTextBelow;
    public SpriteRenderer winnerTextAbove;
    public SpriteRenderer loserTextBelow;
    public SpriteRenderer loserTextAbove;
    public MatchScoreAnimator[] p1MatchScores;
    public MatchScoreAnimator[] p2MatchScores;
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
    public Animation blackBarBelow;
    public Animation blackBarAbove;
    public TieBreaker tieBreaker;

    /// <summary>
    /// The statics carry the finished game's result into this scene; their initial values are what
    /// the screen shows if no setup call came first.
    /// </summary>
    static string valueDescribeText = "Score";
    static string valueUnitText = "Points";
    static int p1Score = 555;
    static int p2Score = 123;
    /// <summary>
    /// 0 is a tie that the tie breaker must settle, 1 means player one won, and any other value
    /// takes player two's branch in the winner and match-score stages.
    /// </summary>
    static int judgment = 1;
    /// <summary>
    /// When true, no points are counted and the pause in ResultRoutineNumberStop shortens from 0.9
    /// to 0.3 seconds.
    /// </summary>
    static bool withoutScore = false;

    /// <summary>
    /// Each stage stores its running enumerator here so CheckSkipRoutine can find the active stage
    /// by which field is non-null and stop it; every stage clears its own field before starting the
    /// next.
    /// </summary>
    IEnumerator resultRoutineTextSlide;
    IEnumerator resultRoutineNumberCount;
    IEnumerator resultRoutineNumberStop;
    IEnumerator resultRoutineWinner;
    IEnumerator resultRoutineMatchScore;

    /// <summary>
    /// These flags are raised partway through their stages, so taps that land right at the start of
    /// those stages are ignored.
    /// </summary>
    bool canSkipWinner;
    bool canSkipMatchScore;

    /// <summary>
    /// Win-only result: the winner is recorded with 1 and the other player with 0, so judge 1 gives
    /// (1, 0), judge 2 gives (0, 1) and any other judge gives (0, 0).
    /// </summary>
    public static void SetupResultInformation(int judge)
    {
        judgment = judge;
        withoutScore = true;

        MatchManager.RecordScoreOfLastGame(judge == 1 ? 1 : 0, judge == 2 ? 1 : 0);
    }

    /// <summary>
    /// Scored result: records the raw values with MatchManager and clears withoutScore so the
    /// numbers count up on screen.
    /// </summary>
    public static void SetupResultInformation(int p1Value, int p2Value, string valueText, string unitText, int judge)
    {
        MatchManager.RecordScoreOfLastGame(p1Value, p2Value);
        p1Score = p1Value;
        p2Score = p2Value;
        valueDescribeText = valueText;
        valueUnitText = unitText;
        judgment = judge;
        withoutScore = false;
    }

    void Start()
    {
        MatchManager.IncreasePlayCountOfLastGame();

        // The enumerator is kept so the skip handler can stop this stage.
        resultRoutineTextSlide = ResultRoutineTextSlide();
        StartCoroutine(resultRoutineTextSlide);
    }

    /// <summary>
    /// Polls every frame for a touch-down anywhere. Only the first non-null stage in this order is
    /// handled, so one tap skips one stage. A tap during the tie breaker, or before a canSkip flag
    /// is raised, matches no branch and does nothing.
    /// </summary>
    IEnumerator CheckSkipRoutine()
    {
        while (true)
        {
            Vector3 touchPosition;

            if (InputUtility.GetTouchStateAnywhere(out touchPosition) == TouchState.DOWN)
            {
                if (resultRoutineTextSlide != null)
                {
                    SoundEffectPlayer.Instance.PlayClick();

                    StopCoroutine(resultRoutineTextSlide);
                    resultRoutineTextSlide = null;

                    resultTextAbove.SetActive(false);
                    resultTextBelow.SetActive(false);

                    // Skipping the text slide jumps to counting, or straight to the pause when
                    // there are no scores.
                    if (!withoutScore)
                    {
                        resultRoutineNumberCount = ResultRoutineNumberCount();
                        StartCoroutine(resultRoutineNumberCount);
                    }
                    else
                    {
                        resultRoutineNumberStop = ResultRoutineNumberStop();
                        StartCoroutine(resultRoutineNumberStop);
                    }
                }
                else if (resultRoutineNumberCount != null)
                {
                    SoundEffectPlayer.Instance.PlayClick();

                    StopCoroutine(resultRoutineNumberCount);
                    resultRoutineNumberCount = null;

                    // Skipping the count shows the final values at once, using the same mirrored
                    // labels as ResultRoutineNumberCount.
                    if (!withoutScore)
                    {
                        foreach (UILabel l in p1Scores)
                        {
                            l.gameObject.SetActive(true);
                            l.text = "0";
                            if (MatchManager.isAi) break;
                        }
                        foreach (UILabel l in p2Scores)
                        {
                            l.gameObject.SetActive(true);
                            l.text = "0";
                            if (MatchManager.isAi) break;
                        }
                        youBelow.SetActive(true);
                        if (!MatchManager.isAi) youAbove.SetActive(true);

                        p1Scores[0].text = p1Score.ToString();
                        p2Scores[1].text = p1Score.ToString();
                        p1Scores[1].text = p2Score.ToString();
                        p2Scores[0].text = p2Score.ToString();

                        SoundEffectPlayer.Instance.PlayCollect();
                    }

                    resultRoutineNumberStop = ResultRoutineNumberStop();
                    StartCoroutine(resultRoutineNumberStop);
                }
                else if (resultRoutineNumberStop != null)
                {
                    SoundEffectPlayer.Instance.PlayClick();

                    StopCoroutine(resultRoutineNumberStop);
                    resultRoutineNumberStop = null;

                    // Skipping the pause goes directly to the tie breaker or winner stage.
                    StartCoroutine(TieBreakerRoutine());
                }
                else if (resultRoutineWinner != null && canSkipWinner)
                {
                    SoundEffectPlayer.Instance.PlayClick();

                    StopCoroutine(resultRoutineWinner);
                    resultRoutineWinner = null;

                    resultRoutineMatchScore = ResultRoutineMatchScore();
                    StartCoroutine(resultRoutineMatchScore);
                }
                else if (resultRoutineMatchScore != null && canSkipMatchScore)
                {
                    SoundEffectPlayer.Instance.PlayClick();

                    StopCoroutine(resultRoutineMatchScore);
                    resultRoutineMatchScore = null;

                    StartCoroutine(TheEnd());
                }
            }

            yield return null;
        }
    }

    IEnumerator ResultRoutineTextSlide()
    {
        // Against the AI the upper result text is hidden from the start.
        if (MatchManager.isAi)
        {
            resultTextAbove.SetActive(false);
        }

        // Pausing is blocked for the first half-second, then allowed again without the resume
        // countdown.
        PauseScreen.Instance.CanPause = false;

        yield return new WaitForSeconds(0.5f);

        PauseScreen.Instance.CanPause = true;
        PauseScreen.Instance.UseCountdown = false;

        MusicPlayer.Instance.PlayGameResult1();
        // Setting the overlay's alpha to 0 makes it fully transparent and reveals the scene.
        Color c = black.color;
        c.a = 0f;
        black.color = c;

        yield return new WaitForSeconds(0.5f);

        // The skip watcher starts only one second in, so earlier taps do nothing.
        StartCoroutine(CheckSkipRoutine());

        yield return new WaitForSeconds(0.8f);

        resultTextAbove.SetActive(false);
        resultTextBelow.SetActive(false);

        resultRoutineTextSlide = null;

        resultRoutineNumberCount = ResultRoutineNumberCount();
        StartCoroutine(resultRoutineNumberCount);
    }

    IEnumerator ResultRoutineNumberCount()
    {
        yield return new WaitForSeconds(0.2f);

        if (!withoutScore)
        {
            foreach (UILabel l in p1Scores)
            {
                l.gameObject.SetActive(true);
                l.text = "0";
                // Against the AI only the first label of each array is shown.
                if (MatchManager.isAi) break;
            }
            foreach (UILabel l in p2Scores)
            {
                l.gameObject.SetActive(true);
                l.text = "0";
                if (MatchManager.isAi) break;
            }

            yield return new WaitForSeconds(0.3f);

            youBelow.SetActive(true);
            if (!MatchManager.isAi) youAbove.SetActive(true);

            yield return new WaitForSeconds(0.3f);

            // Both counts rise by a tenth of the higher score on every 0.1-second tick, each
            // clamped to its own total. Example: 555 and 123 give a step of 55; player two reaches
            // 123 on the third tick and player one reaches 555 on the eleventh. A higher score of
            // 10 or less steps by 1, and two zero scores skip the loop entirely.
            int higherScore = Mathf.Max(p1Score, p2Score);
            int perStep = higherScore > 10 ? higherScore / 10 : 1;
            int countingP1Score = 0;
            int countingP2Score = 0;
            while (countingP1Score < p1Score || countingP2Score < p2Score)
            {
                countingP1Score += perStep;
                countingP1Score = Mathf.Clamp(countingP1Score, 0, p1Score);
                countingP2Score += perStep;
                countingP2Score = Mathf.Clamp(countingP2Score, 0, p2Score);

                // Each score is written to two labels: player one's to p1Scores[0] and
                // p2Scores[1], player two's to p1Scores[1] and p2Scores[0].
                p1Scores[0].text = countingP1Score.ToString();
                p2Scores[1].text = countingP1Score.ToString();
                p1Scores[1].text = countingP2Score.ToString();
                p2Scores[0].text = countingP2Score.ToString();

                SoundEffectPlayer.Instance.PlayCollect();

                yield return new WaitForSeconds(0.1f);
            }
        }

        resultRoutineNumberCount = null;

        resultRoutineNumberStop = ResultRoutineNumberStop();
        StartCoroutine(resultRoutineNumberStop);
    }

    IEnumerator ResultRoutineNumberStop()
    {
        if (!withoutScore)
        {
            yield return new WaitForSeconds(0.9f);
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
        }

        resultRoutineNumberStop = null;

        StartCoroutine(TieBreakerRoutine());
    }

    /// <summary>
    /// On a tie this hides the numbers, stops the music and runs the TieBreaker, polling its
    /// finished flag every frame. It then replaces judgment with the tie breaker's result of 1 or
    /// 2, so the later stages never see 0. When a current game exists, the final judgment is stored
    /// as its winner.
    /// </summary>
    IEnumerator TieBreakerRoutine()
    {
        if (judgment == 0)
        {
            foreach (UILabel l in p1Scores) l.gameObject.SetActive(false);
            foreach (UILabel l in p2Scores) l.gameObject.SetActive(false);
            youBelow.SetActive(false);
            youAbove.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            MusicPlayer.Instance.Stop();

            yield return new WaitForSeconds(0.5f);

            tieBreaker.StartTieBreaker();
            while (!tieBreaker.finished) yield return null;

            judgment = tieBreaker.result;
        }
        if (MatchManager.CurrentGame != null)
        {
            MatchManager.CurrentGame.winner = judgment;
        }

        resultRoutineWinner = ResultRoutineWinner();
        StartCoroutine(resultRoutineWinner);
    }

    IEnumerator ResultRoutineWinner()
    {
        //sound here
        SoundEffectPlayer.Instance.PlayCheers();

        SoundEffectPlayer.Instance.PlayNoiseHit();

        CameraControl.Instance.FlashOnce(0.8f);

        DiscoBall.Instance.GetComponent<SpriteRenderer>().color = Color.white;
        Camera.main.animation.Play();

        MusicPlayer.Instance.PlayGameResult2();

        DiscoBall.Instance.Spin();

        // A player-one win lights the lower half: those scores blink, shadows switch to their long
        // versions, furniture and floor take the lit colors, winner text appears below and, with a
        // human opponent, loser text above. The animating objects then turn on 0.1 seconds apart.
        if (judgment == 1)
        {
            StartCoroutine(ColorBlinkRoutine(p1Scores[0]));
            StartCoroutine(ColorBlinkRoutine(p2Scores[1]));

            foreach (SpriteRenderer sr in normalShadowBelow) sr.enabled = false;
            foreach (SpriteRenderer sr in longShadowBelow) sr.enabled = true;
            foreach (SpriteRenderer sr in furnitureBelow) sr.color = furnitureLit;
            foreach (SpriteRenderer sr in floorBelow) sr.color = floorLit;

            winnerTextBelow.enabled = true;
            if (!MatchManager.isAi) loserTextAbove.enabled = true;

            winLightBelow.SetActive(true);
            foreach (GameObject o in animatingBelow)
            {
                o.SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            // Any judgment other than 1 lights the upper half for player two in the same way.
            StartCoroutine(ColorBlinkRoutine(p1Scores[1]));
            StartCoroutine(ColorBlinkRoutine(p2Scores[0]));

            foreach (SpriteRenderer sr in normalShadowAbove) sr.enabled = false;
            foreach (SpriteRenderer sr in longShadowAbove) sr.enabled = true;
            foreach (SpriteRenderer sr in furnitureAbove) sr.color = furnitureLit;
            foreach (SpriteRenderer sr in floorAbove) sr.color = floorLit;

            loserTextBelow.enabled = true;
            if (!MatchManager.isAi) winnerTextAbove.enabled = true;

            winLightAbove.SetActive(true);
            foreach (GameObject o in animatingAbove)
            {
                o.SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Skipping is allowed 0.6 seconds after the last object turns on; without a tap, the stage
        // ends by itself 1.8 seconds after that.
        yield return new WaitForSeconds(0.6f);

        canSkipWinner = true;

        yield return new WaitForSeconds(1.8f);

        resultRoutineWinner = null;

        resultRoutineMatchScore = ResultRoutineMatchScore();
        StartCoroutine(resultRoutineMatchScore);
    }

    /// <summary>
    /// Hiding the score labels here also ends any ColorBlinkRoutine loops, because those loops
    /// check whether their label is still active.
    /// </summary>
    IEnumerator ResultRoutineMatchScore()
    {
        winnerTextBelow.enabled = false;
        winnerTextAbove.enabled = false;
        loserTextAbove.enabled = false;
        loserTextBelow.enabled = false;

        foreach (UILabel l in p1Scores) l.gameObject.SetActive(false);
        foreach (UILabel l in p2Scores) l.gameObject.SetActive(false);
        youBelow.SetActive(false);
        youAbove.SetActive(false);

        blackBarBelow.Play();
        blackBarAbove.Play();

        yield return new WaitForSeconds(0.35f);

        // The winner gains one match point, or two when DoubleScore is set.
        if (judgment == 1)
        {
            MatchManager.P1MatchScore++;

            if (MatchManager.DoubleScore) MatchManager.P1MatchScore++;
        }
        else
        {
            MatchManager.P2MatchScore++;

            if (MatchManager.DoubleScore) MatchManager.P2MatchScore++;
        }

        // Pip i is lit when the score is at least i + 1, and the winner's newly earned pips play
        // the animation. Example: with DoubleScore and player one going from 1 to 3, pips 0 to 2
        // are lit; pip 2 (score == i + 1) and pip 1 (score == i + 2) animate.
        for (int i = 0; i < p1MatchScores.Length; ++i)
        {
            p1MatchScores[i].gameObject.SetActive(true);
            if (MatchManager.P1MatchScore >= i + 1)
            {
                p1MatchScores[i].SetVisible();
            }
            else
            {
                p1MatchScores[i].SetBlack();
            }

            if (judgment == 1)
            {
                if (MatchManager.P1MatchScore == i + 1)
                {
                    p1MatchScores[i].RunGetScoreAnimation();
                }
                if (MatchManager.DoubleScore && MatchManager.P1MatchScore == i + 2)
                {
                    p1MatchScores[i].RunGetScoreAnimation();
                }
            }
        }
        for (int i = 0; i < p2MatchScores.Length; ++i)
        {
            p2MatchScores[i].gameObject.SetActive(true);
            if (MatchManager.P2MatchScore >= i + 1)
            {
                p2MatchScores[i].SetVisible();
            }
            else
            {
                p2MatchScores[i].SetBlack();
            }

            // This is the same test as the else branch above, so player two's pips animate for any
            // judgment other than 1.
            if (judgment != 1)
            {
                if (MatchManager.P2MatchScore == i + 1)
                {
                    p2MatchScores[i].RunGetScoreAnimation();
                }
                if (MatchManager.DoubleScore && MatchManager.P2MatchScore == i + 2)
                {
                    p2MatchScores[i].RunGetScoreAnimation();
                }
            }
        }


        // Skipping opens after one second; without a tap, the stage lasts five seconds in total.
        yield return new WaitForSeconds(1f);

        canSkipMatchScore = true;

        yield return new WaitForSeconds(4f);

        resultRoutineMatchScore = null;

        StartCoroutine(TheEnd());
    }

    /// <summary>
    /// Blacks out the screen, stops the music, hides the pips and blocks pausing. After 0.5 seconds
    /// it moves to the match result if MatchManager reports a match winner; otherwise it moves to
    /// the next game.
    /// </summary>
    IEnumerator TheEnd()
    {
        black.color = Color.black;

        MusicPlayer.Instance.Stop();

        foreach (MatchScoreAnimator m in p1MatchScores) m.gameObject.SetActive(false);
        foreach (MatchScoreAnimator m in p2MatchScores) m.gameObject.SetActive(false);

        PauseScreen.Instance.CanPause = false;

        yield return new WaitForSeconds(0.5f);

        if (MatchManager.IsAnyoneWinningMatch())
        {
            SceneTransitionManager.ToMatchResult();
        }
        else
        {
            // The per-game flags are reset so the next game starts from defaults unless its setup
            // sets them again.
            withoutScore = false;
            MatchManager.DoubleScore = false;
            MatchManager.ToNextGame();
        }
    }

    /// <summary>
    /// Alternates between white and the label's original color every 0.05 seconds. The active check
    /// comes after the original color is restored, so a label that is switched off keeps its own
    /// color.
    /// </summary>
    IEnumerator ColorBlinkRoutine(UILabel label)
    {
        Color rememberColor = label.color;

        while (true)
        {
            label.color = Color.white;
            yield return new WaitForSeconds(0.05f);
            label.color = rememberColor;
            yield return new WaitForSeconds(0.05f);

            if (!label.gameObject.activeSelf)
            {
                break;
            }
        }
    }
}

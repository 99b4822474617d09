/*
 * Runs a two-sided timing game where a ball shuttles between an upper and a lower player. The
 * serving side's shot animation plays outward, CheckSkyRoutine waits for it to finish, and
 * SwitchSideRoutine plays a random lane's clip backward toward the other side. Pressing that
 * lane's button once the ball is past the side's hitting boundary sends the ball out again faster;
 * if the reversed clip ends first, CheckStrikeRoutine starts Die. Die scores the point and either
 * ends the match or resets the scene and serves again. The flags isUpper, isGoing, isServing and
 * isDying coordinate these coroutines and the optional AI that plays the upper side.
 */
using UnityEngine;
using System.Collections;

public class PBBaseballLogic : SingletonMonobehaviour<PBBaseballLogic> {

    /// <summary>
    /// Passed only to PlayRunningSound in IntroductionRoutine; the 0.4s swing lockout and the score
    /// waits use their own literals.
    /// </summary>
    private const float delay = 0.4f;
    private const string leftShotAnimationName = "PBLeftShot";
    private const string rightShotAnimationName = "PBRightShot";
    private const string centerShotAnimationName = "PBCenterShot";
    /// <summary>
    /// Start time of every outgoing shot, both serves and return hits, so the ball always skips the
    /// first 0.17s of the clip.
    /// </summary>
    private const float servingAnimationTime = 0.17f;

    public GameObject effect;

    /// <summary>
    /// HitTheBall and Die drive the upper side through bbjAnimation and the lower side through
    /// ldbAnimation.
    /// </summary>
    public PBSpine ldbAnimation;
    public PBSpine bbjAnimation;

    /// <summary>
    /// The ball can be hit once it is above upperHittingBoundary's y on the upper side, or below
    /// lowerHittingBoundary's y on the lower side.
    /// </summary>
    public Transform lowerHittingBoundary;
    public Transform upperHittingBoundary;

    public GameObject lowerCharacter;
    private Transform upperCharacterTransform;
    private PBSpine upperSpine;

    public GameObject upperCharacter;
    private Transform lowerCharacterTransform;
    private PBSpine lowerSpine;

    public GameObject lowerBall;
    public GameObject upperBall;

    public PBSunScore sunBelow;
    public PBSunScore sunAbove;

    public PBGangRocket winkBelow;
    public PBGangRocket winkAbove;

    public PBTree[] treesBelow;
    public PBTree[] treesAbove;
    public PBMountain[] mountainsBelow;
    public PBMountain[] mountainsAbove;
    public PBCloud[] clouds;
    public ParticleSystem[] allParticles;

    public PBHitButton[] upperButtons;
    /// <summary>
    /// Added to the lower character's position and subtracted from the upper character's position
    /// to place the served ball.
    /// </summary>
    public Vector3 ballServeOffset;

    /// <summary>
    /// Set for 0.4s after every swing on that side, hit or not, so a wrong press blocks that side
    /// from trying again until DelayingRoutine clears it.
    /// </summary>
    private bool lowerDelay = false;
    private bool upperDelay = false;

    public SpriteRenderer[] buttonRenderersBelow;
    public SpriteRenderer[] buttonRenderersAbove;

    private Animation upperBallAnimation;
    private Animation lowerBallAnimation;

    public AudioSourceAdapter ballTravelSound;
    public AudioSourceAdapter quakeSound;

    static public bool[] lowerSta = new bool[3];
    static public bool[] upperSta = new bool[3];

    /// <summary>
    /// Only the first reset adds 0.15 to the starting speed; later resets add 0.07.
    /// </summary>
    private bool firstRound = true;

    #region Animations

    [Header("Animations")]

    public FXAnimation[] hitEffect;

    public FXAnimation swingAnimationBelow;
    public FXAnimation swingAnimationAbove;

    public FXAnimation sweatSprayBelow;
    public FXAnimation sweatSprayAbove;

    public FXAnimation starBurst;

    public FXAnimation[] arrowBelow;
    public FXAnimation[] arrowAbove;

    public FXAnimation[] shadowBelow;
    public FXAnimation[] shadowAbove;

    public FXAnimation[] buttonBlinkBelow;
    public FXAnimation[] buttonBlinkAbove;

    public FXAnimation nice;
    public FXAnimation circleGlitter;

    public FXAnimation baseballBlinkAbove;
    public FXAnimation baseballBlinkBelow;

    public FXAnimation[] smokesBelow;
    public FXAnimation[] smokesAbove;

    #endregion

    /// <summary>
    /// Position of this object saved in Start and restored after each point.
    /// </summary>
    private Vector3 rememStartPos;

    /// <summary>
    /// True from PrepareServe until the first successful shot; while it is true, any press by the
    /// serving side counts as a hit.
    /// </summary>
    private bool isServing = false;

    /// <summary>
    /// animationSpeed starts each round at startingAnimationSpeed and grows by speedIncrementor on
    /// every successful hit, for example 0.5, 0.62, 0.74.
    /// </summary>
    private float startingAnimationSpeed = 0.5f;
    private float animationSpeed = 0.5f;
    private float speedIncrementor = 0.12f;

    /// <summary>
    /// isUpper is the side the ball is on or heading to; isGoing is true while the ball moves away
    /// from the hitter or waits to be served, and false while it comes in; isDying is true from a
    /// miss until the next serve, or for good once the match ends.
    /// </summary>
    private bool isUpper = false;
    private bool isGoing = false;
    private bool isDying = false;

    private bool isInTutorial = false;

    private bool ballHitted = false;

    /// <summary>
    /// Lane of the incoming ball (0 left, 1 center, 2 right), chosen at random in
    /// SwitchSideRoutine; only the button with this index can return it.
    /// </summary>
    private int goingToIndex = 0;

    private void Start() {
        upperBallAnimation = upperBall.animation;
        lowerBallAnimation = lowerBall.animation;

        upperCharacterTransform = upperCharacter.transform;
        lowerCharacterTransform = lowerCharacter.transform;

        upperSpine = upperCharacter.GetComponent<PBSpine>();
        lowerSpine = lowerCharacter.GetComponent<PBSpine>();

        rememStartPos = this.gameObject.transform.position;
    }

    /// <summary>
    /// Hides both balls and every button and puts both spines into their wait state, leaving the
    /// letterbox on until IntroductionRoutine removes it.
    /// </summary>
    public void BeforeWhistle() {
        CameraControl.Instance.LetterboxOn();

        upperSpine.StartWait();
        lowerSpine.StartWait();

        upperBall.SetActive(false);
        lowerBall.SetActive(false);

        foreach ( SpriteRenderer sr in buttonRenderersAbove ) {
            sr.enabled = false;
        }

        foreach ( SpriteRenderer sr in buttonRenderersBelow ) {
            sr.enabled = false;
        }
    }

    public void Introduction() {
        StartCoroutine(IntroductionRoutine());
    }

    #region AI

    /// <summary>
    /// Set after the single early-hit roll and cleared only when the AI notices the ball and
    /// presses, so there is at most one early roll per incoming ball.
    /// </summary>
    private bool isEarlyHitCalculated = false;

    private bool isAiServing = false;

    /// <summary>
    /// Only when MatchManager.isAi is set: presses on the upper buttons are turned off and
    /// AIRoutine plays the upper side.
    /// </summary>
    public void RunAI() {
        if ( MatchManager.isAi ) {
            foreach ( SpriteRenderer sr in buttonRenderersAbove ) {
                sr.GetComponent<SendMessageWhenPressed>().DisableButton();
            }

            StartCoroutine(AIRoutine());
        }
    }

    /// <summary>
    /// Counts failed notice rolls since the AI last pressed; it is only logged.
    /// </summary>
    private float notNoticeCounter = 0f;

    System.Collections.IEnumerator AIRoutine() {
        // lerpValue below maps animationSpeed onto 0..1 between these two values. For the normal
        // AI, 0.6 or less gives 0 and 1.05 or more gives 1, so a speed of 0.825 gives 0.5; the
        // hard AI only starts to weaken above 1.
        float perfectThreshold = MatchManager.isHardAi ? 1f : 0.6f;
        float weakestThreshold = MatchManager.isHardAi ? 1.5f : 1.05f;
        // Fraction of the boundary's y at which the early-hit roll happens; it is rolled again
        // after each use.
        float earlyHitRadius = Random.Range(0.9f, 0.99f); 
        notNoticeCounter = 0f;

        Transform upperBallTransform = upperBall.transform;
        
        // Checks once per frame for the life of the scene and never exits; the inner loop idles
        // while a point is being resolved.
        while ( true ) {
            // Wait until play restarts.
            while ( isDying ) {
                yield return null;
            }
            
            // SERVE
            if ( isServing && isUpper) {
                Debug.Log("AI : Wait for serve");
                yield return new WaitForSeconds(Random.Range(0.5f, 1.1f));
                Debug.Log("AI : Serve");

                // Any button serves, because HitTheBall accepts a press from the serving side
                // whatever its index.
                upperButtons[Random.Range(0, 3)].HitBall();
            }
            
            // UPPER
            else if ( isUpper && !upperDelay && !isGoing) {
                float lerpValue = Mathf.InverseLerp(perfectThreshold, weakestThreshold, animationSpeed);

                // Past 1.8 times the boundary's y, the AI rolls each pass to notice the ball; at
                // lerpValue 0.5 the chance is 1 → 0.44 halfway, or 0.72.
                if ( upperBallTransform.position.y > upperHittingBoundary.position.y * 1.8f ) {
                    float noticeChance = Mathf.Lerp(1f, 0.44f, lerpValue);
                    float noticeRandomized = Random.value;

                    if ( noticeRandomized < noticeChance ) {
                        Debug.Log("AI : Hitted after " + notNoticeCounter + " tries. CHANCE : " + noticeChance);
                        isEarlyHitCalculated = false;

                        notNoticeCounter = 0f;

                        // At lerpValue 0.5 the normal AI has a 0.2 chance (hard AI 0.075) to press
                        // button 0 or 1 instead, and either may still be the right lane.
                        float wrongChance = Mathf.Lerp(0f, MatchManager.isHardAi ? 0.15f : 0.4f, lerpValue);
                        if ( Random.value < wrongChance ) {
                            Debug.Log("<color=red>AI : Frustated push. CHANCE : " + wrongChance + "</color>");
                            upperButtons[Random.Range(0, 2)].HitBall(); // Try to push another wrong button
                        } else {
                            upperButtons[goingToIndex].HitBall();
                        }                        
                    } else {
                        notNoticeCounter += 1;
                        // After a failed roll the AI waits a short random time before rolling
                        // again, while the ball keeps travelling.
                        yield return new WaitForSeconds(Random.Range(MatchManager.isHardAi ? 0.02f : 0.035f, MatchManager.isHardAi ? 0.04f : 0.07f));
                        Debug.Log("AI : <color=red>Not notice #" + notNoticeCounter + " CHANCE : " + noticeChance + "</color>");
                    }
                } else if ( !isEarlyHitCalculated ) {
                    if ( upperBallTransform.position.y > upperHittingBoundary.position.y * earlyHitRadius ) {
                        float earlyHitPercentage = Mathf.Lerp(0f, MatchManager.isHardAi ? 0.2f : 0.35f, lerpValue);
                        float earlyHitRandomized = Random.value;

                        Debug.Log("AI : Early hit RADIUS : " + earlyHitRadius + " RAND : " + earlyHitRandomized + " PERCENT : " + earlyHitPercentage);

                        if ( earlyHitRandomized < earlyHitPercentage ) {
                            Debug.Log("AI : <color=red>Early hitted.</color>");
                            upperButtons[goingToIndex].HitBall();
                        }

                        isEarlyHitCalculated = true;
                        earlyHitRadius = Random.Range(0.9f, 0.99f);
                    }
                }
            }
            
            yield return null;
        }
    }

    /// <summary>
    /// Moves the spine's object left by 0.18 every 0.03s until its local x reaches 0, clamping the
    /// last step and switching to the wait pose. From x 0.5 the steps are 0.32, 0.14, then 0.
    /// </summary>
    System.Collections.IEnumerator MoveToZeroRoutine(PBSpine pbs) {
        pbs.StartRunning();

        Transform t = pbs.transform;
        while ( t.localPosition.x > 0 ) {
            Vector3 v = t.localPosition;
            v.x -= 0.18f;
            if ( v.x < 0 ) {
                v.x = 0;
                pbs.StartWait();
            }
            t.localPosition = v;

            yield return new WaitForSeconds(0.03f);
        }
        
        pbs.Remember();
    }
    #endregion

    /// <summary>
    /// Polls each frame until both character transforms reach local x 0 or less, pauses 0.1s, lifts
    /// the letterbox, pauses 0.2s, then shows and animates the buttons; the upper buttons stay
    /// hidden when playing the AI.
    /// </summary>
    System.Collections.IEnumerator IntroductionRoutine() {
        SoundEffectPlayer.Instance.PlayRunningSound(0.9f, delay);

        StartCoroutine(MoveToZeroRoutine(ldbAnimation));
        StartCoroutine(MoveToZeroRoutine(bbjAnimation));

        while ( lowerCharacterTransform.localPosition.x > 0 || upperCharacterTransform.localPosition.x > 0 ) {
            yield return null;
        }
        
        yield return new WaitForSeconds(0.1f);

        CameraControl.Instance.LetterboxOff();

        yield return new WaitForSeconds(0.2f);
        
        if ( !MatchManager.isAi ) {
            foreach ( SpriteRenderer sr in buttonRenderersAbove ) {
                sr.enabled = true;
                sr.animation.Play();
            }
        }

        foreach ( SpriteRenderer sr in buttonRenderersBelow ) {
            sr.enabled = true;
            sr.animation.Play();
        }
    }

    public void Go() {
        bbjAnimation.StartAction();
        ldbAnimation.StartAction();
    }

    /// <summary>
    /// Makes the first serve of the match; every later serve comes from the end of Die.
    /// </summary>
    public void StartGame() {
        PrepareServe();
    }

    /// <summary>
    /// While locked, HitTheBallFromButton drops button presses; HitTheBall itself does not check
    /// this flag.
    /// </summary>
    public void LockTutorial() {
        isInTutorial = true;
    }

    public void UnlockTutorial() {
        isInTutorial = false;
    }

    /// <summary>
    /// Shows the buttons again, picks the server, places that side's ball at its character shifted
    /// by ballServeOffset at scale 0.4, and hides the other ball. isServing and isGoing both start
    /// true, so no check coroutine runs until a serve press reaches PlayBallAnimation.
    /// </summary>
    private void PrepareServe() {
        if ( !MatchManager.isAi ) {
            foreach ( SpriteRenderer sr in buttonRenderersAbove ) {
                sr.enabled = true;
            }
        }
        
        foreach ( SpriteRenderer sr in buttonRenderersBelow ) {
            sr.enabled = true;
        }

        // Upper and lower serve
        if ( ScoreManager.Instance.ScoreP1 == ScoreManager.Instance.ScoreP2 ) {
            isUpper = Random.value > 0.5f ? true : false;
        } else if ( ScoreManager.Instance.ScoreP1 > ScoreManager.Instance.ScoreP2 ) {
            isUpper = true;
        } else {
            isUpper = false;
        }
        
        if ( isUpper ) {
            bbjAnimation.Serve();
            ldbAnimation.Prepare();

            lowerBall.SetActive(false);
            upperBall.SetActive(true);

            upperBall.transform.position = upperCharacter.transform.position;
            upperBall.transform.position -= ballServeOffset;
            upperBall.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            lowerBall.transform.position = Vector3.zero;

            if ( !MatchManager.isAi ) {
                foreach ( FXAnimation a in arrowAbove ) {
                    a.Play();
                }
            }
        } else {
            ldbAnimation.Serve();
            bbjAnimation.Prepare();

            upperBall.SetActive(false);
            lowerBall.SetActive(true);

            lowerBall.transform.position = lowerCharacter.transform.position;
            lowerBall.transform.position += ballServeOffset;
            lowerBall.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            upperBall.transform.position = Vector3.zero;
            
            foreach ( FXAnimation a in arrowBelow ) {
                a.Play();
            }
        }

        isServing = true;
        isGoing = true;
    }

    /// <summary>
    /// Started by name from PlayBallAnimation when a ball heads in, so that a return hit can stop
    /// it by name. It captures the side once, blinks the buttons and ball once the ball crosses the
    /// hitting boundary, and starts Die when the reversed clip ends without a hit.
    /// </summary>
    IEnumerator CheckStrikeRoutine() {
        Animation currentAnimation = isUpper ? upperBallAnimation : lowerBallAnimation;

        Transform hittingBoundary = isUpper ? upperHittingBoundary : lowerHittingBoundary;
        Transform ballTransform = isUpper ? upperBall.transform : lowerBall.transform;

        bool blinked = false;

        while ( true ) {
            if ( !blinked ) {
                if ( isUpper ) {
                    if ( ballTransform.position.y > hittingBoundary.position.y ) {
                        if ( !MatchManager.isAi ) {
                            foreach ( FXAnimation fx in buttonBlinkAbove ) {
                                fx.Play();
                            }
                        }
                        
                        baseballBlinkAbove.Play();
                        blinked = true;
                    }
                } else {
                    if ( ballTransform.position.y < hittingBoundary.position.y ) {
                        foreach ( FXAnimation fx in buttonBlinkBelow ) {
                            fx.Play();
                        }
                        
                        baseballBlinkBelow.Play();
                        blinked = true;
                    }
                }
            }

            // A stopped animation counts as a miss only when the ball is neither being served nor
            // heading out.
            if ( !isServing && !isGoing && !currentAnimation.isPlaying ) {
                StartCoroutine(Die());
                break;
            }
            yield return null;
        }
    }

    #region Game related

    /// <summary>
    /// Clears the hitter's blink effects, then waits for the outgoing clip on the hitter's side to
    /// finish before sending the ball over. isUpper still names the hitter here until
    /// SwitchSideRoutine flips it.
    /// </summary>
    IEnumerator CheckSkyRoutine() {
        if ( isUpper ) {
            foreach ( FXAnimation fx in buttonBlinkAbove ) {
                fx.Stop();
            }

            baseballBlinkAbove.Stop();
        } else {
            foreach ( FXAnimation fx in buttonBlinkBelow ) {
                fx.Stop();
            }

            baseballBlinkBelow.Stop();
        }

        while ( true ) {
            if ( isUpper && !upperBallAnimation.isPlaying ) {
                StartCoroutine(SwitchSideRoutine());
                break;
            } else if ( !isUpper && !lowerBallAnimation.isPlaying ) {
                StartCoroutine(SwitchSideRoutine());
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Flips isUpper, shows the receiving side's ball and fires the GangRocket effect where the old
    /// ball stopped. A random lane becomes goingToIndex, and PlayBallAnimation plays that lane's
    /// clip backward from its end, so the same clip carries the ball both ways.
    /// </summary>
    IEnumerator SwitchSideRoutine() {
        isGoing = false;

        isUpper = !isUpper;

        if ( isUpper ) {
            upperBall.SetActive(true);
            winkBelow.GangRocket(lowerBall.transform.position);
        } else {
            lowerBall.SetActive(true);
            winkAbove.GangRocket(upperBall.transform.position);
        }

        SoundEffectPlayer.Instance.PlayBlink(555);
        
        goingToIndex = Random.Range(0, 3);
        PlayBallAnimation(goingToIndex, isUpper, false);

        yield return null;
    }

    public void HitTheBallFromButton(int index, bool isUpper, Transform buttonTransform) {
        if ( !isInTutorial ) {
            HitTheBall(index, isUpper, buttonTransform);
        }
    }

    /// <summary>
    /// Does nothing when the player does not move sideways. Shadow i is placed i/n of the way from
    /// the old position to the new one, 0.02s apart, so with 4 shadows they sit at 0, 0.25, 0.5 and
    /// 0.75. The flip follows the direction of movement and is inverted on the upper side.
    /// </summary>
    IEnumerator PlayShadowEffectRoutine(bool isUpper, Vector3 moveFrom, Vector3 moveTo) {
        if ( Mathf.Approximately(moveFrom.x, moveTo.x) ) {
            yield break;
        }

        SoundEffectPlayer.Instance.PlayDash(555);

        FXAnimation[] shadows = isUpper ? shadowAbove : shadowBelow;
        bool isFlip = moveFrom.x > moveTo.x ? false : true;

        if (isUpper)
        {
            isFlip = !isFlip;
        }

        for ( int i = 0; i < shadows.Length; i++ ) {
            shadows[i].Play(Vector3.Lerp(moveFrom, moveTo, (float) i / (float) shadows.Length), false, isFlip);
            yield return new WaitForSeconds(0.02f);
        }
    }
    
    /// <summary>
    /// Any press on a side outside its lockout swings, snaps the character's x to the pressed
    /// button and starts the 0.4s lockout. Only a press on the incoming lane past the boundary, or
    /// any press by the serving side during a serve, sends the ball out again and adds
    /// speedIncrementor. The isUpper parameter is the pressing side; this.isUpper is the ball's
    /// side.
    /// </summary>
    public void HitTheBall(int index, bool isUpper, Transform buttonTransform) {
        if ( isDying ) return;

        if ( isUpper ) {
            if ( !upperDelay ) {
                bbjAnimation.SwingAndPrepare();
                SoundEffectPlayer.Instance.PlaySwing(555);

                // Started before the move so the trail spans from the old position to the button.
                StartCoroutine(PlayShadowEffectRoutine(isUpper, upperCharacterTransform.position, buttonTransform.position));
                Vector3 pos = upperCharacterTransform.position;
                pos.x = buttonTransform.position.x;
                upperCharacterTransform.position = pos;
                
                upperDelay = true;

                swingAnimationAbove.Play(upperCharacterTransform.position, true);

                // While the ball is still heading out, this.isUpper is the hitter's side and the
                // ball can still be past that boundary, so !isGoing keeps a second press from
                // counting.
                if ( (IsHit(index, isUpper) && !isGoing) || (isServing && isUpper == this.isUpper)) {
                    circleGlitter.Play(buttonTransform.position, true);
                    nice.Play(buttonTransform.position, true);

                    foreach ( PBTree pbt in treesAbove ) {
                        pbt.Bounce();
                    }

                    PlayBallAnimation(index, isUpper, true);
                    StartCoroutine(PlayEffectOneFrameLater(upperBall.transform, true));

                    animationSpeed += speedIncrementor;

                    SoundEffectPlayer.Instance.PlayBaseballHit1(555);
                }

                StartCoroutine(DelayingRoutine(true));
            }
        } else {
            if ( !lowerDelay ) {
                ldbAnimation.SwingAndPrepare();
                SoundEffectPlayer.Instance.PlaySwing(555);
                
                StartCoroutine(PlayShadowEffectRoutine(isUpper, lowerCharacterTransform.position, buttonTransform.position));
                Vector3 pos = lowerCharacterTransform.position;
                pos.x = buttonTransform.position.x;
                lowerCharacterTransform.position = pos;
                
                lowerDelay = true;

                swingAnimationBelow.Play(lowerCharacterTransform.position, false);

                if ( (IsHit(index, isUpper) && !isGoing) || (isServing && isUpper == this.isUpper)) {
                    circleGlitter.Play(buttonTransform.position, false);
                    nice.Play(buttonTransform.position, false);
                    
                    foreach ( PBTree pbt in treesBelow ) {
                        pbt.Bounce();
                    }

                    PlayBallAnimation(index, isUpper, true);
                    StartCoroutine(PlayEffectOneFrameLater(lowerBall.transform, false));

                    animationSpeed += speedIncrementor;

                    SoundEffectPlayer.Instance.PlayBaseballHit2(555);
                }

                StartCoroutine(DelayingRoutine(false));
            }

            Debug.Log("Speed is : " + animationSpeed);
        }
    }

    /// <summary>
    /// Reads the ball position after one frame, once the restarted clip has had a frame to move the
    /// ball, and plays a random hit effect there.
    /// </summary>
    IEnumerator PlayEffectOneFrameLater(Transform t, bool isUpper) {
        yield return null;
        hitEffect[Random.Range(0, hitEffect.Length)].Play(t.position, isUpper);
    }

    /// <summary>
    /// True only when the press matches goingToIndex, comes from the side the ball is on, and that
    /// ball is past its boundary.
    /// </summary>
    bool IsHit(int index, bool isUpper) {
        GameObject ball = isUpper ? upperBall : lowerBall;
        Transform ballTransform = ball.transform;

        if ( goingToIndex == index && this.isUpper == isUpper ) {
            // Upper
            if ( this.isUpper ) {
                if ( ballTransform.position.y > upperHittingBoundary.position.y ) {
                    Debug.Log("Hitted");
                    return true;
                }
            } 
            // Lower
            if (!this.isUpper) {
                if ( ballTransform.position.y < lowerHittingBoundary.position.y ) {
                    Debug.Log("Hitted");
                    return true;
                }
            }

            return false;
        } 
        return false;
    }

    /// <summary>
    /// Fades the travel sound and lowers its pitch as the clip's normalized time rises; at 0.25 the
    /// volume is 0.75 and the pitch 0.9. An incoming clip runs backward, so the sound grows louder
    /// and higher as the ball approaches. It runs until PlayBallAnimation or Die stops it.
    /// </summary>
    IEnumerator BallTravelSoundRoutine(AnimationState state) {
        ballTravelSound.Play();
        ballTravelSound.VolumeAdjust(0);

        while ( true ) {
            ballTravelSound.VolumeAdjust(1f - state.normalizedTime);
            ballTravelSound.PitchAdjust(0.6f + 0.4f * (1f - state.normalizedTime));
            yield return null;
        }
    }

    /// <summary>
    /// Holds the one travel-sound coroutine shared by both balls, so the next shot or Die can stop
    /// it by reference.
    /// </summary>
    private IEnumerator ballTravelEnumerator;
    /// <summary>
    /// Outgoing shots play forward at animationSpeed from 0.17s; incoming ones play backward from
    /// the clip's end. It then restarts the travel sound, ends the serve phase, records the side
    /// and direction, and switches between CheckSkyRoutine and CheckStrikeRoutine.
    /// </summary>
    private void PlayBallAnimation(int index, bool isUpper, bool isGoing) {
        string animationName = string.Empty;
        switch ( index ) {
            case 0:
                animationName = leftShotAnimationName;
                break;
            case 1:
                animationName = centerShotAnimationName;
                break;
            case 2:
                animationName = rightShotAnimationName;
                break;
        }

        AnimationState state = isUpper ? upperBallAnimation[animationName] : lowerBallAnimation[animationName];
        state.speed = isGoing ? animationSpeed : -animationSpeed;
        if ( !isGoing ) {
            state.time = state.length;
        } else {
            state.time = servingAnimationTime;
        }

        if (isServing) {
            state.time = servingAnimationTime;
        }

        if ( isUpper ) {
            upperBallAnimation.Play(animationName);
            if ( ballTravelEnumerator != null ) {
                StopCoroutine(ballTravelEnumerator);
            }
            ballTravelEnumerator = BallTravelSoundRoutine(upperBallAnimation[animationName]);
            StartCoroutine(ballTravelEnumerator);
        } else {
            lowerBallAnimation.Play(animationName);
            if ( ballTravelEnumerator != null ) {
                StopCoroutine(ballTravelEnumerator);
            }
            ballTravelEnumerator = BallTravelSoundRoutine(lowerBallAnimation[animationName]);
            StartCoroutine(ballTravelEnumerator);
        }

        if (isServing) {
            foreach ( FXAnimation a in arrowBelow ) {
                a.Stop();
            }

            foreach ( FXAnimation a in arrowAbove ) {
                a.Stop();
            }

            isServing = false;
        }

        this.isUpper = isUpper;
        this.isGoing = isGoing;

        // StopCoroutine with a string only stops coroutines started under that name, which is why
        // CheckStrikeRoutine is started with the string form.
        if ( isGoing ) {
            StopCoroutine("CheckStrikeRoutine");
            StartCoroutine(CheckSkyRoutine());
        } else {
            StartCoroutine("CheckStrikeRoutine");
        }
    }
    #endregion

    #region Animations

    /// <summary>
    /// Slides the loser away from the ball by 0.07 in x and 0.14 in y every 0.05s, moving down when
    /// it stands below y 0 and up otherwise. Its scale grows by 0.015 each step, and the sign -i*j
    /// on x sets its facing. The sweat spray is parented to it so the spray follows. It loops until
    /// Die stops it by name.
    /// </summary>
    IEnumerator LoseEscapeRoutine(Transform character) {
        Vector3 theBall = isUpper ? upperBall.transform.position : lowerBall.transform.position;
        int i = theBall.x > character.position.x ? -1 : 1;
        int j = character.position.y < 0 ? 1 : -1;

        FXAnimation sweatSpray = isUpper ? sweatSprayAbove : sweatSprayBelow;
        sweatSpray.transform.parent = character;
        sweatSpray.Play(character.position, isUpper, true);

        Vector3 s = character.localScale;

        while ( true ) {
            Vector3 v = character.position;
            v.x += 0.07f * i;
            v.y -= 0.14f * j;
            character.position = v;
            s += new Vector3(0.015f, 0.015f, 0.015f);
            Vector3 sFlip = s;
            sFlip.x *= -i * j;
            character.localScale = sFlip;

            yield return new WaitForSeconds(0.05f);
        }
    }        

    /// <summary>
    /// Ends one side's 0.4s swing lockout; each swing starts its own copy.
    /// </summary>
    IEnumerator DelayingRoutine(bool isUpper) {
        yield return new WaitForSeconds(0.4f);

        if ( isUpper ) {
            upperDelay = false;
        } else {
            lowerDelay = false;
        }
    }

    /// <summary>
    /// With below true it shows ScoreP1 on sunBelow, otherwise ScoreP2 on sunAbove, 0.4s after the
    /// point.
    /// </summary>
    IEnumerator ScoredAnimation(bool below) {
        yield return new WaitForSeconds(0.4f);

        if ( !below ) {
            SoundEffectPlayer.Instance.PlaySunScore2(555);
            sunAbove.Scored(ScoreManager.Instance.ScoreP2);
        } else {
            SoundEffectPlayer.Instance.PlaySunScore1(555);
            sunBelow.Scored(ScoreManager.Instance.ScoreP1);
        }
    }

    /// <summary>
    /// Each smoke gets its own random delay of 0 to 0.6s so they don't all start together.
    /// </summary>
    private void PlaySmokes(FXAnimation[] smokes) {
        foreach ( FXAnimation smoke in smokes ) {
            smoke.delayBeforePlay = Random.Range(0f, 0.6f);
            smoke.Play();
        }
    }

    private void StopSmokes(FXAnimation[] smokes) {
        foreach ( FXAnimation smoke in smokes ) {
            smoke.Stop();
        }
    }

    #endregion

    #region Game related

    IEnumerator Die() {
        CameraControl.Instance.LetterboxOn();
        
        foreach ( SpriteRenderer sr in buttonRenderersAbove ) {
            sr.enabled = false;
        }

        foreach ( SpriteRenderer sr in buttonRenderersBelow ) {
            sr.enabled = false;
        }

        // From here HitTheBall returns at once and AIRoutine idles until the reset below clears
        // this flag.
        isDying = true;

        if ( ballTravelEnumerator != null ) {
            StopCoroutine(ballTravelEnumerator);
        }
        ballTravelSound.Stop();

        SoundEffectPlayer.Instance.PlayBomb(555);
        SoundEffectPlayer.Instance.PlayCheers(555);

        CameraControl.Instance.Shake(0.2f, 0.3f);

        // EXPLOSION
        CameraControl.Instance.FlashBlink(0.06f, 1);
        
        // isUpper is still the side that missed the incoming ball: its trees crash and its spine
        // plays the startled loss.
        if ( !isUpper ) {
            PlaySmokes(smokesBelow);

            foreach ( FXAnimation fx in buttonBlinkBelow ) {
                fx.Stop();
            }

            baseballBlinkBelow.Stop();

            ldbAnimation.StartledLose();
            bbjAnimation.StartledWin();

            foreach ( PBTree t in treesBelow ) {
                t.Crash();
            }

            starBurst.Play(lowerBall.transform.position);
        } else {
            PlaySmokes(smokesAbove);

            foreach ( FXAnimation fx in buttonBlinkAbove ) {
                fx.Stop();
            }

            baseballBlinkAbove.Stop();

            bbjAnimation.StartledLose();
            ldbAnimation.StartledWin();

            foreach ( PBTree t in treesAbove ) {
                t.Crash();
            }

            starBurst.Play(upperBall.transform.position);
        }

        yield return new WaitForSeconds(0.4f);

        quakeSound.Play();

        if ( !isUpper ) {
            bbjAnimation.Win();
            ldbAnimation.Lose();

            foreach ( PBMountain m in mountainsBelow ) {
                m.Collapse();
            }

            // The point goes to the other side: a lower miss adds to ScoreP2, an upper miss to
            // ScoreP1.
            ScoreManager.Instance.ScoreP2++;
            StartCoroutine(ScoredAnimation(false));

            // Started by name with the character as its argument, so the StopCoroutine calls by
            // name below can end it.
            StartCoroutine("LoseEscapeRoutine", lowerCharacterTransform);
        } else {
            ldbAnimation.Win();
            bbjAnimation.Lose();

            foreach ( PBMountain m in mountainsAbove ) {
                m.Collapse();
            }

            ScoreManager.Instance.ScoreP1++;
            StartCoroutine(ScoredAnimation(true));

            StartCoroutine("LoseEscapeRoutine", upperCharacterTransform);
        }

        // STAGGERING
        CameraControl.Instance.Shake(1.6f, 0.06f);
        yield return new WaitForSeconds(1.6f);

        quakeSound.Stop();
        // GAME END
        if ( ScoreManager.Instance.IsSumEqualToOrOver(5) ) {
            StopSmokes(smokesAbove);
            StopSmokes(smokesBelow);

            StopCoroutine("LoseEscapeRoutine");

            sunAbove.StopAnimation();
            sunBelow.StopAnimation();

            foreach ( PBCloud cloud in clouds ) {
                cloud.Stop();
            }

            foreach ( ParticleSystem p in allParticles ) {
                p.gameObject.SetActive(false);
            }

            ldbAnimation.Freeze();
            bbjAnimation.Freeze();

            CameraControl.Instance.GameSet();

            yield return new WaitForSeconds(2);

            SceneTransitionManager.GoToResultScreen(ScoreManager.Instance.ScoreP1, ScoreManager.Instance.ScoreP2, "Scored", "Points", ScoreManager.Instance.Judgment());
            yield break;
        }

        this.gameObject.transform.position = rememStartPos;

        CameraControl.Instance.WhiteSwipe(1);

        StopSmokes(smokesAbove);
        StopSmokes(smokesBelow);

        CameraControl.Instance.LetterboxOff();

        StopCoroutine("LoseEscapeRoutine");
        upperSpine.ResetScale();
        lowerSpine.ResetScale();
        
        upperSpine.ResetPosition();
        lowerSpine.ResetPosition();

        foreach ( PBTree t in treesBelow ) {
            t.Wiggle();
        }

        foreach ( PBTree t in treesAbove ) {
            t.Wiggle();
        }

        foreach ( PBMountain m in mountainsBelow ) {
            m.Reset();
        }

        foreach ( PBMountain m in mountainsAbove ) {
            m.Reset();
        }
        
        // From 0.5, the next round starts at 0.65 with an increment of 0.135, then 0.72 with 0.15;
        // each later round adds 0.07 and 0.015.
        if (firstRound) {
            startingAnimationSpeed += 0.15f;
            firstRound = false;
        } else {
            startingAnimationSpeed += 0.07f;
        }
        
        speedIncrementor += 0.015f;

        animationSpeed = startingAnimationSpeed;

        // Cleared before PrepareServe so player presses and the AI's serve branch work again for
        // the new serve.
        isDying = false;

        PrepareServe();
    }
    #endregion
}

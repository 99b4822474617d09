/*
 * Runs the computer-controlled upper player. A coroutine checks the bomb each frame while its
 * sprite is shown. When the bomb starts moving in direction 1, the coroutine waits a short
 * reaction delay, then moves the player's head toward the bomb's x position. It keeps doing this
 * until the bomb turns to direction -1. The round number sets head speed between 3 and 5, and the
 * bomb's speed sets the delay between 0.1 and 0.3 seconds. StartAI starts the loop, and ResetAI
 * stops every coroutine on this component and starts a new one.
 */
using UnityEngine;
using System.Collections;

public class AHAIManager : SingletonMonobehaviour<AHAIManager>
{
    public AHBomb bomb;

    /// <summary>
    /// Bomb speeds between these bounds set the reaction time: at 10 or below the AI reacts
    /// fastest, at 20 or above slowest.
    /// </summary>
    float kSpeedPerfect = 10f;
    float kSpeedWeak = 20f;

    float kNoticeTimeFrom = 0.1f;
    float kNoticeTimeTo = 0.3f;

    float kRoundFrom = 2f;
    float kRoundTo = 6f;

    float kMoveSpeedFrom = 3f;
    float kMoveSpeedTo = 5f;

    void Start()
    {

    }

    void Update()
    {
    }

    IEnumerator CRRunAI()
    {
        AHPlayer player = AHLogic.Instance.playerAbove;

        // 0. Decide the difficulty,
        float roundRatio = Mathf.InverseLerp(kRoundFrom, kRoundTo, AHLogic.Instance.GetRound());

        // (Bug 28992) Set move speed slightly based on round
        float moveSpeed = Mathf.Lerp(kMoveSpeedFrom, kMoveSpeedTo, roundRatio);

        // 1. Run and stop, seems waiting
        float tNoticeTime = 0f;

        float oldDir = 0;
        int state = 0;

        while (true)
        {
            // While the bomb sprite is hidden nothing changes, so the notice timer and the
            // remembered direction stay frozen until it shows again.
            if( bomb.bombSprite.enabled )
            {
                float dir = bomb.GetDirection();

                if ( state == 0 )
                {
                    // Wait until we decide to follow, wait until notice time passed
                    if( dir == 1f )
                    {
                        // Only the first frame of direction 1 after another direction arms the
                        // timer. Later frames count it down and switch to tracking once it reaches
                        // zero.
                        if ( oldDir == 0f || oldDir != dir )
                        {
                            Debug.Log(bomb.GetCurrentSpeed().ToString());

                            // (Bug 28992) Set notice time based on the speed of bomb
                            float perfectRatio = Mathf.InverseLerp(kSpeedPerfect, kSpeedWeak, bomb.GetCurrentSpeed());
                            // Example: a bomb speed of 15 gives perfectRatio 0.5 and a reaction
                            // delay of 0.2 seconds.
                            tNoticeTime = Mathf.Lerp(kNoticeTimeFrom, kNoticeTimeTo, perfectRatio);
                        }
                        else if ( tNoticeTime <= 0f )
                        {
                            state = 1;
                        }
                        else
                        {
                            tNoticeTime -= Time.deltaTime;
                        }
                    }
                }
                else if ( state == 1 )
                {
                    // Tracking ends only on the frame the direction has just changed to -1.
                    if( dir != oldDir && dir == -1 )
                    { 
                        state = 0;
                    }
                    else
                    {
                        // Tracking-tracking
                        float fromX = player.characterHead.transform.position.x;
                        float targetX = Mathf.Clamp(bomb.transform.position.x, AHButton.minX, AHButton.maxX);
                        // The step is capped each frame. At round 4 (roundRatio 0.5, speed 4) and
                        // 60 frames per second, the head moves at most about 0.067 units per
                        // frame.
                        float realX = Mathf.MoveTowards(fromX, targetX, moveSpeed * Time.deltaTime);

                        player.MoveHead(realX);
                    }
                }

                oldDir = dir;
            }

            yield return null;
        }
    }

    public void ResetAI()
    {
        StopAllCoroutines();
        StartCoroutine(CRRunAI());
    }

    public void StartAI()
    {
        Debug.Log("Start AI");
        StartCoroutine(CRRunAI());
    }
}

/*
 * Runs a two-sided tap minigame: minions are spawned for the above and below players, orbit the
 * world origin, and a press removes every minion of either side that lies in the presser's strip
 * near x = 0. Update starts the spawn coroutine whenever state is Prepare. PressAbove and
 * PressBelow start KillMinionsCo, which lowers scores, checks for a cleared side, and then either
 * resumes orbiting or shows win/lose text and moves to the result screen. Minions are the
 * Respawn-tagged children of each MIPlayer's transform, and that hierarchy is the only record of
 * who owns which minion. The shared state field gates both presses and the orbit loops, so it must
 * be Playing before MinionsRun is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MILogic : MonoBehaviour
{
    public TextMesh testText;
    public MIPlayer playerAbove;    // player object
    public MIPlayer playerBelow;    // player object
    public SpriteRenderer[] minionAboveSprite;   // prefab ref
    public SpriteRenderer[] minionBelowSprite;   // prefab ref
    /// <summary>
    /// Minions alive on both sides together; it is lowered as soon as a kill starts falling, and it
    /// drives the orbit speed factor.
    /// </summary>
    int currentMinionsAmount;
    /// <summary>
    /// Minions spawned per side, so both sides start with 14 together.
    /// </summary>
    int startMinionsAmount = 7;
    float scaleX = 0.1f;
    float scaleY = 0.1f;
    /// <summary>
    /// Range in world units of the random upward offset a minion gets from this object's position
    /// before it is swung around the world origin.
    /// </summary>
    float minCourseSize = 0.8f;
    float maxCourseSize = 2.4f;

    // stage start process
    // 1) MIPlayer.state.Wait

    // stage game loop
    // 2) MIPlayer.state.Normal -> State.Updateしているので押下可能
    // 3) 押下
    // 4) 事象の発生
    // 5) MIPlayer.state.Wait -> State.Updateしているので押下不可能
    //      delay
    // 6) MIPlayer.state.Normal -> 2)に戻る
    public MILogicState state = MILogicState.Playing;

    private void Start()
    {
        // Entering Prepare makes the next Update start the first round.
        state = MILogicState.Prepare;
    }

    void Update()
    {
        if (state == MILogicState.Prepare)
        {
            // SummonMinions sets state to Start before its first yield, which runs inside this
            // call, so only one coroutine is started per Prepare.
            StartCoroutine("SummonMinions");
        }

    }

    public void StartGameRoutine()
    {
        // Setting Prepare is enough to restart; Update starts the spawn on the next frame.
        state = MILogicState.Prepare;
    }

    public void StopGameRoutine()
    {
        // Destroys minions at once and zeroes the scores; stopping coroutines also halts orbits,
        // fall-downs and any pending move to the result screen.
        KillAllMinions();
        StopAllCoroutines();
    }

    IEnumerator SummonMinions()
    {
        state = MILogicState.Start;

        // create minions
        CreateMinions(playerAbove, startMinionsAmount);
        CreateMinions(playerBelow, startMinionsAmount);
        // The count covers both sides, so the speed factor starts at 14 - 14 + 1 = 1.
        currentMinionsAmount = startMinionsAmount * 2;
        ScoreManager.Instance.ScoreP1 = startMinionsAmount;
        ScoreManager.Instance.ScoreP2 = startMinionsAmount;

        // wait
        yield return new WaitForSeconds(1f);

        // Must be Playing before MinionsRun, or each RotateAround loop would exit at once.
        state = MILogicState.Playing;

        // minion run
        MinionsRun(playerAbove);
        MinionsRun(playerBelow);

        // wait
        yield return new WaitForSeconds(1f);

        // enable button
        playerAbove.EnableButton();
        // Both players start as Wait in MIPlayer, so presses are ignored until here, two seconds
        // after spawning.
        playerBelow.EnableButton();
    }

    public void PressAbove()
    {
        // A press counts only while minions orbit and the presser's button is enabled; during a
        // kill animation state is Animate, so presses are ignored.
        if(state == MILogicState.Playing)
        {
            if (playerAbove.state == MIPlayerState.Normal)
            {
                StartCoroutine(KillMinionsCo(playerAbove));
            }
        }
    }

    public void PressBelow()
    {
        if (state == MILogicState.Playing)
        {
            if (playerBelow.state == MIPlayerState.Normal)
            {
                StartCoroutine(KillMinionsCo(playerBelow));
            }
        }
    }

    IEnumerator KillMinionsCo(MIPlayer player)
    {
        // Any player that is not playerAbove is treated as playerBelow.
        MIPlayer enemy = (player == playerAbove) ? playerBelow : playerAbove;

        // disable player button
        player.DisableButton();

        // disable enemy button
        enemy.DisableButton();

        // Leaving Playing ends every RotateAround loop on its next frame, which freezes the
        // minions while the kills fall.
        state = MILogicState.Animate;

        // kill minions
        KillMinions(player);

        // wait
        yield return new WaitForSeconds(1f);

        // win ?
        var playerWin = IsPlayerWin(player);
        // Both sides are checked because a press can remove the presser's own minions too;
        // playerWin is tested first, so if both sides end up empty the presser wins.
        var enemyWin = IsPlayerWin(enemy);

        // With no side cleared, play resumes and only the enemy's button is re-enabled, so the
        // presser stays Wait and the players take turns.
        if (!playerWin && !enemyWin)
        {
            // Playing is restored before MinionsRun so the new orbit coroutines keep running.
            state = MILogicState.Playing;

            // minion run
            MinionsRun(player);
            MinionsRun(enemy);

            // wait
            yield return new WaitForSeconds(1f);

            // enable button
            enemy.EnableButton();
        }
        else if(playerWin)
        {
            // player win text
            player.ShowWinText();
            enemy.ShowLoseText();

            // go to next stage
            StartCoroutine (Flash());
        }
        else
        {
            // enemy win text
            enemy.ShowWinText();
            player.ShowLoseText();

            // go to next stage
            StartCoroutine(Flash());
        }
    }

    /// <summary>
    /// Each minion starts straight above this object at a random offset in [0.8, 2.4]. It is then
    /// swung around the world origin by a random whole angle from 0 to 359 degrees, since the int
    /// overload of Random.Range excludes its maximum.
    /// </summary>
    void CreateMinions(MIPlayer player, int number)
    {
        for (int i = 0; i < number; ++i)
        {
            float x = this.transform.position.x;
            float y = this.transform.position.y + Random.Range(minCourseSize, maxCourseSize);
            float z = this.transform.position.z;
            Vector3 pos = new Vector3(x, y, z);

            // minionBelowSprite is indexed for every player, even when the above sprite replaces
            // the pick, so it must not be empty.
            SpriteRenderer sprite = minionBelowSprite[Random.Range(0, minionBelowSprite.Length)];
            if (player == playerAbove)
            {
                sprite = minionAboveSprite[Random.Range(0, minionAboveSprite.Length)];
            }

            Transform trans = (Instantiate(sprite, pos, Quaternion.identity) as SpriteRenderer).transform;
            trans.transform.localScale = new Vector3(scaleX, scaleY, 1f);
            trans.RotateAround(Vector3.zero, Vector3.forward, Random.Range(0, 360));

            // Parenting to the player's transform marks ownership; the parent setter keeps the
            // world position just computed.
            trans.parent = player.transform;
        }
    }

    /// <summary>
    /// Each Respawn-tagged child gets its own orbit coroutine with a base speed of 30 to 49 degrees
    /// per second.
    /// </summary>
    void MinionsRun(MIPlayer player)
    {
        // only respawn minion
        var minionTrans = new List<Transform>();
        foreach (Transform trans in player.transform)
        {
            if (trans.CompareTag("Respawn"))
            {
                minionTrans.Add(trans);
            }
        }

        foreach (Transform trans in minionTrans)
        {
            StartCoroutine(RotateAround(trans, Random.Range(30, 50)));
        }
    }

    // win player
    bool IsPlayerWin(MIPlayer player)
    {
        // A player wins when the opposing side has no Respawn-tagged children left; minions still
        // shrinking in FallDown count until they are destroyed.
        var enemy = (player == playerAbove) ? playerBelow : playerAbove;

        // only respawn minion
        var minionTrans = new List<Transform>();
        foreach (Transform trans in enemy.transform)
        {
            if (trans.CompareTag("Respawn"))
            {
                minionTrans.Add(trans);
            }
        }

        // win player
        if (minionTrans.Count == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both sides' minions are tested against the presser's strip. Minions under playerAbove lower
    /// ScoreP2 and those under playerBelow lower ScoreP1, whichever side pressed.
    /// </summary>
    void KillMinions(MIPlayer player)
    {
        MIPlayer enemy = (player == playerAbove) ? playerBelow : playerAbove;

        var deleteTrans = new List<Transform>();
        foreach (Transform trans in player.transform)
        {
            if (trans.CompareTag("Respawn") && IsMinionsInBound(trans.transform.position, player))
            {
                // subtract score
                if (player == playerAbove)
                {
                    ScoreManager.Instance.ScoreP2--;
                }
                else
                {
                    ScoreManager.Instance.ScoreP1--;
                }

                deleteTrans.Add(trans);
            }
        }
        foreach (Transform trans in enemy.transform)
        {
            if (trans.CompareTag("Respawn") && IsMinionsInBound(trans.transform.position, player))
            {
                // subtract score
                if (enemy == playerAbove)
                {
                    ScoreManager.Instance.ScoreP2--;
                }
                else
                {
                    ScoreManager.Instance.ScoreP1--;
                }

                deleteTrans.Add(trans);
            }
        }

        // shrink and destroy
        foreach (Transform trans in deleteTrans)
        {
            // Each removed minion lowers currentMinionsAmount now, before it is destroyed; for
            // example, 3 kills from 14 raise the speed factor from 1 to 14 - 11 + 1 = 4.
            StartCoroutine(FallDown(trans));
            currentMinionsAmount--;
        }

    }

    void KillAllMinions()
    {
        var deleteTrans = new List<Transform>();
        foreach (Transform trans in playerAbove.transform)
        {
            if (trans.CompareTag("Respawn"))
            {
                deleteTrans.Add(trans);
            }
        }
        foreach (Transform trans in playerBelow.transform)
        {
            if (trans.CompareTag("Respawn"))
            {
                deleteTrans.Add(trans);
            }
        }

        foreach (Transform trans in deleteTrans)
        {
            Destroy(trans.gameObject);
        }

        // Unlike KillMinions, this destroys minions at once and zeroes the scores instead of
        // counting them down one by one.
        currentMinionsAmount = 0;
        ScoreManager.Instance.ScoreP1 = 0;
        ScoreManager.Instance.ScoreP2 = 0;
    }

    /// <summary>
    /// The above player's strip is y &gt; 0 and the below player's is y &lt; 0, both within -0.5
    /// &lt; x &lt; 0.5 in world space; a minion exactly on a boundary is outside, and any other
    /// player gets false.
    /// </summary>
    bool IsMinionsInBound(Vector3 pos, MIPlayer player)
    {
        if (player == playerAbove)
        {
            if (pos.y > 0.0f && pos.x < 0.5f && pos.x > -0.5f) { return true; }
            else { return false; }
        }
        else if (player == playerBelow)
        {
            if (pos.y < 0.0f && pos.x < 0.5f && pos.x > -0.5f) { return true; }
            else { return false; }
        }

        return false;
    }

    float MinionsAmountToSpeed()
    {
        // Grows by one per minion lost: 1 with all 14 alive, 15 with none.
        return startMinionsAmount * 2 - currentMinionsAmount + 1;
    }

    IEnumerator RotateAround(Transform obj, float speed)
    {
        // Runs only while state is Playing; any other state ends the coroutine, and MinionsRun
        // starts fresh ones later.
        while (state == MILogicState.Playing)
        {
            obj.transform.RotateAround(Vector3.zero, Vector3.forward, speed * Time.deltaTime * MinionsAmountToSpeed());
            yield return null;
        }
    }

    IEnumerator FallDown(Transform obj)
    {
        float scale = obj.transform.localScale.x;
        while (scale > 0.0f)
        {
            // Shrinks by 0.18 per second (0.003 a frame at 60 fps), so a 0.1 scale is gone in
            // about 0.56 s, within KillMinionsCo's 1 s wait at any frame rate. The clamp keeps the
            // final scale from going negative.
            scale -= 0.18f * Time.deltaTime;
            if (scale < 0.0f) { scale = 0.0f;}
            // The two-argument Vector3 constructor sets z to 0.
            obj.transform.localScale = new Vector3(scale, scale);
            yield return null;
        }

        Destroy(obj.gameObject);
    }

    /// <summary>
    /// Shakes the camera and plays cheers, then after 3 s passes both scores and the score judgment
    /// to the result screen.
    /// </summary>
    IEnumerator Flash()
    {
        CameraControl.Instance.Shake(0.2f, 0.1f);
        SoundEffectPlayer.Instance.PlayCheers(555f);

        // wait
        yield return new WaitForSeconds(3.0f);

        // go to result
        SceneTransitionManager.GoToResultScreen(ScoreManager.Instance.ScoreP1, ScoreManager.Instance.ScoreP2,
            "Kill", "Minions", ScoreManager.Instance.Judgment());
    }
}

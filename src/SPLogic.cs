/*
 * Referees a pulley race between two SPPlayer objects. Pulleys report spin through UsePulley or
 * UsePulleyStep, which turn it into height, and the finishing player is passed to
 * DeclarePlayerWin. That call freezes both sides and starts the loser's lose sequence. It then
 * sets state to Result, so IsInPlay returns false, and runs Finish, which plays a sound, calls
 * game-set, stops every Animator and opens the result screen. Around the intro, the spin arrows
 * are switched off and then back on, but in an AI match the above player's arrow stays off.
 */
using UnityEngine;
using System.Collections;

public class SPLogic : SingletonMonobehaviour<SPLogic>
{
    public float HeightGap
    {
        get
        {
            // With the defaults, -0.7 minus -4.7 gives 4 units, the full climb from start to
            // finish.
            return endHeight - baseHeight;
        }
    }

    public enum LogicState
    {
        Tutorial, Play, Result
    }

    public SPPlayer playerAbove, playerBelow;
    public float baseHeight = -4.7f, endHeight = -0.7f;
    public LogicState state = LogicState.Play;
    public Animation cameraAnimation;

    private SPPlayer playerWinner;
    /// <summary>
    /// One full 360-degree turn raises the player 0.252 units.
    /// </summary>
    private float speedFactor = 0.0007f; // 1degree -> 0.0007
    
    public void BeforeBegin()
    {
        playerAbove.pulley.spinArrow.enabled = false;
        playerBelow.pulley.spinArrow.enabled = false;
    }
    public void Introduction()
    {
        cameraAnimation.Play();
        playerAbove.Introduction();
        playerBelow.Introduction();
    }
    public void AfterBegin()
    {
        if (!MatchManager.isAi)
        {
            playerAbove.pulley.spinArrow.enabled = true;
        }
        playerBelow.pulley.spinArrow.enabled = true;
    }

	void Start ()
    {
		
	}
	
	void Update ()
    {
	
	}

    IEnumerator Finish()
    {
        // sound
        if (playerWinner == playerBelow)
        {
            SoundEffectPlayer.Instance.PlaySunScore1(555f);
        }
        else
        {
            SoundEffectPlayer.Instance.PlaySunScore2(555f);
        }

        yield return new WaitForSeconds(3f);

        CameraControl.Instance.GameSet();

        Animator[] anims = FindObjectsOfType<Animator>();
        foreach (Animator anim in anims)
        {
            anim.speed = 0f;
        }

        yield return new WaitForSeconds(2.3f);

        // The result screen receives 1 when the below player won and 2 otherwise.
        SceneTransitionManager.GoToResultScreen(playerWinner == playerBelow ? 1 : 2);
    }

    public bool CheckWinPlayer(SPPlayer player)
    {
        // GetHeight is mirrored for a reversed player, so this one test works for both sides.
        if (player.GetHeight() >= endHeight)
        {
            return true;
        }
        return false;
    }

    public void DeclarePlayerWin(SPPlayer player)
    {
        playerWinner = player;

        SPPlayer loser = player == playerAbove ? playerBelow : playerAbove;

        // stop ai
        if (loser.isReverse && MatchManager.isAi)
        {
            loser.StopAI();
        }

        // star in normal state
        player.star.Shrink();
        loser.star.Stop();

        // Everything stop
        player.Ended();
        loser.Ended();

        // starting loser lose sequence
        loser.LoseSequence();

        state = LogicState.Result;
        StartCoroutine(Finish());
    }

    public void UsePulleyStep(SPPlayer player, float percent)
    {
        // percent is a share of HeightGap, so 10 with the default gap of 4 gives 0.4 units. A
        // change that would take the player below -4.7 is cut to land exactly there.
        float tempHeight = percent / 100.0f * HeightGap;
        float oldHeight = player.GetHeight();
        float additionHeight = 0.0f;

        if (oldHeight + tempHeight < -4.7f)
        {
            additionHeight = -4.7f - oldHeight;
        }
        else
        {
            additionHeight = tempHeight;
        }
        player.ChangeHeight(additionHeight);
    }

    public void UsePulley(SPPlayer player, float degree)
    {
        // This uses the same clamp as UsePulleyStep, but the amount is degrees times speedFactor,
        // so 90 degrees adds 0.063.
        float tempHeight = degree * speedFactor;
        float oldHeight = player.GetHeight();
        float additionHeight = 0.0f;

        if (oldHeight + tempHeight < -4.7f)
        {
            additionHeight = -4.7f - oldHeight;
        }
        else
        {
            additionHeight = tempHeight;
        }
        player.ChangeHeight(additionHeight);
    }

    public bool IsInPlay()
    {
        if (state != LogicState.Play)
        {
            return false;
        }
        return true;
    }
    public void SetTutorialState()
    {
        state = LogicState.Tutorial;
    }

    public void ResetStage()
    {
        // The above player is placed at -baseHeight, which is 4.7 by default. A reversed player's
        // GetHeight reads that back as baseHeight.
        playerAbove.SetHeight(-baseHeight);
        playerBelow.SetHeight(baseHeight);
    }

    public void SetPlayState()
    {
        state = LogicState.Play;
    }
}

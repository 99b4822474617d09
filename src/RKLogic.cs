/*
 * Runs a rocket match between two RKPlayer objects. PrepareGame builds two random patterns and
 * sets up both players, then BeginMoving and BeginGame start them. Players read the patterns by
 * index, and the index wraps every 100 entries. EndGame acts only once: it stops both players,
 * waits 0.6 s, cheers the winner and calls game-set, then opens the result screen 3 s later.
 */
using UnityEngine;
using System.Collections;

public class RKLogic : MonoBehaviour
{
    private const int rocketPatternLength = 100;
    private const int ambiguityPatternLength = 100;
    private const float ambiguityPercentage = 0.12f;

    public RKPlayer player1;
    public RKPlayer player2;

    public bool[] rocketPattern;
    public bool[] ambiguityPattern;

    public Animation cameraIntro;
    
    
	public void PrepareGame () {

        MakeRocketPattern();
        MakeAmbiguityPattern();

        player1.Wrong();
        player2.Wrong();

        cameraIntro.Play();

        if(MatchManager.isAi)
            player2.AiUi();
	}

    public void BeginMoving()
    {
        player1.Normal();
        player2.Normal();
    }

    public void BeginGame()
    {
        player1.RunLogic(this);
        player2.RunLogic(this);
        
    }

    public bool GetRocketPattern(int index)
    {
        // The modulo lets callers keep counting past the pattern length, so index 103 reads entry
        // 3.
        return rocketPattern[index % rocketPatternLength];
    }
    public bool GetAmbiguityPattern(int index)
    {
        return ambiguityPattern[index % ambiguityPatternLength];
    }

    /// <summary>
    /// Each run holds 4 to 7 false entries, because the int Range excludes 8, followed by one true.
    /// Trues therefore land 5 to 8 apart; for example, a countDown of 4 fills indexes 0–3 false and
    /// 4 true. The last run may stop at index 99 without its true.
    /// </summary>
    private void MakeRocketPattern()
    {
        rocketPattern = new bool[rocketPatternLength];

        int i = 0;
        int countDown;

        while (i < rocketPatternLength)
        {
            countDown = Random.Range(4, 8);
            while(countDown > 0 && i < rocketPatternLength)
            {
                rocketPattern[i] = false;
                countDown--;
                i++;

                if (countDown == 0 && i < rocketPatternLength)
                {
                    rocketPattern[i] = true;
                    i++;
                }
            }
        }

    }

    private void MakeAmbiguityPattern()
    {
        ambiguityPattern = new bool[ambiguityPatternLength];
        for (int i = 0; i < ambiguityPatternLength ; i++)
        {
            // Each entry is true with a 12% chance.
            ambiguityPattern[i] = Random.value < ambiguityPercentage ? true : false;
        }
    }

    private bool ended;
    public void EndGame(int loserIndex)
    {
        // The ended flag makes only the first EndGame call count.
        if (ended)
            return;
        ended = true;

        // A loserIndex of 1 makes player2 the winner and sends 2 to the result screen. Any other
        // value counts as a win for player1.
        RKPlayer winner = loserIndex == 1 ? player2 : player1;

        player1.StopLogic();
        player2.StopLogic();
        
        StartCoroutine(EndGameRoutine(winner, loserIndex));
    }

    IEnumerator EndGameRoutine(RKPlayer winner, int loserIndex)
    {
        yield return new WaitForSeconds(0.6f);

        winner.Yay();

        CameraControl.Instance.GameSet();

        yield return new WaitForSeconds(3.0f);

        SceneTransitionManager.GoToResultScreen(loserIndex == 1 ? 2 : 1);
    }
}

/*
 * Keeps both players' scores and mirrors them onto ScoreNumber displays. Every assignment through
 * ScoreP1 or ScoreP2 rewrites all displays, and Start draws the initial values. The comparison
 * helpers and Judgment read the stored scores to check limits and pick the winner.
 */
using UnityEngine;

public class ScoreManager : SingletonMonobehaviour<ScoreManager>
{
    int scoreP1;
    public int ScoreP1
    {
        get { return scoreP1; }
        set { 
            scoreP1 = value;
            UpdateScoreNumber();
        }
    }

    int scoreP2;
    public int ScoreP2
    {
        get { return scoreP2; }
        set { 
            scoreP2 = value;
            UpdateScoreNumber();
        }
    }

    public int ScoreSum
    {
        get { return ScoreP1 + ScoreP2; }
    }

    /// <summary>
    /// Every listed display receives this player's score on each update; an empty array just shows
    /// nothing.
    /// </summary>
    [SerializeField]
    ScoreNumber[] scoreNumberP1;

    [SerializeField]
    ScoreNumber[] scoreNumberP2;

    void Start()
    {
        UpdateScoreNumber();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    void UpdateScoreNumber()
    {
        foreach (ScoreNumber scoreNumber in scoreNumberP1)
        {
            scoreNumber.SetNumber(ScoreP1);
        }

        foreach (ScoreNumber scoreNumber in scoreNumberP2)
        {
            scoreNumber.SetNumber(ScoreP2);
        }
    }

    /// <summary>
    /// With scores 3 and 5 and a limit of 5 this returns true, because player 2 has reached it.
    /// </summary>
    public bool IsEitherPlayerEqualToOrOver(int score)
    {
        if (ScoreP1 >= score || ScoreP2 >= score)
        {
            return true;
        }

        return false;
    }

    public bool IsSumEqualToOrOver(int score)
    {
        if (ScoreP1 + ScoreP2 >= score)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares the backing fields directly; scores of 4 and 4 give 0.
    /// </summary>
    public int Judgment() { 
        
        if(scoreP1 > scoreP2)
        {
            return 1; // player 1 win.
        }
        else if(scoreP2 > scoreP1)
        {
            return 2; //player 2 win.
        }
        else
        {
            return 0; //it's draw.
        }
    }
}

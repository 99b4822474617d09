/*
 * Keeps the state of one match in static fields: who is playing (AI flags, random mode), each
 * player's match score, and the ordered list of games played, whose last entry is the current
 * game. BeginMatch resets this state and routes to the next screen. Games are then added one at a
 * time by RegisterRandomGame or RegisterCustomGame, after which scores and play counts are
 * recorded against the latest entry. IsAnyoneWinningMatch reports the match won once a player
 * reaches 3 points.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class MatchManager {
    public static bool DoubleScore
    {
        get { return doubleScore; }
        set { doubleScore = value; }
    }

    private static int p1MatchScore = 0, p2MatchScore = 0;
    private static bool doubleScore = false;
    /// <summary>
    /// BeginMatch overwrites isAi and isHardAi but leaves isProAi as it was.
    /// </summary>
    public static bool isPlayingRandom = false, isAi, isHardAi, isProAi;
    public static bool isRematched = false;

    public static int RoundsPlayed {
        get {
            // The count is 0 before any match has begun.
            if (gamesPlayed != null) {
                return gamesPlayed.Count;
            } else {
                return 0;
            }
        }
    }

    public static int P1MatchScore {
        get { return p1MatchScore; }
        set { p1MatchScore = value; }
    }

    public static int P2MatchScore {
        get { return p2MatchScore; }
        set { p2MatchScore = value; }
    }

    public static GameInfo CurrentGame {
        get { 

            if (gamesPlayed != null && gamesPlayed.Count > 0) {
                return gamesPlayed[gamesPlayed.Count - 1];
            } else {
                return null;
            }
        }
    }

    private static List<GameInfo> gamesPlayed;

    private static List<int> memGameCenterSet;
    public static List<int> MemGameCenterSet {
        get { return memGameCenterSet; }
        set { memGameCenterSet = value; }
    }

    private static int memCurrentSet;
    public static int MemCurrentSet {
        get { return memCurrentSet; }
        set { memCurrentSet = value; }
    }

    public static void BeginMatch(bool isRandom, bool ai = false, bool hardAi = false) {
        isPlayingRandom = isRandom;
        isAi = ai;
        isHardAi = hardAi;
        gamesPlayed = new List<GameInfo>();

        ResetMatch();

        // Any remaining music player object is destroyed at the start of each match.
        if (MusicPlayer.Instance != null) {
            GameObject.Destroy(MusicPlayer.Instance.gameObject);
        }

        // A player match that is not a rematch goes through the intermediate screen. AI matches
        // and rematches go straight to the game selector and clear the rematch flag.
        if (!ai && !isRematched) {
            SceneTransitionManager.ToIntermediateScreen();
        } else {
            // restart button
            isRematched = false;
            ToNextGame();
        }
    }

    public static void ToNextGame() { SceneTransitionManager.BackToGameSelector(); }

    public static void RegisterRandomGame() {
        List<GameInfo> allGames = GameInfoList.Instance.GetAllInfos(false);

        if (gamesPlayed == null) {
            gamesPlayed = new List<GameInfo>();
        }

        // Each played game removes its first same-named entry from allGames, so no game repeats
        // within a match.
        foreach (GameInfo alreadyPlayedGame in gamesPlayed) {
            for (int i=0 ; i < allGames.Count ; i++) {
                if (alreadyPlayedGame.systemGameName == allGames[i].systemGameName) {
                    allGames.RemoveAt(i);
                    break;
                }
            }
        }

        // Random.Range with int bounds excludes the maximum, so every remaining game is equally
        // likely. With no games left, index 0 is out of range and this throws.
        GameInfo playingNow = new GameInfo(allGames[UnityEngine.Random.Range(0, allGames.Count)]);
        gamesPlayed.Add (playingNow);
    }

    public static void RecordScoreOfLastGame(int p1Score, int p2Score) {
        // Does nothing before any game has been registered.
        if (gamesPlayed != null && gamesPlayed.Count > 0) {
            gamesPlayed[gamesPlayed.Count - 1].p1ScoreHistory = p1Score;
            gamesPlayed[gamesPlayed.Count - 1].p2ScoreHistory = p2Score;
        }
    }

    public static void IncreasePlayCountOfLastGame() {

        if (gamesPlayed != null && gamesPlayed.Count > 0) {
            GameInfoList.Instance.AddPlayCount(gamesPlayed[gamesPlayed.Count - 1].systemGameName);
        }
    }

    public static void RegisterCustomGame(string systemGameName) {
        List<GameInfo> customGames = GameInfoList.Instance.GetAllInfos(true);

        // First throws InvalidOperationException when no game has that systemGameName.
        GameInfo playingNow = new GameInfo(customGames.First(g => g.systemGameName == systemGameName));

        if (gamesPlayed == null) {
            gamesPlayed = new List<GameInfo>();
        }

        gamesPlayed.Add (playingNow);
    }

    public static void StartNextCustom(string systemGameName) {
        RegisterCustomGame(systemGameName);
        SceneTransitionManager.ToGameScreen(systemGameName);
    }

    public static bool IsAnyoneWinningMatch() {
        // Three match points win: 3–1 returns true, 2–2 returns false.
        if (p1MatchScore >= 3 || p2MatchScore >= 3) {
            return true;
        } else {
            return false;
        }
    }


    private static void ResetMatch() {
        p1MatchScore = 0;
        p2MatchScore = 0;

        if (gamesPlayed != null) {
            gamesPlayed.Clear();
        }

        // The asset is loaded from Resources on each reset to size the set memory: one zeroed
        // entry per set, with the current set put back to 0.
        GameInfoList setList = (GameInfoList)Resources.Load("GameInfoList");

        memCurrentSet = 0 ;
        memGameCenterSet = new List<int>();
        for (int i=0 ; i < setList.totalSet; i++) {
            memGameCenterSet.Add (0);
        }
    }


    /// <summary>
    /// Returns the live list itself; it is null until BeginMatch or a game registration creates it.
    /// </summary>
    public static List<GameInfo> GetPlayedGames() { return gamesPlayed; }

    public static bool IsRandomMode() { return isPlayingRandom; }
}

/*
 * These tests start the round's result screen straight from a two-player match that has just
 * played StackBurger, then run it to the next scene request. Round sets P1's match points and
 * calls GoToResultScreen either with scores or with the judgment alone. It clears the errors
 * logged on the way, so each test judges only this screen. The tests check the play count, the
 * match points, the move to MatchResult at three points, the tie-break roulette, skipping the
 * stages with taps, and the double-score flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The round's result screen: play count, match points, the tie-break, what comes next.</summary>
    public class ResultTests
    {
        /// <summary>A two-player match with a StackBurger round just ended, on the result screen.</summary>
        static Play Round(int p1Points, int judgment, bool withScore = true)
        {
            var play = new Play();
            MatchManager.BeginMatch(false);
            MatchManager.P1MatchScore = p1Points;
            MatchManager.RegisterCustomGame("StackBurger");
            // A tie (judgment 0) passes 3 for both scores; any other judgment passes 3 and 1.
            if (withScore) SceneTransitionManager.GoToResultScreen(3, judgment == 0 ? 3 : 1, "Stacked", "Burger", judgment);
            else SceneTransitionManager.GoToResultScreen(judgment);
            // One frame is enough for the Result scene to be loaded before the check below.
            play.Host.Frames(1);
            Assert.Equal("Result", Application.loadedLevelName);
            // The scenes the match passed through on the way are not this screen's.
            Engine.Errors.Clear();
            return play;
        }

        /// <summary>Runs frames until the screen asks for the next scene (before that scene loads).</summary>
        static void UntilNextScene(Play play)
        {
            // The frames are run through Engine.Frame directly, at most 1200 of them, stopping as
            // soon as a request other than Result is the last one.
            for (int i = 0; i < 1200 && Engine.LoadRequests.Last() == "Result"; i++) Engine.Frame();
        }

        [Fact]
        public void AP1WinGivesP1APointCountsThePlayAndGoesToTheNextRound()
        {
            var play = Round(0, 1);
            UntilNextScene(play);
            // The play is counted under "2P" because Round begins a match without the computer.
            Assert.Equal(1, PlayerPrefs.GetInt("2PStackBurger", 0));
            Assert.Equal(1, MatchManager.P1MatchScore);
            Assert.Equal(0, MatchManager.P2MatchScore);
            Assert.Equal(1, MatchManager.CurrentGame.winner);
            Assert.Equal("GameSelector", Engine.LoadRequests.Last());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheThirdPointGoesToTheMatchResult()
        {
            // Starting at 2 points, this win brings P1 to 3, so the screen requests MatchResult
            // instead of the selector.
            var play = Round(2, 1);
            UntilNextScene(play);
            Assert.Equal(3, MatchManager.P1MatchScore);
            Assert.Equal("MatchResult", Engine.LoadRequests.Last());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ATieBreakTapGivesThePointToTheSpriteShowing()
        {
            var play = Round(0, 0);
            TieBreaker tie = Object.FindObjectOfType<TieBreaker>();
            // The loop waits until the roulette animation is playing and P2's sprite is the one
            // shown; P1's sprite must then be hidden.
            for (int i = 0; i < 600 && !(tie.a.isPlaying && tie.sr[1].enabled); i++) play.Host.Frames(1);
            Assert.False(tie.sr[0].enabled);

            // P1 taps while P2's sprite shows: the roulette stops there and P2 wins.
            play.Host.Tap("Roulette1P");
            // The tap stops the animation at once, on the same frame.
            Assert.False(tie.a.isPlaying);
            UntilNextScene(play);
            Assert.Equal(2, tie.result);
            Assert.Equal(0, MatchManager.P1MatchScore);
            Assert.Equal(1, MatchManager.P2MatchScore);
            Assert.Equal("GameSelector", Engine.LoadRequests.Last());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TapsSkipTheStagesAndShowTheFinalScores()
        {
            var play = Round(0, 1);
            play.Host.Wait(1.2f);
            // Two taps after 1.2 s must already show the final numbers: P1's 3 and 1, and P2's 3.
            for (int i = 0; i < 2; i++) play.Host.Tap(Vector3.zero);
            ResultScreen screen = Object.FindObjectOfType<ResultScreen>();
            Assert.Equal("3", screen.p1Scores[0].text);
            Assert.Equal("1", screen.p1Scores[1].text);
            Assert.Equal("3", screen.p2Scores[1].text);
            play.Host.Tap(Vector3.zero);
            play.Host.Wait(1f);
            play.Host.Tap(Vector3.zero);
            play.Host.Wait(1.4f);
            play.Host.Tap(Vector3.zero);
            UntilNextScene(play);
            // Under 6 s of game time in total shows that the taps cut the stages short.
            Assert.True(Time.time < 6f);
            Assert.Equal(1, MatchManager.P1MatchScore);
            Assert.Equal("GameSelector", Engine.LoadRequests.Last());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ADoubleScoreWinWithoutScoresGivesTwoPointsOnce()
        {
            var play = Round(0, 2, false);
            // The flag is set after the screen has loaded but before any further frame, so the
            // screen reads it when it awards the point.
            MatchManager.DoubleScore = true;
            UntilNextScene(play);
            // A win by judgment 2 records one round for P2 but two match points, and the flag is
            // cleared so it applies once.
            Assert.Equal(1, MatchManager.CurrentGame.p2ScoreHistory);
            Assert.Equal(2, MatchManager.P2MatchScore);
            Assert.False(MatchManager.DoubleScore);
            Assert.Equal("GameSelector", Engine.LoadRequests.Last());
            Assert.Empty(Engine.Errors);
        }
    }
}

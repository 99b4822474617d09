/*
 * Types a whole two-player match as script lines run by the host's Execute, from the splash
 * through three minigames to the match result and back to the title. It then checks match scores,
 * stored play counts and the one logged call. Pages builds the same tutorial steps as
 * GameShell.ToPlay, Balloon adds P1's pumping and the result, and Steps repeats a tap with
 * half-second gaps.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A whole two-player match from the first scene, typed as a player would.</summary>
    public class WholeMatchTests
    {
        /// <summary>The tutorial: skip the intro, turn both halves' pages, then "Ready", "Go!".</summary>
        static IEnumerable<string> Pages()
        {
            // Two pages are turned per half. Lines with a leading 1 use finger 1 on P2's half at y
            // 2.6, and the closing four seconds let Ready and Go pass.
            return new[] { "wait 1.3", "tap 1.4 -2.6", "wait 0.6" }
                .Concat(Enumerable.Repeat(new[] { "down 1.4 -2.6", "wait 0.1", "up" }, 2).SelectMany(p => p))
                .Concat(Enumerable.Repeat(new[] { "down 1 1.4 2.6", "wait 0.1", "up 1" }, 2).SelectMany(p => p))
                .Concat(new[] { "wait 4" });
        }

        /// <summary>P1 pumps P2's balloon until it bursts; the result plays out.</summary>
        static IEnumerable<string> Balloon()
        {
            // Ninety taps on BlowButtonBelow burst the balloon, and the 20 s wait lets the result
            // play out.
            return Pages().Concat(Enumerable.Repeat("tap BlowButtonBelow", 90)).Concat(new[] { "wait 20" });
        }

        static IEnumerable<string> Steps(string area, int n)
        {
            // Each of the n taps on the area is followed by half a second.
            return Enumerable.Repeat(new[] { "tap " + area, "wait 0.5" }, n).SelectMany(p => p);
        }

        [Fact]
        public void TwoPlayersWinAMatchFromTheSplashAndGoBackToTheTitle()
        {
            var play = new Play();
            // Each Steps run ends with a CenterArea tap before a game's tutorial. The games
            // actually played are checked below.
            IEnumerable<string> lines = new[]
                {
                    "wait 4", "tap English", "wait 9", "tap TouchToStart", "wait 3",
                    "tap TwoPlayerButton", "wait 2.5", "tap 0 0", "tap 0 0", "wait 5.5", "tap 0 -4", "wait 3",
                }
                .Concat(Steps("RightArea", 2)).Concat(new[] { "tap CenterArea", "wait 8" }).Concat(Balloon())
                .Concat(new[] { "wait 4" }).Concat(Steps("RightArea", 4)).Concat(new[] { "tap CenterArea", "wait 12" }).Concat(Pages())
                .Concat(Enumerable.Repeat(new[] { "tap RKNextBelow", "tap RKFireBelow", "wait 0.75" }, 22).SelectMany(p => p)).Concat(new[] { "wait 18" })
                .Concat(new[] { "wait 4" }).Concat(Steps("LeftArea", 4)).Concat(new[] { "tap CenterArea", "wait 8" }).Concat(Balloon())
                .Concat(new[] { "wait 8" });
            // Every line must succeed, so a missing object fails at the step that names it.
            foreach (string line in lines) Assert.True(play.Host.Execute(line));

            Assert.Equal("MatchResult", Application.loadedLevelName);
            Assert.Equal(new[] { "Balloon", "Rocket", "Balloon" }, MatchManager.GetPlayedGames().Select(g => g.systemGameName));
            // P1 wins all three games, so the match ends 3 to 0.
            Assert.Equal(3, MatchManager.P1MatchScore);
            Assert.Equal(0, MatchManager.P2MatchScore);
            play.Host.Execute("tap ToTitle2PArea");
            play.Host.Execute("wait 5");

            Assert.Equal("Title", Application.loadedLevelName);
            // Two-player play counts are stored per game: Balloon twice, Rocket once.
            // GameplayCount grows once per match, not per game.
            Assert.Equal(2, PlayerPrefs.GetInt("2PBalloon", 0));
            Assert.Equal(1, PlayerPrefs.GetInt("2PRocket", 0));
            Assert.Equal(1, PlayerPrefs.GetInt("GameplayCount", 0));
            // Exactly one call is logged, to FinishMatch, at the end of the match.
            string[] calls = File.ReadAllLines(Path.Combine(play.Data, "parse-calls.jsonl"));
            Assert.Single(calls);
            Assert.Contains("\"function\":\"FinishMatch\"", calls[0]);
            Assert.Empty(Engine.Errors);
        }
    }
}

/*
 * Builds a finished match, loads the MatchResult scene and taps its areas to check leaving for the
 * title or starting a rematch. Finished begins a match in the given mode, records each game's
 * scores and winner and the match tally, then loads the screen and returns its MatchResultScreen.
 * Until runs frames until a given scene is requested. Going to the title is expected to send one
 * FinishMatch call, written as a line of parse-calls.jsonl in the play's data folder, and to count
 * the game play. A rematch sends nothing and resets the match. The tests also check that taps are
 * ignored before the intro ends and on the computer's side.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The match result: back to the title with the match sent, or a rematch.</summary>
    public class MatchResultTests
    {
        /// <summary>A finished match of these games, each won by the side with more points, then the screen.</summary>
        static MatchResultScreen Finished(Play play, bool random, bool ai, params (string name, int p1, int p2)[] games)
        {
            MatchManager.BeginMatch(random, ai);
            foreach (var g in games)
            {
                MatchManager.RegisterCustomGame(g.name);
                MatchManager.RecordScoreOfLastGame(g.p1, g.p2);
                // A tie counts as a win for side 2.
                MatchManager.CurrentGame.winner = g.p1 > g.p2 ? 1 : 2;
                if (g.p1 > g.p2) MatchManager.P1MatchScore++;
                else MatchManager.P2MatchScore++;
            }
            play.Host.Load("MatchResult");
            // What the screens before it logged is not this screen's business.
            Engine.Errors.Clear();
            return Object.FindObjectOfType<MatchResultScreen>();
        }

        /// <summary>
        /// P1 wins Rocket, Balloon and Baseball and P2 wins Pulley, so the match ends 3–1.
        /// </summary>
        static readonly (string, int, int)[] ThreeOne = { ("Rocket", 3, 1), ("Pulley", 0, 2), ("Balloon", 5, 4), ("Baseball", 2, 0) };

        /// <summary>Runs frames until that scene is asked for (at most s seconds).</summary>
        static void Until(Play play, string scene, float s)
        {
            // At most s × 60 frames.
            for (int i = 0; i < s * 60 && !Engine.LoadRequests.Contains(scene); i++) play.Host.Frames(1);
        }

        [Fact]
        public void ToTitleSendsTheMatchCountsItAndLoadsTitle()
        {
            var play = new Play();
            Finished(play, false, false, ThreeOne);
            // Eight seconds let the intro finish before the tap.
            play.Host.Wait(8f);
            play.Host.Tap("ToTitle1PArea");
            Until(play, "Title", 3f);

            Assert.Equal("Title", Engine.LoadRequests.Last());
            // The title is expected to open without its intro.
            Assert.True(SceneTransitionManager.titleWithoutIntro);
            Assert.Equal(1, PlayerPrefs.GetInt("GameplayCount", 0));
            string[] calls = File.ReadAllLines(Path.Combine(play.Data, "parse-calls.jsonl"));
            // Exactly one call was written.
            JsonElement call = JsonDocument.Parse(Assert.Single(calls)).RootElement;
            Assert.Equal("FinishMatch", call.GetProperty("function").GetString());
            var games = call.GetProperty("parameters").GetProperty("gameInfos").EnumerateArray()
                .Select(g => (g.GetProperty("gameName").GetString(), g.GetProperty("p1Score").GetInt32(), g.GetProperty("p2Score").GetInt32()));
            // The sent games match the recorded ones in name, scores and order.
            Assert.Equal(ThreeOne, games.ToArray());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RematchBeginsANewMatchOfTheSameModeAndLoadsTheSelector()
        {
            var play = new Play();
            Finished(play, true, false, ThreeOne);
            play.Host.Wait(8f);
            int before = Engine.LoadRequests.Count;
            play.Host.Tap("Rematch2PArea");
            Until(play, "GameSelector", 5f);

            // Only GameSelector is requested after the tap.
            Assert.Equal(new[] { "GameSelector" }, Engine.LoadRequests.Skip(before).ToArray());
            // The new match keeps random mode and the two-player setting but has no games and no
            // score, its rematch flag is off, and nothing was sent.
            Assert.True(MatchManager.isPlayingRandom);
            Assert.False(MatchManager.isAi);
            Assert.False(MatchManager.isRematched);
            Assert.Empty(MatchManager.GetPlayedGames());
            Assert.Equal(0, MatchManager.P1MatchScore);
            Assert.False(File.Exists(Path.Combine(play.Data, "parse-calls.jsonl")));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TapsBeforeTheIntroEndsDoNothing()
        {
            var play = new Play();
            MatchResultScreen screen = Finished(play, false, false, ThreeOne);
            int before = Engine.LoadRequests.Count;
            for (int i = 0; i < 10; i++)
            {
                // Taps the 1P areas by position ten times over five seconds.
                play.Host.Tap(GameHost.PointOf(screen.toTitle1PArea.gameObject));
                play.Host.Tap(GameHost.PointOf(screen.rematch1PArea.gameObject));
                play.Host.Wait(0.5f);
            }
            // The button stays hidden until the intro ends.
            Assert.False(screen.anchorLeftButton.gameObject.activeSelf);
            play.Host.Wait(5f);

            // None of those taps loaded a scene or counted a play, and the button appears after
            // five more seconds.
            Assert.Equal(before, Engine.LoadRequests.Count);
            Assert.Equal(0, PlayerPrefs.GetInt("GameplayCount", 0));
            Assert.True(screen.anchorLeftButton.gameObject.activeSelf);
        }

        [Fact]
        public void AgainstTheComputerTheUpperAreasDoNothing()
        {
            var play = new Play();
            MatchResultScreen screen = Finished(play, false, true, ThreeOne);
            play.Host.Wait(8f);
            int before = Engine.LoadRequests.Count;
            // Taps the 2P areas by position; with the computer on that side they request nothing,
            // and the 2P items stay hidden.
            play.Host.Tap(GameHost.PointOf(screen.toTitle2PArea.gameObject));
            play.Host.Tap(GameHost.PointOf(screen.rematch2PArea.gameObject));
            play.Host.Wait(5f);

            Assert.Equal(before, Engine.LoadRequests.Count);
            Assert.False(screen.thingsOf2P[0].activeSelf);
        }

        [Fact]
        public void TheSideThatWonMoreGamesIsLit()
        {
            var play = new Play();
            // P1 wins only Rocket, so P2 leads 3–1.
            MatchResultScreen screen = Finished(play, false, false, ("Rocket", 3, 1), ("Pulley", 0, 2), ("Balloon", 1, 4), ("Baseball", 0, 2));
            play.Host.Wait(8f);

            // Only the upper side's light is on, and every upper furniture sprite takes the lit
            // colour.
            Assert.True(screen.winLightAbove.activeSelf);
            Assert.False(screen.winLightBelow.activeSelf);
            Assert.All(screen.furnitureAbove, sr => Assert.Equal(screen.furnitureLit, sr.color));
            // This 9:16 screen has an iPhone 5's aspect, so the disco ball goes to 640 × 0.5625 px: the middle.
            Assert.Equal(0f, GameHost.Named("DiscoBall").transform.position.x, 3);
        }
    }
}

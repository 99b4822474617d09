/*
 * These tests check the game catalogue and MatchManager's bookkeeping of one match. Each test
 * first starts a Play on a fresh data folder, so the static catalogue, match state and PlayerPrefs
 * begin from a new launch. Play counts are read back from PlayerPrefs keys made of a "1P" or "2P"
 * prefix and the game's system name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game catalogue and a match's bookkeeping.</summary>
    public class MatchTests
    {
        [Fact]
        public void CatalogueListsLooksUpAndNamesGames()
        {
            // Only the start's side effects are needed here; the Play object itself is dropped.
            new Play();
            GameInfoList list = GameInfoList.Instance;
            Assert.Equal(11, list.GetAllInfos().Count);
            // With the false argument the list must leave CookieTap out, even though the full list
            // of 11 may hold it.
            Assert.DoesNotContain(list.GetAllInfos(false), g => g.systemGameName == "CookieTap");
            // GetSetInfo(2) must return the 5 games whose gameSet is 2; Rocket is one of them, as
            // game number 1.
            Assert.Equal(5, list.GetSetInfo(2).Count);

            GameInfo rocket = list.GetInfoWithName("Rocket");
            Assert.Equal(2, rocket.gameSet);
            Assert.Equal(1, rocket.gameNumber);
            // The test expects a later lookup to still report GameName "Rocket" after the
            // englishGameName of an earlier result was overwritten.
            rocket.englishGameName = "changed";
            Assert.Equal("Rocket", list.GetInfoWithName("Rocket").GameName);
            Assert.Null(list.GetInfoWithName("CookieTap"));

            // With Thai chosen, GameName of the entry from GetRandomGameInfo(null) must equal the
            // Thai text given.
            SettingsManager.Instance.SetLanguage(LanguageOption.Thai);
            Assert.Equal("เล่นแบบสุ่ม !", GameInfo.GetRandomGameInfo(null).GameName);
        }

        [Fact]
        public void TwoPlayerMatchGoesToTheLessonAndCountsUnder2P()
        {
            new Play();
            MatchManager.BeginMatch(false);
            Assert.False(MatchManager.isAi);
            // A two-player match opens on the lesson screen, not on the selector.
            Assert.Equal("IntermediateScreen", Engine.LoadRequests.Last());

            MatchManager.RegisterCustomGame("Rocket");
            Assert.Equal("Rocket", MatchManager.CurrentGame.systemGameName);
            // RecordScoreOfLastGame(3, 1) stores its first argument as p1ScoreHistory of the game
            // registered just before.
            MatchManager.RecordScoreOfLastGame(3, 1);
            Assert.Equal(3, MatchManager.CurrentGame.p1ScoreHistory);
            MatchManager.IncreasePlayCountOfLastGame();
            // The two-player match counts the play under the "2P" key only; the "1P" key for the
            // same game stays 0.
            Assert.Equal(1, PlayerPrefs.GetInt("2PRocket", 0));
            Assert.Equal(0, PlayerPrefs.GetInt("1PRocket", 0));
        }

        [Fact]
        public void ComputerMatchGoesToTheSelectorAndCountsUnder1P()
        {
            new Play();
            MatchManager.BeginMatch(false, true);
            Assert.True(MatchManager.isAi);
            Assert.Equal("GameSelector", Engine.LoadRequests.Last());
            MatchManager.RegisterCustomGame("Pulley");
            MatchManager.IncreasePlayCountOfLastGame();
            Assert.Equal(1, PlayerPrefs.GetInt("1PPulley", 0));
        }

        [Fact]
        public void RandomGamesNeverRepeatInAMatch()
        {
            new Play();
            MatchManager.BeginMatch(true);
            // Ten draws in one match must give ten distinct names, and CookieTap is never among
            // them.
            for (int i = 0; i < 10; i++) MatchManager.RegisterRandomGame();
            var names = MatchManager.GetPlayedGames().Select(g => g.systemGameName).ToList();
            Assert.Equal(10, names.Distinct().Count());
            Assert.DoesNotContain("CookieTap", names);
        }

        [Fact]
        public void ThreePointsWinTheMatch()
        {
            new Play();
            MatchManager.BeginMatch(false);
            // Two points are not yet a win; setting P2's score to 3 makes IsAnyoneWinningMatch
            // true.
            MatchManager.P2MatchScore = 2;
            Assert.False(MatchManager.IsAnyoneWinningMatch());
            MatchManager.P2MatchScore = 3;
            Assert.True(MatchManager.IsAnyoneWinningMatch());
        }
    }
}

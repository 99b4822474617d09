/*
 * Drives the game selector and the all-games list by tapping named screen areas, then checks which
 * scenes are requested and what the match records. Each setup begins a two-player match, may
 * preset the remembered row and banner or the games already played, then loads the scene and waits
 * until it takes input. UntilGameLoads runs frames until the shared AdditiveGameScene is
 * requested, and NameShown reads the lower game-name label. The tests cover moving along and
 * between rows, picking a game, Random, the first Rocket press, an unavailable banner, where a new
 * round reopens, and the objective screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game selector: rows, banners, the Random reel, the intro, the objective screen.</summary>
    public class GameSelectorTests
    {
        /// <summary>A two-player match begun, the selector loaded and run until it takes input.</summary>
        static Play Selector(float wait)
        {
            var play = new Play();
            MatchManager.BeginMatch(false);
            play.Host.Load("GameSelector");
            play.Host.Wait(wait);
            // Cleared after the wait, so only messages from the steps under test count.
            Engine.Errors.Clear();
            return play;
        }

        /// <summary>Runs frames until the game's scene and AdditiveGameScene are asked for.</summary>
        static void UntilGameLoads(Play play, float seconds = 10f, System.Action eachFrame = null)
        {
            // At most seconds × 60 frames; eachFrame runs after every frame so a caller can sample
            // the scene along the way.
            for (int i = 0; i < seconds * 60 && !Engine.LoadRequests.Contains("AdditiveGameScene"); i++)
            {
                play.Host.Frames(1);
                if (eachFrame != null) eachFrame();
            }
        }

        static string NameShown()
        {
            return GameObject.Find("GameNameBelow").GetComponent<UILabel>().text;
        }

        [Fact]
        public void PickingAGameInRoundOneLoadsItWithTheSharedScene()
        {
            Play play = Selector(9f);
            // One step right on the first row shows Bomb Fencing.
            play.Host.Tap("RightArea");
            play.Host.Wait(0.5f);
            Assert.Equal("Bomb Fencing", NameShown());
            play.Host.Tap("CenterArea");
            // The picked game's banner slides in from the reel's right end and stops at the centre.
            var slid = new System.Collections.Generic.List<float>();
            // Records the x position of every GIGameBanner on every frame until loading starts.
            UntilGameLoads(play, eachFrame: () => slid.AddRange(Object.FindObjectsOfType<GIGameBanner>().Select(b => b.transform.position.x)));
            // At least one sample between 0 and 4 shows the slide, and the last sample sits at 0.
            Assert.Contains(slid, x => x > 0f && x < 4f);
            Assert.Equal(0f, slid.Last());

            // The game's own scene is requested just before AdditiveGameScene.
            Assert.Equal(new[] { "BombFencing", "AdditiveGameScene" }, Engine.LoadRequests.Skip(Engine.LoadRequests.Count - 2));
            Assert.Equal("BombFencing", MatchManager.CurrentGame.systemGameName);
            // Row 0 now remembers banner 1, the one just picked.
            Assert.Equal(1, MatchManager.MemGameCenterSet[0]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ObjectiveScreenEndsOnATapOnceSkippable()
        {
            var play = new Play();
            MatchManager.BeginMatch(false);
            play.Host.Load("GameSelector");
            Engine.Errors.Clear();
            // Half a second in, a tap at the lower middle does not end the screen yet.
            play.Host.Wait(0.5f);
            play.Host.Tap(new Vector3(0f, -4f, 0f));
            Assert.False(ObjectiveScreen.Instance.IsEnd);
            play.Host.Wait(1f);
            // After another second, the same tap ends it.
            play.Host.Tap(new Vector3(0f, -4f, 0f));
            play.Host.Wait(0.5f);

            Assert.True(ObjectiveScreen.Instance.IsEnd);
            Assert.False(ObjectiveScreen.Instance.gameObject.activeSelf);
            Assert.Contains("ObjectiveScreen ended.", play.Lines);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RandomDrawsTheAvailableGameNotYetPlayed()
        {
            var play = new Play();
            MatchManager.BeginMatch(false);
            // Every game but Minions is registered as played, which leaves Random only Minions to
            // draw.
            foreach (GameInfo g in GameInfoList.Instance.GetAllInfos(false).Where(g => g.systemGameName != "Minions"))
            {
                MatchManager.RegisterCustomGame(g.systemGameName);
            }
            play.Host.Load("GameSelector");
            play.Host.Wait(3.5f);
            Engine.Errors.Clear();
            play.Host.Tap("LeftArea");
            play.Host.Wait(0.5f);
            Assert.Equal("Random !", NameShown());
            play.Host.Tap("CenterArea");
            play.Host.Wait(2.5f);
            // Right after this tap time runs twenty times faster, and it is back to normal once
            // the game loads.
            play.Host.Tap(new Vector3(0f, -4f, 0f));
            Assert.Equal(20f, Time.timeScale);
            UntilGameLoads(play);

            Assert.Equal("Minions", MatchManager.CurrentGame.systemGameName);
            Assert.Equal(new[] { "Minions", "AdditiveGameScene" }, Engine.LoadRequests.Skip(Engine.LoadRequests.Count - 2));
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FirstRocketPressOpensThePageOnce()
        {
            Play play = Selector(9f);
            play.Host.Tap("DownArea");
            play.Host.Wait(0.5f);
            play.Host.Tap("CenterArea");
            // Rocket's first press, with LikeFacebook not yet "Y", opens a page, sets the flag and
            // counts no round.
            play.Host.Wait(3.5f);

            Assert.NotNull(Application.LastOpenedURL);
            Assert.Equal("Y", PlayerPrefs.GetString("LikeFacebook", "N"));
            Assert.Equal(0, MatchManager.RoundsPlayed);

            // A second press on Rocket starts the game.
            play.Host.Tap("CenterArea");
            UntilGameLoads(play);
            Assert.Equal("Rocket", MatchManager.CurrentGame.systemGameName);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DownArrowShowsSetTwo()
        {
            Play play = Selector(9f);
            // DownArea moves to the second row, where Rocket is shown and Pulley sits one step to
            // the right.
            play.Host.Tap("DownArea");
            play.Host.Wait(0.5f);
            Assert.Equal("Rocket", NameShown());
            play.Host.Tap("RightArea");
            play.Host.Wait(0.5f);
            Assert.Equal("Pulley", NameShown());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UnavailableBannerCannotBePicked()
        {
            var play = new Play();
            // The flag is set beforehand so the first Rocket press does not apply; the setup
            // reopens row 1 at banner 4, with AirHockey as the last game registered.
            PlayerPrefs.SetString("LikeFacebook", "Y");
            MatchManager.BeginMatch(false);
            MatchManager.MemCurrentSet = 1;
            MatchManager.MemGameCenterSet[1] = 4;
            MatchManager.RegisterCustomGame("AirHockey");
            play.Host.Load("GameSelector");
            play.Host.Wait(3.5f);
            Engine.Errors.Clear();
            int requests = Engine.LoadRequests.Count;

            // No game name is shown for this banner, and the CookieTap banner carries its
            // coming-soon mark.
            Assert.Null(GameObject.Find("GameNameBelow"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GSGameBanner>(), b => b.gameInfo.systemGameName == "CookieTap" && b.comingSoon.enabled);
            play.Host.Tap("CenterArea");
            play.Host.Wait(6f);

            Assert.Equal("AirHockey", MatchManager.CurrentGame.systemGameName);
            // Six seconds after the press, no scene has been requested and AirHockey is still the
            // current game.
            Assert.Equal(requests, Engine.LoadRequests.Count);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ANewRoundReopensOnTheRowAndBannerLeft()
        {
            var play = new Play();
            MatchManager.BeginMatch(false);
            // Row 1 at banner 2 is remembered and Rocket was already played, so round 2 reopens
            // there on Bomb Swipe.
            MatchManager.MemCurrentSet = 1;
            MatchManager.MemGameCenterSet[1] = 2;
            MatchManager.RegisterCustomGame("Rocket");
            play.Host.Load("GameSelector");
            play.Host.Wait(3.5f);
            Assert.Equal("Bomb Swipe", NameShown());
            Assert.Equal("ROUND 2", GameObject.Find("RoundBelow").GetComponent<UILabel>().text);
        }

        [Fact]
        public void AllGamesListStartsTheClickedGame()
        {
            var play = new Play();
            play.Host.Load("AllGames");
            Engine.Errors.Clear();
            // The list shows 11 buttons, and clicking one starts that game at once along with the
            // shared scene.
            Assert.Equal(11, GUI.Buttons.Count);
            play.Host.Click("Minions");

            Assert.Equal("Minions", MatchManager.CurrentGame.systemGameName);
            Assert.Equal(new[] { "Minions", "AdditiveGameScene" }, Engine.LoadRequests.Skip(Engine.LoadRequests.Count - 2));
            Assert.Empty(Engine.Errors);
        }
    }
}

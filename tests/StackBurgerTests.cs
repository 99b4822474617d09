/*
 * Drives StackBurger through a host that loads scenes, advances frames and simulated time, and
 * injects taps and presses. It checks both the shell around the game (tutorial, hand-off, pause,
 * result) and the game's scoring rules. Loaded opens the scene directly, and Playing adds
 * GameShell.ToPlay to reach the point where the game has taken over. Engine.Errors is cleared on
 * each fresh load, so a test's closing Assert.Empty counts only errors from its own run. FillOrder
 * reads P1's required count for each column and taps that column's button exactly that many times.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game shell (tutorial, hand-off, pause) around StackBurger, and StackBurger's rules.</summary>
    public class StackBurgerTests
    {
        static Play Loaded(bool ai = false)
        {
            var play = new Play();
            Engine.Errors.Clear();
            // Set before loading because GameShell.ToPlay turns P2's pages only when isAi is
            // false.
            MatchManager.isAi = ai;
            play.Host.Load("StackBurger");
            return play;
        }

        static Play Playing(bool ai = false)
        {
            Play play = Loaded(ai);
            GameShell.ToPlay(play.Host);
            return play;
        }

        /// <summary>Taps P1's buttons to fill the current order exactly.</summary>
        static void FillOrder(GameHost host)
        {
            SBPlayer p = SBLogic.Instance.playerBelow;
            // Each tuple pairs a button-name suffix with the count P1's current order requires for
            // that column. A column needing zero gets no taps.
            foreach (var (column, n) in new[] { ("Left", p.reqLeft), ("Center", p.reqCenter), ("Right", p.reqRight) })
            {
                for (int i = 0; i < n; i++) host.Tap("SBBelow" + column);
            }
        }

        [Fact]
        public void TheTutorialHandsOverAndTheGameIsPlayableOnlyAfterGo()
        {
            Play play = Loaded();
            Assert.Contains("AdditiveGameScene", Engine.LoadRequests);
            play.Host.Wait(2f);
            // A tap on P1's left button during the tutorial must leave the state at Prepare and
            // stack nothing, so input is ignored until play begins.
            play.Host.Tap("SBBelowLeft");
            Assert.Equal(SBLogicState.Prepare, SBLogic.Instance.state);
            Assert.Equal(0, SBLogic.Instance.playerBelow.leftAmount);

            GameShell.ToPlay(play.Host);
            Assert.Equal(SBLogicState.Playing, SBLogic.Instance.state);
            Assert.True(ScoreManager.Instance.gameObject.activeSelf);
            play.Host.Tap("SBBelowLeft");
            // SBAboveRight is P2's button, so both halves take input once the game is Playing.
            play.Host.Tap("SBAboveRight");
            Assert.Equal(1, SBLogic.Instance.playerBelow.leftAmount);
            Assert.Equal(1, SBLogic.Instance.playerAbove.rightAmount);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HoldingAPressTurnsOnePage()
        {
            Play play = Loaded();
            play.Host.Wait(1.3f);
            // The intro is skipped here with a tap at a different point than ToPlay uses.
            play.Host.Tap(new Vector3(-1f, 1f, 0f));
            play.Host.Wait(0.6f);
            Assert.EndsWith("(1/2)", TutorialModule.Instance.subtitleBelow.label.text);
            // The press is held for half a second, many frames, yet the subtitle only moves from
            // (1/2) to (2/2). A page turns once per press, not once per frame held.
            play.Host.Down(0, new Vector3(1.4f, -2.6f, 0f));
            play.Host.Wait(0.5f);
            play.Host.Up(0);
            Assert.EndsWith("(2/2)", TutorialModule.Instance.subtitleBelow.label.text);
            Assert.True(TutorialModule.Instance.subtitleBelow.label.enabled);
        }

        [Fact]
        public void P1CompletingSevenOrdersWinsWithJudgment1()
        {
            var play = new Play();
            Engine.Errors.Clear();
            // Unlike Loaded, this goes through MatchManager so the score lands in the match's
            // current game. The last two load requests show the game scene is requested before
            // AdditiveGameScene.
            MatchManager.StartNextCustom("StackBurger");
            play.Host.Frames(1);
            Assert.Equal(new[] { "StackBurger", "AdditiveGameScene" }, Engine.LoadRequests.Skip(Engine.LoadRequests.Count - 2));
            GameShell.ToPlay(play.Host);
            for (int order = 1; order <= 7; order++)
            {
                FillOrder(play.Host);
                Assert.Equal(order, ScoreManager.Instance.ScoreP1);
                // The wait lets the next order come up before FillOrder reads the required counts
                // again.
                play.Host.Wait(1.5f);
            }
            // After the seventh order the game returns to Prepare and judges P1 the winner with 1.
            // Two seconds later Result is requested, with these texts and P1's 7 kept in the
            // game's history.
            Assert.Equal(SBLogicState.Prepare, SBLogic.Instance.state);
            Assert.Equal(1, ScoreManager.Instance.Judgment());
            Assert.Empty(Engine.Errors);
            play.Host.Wait(2f);
            Assert.Equal("Result", Engine.LoadRequests.Last());
            GameShell.AssertResult(1, "Stacked", "Burger");
            Assert.Equal(7, MatchManager.CurrentGame.p1ScoreHistory);
        }

        [Fact]
        public void OneTapTooManyFailsTheOrderAndScoresNothing()
        {
            Play play = Playing();
            SBPlayer p = SBLogic.Instance.playerBelow;
            // Counts only children named SBBurger in the left column, so other children under it
            // are ignored.
            System.Func<int> pieces = () => p.burgerLeft.transform.Cast<Transform>().Count(c => c.name.StartsWith("SBBurger"));
            // The loop runs reqLeft + 1 times, one tap past the order. With reqLeft 2, three
            // pieces are stacked and the cross shows.
            for (int i = 0; i <= p.reqLeft; i++) play.Host.Tap("SBBelowLeft");
            Assert.Equal(p.reqLeft + 1, pieces());
            Assert.True(p.crossLeft.gameObject.activeSelf);
            Assert.Equal(SBPlayerState.Wait, p.state);
            // After 1.6 s the failed stack is cleared, P1 is back to Normal, and no point was
            // scored.
            play.Host.Wait(1.6f);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            Assert.Equal(0, p.leftAmount);
            Assert.Equal(SBPlayerState.Normal, p.state);
            Assert.Equal(0, pieces());
        }

        [Fact]
        public void TheComputerWinsWhenP1DoesNothing()
        {
            Play play = Playing(ai: true);
            Assert.True(SBLogic.Instance.playerAbove.isAI);
            // The 7200-frame cap makes a stalled game fail the asserts instead of looping forever.
            // The loop stops as soon as Result is requested, with judgment 2 for P2's win.
            for (int i = 0; i < 7200 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal(7, ScoreManager.Instance.ScoreP2);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            Assert.Equal(2, GameShell.Result("judgment"));
        }

        [Fact]
        public void PausingStopsGameTimeAndResumingGoesOn()
        {
            Play play = Playing();
            // One tap on the pause area does not pause; two taps in a row do.
            play.Host.Tap("PauseBelowTouch");
            play.Host.Wait(0.6f);
            Assert.False(PauseScreen.Instance.IsPause);
            play.Host.Tap("PauseBelowTouch");
            play.Host.Tap("PauseBelowTouch");
            play.Host.Wait(0.3f);
            Assert.True(PauseScreen.Instance.IsPause);
            // While paused, timeScale is 0, so Time.time stays fixed, the music stops, and a tap
            // on P1's button adds nothing.
            Assert.Equal(0f, Time.timeScale);
            Assert.False(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);
            float paused = Time.time;
            play.Host.Tap("SBBelowLeft");
            play.Host.Wait(1f);
            Assert.Equal(paused, Time.time);
            Assert.Equal(0, SBLogic.Instance.playerBelow.leftAmount);

            // Resume starts a countdown during which time stays stopped. Two seconds in it shows
            // 2, and by 3.5 s play resumes at full speed with the music back on.
            play.Host.Tap("TouchAreaResume");
            play.Host.Wait(2f);
            Assert.Equal("2", PauseScreen.Instance.numberBelow.text);
            Assert.Equal(0f, Time.timeScale);
            play.Host.Wait(1.5f);
            Assert.False(PauseScreen.Instance.IsPause);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Time.time > paused);
            Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);
            play.Host.Tap("SBBelowLeft");
            Assert.Equal(1, SBLogic.Instance.playerBelow.leftAmount);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GoingToTheBackgroundDuringPlayPauses()
        {
            Play play = Loaded();
            play.Host.Wait(1f);
            // Going to the background before the game has taken over does not pause. After ToPlay
            // it pauses and stops time.
            Engine.Broadcast("OnApplicationPause", true);
            play.Host.Wait(0.3f);
            Assert.False(PauseScreen.Instance.IsPause);

            GameShell.ToPlay(play.Host);
            Engine.Broadcast("OnApplicationPause", true);
            play.Host.Wait(0.3f);
            Assert.True(PauseScreen.Instance.IsPause);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void InTheTutorialOneTapPausesAndTitleLeaves()
        {
            Play play = Loaded();
            play.Host.Wait(1.3f);
            play.Host.Tap(new Vector3(-1f, 1f, 0f));
            play.Host.Wait(0.6f);
            // In the tutorial a single tap on P2's pause area pauses, unlike the two taps needed
            // during play, and hides P1's subtitle.
            play.Host.Tap("PauseAboveTouch");
            play.Host.Wait(0.3f);
            Assert.True(PauseScreen.Instance.IsPause);
            Assert.False(TutorialModule.Instance.subtitleBelow.label.enabled);
            // Leaving for the title takes about two seconds. timeScale is back to 1 so the next
            // scene does not start frozen.
            play.Host.Tap("TouchAreaTitle");
            play.Host.Wait(1.7f);
            Assert.Empty(Engine.Errors);
            play.Host.Wait(0.3f);
            Assert.Equal("Title", Engine.LoadRequests.Last());
            Assert.Equal(1f, Time.timeScale);
        }
    }
}

/*
 * These tests start at the mode select screen and check each of its buttons, the Escape key, and
 * the egg tap sequence that unlocks the first artwork. AtModeSelect loads the screen on a fresh
 * Play, clears errors logged before it, and waits until input is on. The two-player path is then
 * followed through the lesson, whose taps are timed against its 1.5 s threshold, until the
 * selector is requested.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The mode select (one player, two players, back, the disabled mode, the egg) and the two-player lesson.</summary>
    public class ModeSelectTests
    {
        /// <summary>The mode select, its eggs hatched and input on, as the title leaves it.</summary>
        static Play AtModeSelect()
        {
            // The Play starts at its first scene; ModeSelect is loaded over it directly.
            var play = new Play();
            play.Host.Load("ModeSelect");
            // What the first scene logged is not this screen's.
            Engine.Errors.Clear();
            // Waiting 1.5 s gives the screen the time it needs before it takes input.
            play.Host.Wait(1.5f);
            return play;
        }

        static void TapEggs(Play play, string egg, int times)
        {
            // The taps are sent one after another with no frames in between, so only their order
            // and number matter.
            for (int i = 0; i < times; i++) play.Host.Tap(egg);
        }

        [Fact]
        public void OnePlayerBeginsAComputerMatchAndGoesToTheSelector()
        {
            Play play = AtModeSelect();
            play.Host.Tap("OnePlayerButton");
            // Errors are checked at 0.9 s, before the next scene is requested, and the selector
            // request appears 0.2 s later.
            play.Host.Wait(0.9f);
            Assert.Empty(Engine.Errors);
            play.Host.Wait(0.2f);
            Assert.True(MatchManager.isAi);
            // The one-player button starts a computer match at the normal level, not the hard one.
            Assert.False(MatchManager.isHardAi);
            Assert.Contains("GameSelector", Engine.LoadRequests);
        }

        [Fact]
        public void TwoPlayersTakeTheLessonThenTwoTapsGoToTheSelector()
        {
            Play play = AtModeSelect();
            play.Host.Tap("TwoPlayerButton");
            play.Host.Wait(1.1f);
            Assert.False(MatchManager.isAi);
            Assert.Equal("IntermediateScreen", Application.loadedLevelName);
            var screen = Object.FindObjectOfType<IntermediateScreen>();

            // A tap before 1.5 s is not a skip: the lesson goes on as it would.
            play.Host.Tap(Vector3.zero);
            // The tap at 0 s must be ignored: at 1.6 s the first hold hint is still shown and the
            // hands are not yet up.
            play.Host.Wait(1.6f);
            Assert.True(screen.howToHold[0].gameObject.activeSelf);
            Assert.False(screen.handsUp[0].gameObject.activeSelf);

            // The first tap after 1.5 s hides the hold hint and shows every hand, each one
            // animating.
            play.Host.Tap(Vector3.zero);
            Assert.False(screen.howToHold[0].gameObject.activeSelf);
            Assert.True(screen.handsUp.All(a => a.gameObject.activeSelf && a.isPlaying));

            // The next tap starts the fade-out on the second hand.
            play.Host.Tap(Vector3.zero);
            Assert.True(screen.handsUp[1].IsPlaying("FadeOutHand"));
            play.Host.Wait(1.9f);
            Assert.Empty(Engine.Errors);
            // 1.9 s later the lesson is still the last request; GameSelector is requested within
            // the next 0.2 s.
            Assert.Equal("IntermediateScreen", Engine.LoadRequests.Last());
            play.Host.Wait(0.2f);
            Assert.Contains("GameSelector", Engine.LoadRequests);
        }

        [Fact]
        public void BackButtonAndEscapeLoadTheTitleWithTheSwipe()
        {
            // Both ways back, the button and Escape, are checked, each on a fresh mode select.
            foreach (bool escape in new[] { false, true })
            {
                Play play = AtModeSelect();
                if (escape) play.Host.Key(KeyCode.Escape);
                else play.Host.Tap("BackToTitle");
                play.Host.Wait(0.3f);
                Assert.Empty(Engine.Errors);
                play.Host.Wait(0.1f);
                Assert.Equal("Title", Engine.LoadRequests.Last());
                // Back to the title must play the swipe but skip the title's intro.
                Assert.False(SceneTransitionManager.titleWithoutSwipe);
                Assert.True(SceneTransitionManager.titleWithoutIntro);
            }
        }

        [Fact]
        public void TheDisabledModeOnlyGivesItsPressFeedback()
        {
            Play play = AtModeSelect();
            play.Host.Tap("DisabledButton");
            var button = GameObject.Find("DisabledButton").GetComponent<DisabledButton>();
            Assert.True(button.pressAnimation.IsPlaying("DisabledPress"));
            play.Host.Wait(1.5f);
            // ModeSelect must stay the last request 1.5 s after the tap, and input must not be
            // left disabled.
            Assert.Equal("ModeSelect", Engine.LoadRequests.Last());
            Assert.False(InputUtility.disabledInput);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheEggSequenceUnlocksTheFirstArtwork()
        {
            Play play = AtModeSelect();
            // The sequence is 7 taps below, 7 above, then 7 below; after only 6 of the last 7 the
            // art is still locked.
            TapEggs(play, "EggBelow", 7);
            TapEggs(play, "EggAbove", 7);
            TapEggs(play, "EggBelow", 6);
            Assert.Equal("N", PlayerPrefs.GetString("Art1", "N"));
            TapEggs(play, "EggBelow", 1);
            Assert.Equal("Y", PlayerPrefs.GetString("Art1", "N"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AWrongEggSequenceUnlocksNothing()
        {
            Play play = AtModeSelect();
            // The same counts in the reverse order (above, below, above) must leave the art
            // locked.
            TapEggs(play, "EggAbove", 7);
            TapEggs(play, "EggBelow", 7);
            TapEggs(play, "EggAbove", 7);
            Assert.Equal("N", PlayerPrefs.GetString("Art1", "N"));
        }
    }
}

/*
 * Plays the Balloon scene by tapping the named blow buttons and letting the host run frames or
 * seconds, then checks BIULogic's states, each player's air and the load of Result. The assertions
 * show that BlowButtonBelow pumps playerAbove's balloon, so P1 wins by bursting P2's. Three tests
 * start through GameShell.Playing, while one builds a bare Play so that it can act before the
 * start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Balloon (BIU): pumping, leaking, bursting, and the computer's pumping.</summary>
    public class BalloonTests
    {
        [Fact]
        public void P1TappingFastBurstsP2sBalloonAndWinsWithJudgment1()
        {
            Play play = GameShell.Playing("Balloon");
            Assert.Equal(BIULogicState.Playing, BIULogic.Instance.state);
            // At most 70 taps; the loop ends as soon as the state leaves Playing.
            for (int i = 0; i < 70 && BIULogic.Instance.state == BIULogicState.Playing; i++) play.Host.Tap("BlowButtonBelow");
            Assert.Equal(BIULogicState.Ended, BIULogic.Instance.state);
            Assert.True(BIULogic.Instance.playerAbove.air >= BIULogic.airCapacity);
            Assert.Equal(0f, BIULogic.Instance.playerBelow.air);
            Assert.Equal(BIUPlayerState.WaitLose, BIULogic.Instance.playerAbove.state);
            Assert.Equal(BIUPlayerState.WaitWin, BIULogic.Instance.playerBelow.state);
            Assert.False(BIULogic.Instance.bgm.audio.isPlaying);
            // For 4 s after the burst no Result load is requested; the following loop allows up to
            // 120 more frames, so the scene change must come between 4 s and 6 s after the burst.
            play.Host.Wait(4f);
            Assert.DoesNotContain("Result", Engine.LoadRequests);
            for (int i = 0; i < 120 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal("Result", Engine.LoadRequests.Last());
            Assert.Equal(1, GameShell.Result("judgment"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TapsBeforeTheStartPumpNothing()
        {
            // Built directly rather than through GameShell.Playing, so the match has not started
            // yet and the error list has to be cleared by hand.
            var play = new Play();
            Engine.Errors.Clear();
            play.Host.Load("Balloon");
            play.Host.Frames(1);
            Assert.NotEqual(BIULogicState.Playing, BIULogic.Instance.state);
            // Called straight on the logic, bypassing the button; before the start it must add no
            // air.
            BIULogic.Instance.BlowAbove();
            Assert.Equal(0f, BIULogic.Instance.playerAbove.air);
            // Even a second after loading, taps on both buttons must leave both balloons empty.
            play.Host.Wait(1f);
            play.Host.Tap("BlowButtonBelow");
            play.Host.Tap("BlowButtonAbove");
            Assert.Equal(0f, BIULogic.Instance.playerAbove.air);
            Assert.Equal(0f, BIULogic.Instance.playerBelow.air);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AirLeaksDownToTheFloorReached()
        {
            Play play = GameShell.Playing("Balloon");
            BIUPlayer above = BIULogic.Instance.playerAbove;
            for (int i = 0; i < 24; i++) play.Host.Tap("BlowButtonBelow");
            // Twenty-four taps give between 20.1 and 24 units, just under one unit per tap once
            // leaking is counted, and they set the floor to 20.
            Assert.InRange(above.air, 20.1f, 24f);
            Assert.Equal(20f, above.airMin);
            play.Host.Wait(3f);
            // After 3 s the air has leaked down to exactly the floor of 20 and stays there.
            Assert.Equal(20f, above.air);
            play.Host.Tap("BlowButtonAbove");
            // One tap gives P1's balloon 0.9 to 1 unit; it never got that high before, so its
            // floor stays 0 and a second of leaking empties it.
            Assert.InRange(BIULogic.Instance.playerBelow.air, 0.9f, 1f);
            play.Host.Wait(1f);
            Assert.Equal(0f, BIULogic.Instance.playerBelow.air);
        }

        [Fact]
        public void AgainstTheComputerItsPumpingGoesOnByItself()
        {
            Play play = GameShell.Playing("Balloon", ai: true);
            Assert.True(BIULogic.Instance.playerAbove.isAI);
            // The computer's blow button is not drawn.
            Assert.False(BIULogic.Instance.playerAbove.blowButton.renderer.enabled);
            play.Host.Wait(5f);
            // After 5 s the computer has pumped P1's balloon past 2, while P2's stays empty
            // because nobody taps below.
            Assert.True(BIULogic.Instance.playerBelow.air > 2f);
            Assert.Equal(0f, BIULogic.Instance.playerAbove.air);
            // Up to 7200 frames, two minutes; judgment 2 is the computer's win.
            for (int i = 0; i < 7200 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal(2, GameShell.Result("judgment"));
            Assert.Empty(Engine.Errors);
        }
    }
}

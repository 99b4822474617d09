/*
 * Plays CountFrogs rounds by waiting for the frogs, entering a count on P1's controls and
 * confirming it. NextRound waits for play and returns the round's frog count. EnterBelow taps the
 * right button once per frog and then the amount button to confirm. FrogsLeft sums the frogs on
 * all lotus leaves. The tests check that eight right counts win the match, that a wrong count
 * stuns P1, and that the computer confirms on its own.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>CountFrogs: count the round's frogs, confirm first, eat them.</summary>
    public class CountFrogsTests
    {
        /// <summary>Runs frames until the round's frogs are out and the players may count.</summary>
        static int NextRound(GameHost host)
        {
            // At most 600 frames.
            for (int i = 0; i < 600 && !CFLogic.Instance.IsInPlay(); i++) host.Frames(1);
            Assert.True(CFLogic.Instance.IsInPlay(), "no round began");
            return CFLogic.Instance.GetCurrentFrogs();
        }

        static void EnterBelow(GameHost host, int count)
        {
            // One tap on CFBelowRight per unit of count.
            for (int i = 0; i < count; i++) host.Tap("CFBelowRight");
            host.Tap("CFBelowAmount");
        }

        static int FrogsLeft()
        {
            // Frogs not yet eaten, summed across every leaf.
            return CFLogic.Instance.lotusLeaves.Sum(l => l.GetCurrentFrogs());
        }

        [Fact]
        public void P1ConfirmingTheRightCountEachRoundWinsWithJudgment1()
        {
            Play play = GameShell.Playing("CountFrogs");
            int total = 0;
            for (int round = 0; round < 8; round++)
            {
                int frogs = NextRound(play.Host);
                // Every frog of the round sits on a leaf before anyone confirms.
                Assert.Equal(frogs, FrogsLeft());
                EnterBelow(play.Host, frogs);
                // A right count moves the logic to Confirm and labels P1 the winner.
                Assert.Equal(CFLogicState.Confirm, CFLogic.Instance.state);
                Assert.Equal("Win", CFLogic.Instance.playerBelow.winLoseText.text);
                total += frogs;
                // Waits up to 300 frames for the frogs to be eaten, then a little longer so the
                // score catches up.
                for (int i = 0; i < 300 && FrogsLeft() > 0; i++) play.Host.Frames(1);
                play.Host.Wait(0.3f);
                // The score accumulates across rounds: with 3 and then 4 frogs, it reads 3 and
                // then 7.
                Assert.Equal(total, ScoreManager.Instance.ScoreP1);
            }
            Assert.Equal(0, ScoreManager.Instance.ScoreP2);
            // P1's score pack holds one child per frog eaten.
            Assert.Equal(total, CFLogic.Instance.playerBelow.scorePack.transform.childCount);
            for (int i = 0; i < 600 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal(1, GameShell.Result("judgment"));
            Assert.Equal(total, MatchManager.CurrentGame.p1ScoreHistory);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AWrongCountStunsP1AndScoresNothing()
        {
            Play play = GameShell.Playing("CountFrogs");
            CFPlayer p1 = CFLogic.Instance.playerBelow;
            int frogs = NextRound(play.Host);
            EnterBelow(play.Host, frogs + 1);
            // Overshooting by one stuns P1 and leaves the round at OnCenter.
            Assert.Equal("Stun", p1.winLoseText.text);
            Assert.Equal(CFLogicState.OnCenter, CFLogic.Instance.state);
            play.Host.Tap("CFBelowLeft");
            // A left tap while stunned leaves the amount unchanged.
            Assert.Equal(frogs + 1, p1.amount);

            play.Host.Wait(0.8f);
            // After 0.8 s the stun has worn off, so the next left tap lowers the amount by one.
            Assert.Equal(string.Empty, p1.winLoseText.text);
            play.Host.Tap("CFBelowLeft");
            Assert.Equal(frogs, p1.amount);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            // No frog was eaten and no point was scored.
            Assert.Equal(frogs, FrogsLeft());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AgainstTheComputerItConfirmsTheRightCountByItself()
        {
            Play play = GameShell.Playing("CountFrogs", ai: true);
            CFPlayer p2 = CFLogic.Instance.playerAbove;
            int frogs = NextRound(play.Host);
            // Allows up to 900 frames for the computer to reach Confirm.
            for (int i = 0; i < 900 && CFLogic.Instance.state != CFLogicState.Confirm; i++) play.Host.Frames(1);
            Assert.Equal(CFLogicState.Confirm, CFLogic.Instance.state);
            Assert.Equal(frogs, p2.amount);
            Assert.Equal("Win", p2.winLoseText.text);
            // After 1.5 s the computer holds one point per frog.
            play.Host.Wait(1.5f);
            Assert.Equal(frogs, ScoreManager.Instance.ScoreP2);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            Assert.Empty(Engine.Errors);
        }
    }
}

/*
 * Plays the Baseball scene by reading PBBaseballLogic's private flags through reflection and
 * pressing the lane buttons, then checks scoring and the computer side. Is reads a named private
 * bool field of the running instance. BallAtP1 combines those flags with the lower ball's height,
 * and P1Lane turns the ball's x into a button name. Step then chooses exactly one host action per
 * call from all three, so one call advances the game by one frame.
 */
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Baseball: serve, return in the ball's lane, a miss scores for the other side.</summary>
    public class BaseballTests
    {
        static readonly string[] Lanes = { "Left", "Center", "Right" };

        static bool Is(string field)
        {
            // GetField returns null for a renamed or missing field, so GetValue then throws; a
            // field that is not a bool fails at the cast.
            return (bool)typeof(PBBaseballLogic).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PBBaseballLogic.Instance);
        }

        /// <summary>The lower ball is coming down and past P1's hitting line.</summary>
        static bool BallAtP1()
        {
            return !Is("isUpper") && !Is("isGoing") && !Is("isServing") && !Is("isDying") && !Is("lowerDelay")
                && PBBaseballLogic.Instance.lowerBall.transform.position.y < -2.3f;
        }

        /// <summary>P1's button of the lane the lower ball is in, shifted by `shift` lanes.</summary>
        static string P1Lane(int shift = 0)
        {
            // Lanes are 1.6 apart: x -1.6 gives 0 (Left), x 0 gives 1 (Center) and x 1.6 gives 2
            // (Right).
            int lane = (int)System.Math.Round(PBBaseballLogic.Instance.lowerBall.transform.position.x / 1.6f) + 1;
            // The modulo wraps a shift of 1 from Right round to Left.
            return "PBBelow" + Lanes[(lane + shift) % 3];
        }

        static void Press(GameHost host, string name)
        {
            // Finger 0 is held for one frame and then lifted, whereas P2's serve in Step uses Tap.
            host.Down(0, GameHost.PointOf(GameHost.Named(name)));
            host.Frames(1);
            host.Up(0);
        }

        /// <summary>One frame of play: each side serves when it should; P1 returns every ball in its lane, P2 returns none.</summary>
        static void Step(GameHost host, bool p2Serves = true)
        {
            // The order sets priority: P1's serve first, then P2's serve if allowed, then a return
            // when the ball has reached P1, else an idle frame.
            if (Is("isServing") && !Is("isUpper")) Press(host, "PBBelowCenter");
            else if (p2Serves && Is("isServing") && Is("isUpper")) host.Tap("PBAboveCenter");
            else if (BallAtP1()) Press(host, P1Lane());
            else host.Frames(1);
        }

        [Fact]
        public void P1ReturningEachBallWhileP2MissesWinsWithJudgment1()
        {
            Play play = GameShell.Playing("Baseball");
            for (int i = 0; i < 60 * 120 && !Engine.LoadRequests.Contains("Result"); i++) Step(play.Host);
            Assert.Equal("Result", Engine.LoadRequests.Last());
            GameShell.AssertResult(1, "Scored", "Points");
            // P1 must end with all five points and P2 with none.
            Assert.Equal(5, MatchManager.CurrentGame.p1ScoreHistory);
            Assert.Equal(0, MatchManager.CurrentGame.p2ScoreHistory);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheWrongLaneDoesNotReturnTheBall()
        {
            Play play = GameShell.Playing("Baseball");
            for (int i = 0; i < 60 * 30 && !BallAtP1(); i++)
            {
                // Only serves are made here; P1 never returns, so the loop runs until the ball is
                // past P1's line.
                if (Is("isServing")) Step(play.Host);
                else play.Host.Frames(1);
            }
            int p2 = ScoreManager.Instance.ScoreP2;
            // A shift of 1 presses the neighbouring lane; right after that tap the ball must be
            // neither heading back nor on the upper side.
            play.Host.Tap(P1Lane(1));
            Assert.False(Is("isGoing"));
            Assert.False(Is("isUpper"));
            play.Host.Wait(2f);
            // Within 2 s the missed ball gives P2 exactly one point.
            Assert.Equal(p2 + 1, ScoreManager.Instance.ScoreP2);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AgainstTheComputerTheUpperSideServesAndReturns()
        {
            Play play = GameShell.Playing("Baseball", ai: true);
            bool served = false, returned = false;
            for (int i = 0; i < 60 * 120 && !(served && returned) && !Engine.LoadRequests.Contains("Result"); i++)
            {
                bool upperServing = Is("isServing") && Is("isUpper");
                bool upperReceiving = !Is("isServing") && Is("isUpper") && !Is("isGoing");
                // With p2Serves false the host never serves for the upper side, so any upper serve
                // comes from the computer.
                Step(play.Host, p2Serves: false);
                // A serve counts when the upper side was serving before the step and the ball is
                // in flight after it.
                served |= upperServing && !Is("isServing") && Is("isGoing");
                // A return counts when the upper side was receiving before the step and its ball
                // is going out after it.
                returned |= upperReceiving && Is("isUpper") && Is("isGoing");
            }
            Assert.True(served, "the computer did not serve");
            Assert.True(returned, "the computer did not return a ball");
            Assert.Empty(Engine.Errors);
        }
    }
}

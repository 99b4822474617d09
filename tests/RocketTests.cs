/*
 * These tests play Rocket through the test host. The helpers compare each player's shooting rocket
 * with the template, count the characters still standing, and make P1's move: fire on a match,
 * otherwise tap next. The tests cover a P1 win, buttons locked before go, the stun after firing on
 * a mismatch, how often planned matches come, two rockets fired at the same moment, the computer
 * winning alone, and the spread of AiValue at each computer level.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Rocket: fire on a match, "next" otherwise; hits knock off the other side's characters.</summary>
    public class RocketTests
    {
        /// <summary>
        /// Looked up on each read so it always refers to the scene that is loaded.
        /// </summary>
        static RKLogic Logic { get { return UnityEngine.Object.FindObjectOfType<RKLogic>(); } }

        static bool Matches(RKPlayer p) { return p.templateRocket.CompareRocket(p.shootingRocket); }

        /// <summary>
        /// A character counts as standing until its isDroppedDown flag is set.
        /// </summary>
        static int Standing(RKPlayer p) { return p.allSpines.Count(s => !s.isDroppedDown); }

        /// <summary>P1's move: fire on a match (and wait out the shot), else "next".</summary>
        static void Move(GameHost host, RKPlayer p)
        {
            if (!Matches(p))
            {
                host.Tap("RKNextBelow");
                return;
            }
            host.Tap("RKFireBelow");
            // The 1.1 s wait lets the fired rocket land before the next move reads the rockets.
            host.Wait(1.1f);
        }

        [Fact]
        public void P1FiringOnEveryMatchWinsWithJudgment1()
        {
            Play play = GameShell.Playing("Rocket");
            RKPlayer p1 = Logic.player1, p2 = Logic.player2;
            // At most 200 moves; the loop ends once P2 has no character left.
            for (int i = 0; i < 200 && Standing(p2) > 0; i++) Move(play.Host, p1);
            Assert.Equal(0, Standing(p2));
            // P2 never fires in this test, so P1 must keep all 3 of its characters.
            Assert.Equal(3, Standing(p1));
            for (int i = 0; i < 600 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal("Result", Engine.LoadRequests.Last());
            Assert.Equal(1, GameShell.Result("judgment"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheButtonsWaitForGo()
        {
            Play play = GameShell.Started("Rocket");
            play.Host.Wait(2f);
            play.Host.Tap("RKFireBelow");
            play.Host.Tap("RKNextBelow");
            play.Host.Wait(1f);
            // Before go, neither tap moves the rocket from its start at (0, -2.2, 0) or shows the
            // wrong mark.
            Assert.Equal(new Vector3(0f, -2.2f, 0f), Logic.player1.shootingRocket.transform.position);
            Assert.False(Logic.player1.wrongMark.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FiringOnAMismatchStunsAndSendsNothing()
        {
            Play play = GameShell.Playing("Rocket");
            RKPlayer p1 = Logic.player1;
            // The test relies on the first rocket not being a match, so the fire tap below is a
            // wrong one.
            Assert.False(Matches(p1));
            play.Host.Tap("RKFireBelow");
            // A wrong fire shows the mark and tints the fire button's cap at once.
            Assert.True(p1.wrongMark.gameObject.activeSelf);
            Assert.NotEqual(Color.white, p1.buttons[1].capPart.color);
            // At 0.6 s the rocket is still at its start with zero velocity; by 0.8 s the mark is
            // gone and the cap is white again.
            play.Host.Wait(0.6f);
            Assert.Equal(new Vector3(0f, -2.2f, 0f), p1.shootingRocket.transform.position);
            Assert.Equal(Vector2.zero, p1.shootingRocket.GetComponent<Rigidbody2D>().velocity);
            play.Host.Wait(0.2f);
            Assert.False(p1.wrongMark.gameObject.activeSelf);
            Assert.Equal(Color.white, p1.buttons[1].capPart.color);
            Assert.Equal(3, Standing(Logic.player2));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PlannedMatchesComeEveryFiveToEightRocketsAndOthersAreBuiltAgainstTheSilhouette()
        {
            Play play = GameShell.Playing("Rocket");
            RKPlayer p1 = Logic.player1;
            // The counter starts each pass at 1, so a match on the fifth rocket after the last one
            // gives sinceMatch 5.
            int sinceMatch = 0, matches = 0;
            for (int i = 0; i < 40; i++)
            {
                RKRocket t = p1.templateRocket, s = p1.shootingRocket;
                sinceMatch++;
                if (Matches(p1))
                {
                    // For example, a match at the fifth to eighth rocket after the last one
                    // passes, while a match at the fourth or the ninth fails the test.
                    Assert.InRange(sinceMatch, 5, 8);
                    sinceMatch = 0;
                    matches++;
                }
                else
                {
                    // A near miss keeps the middle and one more part; any other rocket differs in every part.
                    Assert.True(t.IsSimilar(s) || t.topNum != s.topNum && t.middleNum != s.middleNum && t.bottomNum != s.bottomNum);
                }
                // Only the first two matches are fired, so P2 keeps a character.
                if (Matches(p1) && matches <= 2) Move(play.Host, p1);
                else play.Host.Tap("RKNextBelow");
            }
            // Forty rockets must hold at least 4 matches; two were fired, so exactly one of P2's 3
            // characters is left.
            Assert.True(matches >= 4);
            Assert.Equal(1, Standing(Logic.player2));
        }

        [Fact]
        public void RocketsFiredTogetherBounceOff()
        {
            Play play = GameShell.Playing("Rocket");
            RKPlayer p1 = Logic.player1, p2 = Logic.player2;
            // Both sides tap next together until P1 has a match, and P2 must then have one as
            // well.
            while (!Matches(p1))
            {
                play.Host.Tap("RKNextBelow");
                play.Host.Tap("RKNextAbove");
            }
            Assert.True(Matches(p2));
            // Both fingers go down before either lifts, so the two fire taps happen on the same
            // frame.
            play.Host.Down(0, GameHost.PointOf(GameHost.Named("RKFireBelow")));
            play.Host.Down(1, GameHost.PointOf(GameHost.Named("RKFireAbove")));
            play.Host.Up(0);
            play.Host.Up(1);
            play.Host.Wait(1.2f);
            // After 1.2 s both sides keep all 3 characters, because the rockets cancel each other
            // out.
            Assert.Equal(3, Standing(p1));
            Assert.Equal(3, Standing(p2));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheComputerWinsWhenP1DoesNothing()
        {
            Play play = GameShell.Playing("Rocket", ai: true);
            // The side played by the computer has its first button hidden.
            Assert.False(GameHost.Named("RKPlayerAbove").GetComponent<RKPlayer>().buttons[0].gameObject.activeSelf);
            // The loop allows up to 7200 frames for the computer to finish P1 off, with no input
            // from P1.
            for (int i = 0; i < 7200 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal(2, GameShell.Result("judgment"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EachAiLevelHasItsOwnSpread()
        {
            // The three pairs are the values and spreads expected at the normal, hard and pro
            // computer levels.
            var v = new AiValue(10f, 20f, 30f, 0.1f, 0.2f, 0.3f);
            foreach (var (hard, pro, value, spread) in new[] { (false, false, 10f, 0.1f), (true, false, 20f, 0.2f), (true, true, 30f, 0.3f) })
            {
                MatchManager.isHardAi = hard;
                MatchManager.isProAi = pro;
                // Reading v.value 200 times gives the widest relative deviation; at the hard
                // level, for example, values must stay within 16 to 24, and the widest must reach
                // at least 0.18.
                float widest = Enumerable.Range(0, 200).Max(i => Math.Abs(v.value / value - 1f));
                Assert.InRange(widest, spread * 0.9f, spread + 1e-4f);
            }
            // isProAi is put back to false so later tests in the process start from the normal
            // flags.
            MatchManager.isProAi = false;
        }
    }
}

/*
 * These tests drive the Minions scene through the test host. The helpers look up the two MIPlayers
 * through the scene's MILogic, take a player's children tagged "Respawn" as its minions, and
 * filter them to the central strip of one half. Until advances frames until a condition holds, so
 * a tap sent next can rely on the positions just checked. The tests cover the orbit starting only
 * after go, a scripted P1 win, exact removal at two frame rates, and presses made out of turn.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Minions: the orbit, a press clearing the presser's strip, the turns, and the win.</summary>
    public class MinionsTests
    {
        /// <summary>
        /// Each read calls FindObjectOfType again, so the players always come from the scene that
        /// is loaded at that moment.
        /// </summary>
        static MIPlayer Below { get { return UnityEngine.Object.FindObjectOfType<MILogic>().playerBelow; } }
        static MIPlayer Above { get { return UnityEngine.Object.FindObjectOfType<MILogic>().playerAbove; } }

        static Transform[] Minions(MIPlayer owner)
        {
            // Enumerating a Transform yields only its direct children; children without the
            // "Respawn" tag are not counted as minions.
            return owner.transform.Cast<Transform>().Where(t => t.CompareTag("Respawn")).ToArray();
        }

        /// <summary>The owner's minions in a player's strip: |x| &lt; 0.5 on that player's half.</summary>
        static Transform[] InStrip(MIPlayer owner, bool belowStrip)
        {
            // For example, a minion at (0.3, -1.2) is in the lower strip, one at (0.6, -1.2) is
            // too far out, and one at y = 0 belongs to neither strip.
            return Minions(owner).Where(t => Mathf.Abs(t.position.x) < 0.5f && (belowStrip ? t.position.y < 0f : t.position.y > 0f)).ToArray();
        }

        /// <summary>Runs frames until the condition holds (a press sent next frame sees these positions).</summary>
        static void Until(Play play, Func<bool> condition, int frames = 3600)
        {
            // The condition is checked before each frame, so no frame runs if it already holds; if
            // it still fails after the frame limit, the assertion fails the test.
            for (int i = 0; i < frames && !condition(); i++) play.Host.Frames(1);
            Assert.True(condition(), "the awaited moment never came");
        }

        [Fact]
        public void SevenMinionsASideOrbitTheCentreOnlyAfterGo()
        {
            Play play = GameShell.Started("Minions");
            play.Host.Wait(2f);
            // Before ToPlay, even 2 s into the scene, neither side has any minions.
            Assert.Empty(Minions(Below).Concat(Minions(Above)));

            GameShell.ToPlay(play.Host);
            play.Host.Wait(2f);
            Assert.Equal(7, Minions(Below).Length);
            Assert.Equal(7, Minions(Above).Length);
            // P1's score equals the number of minions P1 has, 7 at the start.
            Assert.Equal(7, ScoreManager.Instance.ScoreP1);
            Assert.Equal(MIPlayerState.Normal, Below.state);
            Assert.Equal(MIPlayerState.Normal, Above.state);
            // A minion's position must change over 0.5 s while its distance from the world origin
            // stays the same to 3 decimals, which means it moves on a circle around the centre.
            Transform m = Minions(Below)[0];
            Vector3 before = m.position;
            play.Host.Wait(0.5f);
            Assert.NotEqual(before, m.position);
            Assert.Equal(before.magnitude, m.position.magnitude, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void P1PressingWhenMoreOfP2sMinionsAreInItsStripWinsWithJudgment1()
        {
            Play play = GameShell.Playing("Minions");
            // The loop is capped at 40 turns and stops as soon as the Result scene has been
            // requested.
            for (int turn = 0; turn < 40 && !Engine.LoadRequests.Contains("Result"); turn++)
            {
                // P1 presses when its strip holds more of P2's minions than its own; P2 passes
                // when its strip is empty.
                Until(play, () => Below.state == MIPlayerState.Normal && InStrip(Above, true).Length > InStrip(Below, true).Length);
                play.Host.Tap("MIBelowButton");
                // After P1's press the loop waits up to 600 frames for P2 to come back to Normal,
                // which is its turn, or for the result.
                for (int i = 0; i < 600 && Above.state != MIPlayerState.Normal && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
                if (Engine.LoadRequests.Contains("Result")) break;
                // P2 presses only when neither side has minions in P2's upper strip, so P2's press
                // never removes anything; that is why P2's score history must end at 0.
                Until(play, () => InStrip(Above, false).Length + InStrip(Below, false).Length == 0);
                play.Host.Tap("MIAboveButton");
            }
            Assert.Equal("Result", Engine.LoadRequests.Last());
            GameShell.AssertResult(1, "Kill", "Minions");
            Assert.Equal(0, MatchManager.CurrentGame.p2ScoreHistory);
            Assert.True(MatchManager.CurrentGame.p1ScoreHistory > 0);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>At 30 fps (time scale 2: a frame is 1/30 s of game time) the removed minions are gone within the game's 1 s wait too.</summary>
        [Theory]
        [InlineData(60)]
        [InlineData(30)]
        public void APressRemovesExactlyTheMinionsInThePressersStrip(int fps)
        {
            Play play = GameShell.Playing("Minions");
            // At fps 60 the time scale is 1; at fps 30 it is 2, so each frame covers twice the
            // game time.
            Time.timeScale = 60f / fps;
            Until(play, () => Below.state == MIPlayerState.Normal && InStrip(Below, true).Length > 0 && InStrip(Above, true).Length > 0);
            Transform[] hitBelow = InStrip(Below, true), hitAbove = InStrip(Above, true);
            Transform[] spared = Minions(Below).Concat(Minions(Above)).Except(hitBelow).Except(hitAbove).ToArray();
            play.Host.Tap("MIBelowButton");
            // This runs 54 frames at 60 fps or 27 at 30 fps, which is 0.9 s of game time in both
            // cases.
            play.Host.Frames(fps * 9 / 10);
            // Both sequences are sorted by hash code so they compare as sets, whatever order the
            // children are in.
            Assert.Equal(spared.OrderBy(t => t.GetHashCode()), Minions(Below).Concat(Minions(Above)).OrderBy(t => t.GetHashCode()));
            // Each score must drop by exactly the number of that side's minions that were in the
            // presser's strip.
            Assert.Equal(7 - hitBelow.Length, ScoreManager.Instance.ScoreP1);
            Assert.Equal(7 - hitAbove.Length, ScoreManager.Instance.ScoreP2);
        }

        [Fact]
        public void APlayerCannotPressOutOfTurn()
        {
            Play play = GameShell.Playing("Minions");
            Until(play, () => Below.state == MIPlayerState.Normal);
            // After Below's press and 2.1 s, the turn has passed: Above is Normal and Below is
            // waiting.
            play.Host.Tap("MIBelowButton");
            play.Host.Wait(2.1f);
            Assert.Equal(MIPlayerState.Normal, Above.state);
            Assert.Equal(MIPlayerState.Wait, Below.state);

            Until(play, () => InStrip(Below, true).Length + InStrip(Above, true).Length > 0);
            int left = Minions(Below).Length + Minions(Above).Length;
            // A press from Below while it is waiting must not remove any minion, even with minions
            // in the strip.
            play.Host.Tap("MIBelowButton");
            play.Host.Wait(0.9f);
            Assert.Equal(left, Minions(Below).Length + Minions(Above).Length);

            // Above's press puts Above into Wait at once; 2.1 s later Below has its turn again.
            play.Host.Tap("MIAboveButton");
            Assert.Equal(MIPlayerState.Wait, Above.state);
            play.Host.Wait(2.1f);
            Assert.Equal(MIPlayerState.Normal, Below.state);
        }
    }
}

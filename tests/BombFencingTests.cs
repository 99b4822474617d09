/*
 * Plays the BombFencing scene frame by frame and decides each frame whether to press a half of the
 * screen, based on where the bomb is and which animation runs. Reach measures the bomb's distance
 * from a hitting zone. Flying tells the bomb's direction from the suffix of any enabled animation
 * state. Swing makes a press that lasts one frame. The tests check a full winning run, a swing out
 * of reach with its cooldown, and the computer returning bombs from above.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>BombFencing: serving, returning within reach, the swing's cooldown, scoring, the computer.</summary>
    public class BombFencingTests
    {
        /// <summary>
        /// Points pressed for each side: three units below and above the world origin, on P1's and
        /// P2's halves.
        /// </summary>
        static readonly Vector3 Below = new Vector3(0f, -3f, 0f), Above = new Vector3(0f, 3f, 0f);

        /// <summary>
        /// Looked up anew on every read, so it follows whatever scene the current test has loaded.
        /// </summary>
        static BFMainLogic Logic { get { return Object.FindObjectOfType<BFMainLogic>(); } }

        static float Reach(Transform zone)
        {
            return Vector3.Distance(zone.position, Logic.bombTransform.position);
        }

        static bool Flying(string towards)
        {
            // True when any enabled state's name ends with the suffix; these tests read "BBJ" as
            // the bomb going up towards P2 and "LDB" as it coming down towards P1.
            return Logic.bomb.ani.Cast<AnimationState>().Any(s => s.enabled && s.name.EndsWith(towards));
        }

        /// <summary>A one-frame press on a half (finger 0 P1's, 1 P2's).</summary>
        static void Swing(GameHost host, int finger, Vector3 at)
        {
            host.Down(finger, at);
            host.Frames(1);
            host.Up(finger);
        }

        [Fact]
        public void P1ReturningEveryBombInReachWhileP2OnlyServesWinsWithJudgment1()
        {
            Play play = GameShell.Playing("BombFencing");
            // Runs at most 18000 frames and stops early once the Result scene is requested.
            for (int i = 0; i < 60 * 300 && !Engine.LoadRequests.Contains("Result"); i++)
            {
                // P1 swings within 0.3 of its zone unless the bomb is already going up; P2 only
                // serves, pressing when the bomb rests on its zone and nothing animates, so every
                // point must come from P1's returns.
                if (Reach(Logic.hittingZoneBelow) < 0.3f && !Flying("BBJ")) Swing(play.Host, 0, Below);
                else if (Reach(Logic.hittingZoneAbove) < 0.01f && !Logic.bomb.ani.isPlaying) Swing(play.Host, 1, Above);
                else play.Host.Frames(1);
            }
            // Seven points to none is the expected final score of this run.
            Assert.Equal(7, ScoreManager.Instance.ScoreP1);
            Assert.Equal(0, ScoreManager.Instance.ScoreP2);
            GameShell.AssertResult(1, "Bombed", "Times");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASwingOutOfReachSendsNothingBackAndItsCooldownBlocksTheNextSwing()
        {
            Play play = GameShell.Playing("BombFencing");
            // Get the bomb flying at P1: P2 serves, or P1 serves and P2 returns it.
            if (Reach(Logic.hittingZoneAbove) < 0.01f) Swing(play.Host, 1, Above);
            else
            {
                Swing(play.Host, 0, Below);
                for (int i = 0; i < 600 && Reach(Logic.hittingZoneAbove) > 0.2f; i++) play.Host.Frames(1);
                Swing(play.Host, 1, Above);
            }
            Assert.True(Flying("LDB"));
            // Waits until the bomb is within one unit of P1's zone, still outside the 0.3 reach
            // used above, so this swing misses.
            for (int i = 0; i < 600 && Reach(Logic.hittingZoneBelow) > 1f; i++) play.Host.Frames(1);
            Swing(play.Host, 0, Below);
            // The miss leaves the bomb still coming down.
            Assert.True(Flying("LDB"));
            for (int i = 0; i < 600 && Reach(Logic.hittingZoneBelow) > 0.2f; i++) play.Host.Frames(1);
            // Now within 0.2, close enough, yet the earlier swing's cooldown is expected to block
            // this one.
            Swing(play.Host, 0, Below);
            Assert.True(Flying("LDB"));
            // With no return, the bomb lands and P2 takes the point.
            play.Host.Wait(2f);
            Assert.Equal(1, ScoreManager.Instance.ScoreP2);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AgainstTheComputerTheUpperSideReturnsBombs()
        {
            Play play = GameShell.Playing("BombFencing", ai: true);
            int returns = 0;
            // At most 7200 frames, ending after three returns or once the Result scene is
            // requested.
            for (int i = 0; i < 60 * 120 && returns < 3 && !Engine.LoadRequests.Contains("Result"); i++)
            {
                // Read before this frame runs, so a change from going up to coming down within the
                // frame counts as one return by the computer.
                bool wasGoingUp = Flying("BBJ");
                if (Reach(Logic.hittingZoneBelow) < 0.3f && !Flying("BBJ")) Swing(play.Host, 0, Below);
                else play.Host.Frames(1);
                if (wasGoingUp && Flying("LDB")) returns++;
            }
            Assert.Equal(3, returns);
            Assert.Empty(Engine.Errors);
        }
    }
}

/*
 * Drives the AirHockey scene through the host's touch input and checks the rally, the scoring and
 * the computer opponent. Each test starts a match with GameShell.Playing and puts finger 0 down on
 * AHButtonBelow before any drag. It then steers P1's head by moving that finger along y -4.3.
 * Every loop has a frame cap and, where it waits for the end, also stops once a load of Result is
 * requested, so a stalled match fails instead of hanging. Assertions read live state through
 * AHLogic.Instance and ScoreManager.Instance and finish by requiring Engine.Errors to be empty.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>AirHockey: sliders move the heads, the bomb rallies between them, dead zones score, the computer plays P2.</summary>
    public class AirHockeyTests
    {
        /// <summary>
        /// Looked up on every use, so it always reads whatever AHLogic.Instance holds at that
        /// moment.
        /// </summary>
        static AHBomb Bomb { get { return AHLogic.Instance.bomb; } }

        static float VelocityY() { return Bomb.GetComponent<Rigidbody2D>().velocity.y; }

        /// <summary>P1's finger, held on its slider, goes to x (one frame).</summary>
        static void SlideBelow(Play play, float x)
        {
            // Moves finger 0, so each test must first press AHButtonBelow with that finger; y -4.3
            // is the lower counterpart of the 4.3 used for P2's slider.
            play.Host.Move(0, new Vector3(x, -4.3f, 0f));
        }

        [Fact]
        public void P1KeepingItsHeadUnderTheBombWhileP2StaysAsideWinsWithJudgment1()
        {
            Play play = GameShell.Playing("AirHockey");
            play.Host.Down(0, GameHost.PointOf(GameHost.Named("AHButtonBelow")));
            play.Host.Down(1, GameHost.PointOf(GameHost.Named("AHButtonAbove")));
            play.Host.Move(1, new Vector3(-2.3f, 4.3f, 0f));
            // P2's head must sit at the dragged x to three decimals; it then stays aside at -2.3
            // for the rest of the match.
            Assert.Equal(-2.3f, AHLogic.Instance.playerAbove.characterHead.transform.position.x, 3);
            bool returned = false;
            // The cap is 6000 frames, 100 s at 1/60 s a frame.
            for (int i = 0; i < 6000 && !Engine.LoadRequests.Contains("Result"); i++)
            {
                SlideBelow(play, Bomb.transform.position.x);
                // Records the first frame in round 1 where the bomb moves upward at a nonzero
                // speed, which means P1's head sent it back; the check runs only once.
                if (!returned && AHLogic.Instance.GetRound() == 1 && VelocityY() > 0f && Bomb.GetCurrentSpeed() > 0f)
                {
                    returned = true;
                    Assert.True(Bomb.GetCurrentSpeed() > 5f, "a head hit speeds the bomb up");
                }
            }
            Assert.True(returned);
            Assert.Equal(7, ScoreManager.Instance.ScoreP1);
            Assert.Equal(0, ScoreManager.Instance.ScoreP2);
            // Judgment 1 is the P1 win named in the test.
            GameShell.AssertResult(1, "Bombed", "Times");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ABombReachingTheLowerDeadZoneScoresForP2()
        {
            Play play = GameShell.Playing("AirHockey");
            play.Host.Down(0, GameHost.PointOf(GameHost.Named("AHButtonBelow")));
            for (int i = 0; i < 600 && ScoreManager.Instance.ScoreP2 == 0; i++)
            {
                // Puts P1's head on the side opposite the bomb: a bomb at x 0.5 sends it to -2.3,
                // so nothing stops the bomb reaching the lower dead zone within the 600-frame (10
                // s) cap.
                SlideBelow(play, Bomb.transform.position.x > 0f ? -2.3f : 2.3f);
            }
            Assert.Equal(1, ScoreManager.Instance.ScoreP2);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            // Checked straight after the point with no extra frames: the round counter has moved
            // to 2 and both the head and the bomb are already hidden.
            Assert.Equal(2, AHLogic.Instance.GetRound());
            Assert.False(AHLogic.Instance.playerBelow.characterHead.headSprite.enabled);
            Assert.False(Bomb.bombSprite.enabled);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AgainstTheComputerItsHeadMovesTowardsTheBomb()
        {
            Play play = GameShell.Playing("AirHockey", ai: true);
            Assert.True(AHLogic.Instance.playerAbove.isAI);
            Transform head = AHLogic.Instance.playerAbove.characterHead.transform;
            play.Host.Down(0, GameHost.PointOf(GameHost.Named("AHButtonBelow")));
            // First waits, for up to 600 frames, until P1 has sent a visible bomb upward.
            for (int i = 0; i < 600 && !(Bomb.bombSprite.enabled && VelocityY() > 0f); i++) SlideBelow(play, Bomb.transform.position.x);
            Assert.True(VelocityY() > 0f, "P1 returned the bomb");
            int clear = 0;
            for (int i = 0; i < 120 && VelocityY() > 0f; i++)
            {
                float from = head.position.x;
                SlideBelow(play, Bomb.transform.position.x);
                // The bomb's x is clamped to -2.3..2.3, so a bomb further out counts as sitting at
                // that edge.
                float target = Mathf.Clamp(Bomb.transform.position.x, -2.3f, 2.3f);
                // Frames where the head did not move are skipped, so the test checks the direction
                // of each move, not that the computer moves on every frame.
                if (head.position.x == from) continue;
                // Clearly to one side (a frame moves the bomb less than 0.2): the head goes that way.
                if (Mathf.Abs(target - from) < 0.2f) continue;
                clear++;
                // Example: head at 0.5 and target 1.5 give +1, so the head must have moved right.
                Assert.Equal(Mathf.Sign(target - from), Mathf.Sign(head.position.x - from));
            }
            // At least one decisive frame is required, so the loop cannot pass without checking
            // anything.
            Assert.True(clear > 0);
            Assert.Empty(Engine.Errors);
        }
    }
}

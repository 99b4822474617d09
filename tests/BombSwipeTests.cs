/*
 * Drives the BombSwipe scene by waiting for the bomb to appear among the swipe slots and swiping
 * slots with finger 0. UntilBombIsOut waits for the zone to accept swipes and fails the test if it
 * never does. Swipe presses on a slot, moves up or down by dy and lifts. The tests check that nine
 * upward swipes win the match for P1, that swipes on other slots are ignored, that a downward
 * swipe scores for P2, and that the computer swipes.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>BombSwipe: the bomb's slot swiped towards a player bombs them; nine rounds.</summary>
    public class BombSwipeTests
    {
        static void UntilBombIsOut(GameHost host)
        {
            // At most 600 frames; the assertion after the loop turns a timeout into a failure.
            for (int i = 0; i < 600 && !SBFSwipeZone.Instance.IsSwipeAble(); i++) host.Frames(1);
            Assert.True(SBFSwipeZone.Instance.IsSwipeAble());
        }

        /// <summary>Finger 0 down on the slot, moved dy up (or down), lifted.</summary>
        static void Swipe(GameHost host, SBFSwipeSlot slot, float dy)
        {
            Vector3 p = slot.transform.position;
            host.Down(0, p);
            // A positive dy moves towards P2's upper side and a negative one towards P1's lower
            // side.
            host.Move(0, p + new Vector3(0f, dy, 0f));
            host.Up(0);
        }

        [Fact]
        public void P1SwipingTheBombUpEveryRoundWinsWithJudgment1()
        {
            // Starts the custom game and reaches play step by step instead of going through
            // GameShell.Playing.
            var play = new Play();
            Engine.Errors.Clear();
            MatchManager.StartNextCustom("BombSwipe");
            play.Host.Frames(1);
            GameShell.ToPlay(play.Host);
            for (int round = 1; round <= 9; round++)
            {
                UntilBombIsOut(play.Host);
                Swipe(play.Host, SBFSwipeZone.Instance.GetItemSlot(), 1f);
                // After 0.6 s the round's point is in, so both the score and the round counter
                // equal the loop's round.
                play.Host.Wait(0.6f);
                Assert.Equal(round, ScoreManager.Instance.ScoreP1);
                Assert.Equal(round, SBFLogic.Instance.GetRound());
            }
            for (int i = 0; i < 600 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal("Result", Engine.LoadRequests.Last());
            GameShell.AssertResult(1, "Bombed", "Times");
            // Nine rounds, each worth one point to P1, give a history of 9.
            Assert.Equal(9, MatchManager.CurrentGame.p1ScoreHistory);
            Assert.Equal(0, ScoreManager.Instance.ScoreP2);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASwipeOnAnotherSlotSendsNothingAndTheBombsSlotSwipedDownBombsP1()
        {
            Play play = GameShell.Playing("BombSwipe");
            UntilBombIsOut(play.Host);
            SBFSwipeSlot bombSlot = SBFSwipeZone.Instance.GetItemSlot();
            // Every slot except the bomb's is swiped up, and none of them should send the bomb.
            foreach (SBFSwipeSlot other in SBFSwipeZone.Instance.slots.Where(s => s != bombSlot)) Swipe(play.Host, other, 1f);
            play.Host.Wait(1f);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            // A second later the bomb is still out and swipeable.
            Assert.True(SBFSwipeZone.Instance.IsSwipeAble());

            Swipe(play.Host, bombSlot, -1f);
            // Swipeability ends at once on the bomb's own swipe, before any frame runs.
            Assert.False(SBFSwipeZone.Instance.IsSwipeAble());
            play.Host.Wait(0.6f);
            Assert.Equal(1, ScoreManager.Instance.ScoreP2);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            // Compared to three decimal places: P1's character is expected to stand in the swiped
            // slot's column.
            Assert.Equal(bombSlot.transform.position.x, SBFLogic.Instance.playerBelow.character.transform.position.x, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheComputerSwipesTheBombDownToP1()
        {
            Play play = GameShell.Playing("BombSwipe", ai: true);
            // In an AI match the computer's hand is shown.
            Assert.True(SBFAIManager.Instance.hand.gameObject.activeSelf);
            UntilBombIsOut(play.Host);
            // Allows up to 300 frames for the computer's swipe to score.
            for (int i = 0; i < 300 && ScoreManager.Instance.ScoreP2 == 0; i++) play.Host.Frames(1);
            Assert.Equal(1, ScoreManager.Instance.ScoreP2);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            Assert.Empty(Engine.Errors);
        }
    }
}

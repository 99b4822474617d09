/*
 * Loads the CookieTap scene directly, taps cookies, and then lets the catchers and scoring run. A
 * normal cookie bursts into five pieces that P1 catches below. A special cookie's pieces are
 * reversed and go to P2. Several pieces arriving in one frame each score once. Every caught piece
 * is expected to add a point and set one candle on the catching side playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>CookieTap as far as its files go: bursting cookies, catching the pieces, scoring.</summary>
    public class CookieTapTests
    {
        static Play Loaded()
        {
            var play = new Play();
            Engine.Errors.Clear();
            play.Host.Load("CookieTap");
            return play;
        }

        static int CandlesOut(CTCandleKun[] candles)
        {
            // Counts candles whose child animation is playing, expected to be one per caught
            // piece.
            return candles.Count(c => c.GetComponentInChildren<Animation>().isPlaying);
        }

        [Fact]
        public void TappingTheCookieBurstsItAndP1CatchesItsPiecesBelow()
        {
            Play play = Loaded();
            play.Host.Tap("CTCookie");
            Assert.Null(GameObject.Find("CTCookie"));
            // Five pieces, none reversed, so all of them head to P1's side.
            Assert.Equal(5, CTSmallCookie.AllSmallCookies.Count(c => !c.reversedSide));
            Assert.True(CTParticlePlayer.Instance.criticalParticle.isPlaying);

            play.Host.Wait(3f);
            // Pieces still listed after three seconds count as uncaught; with 2 left, caught is 3.
            int caught = 5 - CTSmallCookie.AllSmallCookies.Count();
            Assert.True(caught > 0);
            Assert.Equal(caught, ScoreManager.Instance.ScoreP1);
            Assert.Equal(0, ScoreManager.Instance.ScoreP2);
            // The cookie sat left of the middle: the catcher ran there under its pieces.
            Assert.True(GameObject.Find("CTCatcherBelow").transform.position.x < -0.5f);
            Assert.Equal(caught, CandlesOut(CTCandleCollection.Instance.belows));
            Assert.Equal(0, CandlesOut(CTCandleCollection.Instance.aboves));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASpecialCookiesPiecesGoUpAndScoreForP2()
        {
            Play play = Loaded();
            play.Host.Tap("CTCookieSpecial");
            // All five pieces of the special cookie are reversed.
            Assert.Equal(5, CTSmallCookie.AllSmallCookies.Count(c => c.reversedSide));

            play.Host.Wait(3f);
            int caught = 5 - CTSmallCookie.AllSmallCookies.Count();
            Assert.True(caught > 0);
            Assert.Equal(caught, ScoreManager.Instance.ScoreP2);
            Assert.Equal(0, ScoreManager.Instance.ScoreP1);
            Assert.Equal(caught, CandlesOut(CTCandleCollection.Instance.aboves));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PiecesReachingTheAreaInOneFrameAllScoreOnce()
        {
            Play play = Loaded();
            GameObject piece = Object.FindObjectsOfType<CTCookie>().First().cookiePieces[0];
            Vector3 area = GameObject.Find("CTCatchingAreaBelow").transform.position;
            // Three copies of a piece are placed straight on P1's catching area, all in the same
            // frame.
            for (int i = 0; i < 3; i++) Object.Instantiate(piece, area, Quaternion.identity);

            play.Host.Frames(2);
            // Each copy scores exactly once, and none remains in the list.
            Assert.Equal(3, ScoreManager.Instance.ScoreP1);
            Assert.Empty(CTSmallCookie.AllSmallCookies);
            Assert.Empty(Engine.Errors);
        }
    }
}

using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Steps through the game shell, for every minigame's tests.</summary>
    public static class GameShell
    {
        /// <summary>A match begun (against the computer when ai) with this game picked: its scene has just loaded.</summary>
        public static Play Started(string game, bool ai = false)
        {
            var play = new Play();
            Engine.Errors.Clear();
            MatchManager.BeginMatch(false, ai);
            MatchManager.StartNextCustom(game);
            play.Host.Frames(1);
            return play;
        }

        /// <summary>The same, through the tutorial until the game has taken over.</summary>
        public static Play Playing(string game, bool ai = false)
        {
            Play play = Started(game, ai);
            ToPlay(play.Host);
            return play;
        }

        /// <summary>The game handed the result screen this judgment and these texts.</summary>
        public static void AssertResult(int judgment, string describe, string unit)
        {
            Assert.Equal(judgment, Result("judgment"));
            Assert.Equal(describe, Result("valueDescribeText"));
            Assert.Equal(unit, Result("valueUnitText"));
        }

        /// <summary>What the game handed to the result screen (judgment, scores, texts).</summary>
        public static object Result(string field)
        {
            return typeof(ResultScreen).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>
        /// From a game scene just loaded: skips the intro with a tap, turns every teach page of P1's
        /// half (and of P2's, unless against the computer) with a press on the half's right side,
        /// then runs frames until the game has taken over (Event4: the match's pause is on).
        /// </summary>
        public static void ToPlay(GameHost host)
        {
            host.Wait(1.3f);
            host.Tap(new Vector3(1.4f, -2.6f, 0f));
            host.Wait(0.6f);
            for (int i = 0; i < TutorialModule.Instance.teachPagesDown.Length; i++) TurnPage(host, 0, -2.6f);
            for (int i = 0; !MatchManager.isAi && i < TutorialModule.Instance.teachPagesUp.Length; i++) TurnPage(host, 1, 2.6f);
            for (int i = 0; i < 600 && !PauseScreen.Instance.UseCountdown; i++) host.Frames(1);
            Assert.True(PauseScreen.Instance.UseCountdown, "the game did not begin");
        }

        /// <summary>One press (held one frame) on the right side of a half turns one page.</summary>
        public static void TurnPage(GameHost host, int finger, float y)
        {
            host.Down(finger, new Vector3(1.4f, y, 0f));
            host.Frames(1);
            host.Up(finger);
        }
    }
}

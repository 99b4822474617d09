using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Pulley: circling one's pulley counter-clockwise lifts one's character; the top of the climb wins.</summary>
    public class PulleyTests
    {
        /// <summary>
        /// Presses P1's pulley 0.6 from its centre and circles the finger around it in steps of
        /// 12 a turn (counter-clockwise, or clockwise), then lifts it. The points start 15° off the
        /// axes, clear of the pulley's 0°/360° seam; each step is 30.01°, so that float sums pass
        /// each climb step's mark (whole turns) on the move that should reach it.
        /// </summary>
        static void Circle(GameHost host, int steps, bool clockwise = false)
        {
            Vector3 c = SPLogic.Instance.playerBelow.pulley.transform.position;
            for (int i = 0; i <= steps; i++)
            {
                float a = ((clockwise ? -i : i) * 30.01f + 15f) * Mathf.Deg2Rad;
                Vector3 at = c + new Vector3(0.6f * Mathf.Cos(a), 0.6f * Mathf.Sin(a), 0f);
                if (i == 0) host.Down(0, at);
                else host.Move(0, at);
            }
            host.Up(0);
        }

        [Fact]
        public void P1CirclingCounterClockwiseWinsWithJudgment1()
        {
            Play play = GameShell.Playing("Pulley");
            SPPlayer p1 = SPLogic.Instance.playerBelow;
            Circle(play.Host, 2 * 12);
            Assert.Equal(-4.7f + 0.16f, p1.GetHeight(), 3);
            Circle(play.Host, 46 * 12);
            Assert.Equal(SPLogic.LogicState.Play, SPLogic.Instance.state);
            Circle(play.Host, 12);
            Assert.Equal(SPLogic.LogicState.Result, SPLogic.Instance.state);
            Assert.Equal(-0.7f, p1.GetHeight(), 3);
            Assert.Equal(-4.7f, SPLogic.Instance.playerAbove.GetHeight(), 3);
            for (int i = 0; i < 600 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal(1, GameShell.Result("judgment"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CirclingClockwiseLiftsNothing()
        {
            Play play = GameShell.Playing("Pulley");
            Circle(play.Host, 3 * 12, clockwise: true);
            Assert.Equal(-4.7f, SPLogic.Instance.playerBelow.GetHeight(), 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CirclingBeforeGoLiftsNothing()
        {
            var play = new Play();
            play.Host.Load("Pulley");
            play.Host.Wait(0.5f);
            Circle(play.Host, 3 * 12);
            Assert.Equal(SPLogic.LogicState.Tutorial, SPLogic.Instance.state);
            Assert.Equal(-4.7f, SPLogic.Instance.playerBelow.GetHeight(), 3);
        }

        [Fact]
        public void TheComputerClimbsAndWinsWhenP1DoesNothing()
        {
            Play play = GameShell.Playing("Pulley", ai: true);
            SPLogic logic = SPLogic.Instance;
            for (int i = 0; i < 3600 && logic.state == SPLogic.LogicState.Play; i++) play.Host.Frames(1);
            Assert.Equal(-0.7f, logic.playerAbove.GetHeight(), 3);
            Assert.Equal(-4.7f, logic.playerBelow.GetHeight(), 3);
            for (int i = 0; i < 600 && !Engine.LoadRequests.Contains("Result"); i++) play.Host.Frames(1);
            Assert.Equal(2, GameShell.Result("judgment"));
            Assert.Empty(Engine.Errors);
        }
    }
}

using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// StackBurger: each player taps their three column buttons as many times as the customer's
    /// order asks per column; an exact order scores a burger, one tap too many fails it; seven
    /// burgers win. P1's buttons sit over the lower columns (x -1.75, 0, 1.75, y -2.9), P2's over
    /// the upper ones, mirrored (P2's left is world x 1.75).
    /// </summary>
    public static class StackBurgerScene
    {
        [Scene("StackBurger")]
        static void Build()
        {
            var logic = Kit.Add<SBLogic>("SBLogic");
            // The round is set up at "Go" (StartGameRoutine), not before the tutorial.
            logic.state = SBLogicState.Prepare;
            logic.playerBelow = Player("Below", -1f, logic.gameObject);
            logic.playerAbove = Player("Above", 1f, logic.gameObject);
            logic.baseBelowLeft = Base("BaseBelowLeft", -1.75f, -4.46f);
            logic.baseBelowCenter = Base("BaseBelowCenter", 0f, -4.46f);
            logic.baseBelowRight = Base("BaseBelowRight", 1.75f, -4.46f);
            logic.baseAboveLeft = Base("BaseAboveLeft", 1.75f, 4.46f);
            logic.baseAboveCenter = Base("BaseAboveCenter", 0f, 4.46f);
            logic.baseAboveRight = Base("BaseAboveRight", -1.75f, 4.46f);
            logic.BurgerSprite = Enumerable.Range(0, 3).Select(i => Piece("SBBurgerPiece" + i)).ToArray();
            logic.shadowSprite = new[] { Piece("SBShadowPiece") };
            logic.customerSprite = Engine.BuildPrefab(() =>
            {
                var root = Kit.Obj("SBCustomer");
                SpriteRenderer body = Kit.Sprite("CustomerBody", 0f, 0f, 2f, 2f, root.transform);
                Kit.Anim(body.gameObject, false, Kit.Clip("CustomerShow"), Kit.Clip("CustomerBounce", 1f, WrapMode.Loop));
                return root;
            });
            logic.ldbAnimation = Spine("SBSpineBelow", -2.2f, -1.2f);
            logic.bbjAnimation = Spine("SBSpineAbove", 2.2f, 1.2f);
            logic.starBurstCuteBelow = Kit.Many<FXAnimation>("StarBurstBelow", 3, logic.transform);
            logic.starBurstCuteAbove = Kit.Many<FXAnimation>("StarBurstAbove", 3, logic.transform);
            Kit.Add<SBAIManager>("SBAIManager");

            Shell.Tutorial("StackBurger",
                (1, logic.gameObject, "StopGameRoutine"),
                (3, logic.gameObject, "SetPlayState"),
                (3, logic.gameObject, "StartGameRoutine"));
        }

        /// <summary>A player's side: columns, crosses and buttons; side -1 is P1 (below), 1 P2 (above, mirrored).</summary>
        static SBPlayer Player(string side, float s, GameObject logic)
        {
            var p = Kit.Add<SBPlayer>("SBPlayer" + side);
            Transform t = p.transform;
            // Columns left, center, right: P2 sees the screen turned, so its left is world +x.
            float[] xs = { 1.75f * s, 0f, -1.75f * s };
            string[] names = { "Left", "Center", "Right" };
            var columns = xs.Select((x, i) => Kit.Obj("Burger" + side + names[i], x, 4.46f * s, t)).ToArray();
            p.burgerLeft = columns[0];
            p.burgerCenter = columns[1];
            p.burgerRight = columns[2];
            var crosses = xs.Select((x, i) => Kit.Anim(Kit.Sprite("Cross" + side + names[i], x, 3.4f * s, 0.8f, 0.8f, t).gameObject, false, Kit.Clip("Cross"))).ToArray();
            p.crossLeft = crosses[0];
            p.crossCenter = crosses[1];
            p.crossRight = crosses[2];
            var buttons = xs.Select((x, i) => Button("SB" + side + names[i], x, 2.9f * s, "Stack" + side + names[i], logic, t)).ToArray();
            p.touchLeft = buttons[0];
            p.touchCenter = buttons[1];
            p.touchRight = buttons[2];
            return p;
        }

        static SendMessageWhenPressed Button(string name, float x, float y, string message, GameObject receiver, Transform parent)
        {
            SpriteRenderer sr = Kit.Sprite(name, x, y, 1.5f, 2f, parent);
            var b = sr.gameObject.AddComponent<SendMessageWhenPressed>();
            b.sr = sr;
            b.onPressMessage = message;
            b.onReleaseMessage = string.Empty;
            b.messageReceivers = new[] { receiver };
            return b;
        }

        /// <summary>A column base: its first child bounces when a piece lands.</summary>
        static GameObject Base(string name, float x, float y)
        {
            var go = Kit.Obj(name, x, y);
            Kit.Anim(Kit.Obj(name + "Bounce", 0f, 0f, go.transform), false, Kit.Clip("BaseBounce"));
            return go;
        }

        /// <summary>A piece prefab: the root tagged "Respawn" (what rounds clear or serve), its sprite as child 0.</summary>
        static GameObject Piece(string name)
        {
            return Engine.BuildPrefab(() =>
            {
                var root = Kit.Obj(name);
                root.tag = "Respawn";
                Kit.Sprite(name + "Sprite", 0f, 0f, 1.4f, 0.5f, root.transform);
                return root;
            });
        }

        static SBSpine Spine(string name, float x, float y)
        {
            var go = Kit.Obj(name, x, y);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SkeletonAnimation>();
            return go.AddComponent<SBSpine>();
        }
    }
}

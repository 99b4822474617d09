using UnityEngine;

namespace Host
{
    /// <summary>
    /// Balloon: each player taps their blow button to pump air into the other player's balloon;
    /// air leaks, a balloon reaching 60 bursts and its owner loses. P1's button "BlowButtonBelow"
    /// (x -1.3, y -3.8) sends "BlowAbove" (pumps P2's balloon); P2's "BlowButtonAbove", mirrored
    /// at (1.3, 3.8), sends "BlowBelow" (pumps P1's), the button the computer presses.
    /// </summary>
    public static class BalloonScene
    {
        [Scene("Balloon")]
        static void Build()
        {
            var logic = Kit.Add<BIULogic>("BIULogic");
            logic.bgm = Kit.Music();
            logic.playerBelow = Player("Below", -1f, "BlowAbove", logic.gameObject);
            logic.playerAbove = Player("Above", 1f, "BlowBelow", logic.gameObject);
            logic.pumpBelow = Kit.Anim(Kit.Obj("PumpBelow", 0.6f, -3.5f), false, Kit.Clip("Pump")).transform;
            logic.pumpAbove = Kit.Anim(Kit.Obj("PumpAbove", -0.6f, 3.5f), false, Kit.Clip("Pump")).transform;
            logic.pumpYellowBelow = Cables("PumpYellowBelow", logic.transform);
            logic.pumpYellowAbove = Cables("PumpYellowAbove", logic.transform);
            logic.pumpRedBelow = Cables("PumpRedBelow", logic.transform);
            logic.pumpRedAbove = Cables("PumpRedAbove", logic.transform);
            logic.blowSmokes = Kit.Many<FXAnimation>("BlowSmoke", 4, logic.transform);
            Kit.Fill(logic);
            Kit.Add<BIUAIManager>("BIUAIManager");

            // Blowing is off until "Go"; the computer is set up before the buttons are enabled,
            // so its button stays hidden.
            Shell.Tutorial("Balloon",
                (1, logic.gameObject, "StopGameRoutine"),
                (3, logic.gameObject, "SetPlayState"),
                (3, logic.gameObject, "StartGameRoutine"));
        }

        /// <summary>A player: the balloon (its sprite as child 0), the spine and the blow button; side -1 is P1 (below), 1 P2 (above).</summary>
        static BIUPlayer Player(string side, float s, string message, GameObject logic)
        {
            var p = Kit.Add<BIUPlayer>("BIUPlayer" + side);
            Transform t = p.transform;
            p.balloonSprite = Kit.Obj("Balloon" + side, 0f, 1.5f * s, t);
            Kit.Sprite("Balloon" + side + "Sprite", 0f, 0f, 1.5f, 1.8f, p.balloonSprite.transform);
            var spine = Kit.Obj("BIUSpine" + side, -1.5f * s, 2.4f * s, t);
            spine.AddComponent<MeshRenderer>();
            spine.AddComponent<SkeletonAnimation>();
            p.spine = spine.AddComponent<BIUSpine>();

            SpriteRenderer sr = Kit.Sprite("BlowButton" + side, 1.3f * s, 3.8f * s, 2f, 1.6f, t);
            var b = sr.gameObject.AddComponent<SendMessageWhenPressed>();
            b.sr = sr;
            b.onPressMessage = message;
            b.onReleaseMessage = string.Empty;
            b.messageReceivers = new[] { logic };
            p.blowButton = b;
            return p;
        }

        /// <summary>A pump cable's pieces, each playing its pump clips in turn.</summary>
        static GameObject[] Cables(string name, Transform parent)
        {
            var cables = new GameObject[3];
            for (int i = 0; i < cables.Length; i++)
            {
                cables[i] = Kit.Anim(Kit.Obj(name + i, 0f, 0f, parent), false, Kit.Clip("CablePump"), Kit.Clip("CablePump2")).gameObject;
            }
            return cables;
        }
    }
}

using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Minions: seven minions a side orbit the centre (MILogic at the origin); a press removes every
    /// minion in the presser's strip (|x| &lt; 0.5, on that player's half) from either side, then the
    /// other player has the turn; the side left without minions loses. P1's button "MIBelowButton"
    /// sits at (0, -3.8), P2's "MIAboveButton" at (0, 3.8), both outside the orbits.
    /// </summary>
    public static class MinionsScene
    {
        [Scene("Minions")]
        static void Build()
        {
            var logic = Kit.Add<MILogic>("MILogic");
            logic.playerBelow = Player("Below", -1f);
            logic.playerAbove = Player("Above", 1f);
            logic.minionBelowSprite = Enumerable.Range(0, 2).Select(i => Minion("MIMinionBelow" + i)).ToArray();
            logic.minionAboveSprite = Enumerable.Range(0, 2).Select(i => Minion("MIMinionAbove" + i)).ToArray();
            Button("MIBelowButton", -3.8f, "PressBelow", logic.gameObject);
            Button("MIAboveButton", 3.8f, "PressAbove", logic.gameObject);
            Kit.Fill(logic);

            // The minions summon by themselves at the start; the tutorial clears them and "Go"
            // summons them again.
            Shell.Tutorial("Minions",
                (1, logic.gameObject, "StopGameRoutine"),
                (3, logic.gameObject, "StartGameRoutine"));
        }

        /// <summary>A player at the origin (its minions are its children), its win/lose text on its half; side -1 is P1, 1 P2 (turned).</summary>
        static MIPlayer Player(string side, float s)
        {
            var p = Kit.Add<MIPlayer>("MIPlayer" + side);
            p.winLoseText = Kit.Add<TextMesh>("MIWinLoseText" + side, 0f, 2.8f * s, p.transform);
            if (s > 0f) p.winLoseText.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            return p;
        }

        static void Button(string name, float y, string message, GameObject receiver)
        {
            SpriteRenderer sr = Kit.Sprite(name, 0f, y, 3f, 1.6f);
            if (y > 0f) sr.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            var b = sr.gameObject.AddComponent<SendMessageWhenPressed>();
            b.sr = sr;
            b.onPressMessage = message;
            b.onReleaseMessage = string.Empty;
            b.messageReceivers = new[] { receiver };
        }

        /// <summary>A minion prefab tagged "Respawn" (what the game counts as a minion); drawn at 0.1 scale.</summary>
        static SpriteRenderer Minion(string name)
        {
            return Engine.BuildPrefab(() =>
            {
                SpriteRenderer sr = Kit.Sprite(name, 0f, 0f, 3f, 3f);
                sr.tag = "Respawn";
                return sr;
            });
        }
    }
}

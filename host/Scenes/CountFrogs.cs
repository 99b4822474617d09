using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// CountFrogs: each round frogs land on three lotus leaves; each player steps their count with
    /// the arrows and taps the amount button to confirm; the first right count eats the round's
    /// frogs, a wrong one stuns for 0.75 s. P1's buttons sit at y -3.2 (CFBelowLeft x -1.6,
    /// CFBelowAmount x 0, CFBelowRight x 1.6); P2's at y 3.2, mirrored (P2's left is world x 1.6).
    /// </summary>
    public static class CountFrogsScene
    {
        [Scene("CountFrogs")]
        static void Build()
        {
            var logic = Kit.Add<CFLogic>("CFLogic");
            logic.playerBelow = Player("Below", -1f, logic.transform);
            logic.playerAbove = Player("Above", 1f, logic.transform);
            SpriteRenderer frog = Engine.BuildPrefab(() =>
            {
                SpriteRenderer sr = Kit.Sprite("Frog", 0f, 0f, 0.3f, 0.3f);
                sr.gameObject.tag = "Respawn";
                return sr;
            });
            logic.lotusLeaves = new[]
            {
                Leaf("LotusLeaf0", -1f, 0.7f, frog),
                Leaf("LotusLeaf1", 1f, 0.2f, frog),
                Leaf("LotusLeaf2", -0.2f, -0.8f, frog),
            };
            Kit.Fill(logic);

            var bubbles = Kit.Add<CFBubbleManager>("CFBubbleManager");
            bubbles.bubbles = Kit.Many<ParticleSystem>("Bubble", 3, bubbles.transform);
            // The bubbles play on awake in the pond.
            foreach (ParticleSystem p in bubbles.bubbles) p.Play();
            Kit.Add<CFAIManager>("CFAIManager");

            Shell.Tutorial("CountFrogs",
                (1, logic.gameObject, "SetTutorialState"),
                (1, logic.gameObject, "PrepareIntro"),
                (2, logic.gameObject, "PlayIntro"),
                (3, logic.gameObject, "SetPlayState"));
        }

        /// <summary>A player's side; s -1 is P1 (below), 1 P2 (above, turned, so its left is world +x).</summary>
        static CFPlayer Player(string side, float s, Transform parent)
        {
            var p = Kit.Add<CFPlayer>("CFPlayer" + side, 0f, 0f, parent);
            Transform t = p.transform;
            p.winLoseText = Kit.Add<TextMesh>("WinLoseText" + side, 0f, 2.2f * s, t);
            p.leftButton = Arrow("CF" + side + "Left", -1.6f * -s, 3.2f * s, "DecreaseAmount", p);
            p.rightButton = Arrow("CF" + side + "Right", 1.6f * -s, 3.2f * s, "IncreaseAmount", p);

            SpriteRenderer amount = Kit.Sprite("CF" + side + "Amount", 0f, 3.2f * s, 1.1f, 1.1f, t);
            Kit.Anim(amount.gameObject, false, Kit.Clip("CFButtonGrow", 0.2f), Kit.Clip("CFButtonUp"), Kit.Clip("CFButtonUpAbove"));
            p.amountButton = amount.gameObject.AddComponent<CFButton>();
            p.amountButton.player = p;
            p.amountButton.numberSprites = Enumerable.Range(0, 10).Select(n => Sprite.Placeholder("CFNumber" + n, 0.6f, 0.6f)).ToArray();
            p.amountButton.numberRenderer = Kit.Sprite("CF" + side + "Number", 0f, 0f, 0.6f, 0.6f, amount.transform);
            // The count shows 0 before the first round sets it.
            p.amountButton.numberRenderer.sprite = p.amountButton.numberSprites[0];

            p.cross = Kit.Anim(Kit.Sprite("CFCross" + side, 0f, 3.2f * s, 1f, 1f, t).gameObject, false, Kit.Clip("CFCross"));
            p.character = Character("CFCharacter" + side, 1.78f * s, 2f * s, t);
            p.eatZone = Kit.Sprite("CFEatZone" + side, 1.78f * s, 1.5f * s, 0.6f, 0.6f, t).gameObject.AddComponent<CFEatZone>();
            p.eatZone.player = p;
            p.scorePack = Kit.Add<CFScorePack>("CFScorePack" + side, 2.5f * s, 4.6f * s, t);
            p.scorePack.player = p;
            p.scorePack.scorePrefab = Engine.BuildPrefab(() => Kit.Sprite("CFScoreFrog", 0f, 0f, 0.2f, 0.2f));
            p.soundButton = "PlayFrogButtonPress";
            p.soundCorrect = "PlayCorrect";
            p.soundWrong = "PlayWrong";
            return Kit.Fill(p);
        }

        static SendMessageWhenPressed Arrow(string name, float x, float y, string message, CFPlayer player)
        {
            SpriteRenderer sr = Kit.Sprite(name, x, y, 1.1f, 1.1f, player.transform);
            Kit.Anim(sr.gameObject, false, Kit.Clip("CFButtonUp"), Kit.Clip("CFButtonUpAbove"));
            var b = sr.gameObject.AddComponent<SendMessageWhenPressed>();
            b.sr = sr;
            b.onPressMessage = message;
            b.onReleaseMessage = string.Empty;
            b.onPressSound = "PlayFrogButtonPress";
            b.onReleaseSound = "PlayFrogButtonRelease";
            b.messageReceivers = new[] { player.gameObject };
            return b;
        }

        static CFCharacter Character(string name, float x, float y, Transform parent)
        {
            var go = Kit.Obj(name, x, y, parent);
            go.AddComponent<MeshRenderer>();
            var c = go.AddComponent<CFCharacter>();
            c.skeletonAnim = go.AddComponent<SkeletonAnimation>();
            return c;
        }

        /// <summary>A lotus leaf: the leaf sprite (1.4 wide, the frogs' parent) as its child; up to four frogs.</summary>
        static CFLotusLeaf Leaf(string name, float x, float y, SpriteRenderer frog)
        {
            var leaf = Kit.Add<CFLotusLeaf>(name, x, y);
            leaf.leaf = Kit.Sprite(name + "Sprite", 0f, 0f, 1.4f, 1.4f, leaf.transform);
            leaf.leafAnim = Kit.Anim(leaf.leaf.gameObject, false, Kit.Clip("LeafSpin", 4f, WrapMode.Loop));
            leaf.frogPrefab = frog;
            leaf.maxFrog = 4;
            leaf.minRadiusPercent = 15f;
            leaf.maxRadiusPercent = 35f;
            leaf.shiftPercent = 20f;
            return leaf;
        }
    }
}

using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// BombSwipe: each round a bomb shows under one of four slots in a row across the middle
    /// (SBFSlot0..3 at x -2.1, -0.7, 0.7, 2.1, y 0, shared by both players); the first swipe of that
    /// slot up (+1) bombs P2, whose character stands above (P1 scores), down (-1) bombs P1 (P2
    /// scores). Nine rounds; each side's score pack holds nine flowers.
    /// </summary>
    public static class BombSwipeScene
    {
        [Scene("BombSwipe")]
        static void Build()
        {
            var logic = Kit.Add<SBFLogic>("SBFLogic");
            logic.inputMode = InputMode.Touches;
            logic.playerBelow = Player("Below", 1.87f, -3.2f);
            logic.playerAbove = Player("Above", -1.87f, 3.2f);
            Kit.Fill(logic);

            var zone = Kit.Add<SBFSwipeZone>("SBFSwipeZone");
            zone.slots = new[] { -2.1f, -0.7f, 0.7f, 2.1f }.Select((x, i) => Kit.Sprite("SBFSlot" + i, x, 0f, 1.2f, 1.6f, zone.transform).gameObject.AddComponent<SBFSwipeSlot>()).ToArray();

            zone.bomb = Kit.Add<SBFBomb>("SBFBomb", 0f, 0f, zone.transform);
            zone.bomb.bombAnim = Kit.Anim(zone.bomb.gameObject, false, Kit.Clip("BombGrow"));
            zone.bomb.rotationTarget = Kit.Obj("SBFBombRotation", 0f, 0f, zone.bomb.transform).transform;
            zone.bomb.bombSprite = Kit.Sprite("SBFBombSprite", 0f, 0f, 0.8f, 0.8f, zone.bomb.rotationTarget);
            // Hidden until a round's bomb grows.
            zone.bomb.bombSprite.enabled = false;

            zone.cover = Kit.Add<SBFCover>("SBFCover", 0f, 0f, zone.transform);
            zone.cover.coverTop = Kit.Anim(Kit.Obj("SBFCoverTop", 0f, 0.4f, zone.cover.transform), false, Kit.Clip("CoverTop"));
            zone.cover.coverBelow = Kit.Anim(Kit.Obj("SBFCoverBelow", 0f, -0.4f, zone.cover.transform), false, Kit.Clip("CoverBelow"));

            var ai = Kit.Add<SBFAIManager>("SBFAIManager");
            ai.standByPos = new Vector2(0f, 3.8f);
            ai.hand = Kit.Add<GhostHand>("SBFGhostHand", 0f, 3.8f, ai.transform);
            ai.hand.normalHand = Kit.Sprite("GhostHandNormal", 0f, 0f, 0.6f, 0.6f, ai.hand.transform);
            ai.hand.touchHand = Kit.Sprite("GhostHandTouch", 0f, 0f, 0.6f, 0.6f, ai.hand.transform);
            ai.hand.a = Kit.Anim(ai.hand.gameObject, false, Kit.Clip("GhostHandFloating", 1f, WrapMode.Loop), Kit.Clip("GhostHandSway", 1f, WrapMode.Loop));
            Kit.Fill(ai.hand);

            Shell.Tutorial("BombSwipe",
                (1, logic.gameObject, "SetTutorialState"),
                (1, logic.gameObject, "PrepareIntro"),
                (2, logic.gameObject, "PlayIntro"),
                (3, logic.gameObject, "SetPlayState"));
        }

        /// <summary>A player's side: the character standing at (x, y), two flower pots and the score pack of nine flowers.</summary>
        static SBFPlayer Player(string side, float x, float y)
        {
            var p = Kit.Add<SBFPlayer>("SBFPlayer" + side);
            Transform t = p.transform;
            float s = Mathf.Sign(y);

            var c = Kit.Add<SBFCharacter>("SBFCharacter" + side, x, y, t);
            c.standByPos = new Vector3(x, y, 0f);
            var skeleton = Kit.Obj("SBFSpine" + side, 0f, 0f, c.transform);
            skeleton.AddComponent<MeshRenderer>();
            c.skeletonAnim = skeleton.AddComponent<SkeletonAnimation>();
            c.charAnimation = Kit.Anim(c.gameObject, false, Kit.Clip("DropOutChar"));
            c.shadow = Kit.Sprite("SBFShadow" + side, 0f, -0.5f * s, 1f, 0.3f, c.transform);
            p.character = c;

            p.flowerPotLarge = Pot("SBFPotLarge" + side, -x, 4.2f * s, t);
            p.flowerPotSmall = Pot("SBFPotSmall" + side, -x * 0.4f, 4.3f * s, t);

            p.scorePack = Kit.Add<SBFScorePack>("SBFScorePack" + side, 0f, 2f * s, t);
            p.scorePack.flowers = Kit.Many<Animation>("SBFFlower" + side, 9, p.scorePack.transform);
            foreach (Animation f in p.scorePack.flowers) Kit.Anim(f.gameObject, false, Kit.Clip("FlowerDrop"));
            Kit.Fill(p);
            return p;
        }

        static Animation Pot(string name, float x, float y, Transform parent)
        {
            return Kit.Anim(Kit.Obj(name, x, y, parent), false, Kit.Clip("FlowerSwing", 1f, WrapMode.Loop), Kit.Clip("FlowerGrow"), Kit.Clip("FlowerShrink"));
        }
    }
}

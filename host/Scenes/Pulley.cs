using UnityEngine;

namespace Host
{
    /// <summary>
    /// Pulley: each player presses their pulley and circles the finger counter-clockwise around
    /// it; the turns lift the player's character in steps, and the climb's last step (49 turns in
    /// all) wins. P1's pulley "SPPulleyBelow" (1.6 × 1.6) is centred at (1.2, -2.6), P2's
    /// "SPPulleyAbove" mirrored at (-1.2, 2.6), the one the computer spins. The characters climb
    /// at x -1.2 from y -4.7 to -0.7 (P1) and at x 1.2 from 4.7 to 0.7 (P2).
    /// </summary>
    public static class PulleyScene
    {
        [Scene("Pulley")]
        static void Build()
        {
            var logic = Kit.Add<SPLogic>("SPLogic");
            logic.cameraAnimation = Kit.Anim(Kit.Obj("SPCameraAnimation", 0f, 0f, logic.transform), false, Kit.Clip("SPCameraIntro"));
            logic.playerBelow = Player("Below", -1f, logic.transform);
            logic.playerAbove = Player("Above", 1f, logic.transform);

            // Input is off and the stage set before the tutorial; the reels rise after the black
            // screen; the pulleys (and the computer's) start at "Go".
            Shell.Tutorial("Pulley",
                (1, logic.gameObject, "SetTutorialState"),
                (1, logic.gameObject, "ResetStage"),
                (1, logic.gameObject, "BeforeBegin"),
                (2, logic.gameObject, "Introduction"),
                (3, logic.gameObject, "SetPlayState"),
                (3, logic.gameObject, "AfterBegin"),
                (3, logic.playerAbove.pulley.gameObject, "StartAI"));
        }

        /// <summary>
        /// A player: the character (its spine's renderer) on its metal stand, the star, the reel
        /// and the pulley; s -1 is P1 (below), 1 P2 (above, turned, climbing downwards).
        /// </summary>
        static SPPlayer Player(string side, float s, Transform parent)
        {
            var p = Kit.Add<SPPlayer>("SPPlayer" + side, 0f, 0f, parent);
            Transform t = p.transform;
            p.isReverse = s > 0f;
            Kit.Anim(p.gameObject, false, Kit.Clip("SPLose"));
            Quaternion turn = Quaternion.Euler(0f, 0f, s > 0f ? 180f : 0f);

            var character = Kit.Obj("SPCharacter" + side, 1.2f * s, 4.7f * s, t);
            character.transform.localRotation = turn;
            p.character = character.AddComponent<MeshRenderer>();
            character.AddComponent<SkeletonAnimation>();
            p.spine = character.AddComponent<SPSpine>();

            SpriteRenderer standSprite = Kit.Sprite("SPStand" + side, 1.2f * s, 5.3f * s, 1f, 0.4f, t);
            Kit.Anim(standSprite.gameObject, false, Kit.Clip("StandSpin"), Kit.Clip("StandBlink"));
            var stand = Kit.Fill(standSprite.gameObject.AddComponent<SPStand>());
            p.metalStand = stand.gameObject;

            var star = Kit.Add<SPStar>("SPStar" + side, 1.2f * s, 0.2f * s, t);
            star.gameObject.AddComponent<Animator>();
            p.star = Kit.Fill(star);
            p.reelRise = Kit.Anim(Kit.Obj("SPReel" + side, 1.2f * s, 0f, t), false, Kit.Clip("ReelRise"));

            var particle = Kit.Add<SPUpParticle>("SPUpParticle" + side, 1.2f * s, 4.2f * s, t);
            particle.gameObject.AddComponent<ParticleSystem>();

            SpriteRenderer sr = Kit.Sprite("SPPulley" + side, -1.2f * s, 2.6f * s, 1.6f, 1.6f, t);
            sr.transform.localRotation = turn;
            var pulley = sr.gameObject.AddComponent<SPPulley>();
            pulley.pulleySprite = sr;
            pulley.player = p;
            pulley.spine = p.spine;
            pulley.stand = stand;
            pulley.messageReceiver = new[] { character, stand.gameObject, particle.gameObject };
            pulley.spinArrow = Kit.Sprite("SPSpinArrow" + side, -1.2f * s, 2.6f * s, 2f, 2f, t);
            pulley.glows = new[] { Inactive("SPGlow" + side, -1.2f * s, 2.6f * s, t) };
            pulley.flames = new[] { Inactive("SPFlame" + side, 1.2f * s, 3.8f * s, t) };
            p.pulley = pulley;
            p.basePulley = sr;
            return Kit.Fill(p);
        }

        static GameObject Inactive(string name, float x, float y, Transform parent)
        {
            GameObject go = Kit.Obj(name, x, y, parent);
            go.SetActive(false);
            return go;
        }
    }
}

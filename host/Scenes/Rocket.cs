using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Rocket: each player sees a silhouette (the shooting rocket, at x 0) and a coloured rocket
    /// (the template, beside it); "next" rolls a new coloured rocket, "fire" on a match shoots the
    /// rocket up the middle at the other side, whose line of three characters loses one per hit;
    /// "fire" on a mismatch stuns for 0.7 s. P1's buttons: RKFireBelow (-1.4, -3.3) and
    /// RKNextBelow (1.4, -3.3); P2's, RKFireAbove and RKNextAbove, are the same turned 180°.
    /// </summary>
    public static class RocketScene
    {
        const int Lives = 3;

        [Scene("Rocket")]
        static void Build()
        {
            var logic = Kit.Add<RKLogic>("RKLogic");
            logic.cameraIntro = Kit.Anim(Kit.Obj("RKCameraIntro", 0f, 0f, logic.transform), false, Kit.Clip("RKCameraIntro"));
            logic.player1 = Player("Below", 1, 0f);
            logic.player2 = Player("Above", 2, 180f);
            logic.player1.shootingRocket.whoToDamage = logic.player2;
            logic.player2.shootingRocket.whoToDamage = logic.player1;

            // The characters stand still (frozen) from the start, move once the black screen is
            // gone, and the rockets roll at "Go".
            Shell.Tutorial("Rocket",
                (1, logic.gameObject, "PrepareGame"),
                (2, logic.gameObject, "BeginMoving"),
                (3, logic.gameObject, "BeginGame"));
        }

        /// <summary>
        /// One side, built as the lower one (local y &lt; 0) under a root turned by turn degrees
        /// (P2's 180°, which its shooting rocket takes when its rotation is reset). The buttons are
        /// made before RKPlayer, so RKPlayer's Start turns them off after theirs.
        /// </summary>
        static RKPlayer Player(string side, int id, float turn)
        {
            var root = Kit.Obj("RKPlayer" + side);
            root.transform.localRotation = Quaternion.Euler(0f, 0f, turn);
            Transform t = root.transform;
            var buttons = new[] { Button("RKFire" + side, -1.4f, "AnswerCorrect", t), Button("RKNext" + side, 1.4f, "AnswerWrong", t) };

            // The characters' line: a rocket entering it hits this side.
            var line = Kit.Add<BoxCollider2D>("RKLine" + side, 0f, -4.3f, t);
            line.isTrigger = true;
            line.size = new Vector2(5.6f, 1.2f);
            var spines = Enumerable.Range(0, Lives).Select(i => Spine("RKSpine" + side + i, (i - 1) * 1.6f, -4.3f, t)).ToArray();

            RKRocket template = Rocket("RKTemplate" + side, -1.6f, t);
            template.GetComponent<CircleCollider2D>().enabled = false;
            RKRocket shooting = Rocket("RKShooting" + side, 0f, t);
            // Solid, but off until Shoot turns it on, as Hide and Deflect leave it.
            shooting.GetComponent<CircleCollider2D>().enabled = false;
            shooting.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;

            var wrong = Kit.Anim(Kit.Sprite("RKWrong" + side, -1.6f, -2.2f, 1f, 1f, t).gameObject, false, Kit.Clip("RKWrongMark"));
            wrong.gameObject.SetActive(false);

            var p = root.AddComponent<RKPlayer>();
            p.playerId = id;
            p.allSpines = spines;
            p.templateRocket = template;
            p.shootingRocket = shooting;
            p.shootingBeginPosition = Kit.Obj("RKShootingBegin" + side, 0f, -2.2f, t).transform;
            p.buttons = buttons;
            p.wrongMark = wrong;
            return Kit.Fill(p);
        }

        static RKButton Button(string name, float x, string message, Transform player)
        {
            SpriteRenderer sr = Kit.Sprite(name, x, -3.3f, 1.4f, 1f, player);
            var b = sr.gameObject.AddComponent<SendMessageWhenPressed>();
            b.sr = sr;
            b.onPressMessage = message;
            b.onReleaseMessage = string.Empty;
            b.messageReceivers = new[] { player.gameObject };
            var button = sr.gameObject.AddComponent<RKButton>();
            button.basePart = sr;
            button.capPart = Kit.Sprite(name + "Cap", 0f, 0.1f, 1.2f, 0.6f, sr.transform);
            return button;
        }

        /// <summary>A rocket at (x, -2.2): three part sprites, five variants each, and its effects.</summary>
        static RKRocket Rocket(string name, float x, Transform player)
        {
            var go = Kit.Obj(name, x, -2.2f, player);
            go.AddComponent<CircleCollider2D>().radius = 0.4f;
            var r = go.AddComponent<RKRocket>();
            r.topPart = Kit.Sprite(name + "Top", 0f, 0.35f, 0.6f, 0.35f, go.transform);
            r.middlePart = Kit.Sprite(name + "Middle", 0f, 0f, 0.6f, 0.35f, go.transform);
            r.bottomPart = Kit.Sprite(name + "Bottom", 0f, -0.35f, 0.6f, 0.35f, go.transform);
            r.tops = Parts("RKTop");
            r.middles = Parts("RKMiddle");
            r.bottoms = Parts("RKBottom");
            r.bounceAnimation = Kit.Anim(go, false, Kit.Clip("RKRocketBounce", 0.3f));
            r.whichEffectBeam = Kit.Add<FXAnimation>(name + "Beam", 0f, -0.6f, go.transform);
            // Played after the rocket is hidden, so they sit beside it rather than under it.
            r.whichEffect = Kit.Add<FXAnimation>(name + "Explosion", x, -2.2f, player);
            r.deflectEffect = Kit.Add<FXAnimation>(name + "Deflect", x, -2.2f, player);
            return r;
        }

        static Sprite[] Parts(string name)
        {
            return Enumerable.Range(0, 5).Select(i => Sprite.Placeholder(name + i, 0.6f, 0.35f)).ToArray();
        }

        static RKSpine Spine(string name, float x, float y, Transform player)
        {
            var go = Kit.Obj(name, x, y, player);
            // Turned with its side, so a hit knocks it off towards the middle.
            go.transform.localRotation = Quaternion.identity;
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SkeletonAnimation>();
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            var s = go.AddComponent<RKSpine>();
            s.shadow = Kit.Sprite(name + "Shadow", 0f, -0.5f, 1f, 0.3f, go.transform);
            return s;
        }
    }
}

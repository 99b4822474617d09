using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// AirHockey: each player drags a slider (or the head) sideways and the head follows the
    /// finger's x (within ±2.3); the bomb bounces off heads and the side walls; the bomb entering
    /// the dead zone behind a player gives the other the round; seven rounds. P1's slider
    /// "AHButtonBelow" sits at (0, -4.3) under its head "AHHeadBelow" (0, -3); P2's
    /// "AHButtonAbove"/"AHHeadAbove" mirror them. Each player's side is one object, P2's turned 180°.
    /// </summary>
    public static class AirHockeyScene
    {
        [Scene("AirHockey")]
        static void Build()
        {
            var logic = Kit.Add<AHLogic>("AHLogic");
            logic.inputMode = InputMode.Touches;
            var bomb = Bomb(logic.transform);
            logic.bomb = bomb;
            logic.playerBelow = Player("Below", false, logic.transform);
            logic.playerAbove = Player("Above", true, logic.transform);
            bomb.characterHeads = new[] { logic.playerBelow.characterHead, logic.playerAbove.characterHead };
            Kit.Fill(logic);

            Wall("AHWallLeft", -3.05f);
            Wall("AHWallRight", 3.05f);
            DeadZone("AHDeadZoneBelow", -5f, logic.playerBelow);
            DeadZone("AHDeadZoneAbove", 5f, logic.playerAbove);
            NoEffectZone("AHNoEffectZoneBelow", -3.9f);
            NoEffectZone("AHNoEffectZoneAbove", 3.9f);

            var penguins = Kit.Add<AHPenguinManager>("AHPenguinManager");
            penguins.penguins = Enumerable.Range(0, 2).Select(i => Penguin("AHPenguin" + i, penguins.transform)).ToArray();
            penguins.spawnBounds = new[] { new Rect(-4f, -4f, 0.5f, 8f), new Rect(3.5f, -4f, 0.5f, 8f) };
            Kit.Add<AHAIManager>("AHAIManager").bomb = bomb;

            Shell.Tutorial("AirHockey",
                (1, logic.gameObject, "SetTutorialState"),
                (2, logic.gameObject, "PlayIntro"),
                (3, logic.gameObject, "SetPlayState"));
        }

        /// <summary>The bomb: a body without gravity and a solid circle, its sprite on a child.</summary>
        static AHBomb Bomb(Transform effects)
        {
            var go = Kit.Obj("AHBomb");
            go.AddComponent<Rigidbody2D>().gravityScale = 0f;
            go.AddComponent<CircleCollider2D>().radius = 0.35f;
            var bomb = go.AddComponent<AHBomb>();
            bomb.bombSprite = Kit.Sprite("AHBombSprite", 0f, 0f, 0.7f, 0.7f, go.transform);
            bomb.bombSpawnAnim = Kit.Anim(bomb.bombSprite.gameObject, false, Kit.Clip("BombSpawn"));
            bomb.snowflake = Kit.Add<ParticleSystem>("Snowflake", 0f, 0f, go.transform);
            // The hit effects are placed where the hits are, so they do not ride on the bomb.
            bomb.hitHeadEffect = Kit.Add<FXAnimation>("HitHeadEffect", 0f, 0f, effects);
            bomb.hitWallEffect = Kit.Add<FXAnimation>("HitWallEffect", 0f, 0f, effects);
            return bomb;
        }

        /// <summary>
        /// One side, built as P1's and turned 180° for P2: the falling character under its root (the
        /// tutorial moves the root), the head under its spawn animation, the slider under its intro
        /// animation (never shown for the computer), and the score lights.
        /// </summary>
        static AHPlayer Player(string side, bool upper, Transform parent)
        {
            var p = Kit.Add<AHPlayer>("AHPlayer" + side, 0f, 0f, parent);
            Transform t = p.transform;
            if (upper) t.localRotation = Quaternion.Euler(0f, 0f, 180f);
            p.soundMethod = upper ? "PlayYeah" : "PlayCuteJump";
            p.charFall = Kit.Anim(Kit.Obj("CharFall" + side, 0f, 0f, Kit.Obj("CharFallRoot" + side, 0f, 0f, t).transform), false, Kit.Clip("CharFall"));

            p.spawnHead = Kit.Anim(Kit.Obj("SpawnHead" + side, 0f, -3f, t), false, Kit.Clip("SpawnHead"));
            var headSprite = Kit.Sprite("AHHead" + side, 0f, 0f, 1f, 1f, p.spawnHead.transform);
            headSprite.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            var head = headSprite.gameObject.AddComponent<AHCharacterHead>();
            head.headSprite = headSprite;
            head.headAnimation = Kit.Anim(headSprite.gameObject, false, Kit.Clip("HeadGrow"));
            head.player = p;
            p.characterHead = head;

            p.buttonIntroAnim = Kit.Anim(Kit.Obj("ButtonIntro" + side, 0f, -4.3f, t), false, Kit.Clip("ButtonIntro"));
            var button = Kit.Sprite("AHButton" + side, 0f, 0f, 1.4f, 0.7f, p.buttonIntroAnim.transform).gameObject.AddComponent<AHButton>();
            button.characterHead = head;
            button.player = p;
            button.holdGlow = Kit.Sprite("HoldGlow" + side, 0f, 0f, 1.6f, 0.9f, button.transform);

            p.scorePack = ScorePack("AHScorePack" + side, t);
            p.bombAnim = Kit.Add<FXAnimation>("BombEffect" + side, 0f, 0f, t);
            return Kit.Fill(p);
        }

        /// <summary>Seven score lights up the left edge of the side, each with its pop-up clip and AnimationPlayer.</summary>
        static AHScorePack ScorePack(string name, Transform parent)
        {
            var pack = Kit.Add<AHScorePack>(name, -2.5f, -0.6f, parent);
            pack.onSpawnSound = "PlayGlitter";
            pack.sprites = Enumerable.Range(0, 7).Select(i =>
            {
                SpriteRenderer sr = Kit.Sprite(name + "Light" + i, 0f, -0.3f * i, 0.25f, 0.25f, pack.transform);
                Kit.Anim(sr.gameObject, false, Kit.Clip("ScorePop"), Kit.Clip("ScoreIdle", 1f, WrapMode.Loop));
                sr.gameObject.AddComponent<AnimationPlayer>().animationName = "ScoreIdle";
                return sr;
            }).ToArray();
            return Kit.Fill(pack);
        }

        static void Wall(string name, float x)
        {
            var go = Kit.Obj(name, x, 0f);
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 12f);
            go.AddComponent<AHWall>();
        }

        /// <summary>A trigger across the screen behind a player; player is the one who loses when the bomb enters.</summary>
        static void DeadZone(string name, float y, AHPlayer player)
        {
            var go = Kit.Obj(name, 0f, y);
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(6f, 1.6f);
            box.isTrigger = true;
            go.AddComponent<AHDeadZone>().player = player;
        }

        /// <summary>A trigger strip in front of a dead zone: a bomb inside it shows no wall-hit effect for the rest of the round.</summary>
        static void NoEffectZone(string name, float y)
        {
            var go = Kit.Obj(name, 0f, y);
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(6f, 0.6f);
            box.isTrigger = true;
            go.AddComponent<AHNoEffectZone>();
        }

        static AHPenguin Penguin(string name, Transform parent)
        {
            var p = Kit.Add<AHPenguin>(name, 0f, 0f, parent);
            Kit.Sprite(name + "Sprite", 0f, 0f, 0.5f, 0.5f, p.transform);
            p.animation = Kit.Anim(p.gameObject, true, Kit.Clip("PenguinWalk", 1f, WrapMode.Loop));
            p.minSpeed = 0.5f;
            p.maxSpeed = 1f;
            p.waitDelay = 1f;
            return p;
        }
    }
}

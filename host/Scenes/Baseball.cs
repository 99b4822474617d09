using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Baseball: the serving side taps any of its three lane buttons; the ball flies off and comes
    /// down one lane of the other side; that side returns it by tapping the lane's button while the
    /// ball is past its hitting line (y below -2 for P1, above 2 for P2). P1's buttons sit at
    /// x -1.6 (left), 0, 1.6 (right), y -3.3; P2's are mirrored at y 3.3 (P2's left is world x 1.6).
    /// </summary>
    public static class BaseballScene
    {
        const float LaneX = 1.6f;
        const float ButtonY = 3.3f;
        const float Boundary = 2f;
        /// <summary>Where a shot clip starts (its player's side) and ends (past the other side's line).</summary>
        const float BallNearY = 4.3f;
        const float BallFarY = 2.5f;

        [Scene("Baseball")]
        static void Build()
        {
            var logic = Kit.Add<PBBaseballLogic>("PBBaseballLogic");
            Transform t = logic.transform;
            logic.ldbAnimation = Character("PBLower", -4f, t);
            logic.bbjAnimation = Character("PBUpper", 4f, t);
            logic.lowerCharacter = logic.ldbAnimation.gameObject;
            logic.upperCharacter = logic.bbjAnimation.gameObject;
            logic.lowerHittingBoundary = Kit.Obj("PBLowerHittingBoundary", 0f, -Boundary, t).transform;
            logic.upperHittingBoundary = Kit.Obj("PBUpperHittingBoundary", 0f, Boundary, t).transform;
            logic.lowerBall = Ball("PBLowerBall", -1f);
            logic.upperBall = Ball("PBUpperBall", 1f);
            logic.ballServeOffset = new Vector3(0.4f, 0.5f, 0f);
            Kit.Add<AudioSource>("PBSwingSound", 0f, 0f, t).gameObject.AddComponent<PBSwingSound>();

            PBHitButton[] below = Buttons("PBBelow", true, logic.lowerCharacter, t);
            PBHitButton[] above = Buttons("PBAbove", false, logic.upperCharacter, t);
            logic.buttonRenderersBelow = below.Select(b => b.GetComponent<SpriteRenderer>()).ToArray();
            logic.buttonRenderersAbove = above.Select(b => b.GetComponent<SpriteRenderer>()).ToArray();
            logic.upperButtons = above;

            logic.sunBelow = Scenery<PBSunScore>("PBSunBelow", -2f, -1.5f, t, "SunWiggle", "SunRise", "SunBig");
            logic.sunAbove = Scenery<PBSunScore>("PBSunAbove", 2f, 1.5f, t, "SunWiggle", "SunRise", "SunBig");
            logic.winkBelow = Scenery<PBGangRocket>("PBWinkBelow", 0f, -1f, t, "GangRocket");
            logic.winkAbove = Scenery<PBGangRocket>("PBWinkAbove", 0f, 1f, t, "GangRocket");
            logic.treesBelow = new[] { -2.4f, 2.4f }.Select((x, i) => Scenery<PBTree>("PBTreeBelow" + i, x, -2.4f, t, "TreeWiggle", "TreeCrash", "TreeBounce")).ToArray();
            logic.treesAbove = new[] { -2.4f, 2.4f }.Select((x, i) => Scenery<PBTree>("PBTreeAbove" + i, x, 2.4f, t, "TreeWiggle", "TreeCrash", "TreeBounce")).ToArray();
            // A mountain returns to local zero on Reset, so each sits under its own place.
            logic.mountainsBelow = new[] { Scenery<PBMountain>("PBMountainBelow", 0f, 0f, Kit.Obj("PBMountainBelowPlace", 0f, -0.8f, t).transform, "MountainCollapse") };
            logic.mountainsAbove = new[] { Scenery<PBMountain>("PBMountainAbove", 0f, 0f, Kit.Obj("PBMountainAbovePlace", 0f, 0.8f, t).transform, "MountainCollapse") };
            logic.clouds = new[] { -1f, 1f }.Select((y, i) => Scenery<PBCloud>("PBCloud" + i, 0f, y * 0.3f, t, "CloudBubbly", "CloudMove")).ToArray();
            logic.clouds[1].toRight = true;
            logic.allParticles = Kit.Many<ParticleSystem>("PBParticles", 2, t);
            logic.ballTravelSound = Sound("PBBallTravelSound", t);
            logic.quakeSound = Sound("PBQuakeSound", t);

            logic.hitEffect = Kit.Many<FXAnimation>("PBHitEffect", 3, t);
            logic.arrowBelow = Kit.Many<FXAnimation>("PBArrowBelow", 3, t);
            logic.arrowAbove = Kit.Many<FXAnimation>("PBArrowAbove", 3, t);
            logic.shadowBelow = Kit.Many<FXAnimation>("PBShadowBelow", 4, t);
            logic.shadowAbove = Kit.Many<FXAnimation>("PBShadowAbove", 4, t);
            logic.buttonBlinkBelow = Kit.Many<FXAnimation>("PBButtonBlinkBelow", 3, t);
            logic.buttonBlinkAbove = Kit.Many<FXAnimation>("PBButtonBlinkAbove", 3, t);
            logic.smokesBelow = Kit.Many<FXAnimation>("PBSmokeBelow", 3, t);
            logic.smokesAbove = Kit.Many<FXAnimation>("PBSmokeAbove", 3, t);
            Kit.Fill(logic);

            // Go starts the characters' action at "Go!"; the first serve is set 0.6 s later, once
            // the "Go!" sign is gone.
            Shell.Tutorial("Baseball",
                (1, logic.gameObject, "BeforeWhistle"),
                (2, logic.gameObject, "Introduction"),
                (3, logic.gameObject, "Go"),
                (3, logic.gameObject, "RunAI"),
                (4, logic.gameObject, "StartGame"));
        }

        /// <summary>A character right of x 0 (the introduction walks it to 0); the upper one turned.</summary>
        static PBSpine Character(string name, float y, Transform parent)
        {
            var go = Kit.Obj(name, 1.2f, y, parent);
            if (y > 0f) go.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SkeletonAnimation>();
            return go.AddComponent<PBSpine>();
        }

        /// <summary>
        /// A side's ball (side -1 lower, 1 upper) with its three shot clips: from its player's end
        /// of the lane (time 0) to past the other side's hitting line (the end). Lane 0 is its
        /// player's left, so the upper lanes are mirrored.
        /// </summary>
        static GameObject Ball(string name, float side)
        {
            SpriteRenderer sr = Kit.Sprite(name, 0f, 0f, 0.5f, 0.5f);
            string[] clips = { "PBLeftShot", "PBCenterShot", "PBRightShot" };
            Kit.Anim(sr.gameObject, false, clips.Select((c, i) =>
            {
                AnimationClip clip = Kit.Clip(c);
                float x = (i - 1) * LaneX * -side;
                clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, x, 1f, x));
                clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, BallNearY * side, 1f, -BallFarY * side));
                return clip;
            }).ToArray());
            return sr.gameObject;
        }

        /// <summary>A side's three lane buttons (ind 0 = its player's left), each pressing itself.</summary>
        static PBHitButton[] Buttons(string prefix, bool bottom, GameObject character, Transform parent)
        {
            float side = bottom ? -1f : 1f;
            string[] names = { "Left", "Center", "Right" };
            return names.Select((n, i) =>
            {
                SpriteRenderer sr = Kit.Sprite(prefix + n, (i - 1) * LaneX * -side, ButtonY * side, 1.4f, 1f, parent);
                Kit.Anim(sr.gameObject, false, Kit.Clip("PBButtonShow"));
                var press = sr.gameObject.AddComponent<SendMessageWhenPressed>();
                press.sr = sr;
                press.onPressMessage = "HitBall";
                press.onReleaseMessage = string.Empty;
                press.messageReceivers = new[] { sr.gameObject };
                var b = sr.gameObject.AddComponent<PBHitButton>();
                b.ind = i;
                b.bottom = bottom;
                b.character = character;
                return b;
            }).ToArray();
        }

        static T Scenery<T>(string name, float x, float y, Transform parent, params string[] clips) where T : Component
        {
            SpriteRenderer sr = Kit.Sprite(name, x, y, 0.8f, 0.8f, parent);
            Kit.Anim(sr.gameObject, false, clips.Select(c => Kit.Clip(c)).ToArray());
            return sr.gameObject.AddComponent<T>();
        }

        static AudioSourceAdapter Sound(string name, Transform parent)
        {
            var go = Kit.Obj(name, 0f, 0f, parent);
            go.AddComponent<AudioSource>();
            return go.AddComponent<AudioSourceAdapter>();
        }
    }
}

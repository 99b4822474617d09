using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// BombFencing: the bomb flies between P1's hitting zone (0, -3) and P2's (0, 3); the serving
    /// player taps their half to send it, and a tap while it is within reach of one's own zone
    /// sends it back. A flight runs past the zone to the fortress behind it (y ±4); if it ends
    /// there, that side is bombed and the other scores. High and Low flights bend sideways, the
    /// critical Straight one is shorter and faster.
    /// </summary>
    public static class BombFencingScene
    {
        const float ZoneY = 3f, FortressY = 4f;

        [Scene("BombFencing")]
        static void Build()
        {
            var logic = Kit.Add<BFMainLogic>("BFMainLogic");
            logic.hittingZoneBelow = Kit.Obj("HittingZoneBelow", 0f, -ZoneY).transform;
            logic.hittingZoneAbove = Kit.Obj("HittingZoneAbove", 0f, ZoneY).transform;
            logic.characterBelow = Kit.Obj("CharacterBelow", -0.9f, -3.4f).transform;
            logic.characterAbove = Kit.Obj("CharacterAbove", 0.9f, 3.4f).transform;
            logic.characterAbove.localRotation = Quaternion.Euler(0f, 0f, 180f);
            logic.ldb = Spine("LDB", logic.characterBelow);
            logic.bbj = Spine("BBJ", logic.characterAbove);

            // Off both zones until Setup serves it: the logic's first frame must not warn a fencer
            // whose Start has not run yet.
            SpriteRenderer bombSprite = Kit.Sprite("Bomb", 0f, 0f, 0.5f, 0.5f);
            Kit.Anim(bombSprite.gameObject, false,
                Flight("HighToBBJ", 1.2f, 1f, 1.2f), Flight("LowToBBJ", 1f, 1f, -0.6f), Flight("StraightToBBJ", 0.7f, 1f, 0f),
                Flight("HighToLDB", 1.2f, -1f, -1.2f), Flight("LowToLDB", 1f, -1f, 0.6f), Flight("StraightToLDB", 0.7f, -1f, 0f));
            logic.bomb = bombSprite.gameObject.AddComponent<BFBomb>();
            logic.bomb.mainLogic = logic;
            logic.bombTransform = logic.bomb.transform;

            logic.catsBelow = Cats("CatsBelow", -1f);
            logic.catsAbove = Cats("CatsAbove", 1f);
            logic.fortressBelow = Fortress("FortressBelow", -1f);
            logic.fortressAbove = Fortress("FortressAbove", 1f);
            logic.spotlightBelow = Spotlight("SpotlightBelow", -1.8f, -1f);
            logic.spotlightAbove = Spotlight("SpotlightAbove", 1.8f, 1f);
            Kit.Anim(Kit.Obj("BFDragon"), false, Kit.Clip("Dragon", 2f), Kit.Clip("Dragon2", 2f)).gameObject.AddComponent<BFDragon>();
            logic.bombEffect = Engine.BuildPrefab(() =>
            {
                SpriteRenderer sr = Kit.Sprite("BFBombEffect", 0f, 0f, 2f, 2f);
                Kit.Anim(sr.gameObject, true, Kit.Clip("BombEffect"));
                // A round explosion that removes itself when its clip has played.
                sr.gameObject.AddComponent<FXExplosionRound>();
                sr.gameObject.AddComponent<DestroyWhenAnimationStop>();
                return sr.gameObject;
            });
            Kit.Fill(logic);

            // The game camera follows the bomb's x a little, between these edges, after its intro.
            Transform bombLeft = Kit.Obj("BombLeftEdge", -1.5f, 0f).transform;
            Transform bombRight = Kit.Obj("BombRightEdge", 1.5f, 0f).transform;
            Transform cameraLeft = Kit.Obj("CameraLeftEdge", -0.25f, 0f).transform;
            Transform cameraRight = Kit.Obj("CameraRightEdge", 0.25f, 0f).transform;
            cameraLeft.position = new Vector3(-0.25f, 0f, -10f);
            cameraRight.position = new Vector3(0.25f, 0f, -10f);
            Shell.GameCameraParts["BombFencing"] = control =>
            {
                Kit.Anim(control.gameObject, false, Kit.Clip("BFCameraIntro", 1.5f));
                var follow = control.gameObject.AddComponent<BFFollowBomb>();
                follow.bombTransform = logic.bombTransform;
                follow.bombLeftEdge = bombLeft;
                follow.bombRightEdge = bombRight;
                follow.cameraLeftEdge = cameraLeft;
                follow.cameraRightEdge = cameraRight;
            };

            // The logic's Start runs it at once: it is stopped for the tutorial and the field set,
            // the camera's intro plays as the field shows, and play (and the computer) starts at Go.
            Shell.Tutorial("BombFencing",
                (1, logic.gameObject, "StopLogic"),
                (1, logic.gameObject, "Setup"),
                (2, logic.gameObject, "Intro"),
                (3, logic.gameObject, "StartLogic"),
                (3, logic.gameObject, "RunAI"));
        }

        /// <summary>
        /// A flight from one hitting zone (dir 1: P1's to P2's) through the other to the fortress
        /// behind it, bending sideways by bend world units on the way to the zone.
        /// </summary>
        static AnimationClip Flight(string name, float length, float dir, float bend)
        {
            AnimationClip clip = Kit.Clip(name, length);
            float startY = -ZoneY * dir, zoneY = ZoneY * dir, endY = FortressY * dir;
            const int steps = 12;
            var xs = Enumerable.Range(0, steps + 1).Select(i =>
            {
                float t = length * i / steps;
                float y = Mathf.Lerp(startY, endY, (float)i / steps);
                float toZone = Mathf.Clamp01((y - startY) / (zoneY - startY));
                return new Keyframe(t, bend * Mathf.Sin(Mathf.PI * toZone));
            });
            clip.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(xs.ToArray()));
            clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, startY, length, endY));
            return clip;
        }

        /// <summary>A fencer: its spine and animations on a child of the holder (ResetTransform zeroes its local place).</summary>
        static BFSpine Spine(string name, Transform holder)
        {
            var go = Kit.Obj(name, 0f, 0f, holder);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SkeletonAnimation>();
            Kit.Anim(go, false, Kit.Clip("FallNormal"), Kit.Clip("FallCritical"));
            return go.AddComponent<BFSpine>();
        }

        /// <summary>Seven score cats in a row on a side (s -1 below, 1 above).</summary>
        static BFCats Cats(string name, float s)
        {
            var cats = Kit.Add<BFCats>(name, 0f, 2f * s);
            cats.cats = Enumerable.Range(0, 7).Select(i =>
            {
                SpriteRenderer sr = Kit.Sprite(name + i, (i - 3) * 0.7f * -s, 0f, 0.5f, 0.5f, cats.transform);
                return Kit.Anim(sr.gameObject, false, Kit.Clip("CatAppear", 0.3f), Kit.Clip("CatBounce", 0.5f, WrapMode.Loop));
            }).ToArray();
            return cats;
        }

        /// <summary>A fortress behind a hitting zone: its walls on a child of the holder (Reset zeroes its local place).</summary>
        static BFFortress Fortress(string name, float s)
        {
            var holder = Kit.Obj(name + "Place", 0f, 4.3f * s);
            var go = Kit.Obj(name, 0f, 0f, holder.transform);
            Kit.Sprite(name + "Wall", 0f, 0f, 3f, 0.8f, go.transform);
            Kit.Anim(go, false, Kit.Clip("FortressNormal"), Kit.Clip("FortressCritical"));
            return go.AddComponent<BFFortress>();
        }

        static BFSpotlight Spotlight(string name, float x, float y)
        {
            var go = Kit.Obj(name, x, y);
            Kit.Anim(go, false, Kit.Clip("Spotlight", 3f, WrapMode.Loop));
            return go.AddComponent<BFSpotlight>();
        }
    }
}

using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The match result: the two characters with their five banners each (P1's Ladybomb below,
    /// P2's Bomberjack above, turned 180°), five running icons, the walkers' managers, the lit
    /// room pieces, the disco ball, and the rematch and to-title areas on two anchors (the left
    /// one holds P1's rematch and P2's to-title, the right one P1's to-title and P2's rematch).
    /// The characters, the black bars and the walkers' offsets are in the stage's pixel units
    /// (100 to a world unit).
    /// </summary>
    public static class MatchResultScene
    {
        [Scene("MatchResult")]
        static void Build()
        {
            CameraControl cameraControl = Kit.GameCamera();
            Kit.Music();
            Kit.DiscoBall(0f, 0f).gameObject.AddComponent<IfIpadMoveBy>().moveByMaximum = 640f;

            var stage = Kit.Obj("Stage").transform;
            stage.localScale = new Vector3(0.01f, 0.01f, 1f);

            var screen = Kit.Add<MatchResultScreen>("MatchResultScreen");
            screen.cameraAnim = cameraControl.camera.GetComponent<Animation>();

            screen.winLightBelow = Kit.Obj("WinLightBelow", 0f, -2f);
            screen.winLightAbove = Kit.Obj("WinLightAbove", 0f, 2f);
            screen.winLightBelow.SetActive(false);
            screen.winLightAbove.SetActive(false);
            screen.winnerTextBelow = Hidden(Kit.Sprite("WinnerTextBelow", 0f, -2.6f, 3f, 0.8f));
            screen.loserTextBelow = Hidden(Kit.Sprite("LoserTextBelow", 0f, -2.6f, 3f, 0.8f));
            screen.winnerTextAbove = Hidden(Turned(Kit.Sprite("WinnerTextAbove", 0f, 2.6f, 3f, 0.8f)));
            screen.loserTextAbove = Hidden(Turned(Kit.Sprite("LoserTextAbove", 0f, 2.6f, 3f, 0.8f)));

            var room = Kit.Obj("Room").transform;
            screen.normalShadowBelow = Kit.Many<SpriteRenderer>("NormalShadowBelow", 2, room);
            screen.normalShadowAbove = Kit.Many<SpriteRenderer>("NormalShadowAbove", 2, room);
            screen.longShadowBelow = Kit.Many<SpriteRenderer>("LongShadowBelow", 2, room).Select(Hidden).ToArray();
            screen.longShadowAbove = Kit.Many<SpriteRenderer>("LongShadowAbove", 2, room).Select(Hidden).ToArray();
            screen.furnitureBelow = Kit.Many<SpriteRenderer>("FurnitureBelow", 2, room);
            screen.furnitureAbove = Kit.Many<SpriteRenderer>("FurnitureAbove", 2, room);
            screen.floorBelow = Kit.Many<SpriteRenderer>("FloorBelow", 1, room);
            screen.floorAbove = Kit.Many<SpriteRenderer>("FloorAbove", 1, room);
            foreach (SpriteRenderer sr in screen.furnitureBelow.Concat(screen.furnitureAbove).Concat(screen.floorBelow).Concat(screen.floorAbove))
            {
                sr.color = new Color(0.5f, 0.5f, 0.5f);
            }
            screen.furnitureLit = Color.white;
            screen.floorLit = Color.white;

            screen.blackTop = Kit.Sprite("BlackTop", 0f, 300f, 563f, 400f, stage);
            screen.blackBottom = Kit.Sprite("BlackBottom", 0f, -300f, 563f, 400f, stage);
            screen.blackTop.color = screen.blackBottom.color = Color.black;
            screen.blackFade = Hidden(Kit.Sprite("BlackFade", 0f, 0f, 5.625f, 10f));
            screen.blackFade.color = new Color(0f, 0f, 0f, 0f);

            var centre = Kit.Add<UIAnchor>("CenterAnchor");
            screen.icons = Enumerable.Range(0, 5).Select(i => Icon(i, centre)).ToArray();

            screen.ladybomb = Character("Ladybomb", -1, stage);
            screen.bomberjack = Character("Bomberjack", 1, stage);

            CharWalking walker = Engine.BuildPrefab(() => Walker());
            screen.ladybombWM = Walkers("LadybombWalkers", true, -1, walker, screen.ladybomb);
            screen.bomberjackWM = Walkers("BomberjackWalkers", false, 1, walker, screen.bomberjack);

            screen.anchorLeftButton = Kit.Anim(Kit.Obj("AnchorLeft"), false, Kit.Clip("AnchorLeftToCenter"));
            screen.anchorRightButton = Kit.Anim(Kit.Obj("AnchorRight"), false, Kit.Clip("AnchorRightToCenter"));
            Transform left = screen.anchorLeftButton.transform, right = screen.anchorRightButton.transform;

            screen.rematch1PAnim = Button("Rematch1P", -1.4f, -3.9f, false, left, out screen.rematch1PArea);
            screen.rematch1PAnimExpand = Kit.Anim(Kit.Obj("Rematch1PExpand", 0f, 0f, screen.rematch1PAnim.transform), false, Kit.Clip("ButtonExpand"));
            screen.toTitle1PAnim = Button("ToTitle1P", 1.4f, -3.9f, false, right, out screen.toTitle1PArea);
            screen.rematch2PAnim = Button("Rematch2P", 1.4f, 3.9f, true, right, out screen.rematch2PArea);
            screen.rematch2PAnimExpand = Kit.Anim(Kit.Obj("Rematch2PExpand", 0f, 0f, screen.rematch2PAnim.transform), false, Kit.Clip("ButtonExpand"));
            screen.toTitle2PAnim = Button("ToTitle2P", -1.4f, 3.9f, true, left, out screen.toTitle2PArea);
            screen.thingsOf2P = new[] { screen.rematch2PAnim.gameObject, screen.toTitle2PAnim.gameObject };

            Kit.Fill(screen);
        }

        static SpriteRenderer Hidden(SpriteRenderer sr)
        {
            sr.enabled = false;
            return sr;
        }

        static SpriteRenderer Turned(SpriteRenderer sr)
        {
            sr.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            return sr;
        }

        /// <summary>A game icon waiting off the left edge; it flies through the centre anchor to a banner.</summary>
        static RunningIcon Icon(int i, UIAnchor centre)
        {
            var icon = Kit.Add<RunningIcon>("RunningIcon" + i, -3.5f, 0f);
            icon.sr = icon.gameObject.AddComponent<SpriteRenderer>();
            icon.sr.sprite = UnityEngine.Sprite.Placeholder(icon.name, 0.6f, 0.6f);
            icon.anim = Kit.Anim(icon.gameObject, false, Kit.Clip("ShrinkIcon"));
            icon.centerAnchor = centre;
            return icon;
        }

        /// <summary>
        /// A character on its side (side -1 below, 1 above, turned) and its row of five banners,
        /// in the order the player on that side reads them.
        /// </summary>
        static MatchResultChar Character(string name, int side, Transform stage)
        {
            var character = Kit.Add<MatchResultChar>(name, 0f, 150f * side, stage);
            if (side > 0) character.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            character.spine = Kit.Add<SkeletonAnimation>(name + "Spine", 0f, 0f, character.transform);
            character.games = Enumerable.Range(0, 5).Select(i =>
            {
                var game = Kit.Add<MatchResultGame>(name + "Banner" + i, -side * (-1.6f + 0.8f * i), 0.7f * side);
                game.sr = Kit.Sprite(game.name + "Sprite", 0f, 0f, 0.6f, 0.6f, game.transform);
                return Kit.Fill(game);
            }).ToArray();
            return Kit.Fill(character);
        }

        /// <summary>The walker the managers copy: its little jump, its mesh and its skeleton.</summary>
        static CharWalking Walker()
        {
            var walker = Kit.Add<CharWalking>("CharWalking");
            walker.jumpAnim = Kit.Anim(walker.gameObject, false, Kit.Clip("JumpLittle", 0.3f, WrapMode.Loop));
            walker.gameObject.AddComponent<RandomAnimationTime>();
            walker.mesh = walker.gameObject.AddComponent<MeshRenderer>();
            walker.spine = walker.gameObject.AddComponent<SkeletonAnimation>();
            return walker;
        }

        /// <summary>The walkers of one side: they cross that side's row from the player's left to right.</summary>
        static CharWalkingManager Walkers(string name, bool isLadyBomb, int side, CharWalking prefab, MatchResultChar original)
        {
            var manager = Kit.Add<CharWalkingManager>(name);
            manager.isLadyBomb = isLadyBomb;
            manager.prefab = prefab;
            manager.originalChar = original;
            manager.startPoint = Kit.Obj(name + "Start", 3.5f * side, 1.5f * side, manager.transform);
            manager.endPoint = Kit.Obj(name + "End", -3.5f * side, 1.5f * side, manager.transform);
            manager.loserBounceUpAnim = Kit.Anim(Kit.Obj(name + "BounceUp", 0f, 1.5f * side, manager.transform), false, Kit.Clip("LoserBounceUp"));
            return Kit.Fill(manager);
        }

        /// <summary>A button: its press and shake clips, and the area its player touches.</summary>
        static Animation Button(string name, float x, float y, bool upper, Transform anchor, out SpriteRenderer area)
        {
            var button = Kit.Obj(name, x, y, anchor);
            if (upper) button.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            area = Kit.Sprite(name + "Area", 0f, 0f, 2.2f, 1.4f, button.transform);
            return Kit.Anim(button, false, Kit.Clip("ButtonPress", 0.3f), Kit.Clip("ButtonShake", 0.5f, WrapMode.Loop));
        }

        /// <summary>The prefab ParseManager.Instance makes on first use.</summary>
        [Resource("+ParseManager")]
        static GameObject ParseManagerPrefab()
        {
            var go = Kit.Obj("+ParseManager");
            go.AddComponent<ParseManager>();
            return go;
        }
    }
}

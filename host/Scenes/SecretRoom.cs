using UnityEngine;

namespace Host
{
    /// <summary>
    /// The memorial hall: a room walked from left to right. The character (a dynamic body without
    /// gravity, damped so it stops when the walk button is let go) starts beside the exit at the
    /// left end; along the room lie the spots, each a trigger: the set 1 and set 2 records, the
    /// frames of artworks 1 and 2, the language spot and the door, then a wall. The camera follows
    /// the character on x; the walk buttons, the centre button, the labels and the artwork view
    /// ride on the camera.
    /// </summary>
    public static class SecretRoom
    {
        /// <summary>Where the spots stand, on x.</summary>
        public const float Records1X = 2.5f, Records2X = 5f, Frame1X = 7.5f, Frame2X = 10f, LanguageX = 12.5f, DoorX = 15f, ExitX = -2.5f;

        const float FloorY = -1.5f;
        /// <summary>On the camera rig (at z -10), z 10 puts a piece on the world's z 0, where touches land.</summary>
        const float OnScreen = 10f;

        [Scene("SecretRoom")]
        static void Build()
        {
            Kit.Music(MusicPlayer.MusicType.None);
            CameraControl cameraControl = Kit.GameCamera();
            Transform rig = cameraControl.transform;

            var dark = Kit.Sprite("Dark", 0f, 0f, 6f, 10f, rig);
            OnTheScreen(dark.transform);
            Animation darkAni = Kit.Anim(dark.gameObject, false, Kit.Clip("DarkFade", 0.6f));

            var character = Kit.Obj("Character", 0f, FloorY);
            var body = character.AddComponent<Rigidbody2D>();
            body.gravityScale = 0f;
            body.drag = 5f;
            character.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 2f);
            character.AddComponent<SkeletonAnimation>();
            character.AddComponent<SRCharacterControl>().force = 12f;

            var follow = rig.gameObject.AddComponent<CameraFollowX>();
            follow.follow = character.transform;
            follow.leftBound = 0f;
            follow.rightBound = 13.7f;
            follow.smooth = 0.3f;

            WalkButton("WalkLeft", -2f, false, rig);
            WalkButton("WalkRight", 2f, true, rig);
            var push = Kit.Sprite("CenterButton", 0f, -4f, 1.2f, 1.2f, rig).gameObject.AddComponent<SRCenterButtonPush>();
            OnTheScreen(push.transform);
            push.ani = Kit.Anim(push.gameObject, false, Kit.Clip("CenterButtonPush", 0.2f));
            var center = Kit.Add<SRCenterButton>("CenterButtonFace", 0f, -4f, rig);
            center.gameObject.AddComponent<UISprite>().spriteName = "Button";
            center.labelButton = Kit.Add<UILabel>("CenterButtonLabel", 0f, 0f, center.transform);
            center.labelButton.alpha = 0f;

            var title = Kit.Add<UILabel>("TitleLabel", 0f, 3f, rig);
            title.text = "Memorial Hall";
            title.gameObject.AddComponent<SRTitleLabel>();
            Kit.Anim(title.gameObject, true, Kit.Clip("TitleLabel", 3f));
            var message = Kit.Add<UILabel>("MessageLabel", 0f, 2f, rig);
            message.enabled = false;
            message.gameObject.AddComponent<SRMessageLabel>();
            Kit.Anim(message.gameObject, false, Kit.Clip("MessageLabel", 3f));

            var records = Kit.Add<SRRecords>("Records", 0f, 1f, rig);
            records.setHeaderLabel = Label("SetHeaderLabel", records.transform);
            records.gameNamesLabel = Label("GameNamesLabel", records.transform);
            records.playCountsLabel = Label("PlayCountsLabel", records.transform);

            Spot<SRRecordTrigger>("RecordsSet1", Records1X).gameSet = 1;
            Spot<SRRecordTrigger>("RecordsSet2", Records2X).gameSet = 2;
            Frame("Frame1", Frame1X, 1, rig, "Tap the mode select's eggs: lower 7, upper 7, lower 7.");
            Frame("Frame2", Frame2X, 2, rig, "Still locked.");
            Spot<SRLangEvent>("LanguageSpot", LanguageX).darkAni = darkAni;
            var door = Spot<SRDoorTrigger>("Door", DoorX);
            door.engText = "The door is locked.";
            door.thaiText = "ประตูล็อกอยู่";
            door.japaneseText = door.engText;

            var exit = Kit.Add<SRExitTrigger>("Exit", ExitX, FloorY);
            exit.darkAni = darkAni;
            Trigger(exit.gameObject);
            Kit.Obj("Wall", DoorX + 1.5f, FloorY).AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 3f);
        }

        static void OnTheScreen(Transform t)
        {
            Vector3 p = t.localPosition;
            t.localPosition = new Vector3(p.x, p.y, OnScreen);
        }

        static void WalkButton(string name, float x, bool right, Transform rig)
        {
            var walk = Kit.Sprite(name, x, -4f, 1.2f, 1.2f, rig).gameObject.AddComponent<SRWalkButton>();
            OnTheScreen(walk.transform);
            walk.right = right;
            walk.ani = Kit.Anim(walk.gameObject, false, Kit.Clip(name + "Push", 0.2f));
        }

        static UILabel Label(string name, Transform parent)
        {
            var label = Kit.Add<UILabel>(name, 0f, 0f, parent);
            label.enabled = false;
            return label;
        }

        static BoxCollider2D Trigger(GameObject go)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.2f, 3f);
            box.isTrigger = true;
            return box;
        }

        static T Spot<T>(string name, float x) where T : SRTrigger
        {
            var spot = Kit.Add<T>(name, x, FloorY);
            Trigger(spot.gameObject);
            return spot;
        }

        /// <summary>A frame on the wall above its spot, and the artwork's large view on the screen (hidden).</summary>
        static void Frame(string name, float x, int artNumber, Transform rig, string hint)
        {
            Sprite art = UnityEngine.Sprite.Placeholder("Art" + artNumber, 4f, 4f);
            var frame = Kit.Sprite(name, x, 1.5f, 1f, 1f).gameObject.AddComponent<SRFrame>();
            frame.artNumber = artNumber;
            frame.art = art;
            var image = Kit.Sprite(name + "Image", 0f, 1f, 4f, 4f, rig);
            image.sprite = art;
            image.enabled = false;
            Kit.Anim(image.gameObject, false, Kit.Clip(name + "Image", 0.5f));
            var spot = Spot<SRFrameTrigger>(name + "Spot", x);
            spot.srFrame = frame;
            spot.image = image;
            spot.englishHint = hint;
            spot.thaiHint = hint;
            spot.japaneseHint = hint;
        }
    }
}

/*
 * Builds the title scene under one TitleLogic object and hands it the camera, intro sprites,
 * clouds, trees, logo and transition it drives. The Inactive and Animated helpers give most
 * objects either a hidden start or an Animation of named clips. The review panel, TouchToStart and
 * the row of buttons are wired to each other here, and Localized adds the per-language label,
 * sprites and notes. The logo and buttons are also collected into TitleLogic's suddenEnable array.
 */
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The title: the intro from the sky (night fade, company, camera coming down, clouds, trees,
    /// logo), TouchToStart, the review prompt, the memorial hall, page and link buttons, and the
    /// texts and pictures that follow the language.
    /// </summary>
    public static class TitleScene
    {
        public const string TouchToStartEnglish = "Touch to start";
        public const string TouchToStartThai = "แตะเพื่อเริ่ม";
        public const string Link = "https://example.com/more-games";

        [Scene("Title")]
        static void Build()
        {
            CameraControl control = Kit.GameCamera();
            Kit.Music();

            var title = Kit.Add<TitleLogic>("TitleLogic");
            Transform root = title.transform;
            title.cameraTransform = control.camera.transform;
            // The camera comes down from where the intro puts it (TitleLogic.Start) to the ground.
            AnimationClip down = Kit.Clip("CameraDown", 2f);
            // An empty path makes the curve act on the object holding the Animation, the camera
            // itself; y falls linearly from 4.335047 to 0 over 2 seconds, so at 1 second it is
            // about 2.17.
            down.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 4.335047f, 2f, 0f));
            down.SetCurve("", typeof(Transform), "localPosition.z", AnimationCurve.Linear(0f, 3.772954f, 2f, 0f));
            title.cameraDown = Kit.Anim(control.camera.gameObject, false, down);
            // Setting clip makes this the default clip, so a plain Play() on cameraDown runs the
            // descent.
            title.cameraDown.clip = down;

            title.nightMood = Inactive(Kit.Sprite("NightMood", 0f, 0f, 6f, 10f, root).gameObject);
            title.blackToNight = Animated("BlackToNight", 0f, 0f, 6f, 10f, root, "BlackToNight");
            title.company = Inactive(Kit.Obj("Company", 0f, 0f, root));
            title.dalrera = Animated("Dalrera", 0f, 0f, 3f, 1f, title.company.transform, "DalreraAppear");
            // Three clouds at x -2, 0 and 2, each with its own numbered in and float clips;
            // Animated makes the Float clips loop.
            title.hardClouds = Enumerable.Range(0, 3).Select(i => Animated("HardCloud" + i, -2f + 2f * i, 4.2f, 1.5f, 0.6f, root, "CloudIn" + (i + 1), "CloudFloat" + (i + 1))).ToArray();
            // Four trees spaced 1.6 apart, at x -2.4, -0.8, 0.8 and 2.4, sharing the same two
            // clips.
            title.trees = Enumerable.Range(0, 4).Select(i => Animated("Tree" + i, -2.4f + 1.6f * i, -4.8f, 1f, 0.4f, root, "TreeIn", "TreeSwing")).ToArray();
            title.transition = Animated("Transition", 0f, 0f, 6f, 10f, root, "TransitionIn", "TransitionOut");
            // The clouds at the left and right keep to the screen's edges.
            title.hardClouds[0].gameObject.AddComponent<ScreenBasedAdjustment>().moveLeftByPercentage = 5f;
            // Index 2 is the cloud at x 2; the center cloud gets no adjustment.
            title.hardClouds[2].gameObject.AddComponent<ScreenBasedAdjustment>().moveRightByPercentage = 5f;
            title.otterShooter = Kit.Add<ParticleSystem>("OtterShooter", 0f, -5f, root);
            title.otterShooter.gameObject.AddComponent<Renderer>();
            // Puts the particles on the "Foreground" sorting layer.
            title.otterShooter.gameObject.AddComponent<ParticleSystemSortingLayer>().layerName = "Foreground";
            title.randomMatch = Inactive(Kit.Obj("RandomMatch", -1f, -3f, root));
            title.customMatch = Inactive(Kit.Obj("CustomMatch", 1f, -3f, root));

            // What pops up with the logo: the logo, TouchToStart and the buttons.
            title.logo = Animated("Logo", 0f, 2.5f, 4f, 2f, root, "LogoPopup", "LogoFloat");
            // Tilt places its border objects under the logo's parent, so they stay put while the
            // logo moves.
            Tilt(title.logo.transform);

            var review = Kit.Sprite("PleaseReview", 0f, 0.3f, 3f, 1f, root);
            // The panel starts hidden, and the review sprite is moved under it, so the sprite
            // shows only once the panel is activated.
            title.pleaseReview = Inactive(Kit.Obj("PleaseReviewPanel", 0f, 0f, root));
            review.transform.parent = title.pleaseReview.transform;
            var reviewButton = review.gameObject.AddComponent<ReviewButton>();
            reviewButton.touchAnimation = Kit.Anim(review.gameObject, false, Kit.Clip("PleaseReviewTouched", 0.5f));

            var touch = Kit.Sprite("TouchToStart", 0f, -1.6f, 4f, 1f, root);
            var touchToStart = touch.gameObject.AddComponent<TouchToStart>();
            // The same review sprite is passed to TouchToStart as its reviewBoundary.
            touchToStart.reviewBoundary = review;
            touchToStart.transition = title.transition;
            touchToStart.touched = Kit.Anim(touch.gameObject, false, Kit.Clip("TouchToStartTouched", 0.5f));

            var hall = Kit.Sprite("MemorialHallButton", -2f, -3.6f, 1f, 1f, root);
            var hallButton = hall.gameObject.AddComponent<MemorialHallButton>();
            hallButton.touchAnimation = Kit.Anim(hall.gameObject, false, Kit.Clip("MemorialHallTouched", 0.3f));
            hallButton.blackTransition = Animated("BlackTransition", 0f, 0f, 6f, 10f, root, "BlackTransition");

            var page = Kit.Sprite("FacebookButton", 0f, -3.6f, 1f, 1f, root);
            page.gameObject.AddComponent<FacebookButton>().touchAnimation = Kit.Anim(page.gameObject, false, Kit.Clip("FacebookTouched", 0.3f));

            // Started inactive, so its Awake (which starts its loop) runs when it pops up.
            var link = Inactive(Kit.Sprite("LinkButton", 2f, -3.6f, 1f, 1f, root).gameObject).AddComponent<LinkButton>();
            link.pressAnimation = Kit.Anim(link.gameObject, false, Kit.Clip("LinkTouched", 0.3f));
            // Matches the name of the clip given to pressAnimation just above.
            link.animationName = "LinkTouched";
            link.link = Link;

            // Five objects: the logo, TouchToStart, and the hall, page and link buttons.
            title.suddenEnable = new[] { title.logo.gameObject, touch.gameObject, hall.gameObject, page.gameObject, link.gameObject };

            Localized(root, touch.transform);

            // A seasonal decoration, shown only between its dates.
            var decoration = Kit.Sprite("NewYearDecoration", 2f, 4.5f, 1f, 0.5f, root).gameObject.AddComponent<EnableOnDeviceTime>();
            decoration.startYear = 2015;
            decoration.startMonth = 12;
            decoration.startDate = 24;
            decoration.endYear = 2016;
            decoration.endMonth = 1;
            decoration.endDate = 4;
            // The first entry is the sprite the renderer already has, from Kit.Sprite on this same
            // object; the second is a placeholder.
            decoration.gameObject.AddComponent<SpriteChanger>().sprites = new[] { decoration.GetComponent<SpriteRenderer>().sprite, UnityEngine.Sprite.Placeholder("NewYearDecoration2", 1f, 0.5f) };
        }

        /// <summary>The texts and pictures that follow the language.</summary>
        static void Localized(Transform root, Transform touch)
        {
            // A child of the TouchToStart sprite, placed at its origin.
            var label = Kit.Add<UILabel>("TouchToStartLabel", 0f, 0f, touch);
            var localized = label.gameObject.AddComponent<LocalizedUILabel>();
            localized.englishText = TouchToStartEnglish;
            localized.thaiText = TouchToStartThai;
            // Japanese reuses the English text; the version badge and the notes do the same.
            localized.japaneseText = TouchToStartEnglish;

            var logoText = Kit.Add<LanguageSetActive>("LogoText", 0f, 1.6f, root);
            logoText.englishGameObject = Kit.Obj("LogoTextEnglish", 0f, 0f, logoText.transform);
            logoText.thaiGameObject = Kit.Obj("LogoTextThai", 0f, 0f, logoText.transform);
            logoText.japaneseGameObject = Kit.Obj("LogoTextJapanese", 0f, 0f, logoText.transform);
            // On a squarer screen the logo texts rise a little.
            logoText.gameObject.AddComponent<SpriteRelateAspect>().offsetPositionToMaxScreen = new Vector3(0f, 0.4f, 0f);

            var subtitle = Kit.Add<SpriteRenderer>("Subtitle", 0f, 1.2f, root).gameObject.AddComponent<SpriteRendererLocalization>();
            subtitle.englishSprite = UnityEngine.Sprite.Placeholder("SubtitleEnglish", 3f, 0.4f);
            subtitle.thaiSprite = UnityEngine.Sprite.Placeholder("SubtitleThai", 3f, 0.4f);
            subtitle.japaneseSprite = UnityEngine.Sprite.Placeholder("SubtitleJapanese", 3f, 0.4f);

            var version = Kit.Add<UISprite>("VersionBadge", -2.2f, 4.6f, root).gameObject.AddComponent<UISpriteLocalization>();
            version.englishSpriteName = "version_en";
            version.thaiSpriteName = "version_th";
            version.japaneseSpriteName = "version_en";

            var note = Kit.Add<UILabel>("Note", 0f, -0.8f, root).gameObject.AddComponent<RandomNote>();
            // Two common notes and one rare note; Note fills in each entry's Japanese text.
            note.noteData = new[]
            {
                Note("Two players, one phone: hold your half!", "สองคน หนึ่งเครื่อง จับคนละครึ่งจอ!"),
                Note("Three points win the match.", "ได้สามแต้มชนะทั้งแมตช์"),
            };
            note.noteDataRare = new[] { Note("Some records hide in the memorial hall.", "บางสถิติซ่อนอยู่ในหอเกียรติยศ") };
        }

        /// <summary>The logo leans with the phone between its borders (TitleTiltRecognition).</summary>
        static void Tilt(Transform logo)
        {
            var tilt = logo.gameObject.AddComponent<TitleTiltRecognition>();
            tilt.leftBorder = Kit.Obj("TiltLeft", -0.3f, 2.5f, logo.parent).transform;
            tilt.rightBorder = Kit.Obj("TiltRight", 0.3f, 2.5f, logo.parent).transform;
            tilt.upBorder = Kit.Obj("TiltUp", 0f, 2.7f, logo.parent).transform;
            tilt.downBorder = Kit.Obj("TiltDown", 0f, 2.3f, logo.parent).transform;
            // The borders sit 0.3 left and right of the logo's x of 0 and 0.2 above and below its
            // y of 2.5, between 2.3 and 2.7.
            tilt.horizontalMax = 0.5f;
            tilt.verticalMax = 0.5f;
        }

        static RandomNote.RandomNoteData Note(string english, string thai)
        {
            // noteJapanese takes the English string.
            return new RandomNote.RandomNoteData { noteEnglish = english, noteThai = thai, noteJapanese = english };
        }

        static GameObject Inactive(GameObject go)
        {
            // Returns the same object, so calls can be chained while the object stays hidden at
            // build.
            go.SetActive(false);
            return go;
        }

        /// <summary>A blank sprite with an Animation of these clips (the first its default).</summary>
        static Animation Animated(string name, float x, float y, float w, float h, Transform parent, params string[] clips)
        {
            var sr = Kit.Sprite(name, x, y, w, h, parent);
            // Each clip lasts 1 second; names containing "Float" or "Swing" loop and the rest use
            // the default wrap mode, so "LogoFloat" loops and "LogoPopup" does not.
            return Kit.Anim(sr.gameObject, false, clips.Select(c => Kit.Clip(c, 1f, c.Contains("Float") || c.Contains("Swing") ? WrapMode.Loop : WrapMode.Default)).ToArray());
        }
    }
}

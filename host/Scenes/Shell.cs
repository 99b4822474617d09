using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The shell every minigame runs in: the shared AdditiveGameScene (pause, score, game camera,
    /// UI camera, music) and, in each game scene, the TutorialModule that teaches the game and then
    /// hands over to it through GenericEvents.
    /// </summary>
    public static class Shell
    {
        /// <summary>Teach pages per half that Tutorial builds.</summary>
        public const int PagesPerHalf = 2;

        /// <summary>
        /// The scene loaded with every game scene: PauseScreen with its two pause areas, ScoreManager
        /// with one score number per player, CameraControl with the game camera and game-set
        /// objects, the GameUICamera, and the music.
        /// </summary>
        [Scene("AdditiveGameScene")]
        static void AdditiveGameScene()
        {
            Kit.Pause();
            CameraControl control = Kit.GameCamera();
            System.Action<CameraControl> parts;
            if (GameCameraParts.TryGetValue(Application.loadedLevelName, out parts)) parts(control);
            var ui = Kit.Add<Camera>("GameUICamera");
            ui.transform.position = new Vector3(0f, 0f, -10f);
            ui.tag = "MainCamera";
            ui.gameObject.AddComponent<GameUICamera>();
            var score = Kit.Add<ScoreManager>("ScoreManager");
            typeof(ScoreManager).GetField("scoreNumberP1", Flags).SetValue(score, new[] { ScoreNumber("ScoreP1", -2.4f, -0.6f, 0f, score.transform) });
            typeof(ScoreManager).GetField("scoreNumberP2", Flags).SetValue(score, new[] { ScoreNumber("ScoreP2", 2.4f, 0.6f, 180f, score.transform) });
            Kit.Fill(Kit.Add<ScoreGauge>("ScoreGauge", 0f, 0f, score.transform));
            Kit.Music();
        }

        /// <summary>
        /// What a game scene puts on the game camera's CameraControl object, by the game scene's
        /// name: AdditiveGameScene builds that object after the game scene, so the game's recipe
        /// leaves this here (BombFencing's BFFollowBomb).
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, System.Action<CameraControl>> GameCameraParts =
            new System.Collections.Generic.Dictionary<string, System.Action<CameraControl>>();

        const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        static ScoreNumber ScoreNumber(string name, float x, float y, float turn, Transform parent)
        {
            var number = Kit.Add<ScoreNumber>(name, x, y, parent);
            number.transform.localRotation = Quaternion.Euler(0f, 0f, turn);
            number.gameObject.AddComponent<TextMesh>();
            return number;
        }

        /// <summary>
        /// Builds a game scene's TutorialModule (call it from the game's [Scene] recipe). It shows
        /// the intro (a tap after 1.2 s skips it), then PagesPerHalf teach pages on each half; a
        /// player turns a page by pressing the right half of their own half of the screen (world
        /// x &gt; 0, y &lt; 0 for P1, y &gt; 0 for P2) for at least two frames. Against the computer
        /// the upper half is ready by itself. Once both halves are ready it fires, through the
        /// GenericEvents it builds: Event1 one frame after the scene starts, Event2 after the black
        /// screen (~1.55 s after ready), Event3 at "Go!" (~1 + 1 s later), Event4 0.6 s after "Go!",
        /// when pausing switches to the match's double tap. Each wiring entry sends
        /// <c>message</c> to <c>receiver</c> when event <c>eventNumber</c> (1..4) fires; entries of
        /// one event are sent in the order given. The theme is the game's set in GameInfoList
        /// (set 1 → set0Theme). Needs AdditiveGameScene (loaded by the module when the scene is
        /// loaded alone).
        /// </summary>
        /// <example><code>
        /// var logic = Kit.Add&lt;SBLogic&gt;("SBLogic");
        /// Shell.Tutorial("StackBurger",
        ///     (1, logic.gameObject, "StopGameRoutine"),
        ///     (3, logic.gameObject, "SetPlayState"),
        ///     (3, logic.gameObject, "StartGameRoutine"));
        /// </code></example>
        public static TutorialModule Tutorial(string gameName, params (int eventNumber, GameObject receiver, string message)[] wiring)
        {
            var root = Kit.Obj("TutorialModule");
            var t = root.AddComponent<TutorialModule>();
            t.tutorialCamera = Kit.Add<Camera>("TutorialCamera", 0f, 0f, root.transform);
            t.tutorialCamera.transform.position = new Vector3(0f, 0f, -10f);
            t.tutorialCamera.tag = "MainCamera";

            GameInfo info = GameInfoList.Instance.GetInfoWithName(gameName);
            t.selectedTheme = info != null ? info.gameSet - 1 : 0;
            t.set0Theme = Theme(new Color(1f, 0.8f, 0.2f), new Color(0.9f, 0.4f, 0.1f), new Color(0.6f, 0.2f, 0.1f), Color.white);
            t.set1Theme = Theme(new Color(0.3f, 0.8f, 1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.1f, 0.4f), Color.yellow);

            var events = root.AddComponent<GenericEvents>();
            events.event1 = Calls(wiring, 1);
            events.event2 = Calls(wiring, 2);
            events.event3 = Calls(wiring, 3);
            events.event4 = Calls(wiring, 4);
            t.events = events;

            t.tutorialBG = Kit.Obj("TutorialBG", 0f, 0f, root.transform);
            t.blackBG = Kit.Sprite("TutorialBlack", 0f, 0f, 6f, 10f, root.transform).gameObject;
            t.blackBG.SetActive(false);
            t.directionalLight = Kit.Add<Light>("TutorialLight", 0f, 0f, root.transform);

            // Everything below goes away when both halves are ready.
            Transform stage = Kit.Obj("TutorialStage", 0f, 0f, root.transform).transform;
            t.disableWhenReady = new[] { stage.gameObject };
            t.bg = Kit.Sprite("TutorialStripeBG", 0f, 0f, 6f, 10f, stage);
            t.letterBoxLeft = Kit.Obj("TutorialLetterBoxLeft", -2.8f, 0f, stage);
            t.letterBoxRight = Kit.Obj("TutorialLetterBoxRight", 2.8f, 0f, stage);
            t.spinStripe = Kit.Anim(Kit.Obj("SpinStripe", 0f, 0f, stage), false, Kit.Clip("SpinStripe"));
            t.hows = Pair<Animation>("How", 0.8f, stage, (go, upper) => Kit.Anim(go, false, Kit.Clip("HowIn"), Kit.Clip("SlideToRight")));
            t.tos = Pair<Animation>("To", 0.5f, stage, (go, upper) => Kit.Anim(go, false, Kit.Clip("ToIn"), Kit.Clip("SlideToRight")));
            t.plays = Pair<Animation>("PlayWord", 0.2f, stage, (go, upper) => Kit.Anim(go, false, Kit.Clip("PlayIn"), Kit.Clip("SlideToRight")));
            foreach (Animation a in t.hows.Concat(t.tos).Concat(t.plays)) a.GetComponent<SpriteRenderer>().enabled = false;
            t.bigs = Pair<Animation>("Big", 2.5f, stage, (go, upper) => Kit.Anim(go, false, Kit.Clip("BigIn")));
            t.rims = Pair<Animation>("Rim", 4.6f, stage, (go, upper) => Kit.Anim(go, false, Kit.Clip("RimIn")));
            t.bigColors = t.bigs.Select(a => a.GetComponent<SpriteRenderer>()).ToArray();
            t.rimColors = t.rims.Select(a => a.GetComponent<SpriteRenderer>()).ToArray();
            t.brightRimColors = Pair<SpriteRenderer>("BrightRim", 4.8f, stage, (go, upper) => go.GetComponent<SpriteRenderer>());
            t.stripScrollers = new[] { Scroller("StripScroller0", -4.0f, stage), Scroller("StripScroller1", 4.0f, stage) };
            t.howToPlayScrollers = new[]
            {
                Scroller("HowToPlayScrollerBelow0", -4.3f, stage), Scroller("HowToPlayScrollerBelow1", -0.3f, stage),
                Scroller("HowToPlayScrollerAbove0", 4.3f, stage), Scroller("HowToPlayScrollerAbove1", 0.3f, stage),
            };

            t.ldb = Spine("TutorialSpineBelow", -1.5f, -3.2f, stage);
            t.bbj = Spine("TutorialSpineAbove", 1.5f, 3.2f, stage);

            t.imagePositionBelow = Kit.Obj("ImagePositionBelow", 0f, -2.2f, stage).transform;
            t.imagePositionAbove = Kit.Obj("ImagePositionAbove", 0f, 2.2f, stage).transform;
            t.teachPagesDown = Pages(gameName, false, stage);
            t.teachPagesUp = Pages(gameName, true, stage);
            t.triangleBelow = Kit.Sprite("TriangleBelow", 1.4f, -2.6f, 0.4f, 0.4f, stage).gameObject;
            t.triangleAbove = Kit.Sprite("TriangleAbove", 1.4f, 2.6f, 0.4f, 0.4f, stage).gameObject;
            t.triangleAbove.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            t.triangleColorBelow = t.triangleBelow.GetComponent<SpriteRenderer>();
            t.triangleColorAbove = t.triangleAbove.GetComponent<SpriteRenderer>();
            t.triangleBelow.SetActive(false);
            t.triangleAbove.SetActive(false);
            t.subtitleBelow = Subtitle("SubtitleBelow", -0.9f, stage);
            t.subtitleAbove = Subtitle("SubtitleAbove", 0.9f, stage);

            t.readyBelow = Ready("TutorialReadyBelow", -4f, stage);
            t.readyAbove = Ready("TutorialReadyAbove", 4f, stage);
            t.readyBelowColor = Kit.Sprite("TutorialReadyBelowColor", 0f, -4f, 5f, 1f, stage);
            t.readyAboveColor = Kit.Sprite("TutorialReadyAboveColor", 0f, 4f, 5f, 1f, stage);

            // "Ready" and "Go" show over the game after the stage is gone; against the computer only
            // the first (P1's) of each pair shows.
            t.ready = Pair<SpriteRenderer>("ReadyWord", 1f, root.transform, (go, upper) => Word(go, "Ready"));
            t.go = Pair<SpriteRenderer>("GoWord", 1f, root.transform, (go, upper) => Word(go, "Go"));
            t.goForces = Pair<FXAnimation>("GoForce", 1f, root.transform, (go, upper) => Stills(go));
            Kit.Fill(Kit.Add<VoteSkipBar>("VoteSkipBar", 0f, 0f, stage));
            return t;
        }

        static TutorialModule.TutorialColorTheme Theme(Color smallBar, Color bg, Color strip, Color highlight)
        {
            return new TutorialModule.TutorialColorTheme { smallBarColor = smallBar, bgColor = bg, stripColor = strip, highlightColor = highlight };
        }

        static GenericEvents.Call[] Calls((int eventNumber, GameObject receiver, string message)[] wiring, int n)
        {
            return wiring.Where(w => w.eventNumber == n).Select(w => new GenericEvents.Call { receiver = w.receiver, message = w.message }).ToArray();
        }

        /// <summary>Two sprites, P1's (index 0, lower half) and P2's (turned, upper half), at ±y.</summary>
        static T[] Pair<T>(string name, float y, Transform parent, System.Func<GameObject, bool, T> make)
        {
            return new[] { false, true }.Select(upper =>
            {
                SpriteRenderer sr = Kit.Sprite(name + (upper ? "Above" : "Below"), 0f, upper ? y : -y, 5f, 0.6f, parent);
                if (upper) sr.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                return make(sr.gameObject, upper);
            }).ToArray();
        }

        /// <summary>The "Go!" force lines: their sprite shows at once, held for a moment.</summary>
        static FXStills Stills(GameObject go)
        {
            var sr = go.GetComponent<SpriteRenderer>();
            sr.enabled = false;
            var stills = go.AddComponent<FXStills>();
            stills.sprites = new[] { sr };
            return stills;
        }

        static SpriteRenderer Word(GameObject go, string clip)
        {
            var sr = go.GetComponent<SpriteRenderer>();
            sr.enabled = false;
            Kit.Anim(go, false, Kit.Clip(clip));
            return sr;
        }

        static HorizontalScroller Scroller(string name, float y, Transform parent)
        {
            var h = Kit.Add<HorizontalScroller>(name, 0f, y, parent);
            SpriteRenderer strip = Kit.Sprite(name + "Strip", 0f, 0f, 3f, 0.4f, h.transform);
            h.thingsToScroll = new[] { strip.transform };
            h.spritesForEffects = new[] { strip };
            h.scrollingSpeed = 3f;
            h.spawnDelay = 1f;
            h.xLeft = -4.5f;
            h.xRight = 4.5f;
            h.toRight = y < 0f;
            h.spawnPosition = Kit.Obj(name + "Spawn", h.toRight ? -4.5f : 4.5f, 0f, h.transform).transform;
            return Kit.Fill(h);
        }

        static TutorialSpine Spine(string name, float x, float y, Transform parent)
        {
            var go = Kit.Obj(name, x, y, parent);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SkeletonAnimation>();
            Kit.Anim(go, false, Kit.Clip("CharacterJumpIn"), Kit.Clip("CharacterBounce"), Kit.Clip("CharacterRunAway"), Kit.Clip("CharacterReady"));
            return go.AddComponent<TutorialSpine>();
        }

        static TeachPage[] Pages(string gameName, bool upper, Transform parent)
        {
            return Enumerable.Range(1, PagesPerHalf).Select(i =>
            {
                string name = "TeachPage" + (upper ? "Above" : "Below") + i;
                var page = Kit.Add<TeachPage>(name, 0f, upper ? 2.2f : -2.2f, parent);
                if (upper) page.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                SpriteRenderer image = Kit.Sprite(name + "Image", 0f, 0f, 3f, 2f, page.transform);
                Kit.Anim(image.gameObject, false, Kit.Clip("TutorialSlideIn", 0.3f), Kit.Clip("TutorialSlideOut", 0.3f));
                string text = "How to play " + gameName + " (" + i + "/" + PagesPerHalf + ")";
                page.explainText = new StringLocalized { englishText = text, thaiText = text, japaneseText = text };
                return page;
            }).ToArray();
        }

        static TutorialSubtitle Subtitle(string name, float y, Transform parent)
        {
            var s = Kit.Add<TutorialSubtitle>(name, 0f, y, parent);
            s.label = s.gameObject.AddComponent<UILabel>();
            s.label.enabled = false;
            return s;
        }

        static TutorialReady Ready(string name, float y, Transform parent)
        {
            SpriteRenderer sr = Kit.Sprite(name, 0f, y, 5f, 1f, parent);
            sr.enabled = false;
            Kit.Anim(sr.gameObject, false, Kit.Clip("TutorialReadyPulse"), Kit.Clip("TutorialReadyAnimation"));
            return sr.gameObject.AddComponent<TutorialReady>();
        }
    }
}

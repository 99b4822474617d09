using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What the scene recipes build with: named objects, blank sprites, clips, and the scene
    /// pieces every screen shares (the game camera with CameraControl, the music, the pause
    /// objects, the sound-effect prefab). Art is blank.
    /// </summary>
    public static class Kit
    {
        public static GameObject Obj(string name, float x = 0f, float y = 0f, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        public static T Add<T>(string name, float x = 0f, float y = 0f, Transform parent = null) where T : Component
        {
            return Obj(name, x, y, parent).AddComponent<T>();
        }

        /// <summary>An object with a blank sprite of w × h world units, centred on it.</summary>
        public static SpriteRenderer Sprite(string name, float x = 0f, float y = 0f, float w = 1f, float h = 1f, Transform parent = null)
        {
            var sr = Add<SpriteRenderer>(name, x, y, parent);
            sr.sprite = UnityEngine.Sprite.Placeholder(name, w, h);
            return sr;
        }

        /// <summary>A blank clip; curves and events may be added to it.</summary>
        public static AnimationClip Clip(string name, float length = 1f, WrapMode wrap = WrapMode.Default)
        {
            return new AnimationClip(name, length) { wrapMode = wrap };
        }

        /// <summary>An Animation holding these clips; the first is its default clip.</summary>
        public static Animation Anim(GameObject go, bool playAutomatically, params AnimationClip[] clips)
        {
            var a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            a.playAutomatically = playAutomatically;
            foreach (AnimationClip c in clips) a.AddClip(c, c.name);
            return a;
        }

        /// <summary>
        /// Fills a component's unset object fields with blank objects under it (a component on its
        /// own child named as the field), as a scene file would have set them, so recipes set only
        /// what the scripts read. Arrays stay as they are.
        /// </summary>
        public static T Fill<T>(T c) where T : Component
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(UnityEngine.Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || !UnityEngine.Object.ReferenceEquals(f.GetValue(c), null)) continue;
                    f.SetValue(c, Blank(f.FieldType, f.Name, c.transform));
                }
            }
            return c;
        }

        /// <summary>A blank object of this type on a new child named name.</summary>
        public static UnityEngine.Object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(Sprite)) return UnityEngine.Sprite.Placeholder(name, 1f, 1f);
            if (type == typeof(AudioClip)) return AudioClip.Placeholder(name);
            if (type == typeof(AnimationClip)) return Clip(name);
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return null;
            if (type == typeof(Renderer) || type == typeof(SpriteRenderer)) return Sprite(name, 0f, 0f, 1f, 1f, parent);
            GameObject go = Obj(name, 0f, 0f, parent);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component comp = go.AddComponent(type == typeof(Component) || type == typeof(Behaviour) ? typeof(MonoBehaviour) : type);
            return comp;
        }

        /// <summary>n blank components of this type, named name0, name1, … under parent.</summary>
        public static T[] Many<T>(string name, int n, Transform parent) where T : Component
        {
            return Enumerable.Range(0, n).Select(i => (T)Blank(typeof(T), name + i, parent)).ToArray();
        }

        /// <summary>
        /// The game camera (orthographic, size 5, tagged MainCamera) under CameraControl, with the
        /// flash overlay, letterboxes, white swipes and game-set banners its methods use.
        /// </summary>
        public static CameraControl GameCamera()
        {
            var root = Obj("CameraControl");
            root.transform.position = new Vector3(0f, 0f, -10f);
            var cam = Add<Camera>("Main Camera", 0f, 0f, root.transform);
            cam.tag = "MainCamera";
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            Anim(cam.gameObject, false, Clip("CameraAnimation"));
            var control = root.AddComponent<CameraControl>();
            control.camera = cam;
            control.whiteFlash = Sprite("WhiteFlash", 0f, 0f, 6f, 10f, root.transform).gameObject;
            control.letterBoxes = Many<SpriteRenderer>("LetterBox", 2, root.transform);
            control.whiteSwipes = Many<SpriteRenderer>("WhiteSwipe", 2, root.transform);
            foreach (SpriteRenderer sr in control.letterBoxes.Concat(control.whiteSwipes)) Anim(sr.gameObject, false, Clip(sr.name));
            control.gameSet = Many<Animation>("GameSet", 2, root.transform);
            control.gameSetBright = Many<SpriteRenderer>("GameSetBright", 2, root.transform);
            control.gameSetDark = Many<SpriteRenderer>("GameSetDark", 2, root.transform);
            return control;
        }

        /// <summary>The disco ball: its two-frame idle animation and its spin frames.</summary>
        public static DiscoBall DiscoBall(float x, float y)
        {
            SpriteRenderer sr = Sprite("DiscoBall", x, y, 1f, 1f);
            Fill(sr.gameObject.AddComponent<SpriteTwoFrame>());
            return Fill(sr.gameObject.AddComponent<DiscoBall>());
        }

        /// <summary>The music: MusicPlayer with its BgmPlayer and AudioSource.</summary>
        public static MusicPlayer Music(MusicPlayer.MusicType type = MusicPlayer.MusicType.Fun)
        {
            var go = Obj("MusicPlayer");
            go.AddComponent<AudioSource>();
            go.AddComponent<BgmPlayer>();
            var music = go.AddComponent<MusicPlayer>();
            music.music = type;
            return music;
        }

        /// <summary>The prefab SoundEffectPlayer.Instance makes when a scene holds none: every sound a blank clip.</summary>
        [Resource("+SoundEffectPlayer")]
        static GameObject SoundEffectPlayerPrefab()
        {
            var go = Obj("+SoundEffectPlayer");
            go.AddComponent<AudioSource>();
            var player = go.AddComponent<SoundEffectPlayer>();
            foreach (FieldInfo f in typeof(SoundEffectPlayer).GetFields().Where(f => f.FieldType == typeof(SoundEffect)))
            {
                f.SetValue(player, new SoundEffect { audioClip = AudioClip.Placeholder(f.Name) });
            }
            return go;
        }

        /// <summary>
        /// The pause objects: PauseScreen with its panel, the two pause areas (the upper one
        /// reversed) at the screen's corners with their buttons, and the resume and title areas.
        /// </summary>
        public static PauseScreen Pause(bool useGameTheme = true)
        {
            var root = Obj("PauseScreen");
            var pauseCam = Add<Camera>("PauseCamera", 0f, 0f, root.transform);
            pauseCam.transform.position = new Vector3(0f, 0f, -10f);
            var screen = Add<UIPanel>("PausePanel", 0f, 0f, root.transform);
            var pause = root.AddComponent<PauseScreen>();
            pause.useGameTheme = useGameTheme;
            pause.pauseCamera = pauseCam;
            pause.screen = screen;
            pause.touchAreaResume = Sprite("TouchAreaResume", 0f, -1.5f, 4f, 2f, screen.transform);
            pause.touchAreaTitle = Sprite("TouchAreaTitle", 0f, 1.5f, 4f, 2f, screen.transform);
            pause.pauseBelow = PauseArea("PauseBelow", 2.3f, -4.5f, false, pauseCam, root.transform);
            pause.pauseAbove = PauseArea("PauseAbove", -2.3f, 4.5f, true, pauseCam, root.transform);
            foreach (string clip in new[] { "circleTitleAnim", "circleResumeAnim", "blackFade" })
            {
                var a = Add<Animation>(clip, 0f, 0f, screen.transform);
                Anim(a.gameObject, false, Clip(clip));
                if (clip == "blackFade") a.gameObject.AddComponent<UISprite>();
                typeof(PauseScreen).GetField(clip).SetValue(pause, a);
            }
            Fill(pause);
            return pause;
        }

        static PSPauseArea PauseArea(string name, float x, float y, bool reverse, Camera cam, Transform parent)
        {
            var area = Add<PSPauseArea>(name, x, y, parent);
            area.isReverse = reverse;
            area.pauseCamera = cam;
            area.touchArea = Sprite(name + "Touch", 0f, 0f, 1f, 1f, area.transform);
            area.pauseButton = Fill(Add<PauseButton>(name + "Button", 0f, 0f, area.transform));
            Anim(area.pauseButton.pauseAnim.gameObject, false, Clip("PauseButton"));
            return area;
        }
    }
}

// Stand-in for the engine (UnityEngine): sound, particles, text meshes, lights and gizmos as plain
// state (nothing is heard or drawn), and the immediate-mode GUI's buttons laid out in call order,
// which a host click presses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder sound of a given length.</summary>
    public class AudioClip : Object
    {
        public float length = 1f;

        public static AudioClip Placeholder(string name, float length = 1f)
        {
            return new AudioClip { name = name ?? "", length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        bool playing, paused;
        float startedAt;
        /// <summary>The clip last played as a one-shot.</summary>
        public AudioClip lastOneShot;

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                return loop || Object.IsNull(clip) || Time.realtimeSinceStartup - startedAt < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { lastOneShot = c; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Simulate(float t) { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class GUILayoutOption
    {
    }

    /// <summary>The GUI pass of a frame: buttons in the order OnGUI lays them out.</summary>
    public static class GUI
    {
        static readonly List<string> pendingClicks = new List<string>();
        static string clickNow;

        /// <summary>The labels of the buttons laid out in the last GUI pass.</summary>
        public static readonly List<string> Buttons = new List<string>();
        static readonly List<string> building = new List<string>();

        /// <summary>Presses the button with this label in the next GUI pass (a host click).</summary>
        public static void Click(string label) { pendingClicks.Add(label); }

        internal static void BeginPass()
        {
            building.Clear();
            clickNow = pendingClicks.Count > 0 ? pendingClicks[0] : null;
        }

        internal static void EndPass()
        {
            Buttons.Clear();
            Buttons.AddRange(building);
            if (clickNow != null && building.Count > 0) pendingClicks.Remove(clickNow);
        }

        internal static bool Button(string label)
        {
            building.Add(label);
            if (clickNow == label)
            {
                pendingClicks.Remove(label);
                clickNow = null;
                return true;
            }
            return false;
        }
    }

    public static class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}

// Stand-in for the engine (UnityEngine): the phone's touch screen and keys. A host puts fingers
// down, moves and lifts them; each frame reports them as touches (Began on the first frame, Moved
// or Stationary while held, Ended on the frame a finger lifts), and the mouse follows the first
// touch, as on a phone.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, C = 99, V = 118, X = 120, Z = 122 }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        sealed class Finger
        {
            public int id;
            public Vector2 position, reported;
            public bool began = true, lifting;
        }

        static readonly List<Finger> fingers = new List<Finger>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysThisFrame = new HashSet<KeyCode>();
        static Touch[] current = new Touch[0];
        static Vector3 lastMouse;

        static Input()
        {
            Engine.FrameStart += NewFrame;
            Engine.OnReset += () =>
            {
                fingers.Clear();
                pendingKeys.Clear();
                keysThisFrame.Clear();
                current = new Touch[0];
                lastMouse = Vector3.zero;
            };
        }

        /// <summary>Puts finger id down at a screen point in pixels.</summary>
        public static void FingerDown(int id, Vector2 screenPosition)
        {
            fingers.RemoveAll(f => f.id == id);
            fingers.Add(new Finger { id = id, position = screenPosition, reported = screenPosition });
        }

        public static void FingerMove(int id, Vector2 screenPosition)
        {
            foreach (Finger f in fingers.Where(f => f.id == id)) f.position = screenPosition;
        }

        public static void FingerUp(int id)
        {
            foreach (Finger f in fingers.Where(f => f.id == id)) f.lifting = true;
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        static void NewFrame()
        {
            var list = new List<Touch>();
            foreach (Finger f in fingers.ToList())
            {
                TouchPhase phase;
                if (f.began)
                {
                    phase = TouchPhase.Began;
                    f.began = false;
                }
                else if (f.lifting)
                {
                    phase = TouchPhase.Ended;
                    fingers.Remove(f);
                }
                else phase = f.position.x == f.reported.x && f.position.y == f.reported.y ? TouchPhase.Stationary : TouchPhase.Moved;
                f.reported = f.position;
                list.Add(new Touch { fingerId = f.id, position = f.position, phase = phase });
            }
            current = list.ToArray();
            if (current.Length > 0) lastMouse = current[0].position;
            keysThisFrame.Clear();
            keysThisFrame.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }

        public static Vector3 mousePosition { get { return lastMouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began; }
        public static bool GetMouseButton(int button) { return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Ended; }

        public static bool GetKeyDown(KeyCode key) { return keysThisFrame.Contains(key); }
        /// <summary>
        /// A key pressed through PressKey counts for exactly one frame, so GetKey gives the same
        /// answer as GetKeyDown. In the engine, GetKey stays true on every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keysThisFrame.Contains(key); }
    }
}

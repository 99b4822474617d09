// Stand-in for the engine (UnityEngine): the legacy Animation component and its clips, curves and
// events, and the Animator as plain state. Clip art is missing: a name the object has no clip for
// gets a blank placeholder clip of one second. A clip may carry curves on a Transform's local
// position or a Renderer's enabled flag, sampled while it plays, and events that send a message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>A curve through its keys, linear between them and held beyond the ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        [Serializable]
        internal class Binding
        {
            public string path;
            public Type type;
            public string property;
            public AnimationCurve curve;
        }

        internal readonly List<Binding> bindings = new List<Binding>();
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Default;

        public AnimationClip() { }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>A curve on "localPosition.x|y|z" of a Transform or "m_Enabled" of a Renderer, at a child path ("" = the object itself).</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
        }

        public void AddEvent(AnimationEvent e) { events.Add(e); }
    }

    [Serializable]
    public class AnimationState
    {
        internal Animation owner;
        internal AnimationClip clipRef;
        internal bool playing;
        public string name;
        public float speed = 1f;
        public float time;
        /// <summary>
        /// Weight plays no part in sampling here, so playing states on different layers do not
        /// blend by weight as they do in Unity.
        /// </summary>
        public float weight = 1f;
        public int layer;
        public WrapMode wrapMode;
        public bool enabled { get { return playing; } set { playing = value; } }
        public float length { get { return clipRef.length; } }
        public AnimationClip clip { get { return clipRef; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        readonly List<string> queue = new List<string>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        bool wasActive;

        static Animation()
        {
            Engine.AfterUpdate += StepAll;
        }

        /// <summary>Adds a clip (the host's way of giving an object the clips its scene file had).</summary>
        public void AddClip(AnimationClip c, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { owner = this, clipRef = c, name = newName, wrapMode = c.wrapMode });
            if (Object.IsNull(clip)) clip = c;
        }

        public AnimationClip GetClip(string n)
        {
            AnimationState s = states.FirstOrDefault(x => x.name == n);
            return s == null ? null : s.clipRef;
        }

        public AnimationState this[string n] { get { return State(n); } }

        AnimationState State(string n)
        {
            AnimationState s = states.FirstOrDefault(x => x.name == n);
            if (s == null)
            {
                // A name with no clip gets a blank one-second clip here, so the indexer and Play
                // never fail; Unity returns null from the indexer and makes Play return false
                // instead.
                AddClip(new AnimationClip(n, 1f), n);
                s = states.Last();
            }
            return s;
        }

        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        public bool isPlaying { get { return states.Any(s => s.playing); } }
        public bool IsPlaying(string n) { return states.Any(s => s.name == n && s.playing); }

        /// <summary>
        /// With no default clip this plays the first added state, or a placeholder named Default,
        /// where Unity would play nothing and return false.
        /// </summary>
        public bool Play() { return Play(Object.IsNull(clip) ? (states.Count > 0 ? states[0].name : "Default") : DefaultName()); }

        string DefaultName()
        {
            AnimationState s = states.FirstOrDefault(x => x.clipRef == clip);
            return s != null ? s.name : clip.name;
        }

        public bool Play(string n) { return Play(n, PlayMode.StopSameLayer); }

        public bool Play(string n, PlayMode mode)
        {
            AnimationState s = State(n);
            foreach (AnimationState o in states)
            {
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) Halt(o);
            }
            queue.Clear();
            s.playing = true;
            Sample(s);
            return true;
        }

        /// <summary>
        /// Both CrossFade overloads start the clip at once with no blending, unlike Unity, which
        /// fades it in over fadeLength while the others fade out.
        /// </summary>
        public bool CrossFade(string n) { return Play(n); }
        public bool CrossFade(string n, float fadeLength) { return Play(n); }

        public AnimationState PlayQueued(string n) { return PlayQueued(n, QueueMode.CompleteOthers); }

        public AnimationState PlayQueued(string n, QueueMode mode)
        {
            AnimationState s = State(n);
            if (mode == QueueMode.PlayNow || !isPlaying)
            {
                s.time = 0f;
                Play(n);
            }
            else queue.Add(n);
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in states) Halt(s);
            queue.Clear();
        }

        public void Stop(string n)
        {
            foreach (AnimationState s in states.Where(x => x.name == n)) Halt(s);
        }

        static void Halt(AnimationState s)
        {
            s.playing = false;
            s.time = 0f;
        }

        static void StepAll()
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                Animation a = go.GetComponent<Animation>();
                if (a != null) a.Step();
            }
        }

        void Step()
        {
            bool active = gameObject.activeInHierarchy && enabled;
            if (active && !wasActive && playAutomatically && !Object.IsNull(clip) && !isPlaying) Play();
            wasActive = active;
            if (!active) return;
            foreach (AnimationState s in states.Where(x => x.playing).ToList()) Advance(s);
            if (!isPlaying && queue.Count > 0)
            {
                string next = queue[0];
                queue.RemoveAt(0);
                State(next).time = 0f;
                State(next).playing = true;
                Sample(State(next));
            }
        }

        void Advance(AnimationState s)
        {
            float before = s.time;
            s.time += Time.deltaTime * s.speed;
            WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            foreach (AnimationEvent e in s.clipRef.events.ToList())
            {
                bool crossed = s.speed >= 0 ? before < e.time && s.time >= e.time || before == 0f && e.time == 0f && s.time > 0f
                                            : before > e.time && s.time <= e.time;
                if (crossed) gameObject.SendMessage(e.functionName);
            }
            if (!s.playing) return;
            bool ended = s.speed >= 0 ? s.time >= s.length : s.time <= 0f;
            if (ended)
            {
                if (mode == WrapMode.Loop) s.time = Mathf.Repeat(s.time, s.length);
                else if (mode == WrapMode.PingPong) { s.speed = -s.speed; s.time = Mathf.Clamp(s.time, 0f, s.length); }
                else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
                else
                {
                    s.time = Mathf.Clamp(s.time, 0f, s.length);
                    Sample(s);
                    Halt(s);
                    return;
                }
            }
            Sample(s);
        }

        void Sample(AnimationState s)
        {
            float t = Mathf.Clamp(s.time, 0f, s.length);
            foreach (AnimationClip.Binding b in s.clipRef.bindings)
            {
                Transform target = transform;
                if (!string.IsNullOrEmpty(b.path))
                {
                    foreach (string part in b.path.Split('/')) target = target == null ? null : target.Find(part);
                }
                if (target == null) continue;
                float v = b.curve.Evaluate(t);
                if (typeof(Renderer).IsAssignableFrom(b.type))
                {
                    var r = target.GetComponent(b.type) as Renderer;
                    if (r != null) r.enabled = v > 0.5f;
                    continue;
                }
                Vector3 p = target.localPosition;
                if (b.property.EndsWith(".x")) p.x = v;
                else if (b.property.EndsWith(".y")) p.y = v;
                else if (b.property.EndsWith(".z")) p.z = v;
                target.localPosition = p;
            }
        }

        internal override void CopyTo(Component clone, Cloner cloner)
        {
            var a = (Animation)clone;
            foreach (AnimationState s in states)
            {
                a.states.Add(new AnimationState { owner = a, clipRef = s.clipRef, name = s.name, speed = s.speed, time = s.time, weight = s.weight, layer = s.layer, wrapMode = s.wrapMode, playing = s.playing });
            }
            a.queue.AddRange(queue);
        }
    }

    /// <summary>
    /// Only names are recorded here: Play, CrossFade and SetTrigger store a string and nothing
    /// runs, unlike Unity's Animator, which drives a state machine from its controller.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>The state last played or faded to, and the last trigger set.</summary>
        public string currentState, lastTrigger;

        public void SetTrigger(string n) { lastTrigger = n; }
        public void Play(string stateName) { currentState = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { currentState = stateName; }
    }
}

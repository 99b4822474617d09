// Stand-in for the Spine runtime and spine-unity 2.x (skeletal animation): SkeletonAnimation and
// Spine's AnimationState/TrackEntry/Skeleton as plain state. There is no skeleton data: every
// animation is a placeholder one second long. Per track the state keeps the current animation,
// its loop flag, its time and the animations queued after it; a non-looping animation with
// nothing queued ends after its second and leaves the track empty, as Spine does.
using System;
using UnityEngine;

namespace Spine
{
    /// <summary>One animation playing, or queued, on a track.</summary>
    [Serializable]
    public class TrackEntry
    {
        /// <summary>Every placeholder animation lasts this long (seconds of animation time).</summary>
        public const float PlaceholderDuration = 1f;

        internal string animation;
        internal bool loop;
        internal float time;
        internal float delay;
        internal TrackEntry next;

        /// <summary>The animation's name (Spine's real TrackEntry holds the Animation object; its name is all there is here).</summary>
        public string Animation { get { return animation; } }
        public bool Loop { get { return loop; } set { loop = value; } }
        /// <summary>Seconds of animation time since it started.</summary>
        public float Time { get { return time; } set { time = value; } }
        /// <summary>For a queued entry: the time on the entry before it at which it starts.</summary>
        public float Delay { get { return delay; } set { delay = value; } }
        public float EndTime { get { return PlaceholderDuration; } }
        /// <summary>The entry queued after this one, or null.</summary>
        public TrackEntry Next { get { return next; } }

        public override string ToString() { return animation ?? "<none>"; }
    }

    /// <summary>The animations playing on each track, advanced by Update.</summary>
    [Serializable]
    public class AnimationState
    {
        System.Collections.Generic.List<TrackEntry> tracks = new System.Collections.Generic.List<TrackEntry>();
        float timeScale = 1f;

        /// <summary>Multiplies every delta given to Update.</summary>
        public float TimeScale { get { return timeScale; } set { timeScale = value; } }

        /// <summary>Plays the animation now on the track, dropping the current one and its queue.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            CheckName(animationName);
            var entry = new TrackEntry { animation = animationName, loop = loop };
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last one on the track. A delay of 0 or less means "when the
        /// entry before it ends" (plus the delay); with an empty track it starts now.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            CheckName(animationName);
            var entry = new TrackEntry { animation = animationName, loop = loop };
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            if (delay <= 0f) delay += last.EndTime;
            entry.delay = delay;
            return entry;
        }

        /// <summary>The entry playing on the track, or null when the track is empty.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= 0 && trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        /// <summary>Advances every track by delta seconds (times TimeScale), starting queued entries whose time came.</summary>
        public void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                current.time += delta;
                while (current.next != null && current.time >= current.next.delay)
                {
                    TrackEntry next = current.next;
                    next.time = current.time - next.delay;
                    current.next = null;
                    tracks[i] = next;
                    current = next;
                }
                if (current.next == null && !current.loop && current.time >= current.EndTime) tracks[i] = null;
            }
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex");
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
        }

        static void CheckName(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
        }
    }

    /// <summary>The skeleton: only its skin is kept.</summary>
    [Serializable]
    public class Skeleton
    {
        string skinName;

        /// <summary>Sets the skin by name (Spine throws for an unknown skin; with no skeleton data every name is accepted).</summary>
        public void SetSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException("skinName");
            this.skinName = skinName;
        }

        /// <summary>The name of the current skin, or null before SetSkin.</summary>
        public string SkinName { get { return skinName; } }
    }
}

/// <summary>
/// spine-unity's component: plays a skeleton's animations. The state and skeleton exist as soon as
/// the component does, and the state advances each frame by Time.deltaTime * timeScale (and the
/// state's own TimeScale) while the component is enabled, as spine-unity's Update does.
/// </summary>
public class SkeletonAnimation : MonoBehaviour
{
    public float timeScale = 1f;
    public bool loop;
    public Spine.AnimationState state = new Spine.AnimationState();
    public Spine.Skeleton skeleton = new Spine.Skeleton();
    [SerializeField] string _animationName;

    /// <summary>
    /// The animation on track 0. Setting it to a new name plays it with the component's loop flag;
    /// setting the name it was last set to does nothing; null or "" clears track 0 (as spine-unity does).
    /// </summary>
    public string AnimationName
    {
        get
        {
            Spine.TrackEntry entry = state.GetCurrent(0);
            return entry == null ? null : entry.Animation;
        }
        set
        {
            if (_animationName == value) return;
            _animationName = value;
            if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
            else state.SetAnimation(0, value, loop);
        }
    }

    void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}

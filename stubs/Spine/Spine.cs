// Stand-in for the Spine runtime (Spine, Spine.Unity): named animations and track entries, no rendering.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class SkeletonData
    {
        public List<Animation> animations = new List<Animation>();

        public Animation FindAnimation(string animationName) { return animations.Find(a => a.name == animationName); }
    }

    public class Skeleton
    {
        public SkeletonData data = new SkeletonData();
    }

    public class TrackEntry
    {
        public Animation Animation;
        public float trackTime;
    }

    public class AnimationState
    {
        internal Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out var e) ? e : null; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        public AnimationState AnimationState { get; } = new AnimationState();

        public string AnimationName
        {
            // Any name, even one not found, replaces track 0; the entry's trackTime stays 0 here,
            // while Spine advances it on each update.
            set { AnimationState.tracks[0] = new TrackEntry { Animation = skeleton.data.FindAnimation(value) }; }
        }
    }
}

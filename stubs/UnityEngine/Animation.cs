// Stand-in for the Unity engine (UnityEngine): legacy Animation as a record of what plays, nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationPlayMode { Stop = 0 }

    public class AnimationClip : Object
    {
        public float length;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public AnimationClip clip;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        [SerializeField] List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] public List<string> played = new List<string>();

        void OnEnable()
        {
            if (playAutomatically && clip != null) Play();
        }

        public bool Play() => clip != null && Play(clip.name);
        // Names without a clip are played too, so a built scene needs no clips to record them.
        public bool Play(string animation)
        {
            played.Add(animation);
            return true;
        }
        /// <summary>
        /// The mode is ignored: nothing is stopped, so other names stay in played; Unity's Play
        /// stops other animations by mode.
        /// </summary>
        public bool Play(string animation, PlayMode mode) => Play(animation);
        public bool Play(string animation, AnimationPlayMode mode) => Play(animation);
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            Play(animation);
            return states.Find(s => s.name == animation);
        }
        /// <summary>
        /// Stop does nothing here; Unity's Stop stops every playing animation.
        /// </summary>
        public void Stop() { }
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }
        public AnimationClip GetClip(string name) => states.Find(s => s.name == name)?.clip;
        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }
}

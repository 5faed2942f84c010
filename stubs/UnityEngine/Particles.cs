// Stand-in for the Unity engine (UnityEngine): ParticleSystem as a record of when it plays, no particles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        [SerializeField] float duration = 1, startDelay, startSizeX = 1, startSizeY = 1;
        [SerializeField] bool loop, startSize3D;
        bool playing;
        float started;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem p) { this.p = p; }
            public bool loop { set => p.loop = value; }
            public float startDelay { set => p.startDelay = value; }
            public bool startSize3D { set => p.startSize3D = value; }
            public float startSizeX { get => p.startSizeX; set => p.startSizeX = value; }
            public float startSizeY { set => p.startSizeY = value; }
        }

        void OnEnable()
        {
            if (playOnAwake) Play(false);
        }

        void OnDisable() { playing = false; }

        public bool isPlaying => playing && (loop || Time.time - started < startDelay + duration);

        // An inactive system does not play.
        public void Play(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren))
                if (p.gameObject.activeInHierarchy)
                {
                    p.playing = true;
                    p.started = Time.time;
                }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) p.playing = false;
        }

        /// <summary>
        /// No particles are tracked: a non-looping system counts as alive only until its start
        /// delay plus duration pass. Unity keeps a system alive while any of its emitted particles
        /// still live.
        /// </summary>
        public bool IsAlive(bool withChildren = true) => Systems(withChildren).Exists(p => p.isPlaying);

        List<ParticleSystem> Systems(bool withChildren)
        {
            var list = new List<ParticleSystem>();
            Collect(transform, withChildren, list);
            return list;
        }

        static void Collect(Transform t, bool deep, List<ParticleSystem> list)
        {
            var p = t.GetComponent<ParticleSystem>();
            if (p != null) list.Add(p);
            if (deep)
                for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), true, list);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): audio as a record of what plays, nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        [NonSerialized] public int playCount;
        bool playing;
        float end;

        // Without a clip (or a clip of no length) the sound plays until stopped.
        public bool isPlaying => playing && (clip == null || clip.length <= 0 || Time.time < end);
        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay)
        {
            playCount++;
            playing = true;
            end = Time.time + delay + (clip == null ? 0 : clip.length);
        }
        public void Stop() { playing = false; }
    }
}

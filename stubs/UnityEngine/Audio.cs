// Stand-in for the Unity engine (UnityEngine): audio as a record of what plays, nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] public int playCount;

        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay)
        {
            playCount++;
        }
    }
}

/*
 * Awake shares the button sound statically; SetVolume stores volume and sets the global
 * AudioListener volume, so 0 mutes and 1 plays fully.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour
{
    public AudioSource buttonSound;
    public static AudioSource buttonAudioSource;
    public static int volume = 1;

    void Awake()
    {
        buttonAudioSource = buttonSound;
    }

    public static void SetVolume(int volume)
    {
        SoundManagerScript.volume = volume;
        AudioListener.volume = volume;
    }
}

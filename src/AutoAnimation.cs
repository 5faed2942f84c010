/*
 * Plays one clip on this object's Animation component, adding the component if it is absent,
 * either at once or after delay seconds. When activeChangingAtDelay is set, the object stays
 * hidden until Play shows it. The delayed flag makes OnEnable ignore the enable that Play itself
 * causes. When playOnce is false, each later re-enable hides the object again and replays the clip
 * after the delay.
 */
using UnityEngine;

public class AutoAnimation : MonoBehaviour
{
    private Animation animation;
    public AnimationClip animationClip;
    public float delay = 0;
    public float speed = 1;
    public AnimationPlayMode playMode;

    public bool playOnce = true;

    public bool activeChangingAtDelay = false;

    private bool delayed = true;

    void Start()
    {
        animation = GetComponent<Animation>();
        if (animation == null) animation = gameObject.AddComponent<Animation>();
        animation.AddClip(animationClip, animationClip.name);
        // Autoplay is on only when playOnce is false, so Unity also plays the clip when the object
        // is enabled.
        animation.playAutomatically = !playOnce;
        animation.clip = animation.GetClip(animationClip.name);
        if (activeChangingAtDelay)
        {
            gameObject.SetActive(false);
            delayed = true;
        }
        if (delay > 0) Invoke("Play", delay);
        else Play();
        foreach (AnimationState item in animation)
        {
            item.speed = speed;
        }
    }

    public void Play()
    {
        if (activeChangingAtDelay)
            gameObject.SetActive(true);

        animation.Play(animationClip.name, playMode);
    }


    private void OnEnable()
    {
        // Resets the flag that Start or the previous pass set, so the next enable schedules a
        // replay.
        if (delayed || playOnce)
        {
            delayed = false;
            return;
        }
        delayed = true;

        if (activeChangingAtDelay)
            gameObject.SetActive(false);
        Invoke("Play", delay);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

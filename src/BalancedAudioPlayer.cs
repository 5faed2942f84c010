/*
 * Limits how often shared sounds play. PlayAudio lets at most maxPlayedCount plays through, then
 * blocks further plays. Update counts down a random cooldown, pausing while the game is paused.
 * When the cooldown runs out, it resets the count. Awake publishes the instance in current.
 */
using UnityEngine;


public class BalancedAudioPlayer : MonoBehaviour
{
    /// <summary>
    /// x and y are the minimum and maximum cooldown seconds. With the defaults it is drawn from 8
    /// to 16.
    /// </summary>
    public Vector2 delayInterval = new Vector2(8, 16);

    public int maxPlayedCount = 3;

    private float delay = 0;
    private bool isDelayed = false;

    public static BalancedAudioPlayer current;

    int playedCount = 0;

    private void Awake()
    {
        current = this;
    }

    void Start()
    {
        delay = Random.Range(delayInterval.x, delayInterval.y);
    }

    // Update is called once per frame
    void Update()
    {
        if (isDelayed && !PauseMenu.paused)
        {
            delay -= Time.deltaTime;
            if (delay <= 0)
            {
                delay = Random.Range(delayInterval.x, delayInterval.y);
                playedCount = 0;
                isDelayed = false;
            }
        }
    }

    public void PlayAudio(AudioSource source)
    {
        if (!isDelayed)
            if (playedCount < maxPlayedCount)
            {
                playedCount++;
                source.Play();
                if (playedCount >= maxPlayedCount)
                    isDelayed = true;
            }
    }
}

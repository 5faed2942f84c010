/*
 * When the boost named boostName activates, a bomb sprite flies up from below the screen. After
 * the timer runs out in unpaused time, it explodes and damages each living zombie's Body part by
 * the boost value, reduced with distance. Start subscribes to the boost from DropManager.current.
 * The handler starts the tween and arms the timer, Update counts down, and Explosion swaps the
 * sprite for particles and sound.
 */
using UnityEngine;
using DG.Tweening;

public class Bomb : MonoBehaviour
{
    public string boostName = "Bomb";
    public float countDown = 1;
    /// <summary>
    /// Starts at 1 whatever countDown is, so the first explosion waits one second. Later runs reset
    /// to countDown.
    /// </summary>
    private float countDownNow = 1;

    public ParticleSystem particleSystem;
    public SpriteRenderer bombSprite;

    private bool activated = false;

    private Boost bombBoost;

    new private AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        bombBoost = DropManager.current.GetBoostByName(boostName);

        if (bombBoost != null)
        {
            print("Bomb exists");
        }

        // A boost named boostName must exist in DropManager.
        bombBoost.OnActivate += BombBoost_OnActivate;
    }

    private void BombBoost_OnActivate(Boost boost)
    {
        bombSprite.gameObject.SetActive(true);
        // Starts one world-screen height below the centre and tweens up to y 0 over countDown
        // seconds.
        bombSprite.transform.position = new Vector3(0, -GameScript.worldScreenSize.y);
        bombSprite.transform.DOMoveY(0, countDown);
        activated = true;
    }

    // Update is called once per frame
    void Update()
    {


        if (activated && !PauseMenu.paused)
        {
            if (countDownNow > 0)
            {
                countDownNow -= Time.deltaTime;
            }
            else
            {
                countDownNow = countDown;
                activated = false;
                Explosion();
            }

        }
    }

    private void Explosion()
    {
        bombSprite.gameObject.SetActive(false);
        particleSystem.gameObject.SetActive(true);
        particleSystem.transform.position = bombSprite.transform.position;

        // Iterates a copy, so the loop is unaffected if hits change aliveZombies. Null entries are
        // skipped.
        foreach (Zombie zombie in Zombie.aliveZombies.ToArray())
        {
            if (zombie == null) continue;
            HitTarget hitTarget = zombie.GetComponent<HitTarget>();
            if (hitTarget != null)
                if (hitTarget.health > 0)
                {
                    HitTargetPart body = hitTarget.FindPart("Body");
                    if (body != null)
                    {
                        // Damage falls linearly with distance ignoring z, with the distance term
                        // reaching 1 at twice the screen height. For example, value 100 at a
                        // distance of one screen height gives 100 * (1 - 0.5) = 50.
                        body.Hit((int)(bombBoost.value * (1 - Vector3.Distance(RoadSidesWrapper.ClearZCoord(bombSprite.transform.position), RoadSidesWrapper.ClearZCoord(zombie.transform.position)) / (GameScript.worldScreenSize.y * 2))));
                    }
                }
        }
        particleSystem.Play();
        audio.Play();
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks along direction until it meets the dead line, then hits the line's HitTarget every
/// attackDelay seconds. Needs a HitTarget on the same object.
/// </summary>
public class Zombie : MonoBehaviour
{
    public static List<Zombie> aliveZombies = new List<Zombie>();

    public int spawnChance = 1;
    [HideInInspector]
    public ZombieWave spawner;
    [HideInInspector]
    public Vector3 direction;
    public float speed = 1;
    public int attackDamage = 1;
    public float attackDelay = 2;
    public float freezeTime = 3;
    public float deathTime = 2;
    public int dropChance = 20;
    public ZombiePart[] parts;
    public AudioSource groan;

    HitTarget hitTarget;
    HitTarget deadLine;
    float attackTimer;
    bool frozen;

    void Start()
    {
        aliveZombies.Add(this);
        hitTarget = GetComponent<HitTarget>();
        hitTarget.OnDamage += HitTarget_OnDamage;
        hitTarget.OnDeath += HitTarget_OnDeath;
        BalancedAudioPlayer.current.PlayAudio(groan);
    }

    void Update()
    {
        if (!hitTarget.IsAlive || PauseMenu.paused || frozen) return;
        if (deadLine == null)
        {
            transform.position += direction * (speed * Time.deltaTime);
        }
        else
        {
            // The first hit comes at once.
            attackTimer -= Time.deltaTime;
            if (attackTimer <= 0)
            {
                attackTimer = attackDelay;
                deadLine.Damage(null, attackDamage);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<DeadLine>() != null)
        {
            deadLine = col.GetComponent<HitTarget>();
        }
    }

    /// <summary>
    /// Multiplies the scale and the speed; health grows by its own share, so 0 leaves it as set.
    /// </summary>
    public void SetIncreaseCoefs(float scale, float speed, float health)
    {
        transform.localScale *= scale;
        this.speed *= speed;
        HitTarget target = GetComponent<HitTarget>();
        target.health += (int)(target.health * health);
    }

    public IEnumerator Freeze()
    {
        frozen = true;
        yield return new WaitForSeconds(freezeTime);
        frozen = false;
    }

    private void HitTarget_OnDamage(HitTarget hitTarget, HitTargetPart part, int damage)
    {
        HitPart(part, false);
    }

    private void HitTarget_OnDeath(HitTarget hitTarget, HitTargetPart part, int damage)
    {
        // HitTarget raises OnDeath on every hit at or below zero; only the first one counts.
        if (!aliveZombies.Remove(this)) return;
        HitPart(part, true);
        spawner.level.IncreaseProgress();
        if (Random.Range(0, 100) < dropChance)
            DropManager.current.GetRandomBoost().Open(transform.position);
        Destroy(gameObject, deathTime);
    }

    // A part detaches once hit healthForDetaching times, or by the killing hit.
    void HitPart(HitTargetPart part, bool killing)
    {
        foreach (ZombiePart zombiePart in parts)
        {
            if (zombiePart.Alive && zombiePart.name == part.partName && (killing || --zombiePart.healthForDetaching <= 0))
                zombiePart.DetachPart(deathTime);
        }
    }

    void OnDestroy()
    {
        aliveZombies.Remove(this);
    }
}

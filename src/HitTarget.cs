/*
 * Keeps a health pool shared by a target's parts and reports damage, death and physics shutdown
 * through events. Parts add themselves to the list and route their hits into Damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitTarget : MonoBehaviour
{
    public List<HitTargetPart> parts = new List<HitTargetPart>();
    public Color splashColor;
    public int health;

    public bool IsAlive {
        get {
            return health > 0;
        }
    }

    void Start()
    {

    }

    public delegate void HitEventHandler(HitTarget hitTarget, HitTargetPart part, int damage);
    public delegate void SimpleEventHandler();

    public event HitEventHandler OnDamage;
    public event HitEventHandler OnDeath;
    public event SimpleEventHandler OnPhysicsDisabled;

    void Update()
    {

    }

    public void Damage(HitTargetPart part, int damage) {
        // Once health is zero or less, each later call raises OnDeath and OnPhysicsDisabled again,
        // because no check stops further damage.
        health -= damage;
        if (health <= 0) {
            if (OnDeath != null) OnDeath(this, part, damage);
            if (OnPhysicsDisabled != null) OnPhysicsDisabled();
        }else {
            if (OnDamage != null) OnDamage(this, part, damage);
        }
    }

    public void DisablePhysics() {
        if (OnPhysicsDisabled != null) OnPhysicsDisabled();
    }

    public HitTargetPart FindPart(string partName) {
        foreach(HitTargetPart part in parts) {
            if (part.partName == partName) return part;
        }
        return null;
    }
}

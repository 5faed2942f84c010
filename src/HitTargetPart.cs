/*
 * Links one collider to its HitTarget. On Start the part registers in the target's list, and it
 * disables its collider on physics shutdown, and on death unless deactivateAfterDeath is off.
 */
using UnityEngine;

public class HitTargetPart : MonoBehaviour
{
    public bool deactivateAfterDeath = true;
    public string partName;
    public float multiplier = 1.0f;
    public HitTarget main;
    private Collider2D coll;

    void Start()
    {
        coll = GetComponent<Collider2D>();
        main.OnPhysicsDisabled += Main_OnPhysicsDisabled;
        if (deactivateAfterDeath) main.OnDeath += Main_OnDeath;
        main.parts.Add(this);
    }

    private void Main_OnPhysicsDisabled() {
        coll.enabled = false;
    }

    private void Main_OnDeath(HitTarget hitTarget, HitTargetPart part, int damage) {
        coll.enabled = false;   
    }

    void Update()
    {
        
    }

    public void Hit(int damage) {
        // The scaled damage is truncated: 33 × 0.5 passes 16.
        main.Damage(this, (int)(damage * multiplier));
    }
}

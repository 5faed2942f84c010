/*
 * Counts how many of one target's colliders a knife overlaps, starting at one.
 */
using UnityEngine;

public class TriggeredObject {
    public HitTarget hitTarget;
    public int hitCount;

    public TriggeredObject(HitTarget hitTarget) {
        this.hitTarget = hitTarget;
        hitCount = 1;
    }
}

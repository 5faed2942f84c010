/*
 * Defines a throwable knife whose damage, speed and penetration are recomputed from base values by
 * level modifiers, and which handles its own flight collisions. Setting KnifeData copies the saved
 * availability and level in, and the Level setter reapplies every modifier. Throw launches the
 * body along its up axis. Trigger contacts then destroy it at the top, bounce it off the sides, or
 * damage fruit targets until penetration is spent and it sticks. A per-knife list of
 * TriggeredObject entries makes each target count once while any of its colliders overlaps.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;

[System.Serializable]
public class KnifeLevelModifier {
    public KnifeAttribute attribute;
    public ValueChangingType changingType;
    public float value = 1;
    public int startLevel = 1;
    public int levelMultiplicity = 1;

    /// <summary>
    /// Steps count whole multiples of levelMultiplicity above startLevel by integer division; with
    /// value 5, startLevel 1, multiplicity 3 and level 7, the step is 2, so Add gives +10, and
    /// Multiply with value 1.1 gives 1.21.
    /// </summary>
    public void Apply(Knife knife, int level) {
        float value = 0;
        switch (changingType) {
            case ValueChangingType.Add:
                value = (this.value * ((level - startLevel) / levelMultiplicity));
                break;
            case ValueChangingType.Multiply:
                value = Mathf.Pow(this.value, ((level - startLevel) / levelMultiplicity));
                break;
        }

        // Each result is built from the knife's init value, not its current one, so when two
        // modifiers target one attribute the later one in the list wins.
        switch (attribute) {
            case KnifeAttribute.Damage:
                knife.Damage = Change(knife.initDamage, value, changingType);
                break;
            case KnifeAttribute.Speed:
                knife.Speed = Change(knife.initSpeed, value, changingType);
                break;
            case KnifeAttribute.Penetration:
                knife.Penetration = Change(knife.initPenetration, value, changingType);
                break;
        }
    }

    /// <summary>
    /// The Add branch truncates the delta first, so 50 plus 2.7 gives 52; the Multiply branch
    /// truncates the product, so 50 × 1.21 gives 60.
    /// </summary>
    public static int Change(int initAttribute, float value, ValueChangingType changingType) {
        if (changingType == ValueChangingType.Add) {
            return initAttribute + (int)value;
        }else {
            return (int)(initAttribute * value);
        }
    }

    public static float Change(float initAttribute, float value, ValueChangingType changingType) {
        if (changingType == ValueChangingType.Add) {
            return initAttribute + value;
        }else {
            return initAttribute * value;
        }
    }
}

public class Knife : MonoBehaviour {

    public string knifeName;
    public Sprite image;
    public int ID;
    public float startAngularVelocity;
    public int cost;

    /// <summary>
    /// Base values that the level modifiers start from; the private fields below hold the current,
    /// modified values.
    /// </summary>
    public float initSpeed = 15.0f;
    public float initPenetration = 1;
    public int initDamage = 50;

    [SerializeField]
    private float penetration = 1;
    [SerializeField]
    private float speed = 15.0f;
    [SerializeField]
    private int damage = 50;

    [SerializeField]
    private bool available = true;

    private KnifeData knifeData;

    public List<KnifeLevelModifier> levelModifiers;

    public int magazineAmount = 5;
    public float magazineRechargingTime = 5f;

    public float Penetration {
        get {
            return penetration;
        }
        set {
            penetration = value;
        }
    }

    public float Speed {
        get {
            return speed;
        }
        set {
            speed = value;
        }
    }

    public int Damage {
        get {
            return damage;
        }
        set {
            damage = value;
        }
    }

    public KnifeData KnifeData {
        get {
            return knifeData;
        }
        set {
            // The field is set before Available and Level so that their setters write back into
            // this same object, and Level also reapplies the modifiers.
            knifeData = value;
            Available = value.available;
            Level = value.level;
        }
    }

    [SerializeField]
    private int level = 1;
    public int maxLevel = 30;

    public int startUpgradeCost = 200;
    public int upgradeCostIncrement = 10;

    public float BulletRechargingTime {
        get {
            // Time per round: a 5-round magazine recharged over 5 seconds gives 1 second each.
            return magazineRechargingTime / magazineAmount;
        }
    }

    KnifeMode mode;

    public KnifeMode Mode {
        get {
            return mode;
        }
    }

    public bool Available {
        get {
            return available;
        }
        set {
            available = value;
            if (KnifeData != null) KnifeData.available = value;
        }
    }

    public int Level {
        get {
            return level;
        }
        set {
            level = value;
            if (KnifeData != null) KnifeData.level = value;
            ApplyLevelModifiers();
        }
    }

    public int UpgradeCost {
        get {
            // Cost rises linearly with level; at level 5 with the defaults it is 200 + 4 × 10 =
            // 240.
            return startUpgradeCost + (Level - 1) * upgradeCostIncrement;
        }
    }

    public GameScript gameScript;
    public UnityEvent OnStuck;

    void Start() {
        physicBody = GetComponent<Rigidbody2D>();
        hitList = new List<TriggeredObject>();
        // Pause handles both events and tells them apart by reading PauseMenu.paused.
        PauseMenu.current.OnContinue += Pause;
        PauseMenu.current.OnPause += Pause;
    }

    void Update() {

    }

    private List<TriggeredObject> hitList;

    TriggeredObject FindTrigger(HitTarget hitTarget) {
        foreach (TriggeredObject trigger in hitList) {
            if (trigger.hitTarget == hitTarget) return trigger;
        }
        return null;
    }

    private Rigidbody2D physicBody;

    public void Throw() {
        physicBody.WakeUp();
        // Launch velocity runs along the knife's local up axis at the current Speed.
        physicBody.velocity = transform.up * Speed;
        physicBody.angularVelocity = startAngularVelocity;
        mode = KnifeMode.Throwed;
    }

    void OnTriggerEnter2D(Collider2D col) {
        // Contacts count only in flight, so a stuck or unthrown knife ignores triggers.
        if (mode != KnifeMode.Throwed) return;
        if (col.gameObject.tag == "top collider")
        {
            GameObject.Destroy(gameObject);
        }
        else if (col.gameObject.tag == "side collider")
        {
            // b is 1 when moving left and -1 when moving right, which picks the wall normal that
            // flips the horizontal direction.
            float b = (physicBody.velocity.x < 0f ? 1 : -1);

            float Length = 0.01f;
            // Running tweens are completed first so that repeated wall hits don't stack punch
            // offsets on the screen object.
            gameScript.glowEffectScreen.transform.parent.DOKill(true);
            gameScript.glowEffectScreen.transform.parent.DOPunchScale(Vector3.right * Length, 0.2f, 2, 0).SetLoops(1, LoopType.Yoyo);
            gameScript.glowEffectScreen.transform.parent.DOPunchPosition(Vector3.right * b * -1 * 2.5f, 0.2f, 2, 0).SetLoops(1, LoopType.Yoyo);
            gameScript.sideHit.transform.position = physicBody.transform.position;
            gameScript.sideHit.gameObject.SetActive(true);
            gameScript.sideHit.Play();
            transform.up = Vector3.Reflect(transform.up, Vector3.right * b).normalized;
            // Reflecting across the x normal flips only horizontal motion: velocity (-3, 10)
            // becomes (3, 10).
            physicBody.velocity = Vector3.Reflect(physicBody.velocity, Vector3.right * b);
        }
        else if (col.gameObject.tag == "fruit" && Penetration > 0) {
            HitTargetPart part = col.GetComponent<HitTargetPart>();
            // Lookup is by the part's HitTarget, so a second collider of a target already entered
            // is only counted, not damaged.
            TriggeredObject trigger = part != null ? FindTrigger(part.main) : null;
            if (trigger == null) {
                if (part != null) {
                    part.Hit(Damage);
                    hitList.Add(new TriggeredObject(part.main));
                }
                // Penetration is spent even when the collider has no HitTargetPart, and such a
                // collider is not recorded, so each entry into it costs one.
                Penetration--;
                gameScript.ProcessHit(physicBody, col.attachedRigidbody, part);
                if (Penetration < 1) {
                    // Parenting to the hit object makes the stuck knife move with it, while the
                    // body is made kinematic and put to sleep.
                    physicBody.transform.parent = col.gameObject.transform;
                    mode = KnifeMode.Stuck;
                    GetComponent<PerspectiveScaler>().enabled = false;
                    physicBody.isKinematic = true;
                    physicBody.Sleep();
                    OnStuck.Invoke();
                } else {
                    // Integer halving for the next target: with penetration 3 and damage 50,
                    // targets take 50, 25 and 12, and the knife sticks in the third.
                    Damage /= 2;
                }
            }else {
                trigger.hitCount++;
            }
        }
    }

    /// <summary>
    /// Exit is not gated by mode; the entry is dropped when the last overlapping collider of that
    /// target is left, after which the target can be hit again.
    /// </summary>
    void OnTriggerExit2D(Collider2D col) {
        if (col.gameObject.CompareTag("fruit")) {
            HitTargetPart part = col.GetComponent<HitTargetPart>();
            TriggeredObject trigger = part != null ? FindTrigger(part.main) : null;
            if (trigger != null) {
                if (trigger.hitCount <= 1) {
                    hitList.Remove(trigger);
                }else {
                    trigger.hitCount--;
                }
            }
        }
    }

    public void Pause() {
        if (PauseMenu.paused) {
            physicBody.simulated = false;
        }else {
            physicBody.simulated = true;
        }
        // enabled flips on every call, so it matches the pause state only while pause and continue
        // calls alternate.
        enabled = !enabled;
    }

    private void OnDestroy() {
        PauseMenu.current.OnContinue -= Pause;
        PauseMenu.current.OnPause -= Pause;
    }

    public void ApplyLevelModifiers() {
        foreach (KnifeLevelModifier modifier in levelModifiers) {
            // Modifiers read the level field, so it must be set before this runs, as the Level
            // setter does.
            modifier.Apply(this, level);
        }
        print("Level Modify " + ID + " " + level + " Damage: " + Damage);
    }
}

/*
 * Tracks one collectible boost through its modes. Open adds charges and makes it available.
 * Activate either spends it at once or puts it in use. Complete takes one charge and raises
 * OnFinish. While a Period boost is in use, Use is hooked onto the time tick of the current
 * DropManager, so it counts usingDuration down each frame and calls Complete at zero, which
 * unhooks it. Buttons and panels follow the mode through the four events.
 */
using UnityEngine;

[System.Serializable]
public class Boost {

    public string name;
    public int chance = 10;
    public BoostUsingType boostUsingType;
    public ValueChangingType valueChangingType;
    BoostMode boostMode;
    public float value;
    public float startUsingDuration;
    public int count;
    float usingDuration;
    DropManager dropManager;
    Vector3 position;
    public Sprite icon;
    public Color color;
    public float UsingDuration { get { return usingDuration; } }
    public BoostMode BoostMode { get { return boostMode; } }
    public Vector3 Position { get { return position; } }

    public delegate void BoostHandler(Boost boost);
    public event BoostHandler OnFinish;
    public event BoostHandler OnOpen;
    public event BoostHandler OnActivate;
    public event BoostHandler OnUse;



    public void Use(float deltaTime)
    {
        if (boostMode != BoostMode.Used) return;
        if(OnUse != null)
            OnUse(this);
        usingDuration -= deltaTime;
        if(usingDuration <= 0)
        {
            Complete();
        }
    }

    public void Complete()
    {
        // Each completion spends one charge. With count 2 it drops to 1 and the boost stays
        // Available; with count 1 it drops to 0 and turns Unavailable.
        count--;
        if (count > 0)
            boostMode = BoostMode.Available;
        else
            boostMode = BoostMode.Unavailable;
        // Only Period boosts are unhooked here, matching the one place Activate hooks Use.
        if(boostUsingType == BoostUsingType.Period)
            DropManager.current.OnTimeTick -= Use;
        if (OnFinish != null)
            OnFinish(this);
    }

    public void Initialize(DropManager dropManager)
    {
        this.dropManager = dropManager;
    }

    public void Open(Vector3 position, int boostCount = 1)
    {
        this.position = position;
        if (boostMode == BoostMode.Unavailable)
            boostMode = BoostMode.Available;
        // Charges add up, so two opens with the default count give two charges.
        this.count += boostCount;
        if(OnOpen != null)
            OnOpen(this);
    }

    public void Activate()
    {
        // Once boosts skip the Used mode and OnActivate and are spent straight away.
        if(boostUsingType == BoostUsingType.Once)
        {
            Complete();
        }
        else
        {
            boostMode = BoostMode.Used;
            usingDuration = startUsingDuration;
            if(boostUsingType == BoostUsingType.Period)
                DropManager.current.OnTimeTick += Use;
            if (OnActivate != null)
                OnActivate(this);
        }
        
    }
}

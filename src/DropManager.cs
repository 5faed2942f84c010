/*
 * Holds the boost list, exposes itself through the static current, and calls every OnTimeTick
 * subscriber once per frame with the frame's delta time, which is how Period boosts run down.
 * GetRandomBoost picks a boost weighted by its chance.
 */
using UnityEngine;

public class DropManager : MonoBehaviour {

    public static DropManager current;
    public Boost[] boosts;

    public delegate void MethodContainer(float deltaTime);
    public event MethodContainer OnTimeTick;

    private void Awake()
    {
        current = this;
    }

    void Start () {
		
	}
	
	void Update () {
        if(OnTimeTick != null)
            OnTimeTick(Time.deltaTime);
	}

    public Boost GetRandomBoost(int level = 0, int maxValue = -1)
    {
        // Each boost gets a half-open range laid end to end. Chances 10, 30 and 60 give [0,10),
        // [10,40) and [40,100).
        int[,] valuesPerBoost = new int[boosts.Length, 2];
        int j = 0;

        valuesPerBoost[j, 0] = 0;
        valuesPerBoost[j, 1] = boosts[j].chance;
        j++;
        for (; j < boosts.Length; j++)
        {
            valuesPerBoost[j, 0] = valuesPerBoost[j - 1, 1];
            valuesPerBoost[j, 1] = valuesPerBoost[j, 0] + boosts[j].chance;
        }

        int maxRandValue = valuesPerBoost[j-1, 1];
        // Integer Random.Range excludes its maximum, so itemValue lies in [0, maxValue). A smaller
        // maxValue limits the pick to the earlier boosts; 40 with the ranges above allows only the
        // first two.
        if (maxValue == -1)
            maxValue = maxRandValue;
        int itemValue = Random.Range(0, maxValue);

        for (int i = 0; i < boosts.Length; i++)
        {
            if (itemValue >= valuesPerBoost[i, 0] && itemValue < valuesPerBoost[i, 1])
            {
                return boosts[i];
            }
        }

        // Reached when itemValue falls outside every range, as when maxValue exceeds the chance
        // total; the pick is then uniform.
        return boosts[Random.Range(0, boosts.Length)];
    }

    public Boost GetBoostByName(string name)
    {
        // Returns the first boost with that name, or null if none matches.
        return System.Array.Find(boosts, (Boost b) => { return b.name == name; });
    }
}

/*
 * Owns the knife array, its saved progress and the selected knife index, and exposes itself
 * through a static instance set in Awake. Awake either loads the saved entries and attaches each
 * to the knife with that ID, or builds entries from the inspector values and saves them; then it
 * initializes the selector. Buying and upgrading change the knives through setters that write into
 * the shared list, which is then saved.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class KnifeManager : MonoBehaviour {

    public Knife[] knives;
    public static KnifeManager activeManager;

    public SelectKnifeScript selector;

    public KnifeDataList list;

    public delegate void MethodContainer();
    public event MethodContainer OnKnifeBuy;
    public event MethodContainer OnKnifeSelect;

    private void Awake()
    {
        activeManager = this;
        if (PlayerPrefs.HasKey("KnifeData"))
        {
            list = KnifeDataList.Load("KnifeData");
            for (int i = 0; i < list.data.Length; i++) {
                // A saved ID with no matching knife is skipped.
                Knife knife = GetKnifeByID(list.data[i].id);
                // A knife with no saved entry keeps its inspector values and no KnifeData, so its
                // changes never reach the saved list.
                if (knife != null) knife.KnifeData = list.data[i];
                print("initialize knife " + i);
            }
        }
        else
        {
            list = new KnifeDataList();
            list.data = new KnifeData[knives.Length];
            for (int i = 0; i < knives.Length; i++)
            {
                list.data[i] = new KnifeData()
                {
                    id = knives[i].ID,
                    level = knives[i].Level,
                    available = knives[i].Available
                };
                knives[i].KnifeData = list.data[i];
            }
            KnifeDataList.Save(list, "KnifeData");
        }
        if (!PlayerPrefs.HasKey("Knife")) {
            PlayerPrefs.SetInt("Knife", 0);
        }
        // The selector is initialized only after every knife has received its data.
        if (selector != null) {
            selector.InitializeSelector();
        }
    }
    
    void Update() {

    }

    public Knife GetKnifeByID(int ID)
    {
        foreach (Knife knife in knives)
        {
            if (knife.ID == ID) return knife;
        }
        return null;
    }

    public int GetSelectedKnifeID() {
        return PlayerPrefs.GetInt("Knife");
    }

    public Knife GetSelectedKnife() {
        // The stored ID is used as an array index, so this returns the knife with that ID only
        // when IDs match array positions.
        return knives[GetSelectedKnifeID()];
    }

    public void Buy(int id)
    {
        CoinManager.Transact(-knives[id].cost);
        knives[id].Available = true;
        KnifeDataList.Save(list, "KnifeData");

        if (OnKnifeBuy != null) OnKnifeBuy();
        if (selector != null)
        {
            selector.Select(id);
        }

        AnalyticsEvent.Custom("buy_any_weapon");
        var eventData = new Dictionary<string, object>();
        eventData["id"] = id;
        print(AnalyticsEvent.Custom("buy_weapon", eventData));
    }

    public void LevelUp(int id) {
        if (knives[id].Level < knives[id].maxLevel) {
            knives[id].Level++;
        }
        // Saves even when the level is already at the cap.
        KnifeDataList.Save(list, "KnifeData");
    }

    public void LevelUp() {
        int knifeID = this.GetSelectedKnifeID();
        if (knives[knifeID].Level >= knives[knifeID].maxLevel) return;
        // Charges the cost of the current level before raising it; from level 1 the defaults
        // charge 200 and leave the knife at level 2.
        CoinManager.Transact(-knives[knifeID].UpgradeCost);
        LevelUp(knifeID);
        selector.UpgradeAnimation();
        selector.Select(knifeID);
    }

    public void SelectKnife() {
        if (OnKnifeSelect != null)
            OnKnifeSelect();
    }
}

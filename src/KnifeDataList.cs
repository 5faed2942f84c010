/*
 * Serializes the knife save entries to JSON under a PlayerPrefs key and reads them back;
 * GetDataByID returns the first entry with that id, or null.
 */
using UnityEngine;

[System.Serializable]
public class KnifeDataList {
    public KnifeData[] data;

    public static void Save(KnifeDataList list, string prefsKey) {
        PlayerPrefs.SetString(prefsKey, JsonUtility.ToJson(list));
    }

    public static KnifeDataList Load(string prefsKey) {
        return JsonUtility.FromJson<KnifeDataList>(
            PlayerPrefs.GetString(prefsKey)
        );
    }

    public KnifeData GetDataByID(int ID) {
        foreach(KnifeData knifeData in data) {
            if (knifeData.id == ID) return knifeData;
        }
        return null;
    }
}

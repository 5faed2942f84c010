/// <summary>
/// Saved state of one knife, kept by KnifeDataList as JSON.
/// </summary>
[System.Serializable]
public class KnifeData {
    public int id;
    public int level;
    public bool available;
}

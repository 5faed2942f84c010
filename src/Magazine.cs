/// <summary>
/// Knives ready to throw. Each throw takes one; an empty magazine is Recharging. One knife comes
/// back every BulletRechargingTime of the knife it was filled for, and once full it is Ready.
/// </summary>
[System.Serializable]
public class Magazine
{
    Knife knife;
    int count;
    float timer;
    MagazineMode mode;

    public MagazineMode Mode { get { return mode; } }

    public void Fill(Knife knife)
    {
        this.knife = knife;
        count = knife.magazineAmount;
        mode = MagazineMode.Ready;
    }

    public void Take()
    {
        count--;
        if (count <= 0) mode = MagazineMode.Recharging;
    }

    public void Recharge(float deltaTime)
    {
        if (knife == null || count >= knife.magazineAmount) return;
        timer += deltaTime;
        if (timer >= knife.BulletRechargingTime)
        {
            timer -= knife.BulletRechargingTime;
            count++;
            if (count >= knife.magazineAmount) mode = MagazineMode.Ready;
        }
    }
}

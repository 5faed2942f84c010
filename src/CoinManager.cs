/*
 * Keeps the coin balance in a static field mirrored in PlayerPrefs under the key Coins, loaded on
 * Awake.
 */
using UnityEngine;


public class CoinManager : MonoBehaviour
{
    public static int coins;

    private void Awake()
    {
        LoadCoins();
    }

    public static void LoadCoins()
    {
        if (!PlayerPrefs.HasKey("Coins"))
        {
            PlayerPrefs.SetInt("Coins", 0);
        }

        coins = PlayerPrefs.GetInt("Coins");
    }

    public static void SaveCoins()
    {
        PlayerPrefs.SetInt("Coins", coins);
    }

    public static void Transact(int money)
    {
        // Reloads first so the sum starts from the stored value. A negative amount spends coins:
        // 50 plus -20 saves 30.
        LoadCoins();
        coins += money;
        SaveCoins();
    }



    // Update is called once per frame
    void Update()
    {

    }
}

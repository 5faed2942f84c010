using UnityEngine;
using UnityEngine.UI;

public class CoinTag : MonoBehaviour
{
    UnityEngine.UI.Text textTag;

    // Start is called before the first frame update
    void Start()
    {
        textTag = GetComponent<Text>();
        UpdateCoins();
    }

    public void UpdateCoins()
    {
        textTag.text = CoinManager.coins.ToString();
    }


    // Update is called once per frame
    void Update()
    {
        // Refreshes every frame so changes to the static balance show without any event.
        UpdateCoins();
    }
}

/*
 * Fills a purchase dialog from KnifeManager.activeManager.knives with one knife's sprite, name,
 * cost and formatted attributes, then shows the dialog and its parent. Buy passes the remembered
 * id to the manager and closes. Cancel closes both objects and plays the shared button sound, so
 * buying plays it too.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyKnifeDialog : MonoBehaviour
{
    public Image knifeImage;
    public Text knifeName,knifeCost,knifeAttributes;
    [TextArea]
    public string attributesFormat = "Damage: {0}\nSpeed: {1}\nPenetration: {2}";

    /// <summary>
    /// Set by Show and read by Buy, so Buy acts on the last knife shown.
    /// </summary>
    private int knifeID;

    public GameObject parent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Show(int id)
    {
        knifeID = id;
        knifeImage.sprite = KnifeManager.activeManager.knives[id].image;
        knifeName.text = KnifeManager.activeManager.knives[id].knifeName;
        knifeCost.text = KnifeManager.activeManager.knives[id].cost.ToString();


        // Speed and Penetration are cast to int, dropping fractions, so 2.7 shows as 2. Damage is
        // formatted as is.
        knifeAttributes.text = string.Format(attributesFormat, 
            KnifeManager.activeManager.knives[id].Damage,
            (int)KnifeManager.activeManager.knives[id].Speed,
            (int)KnifeManager.activeManager.knives[id].Penetration
            );

        gameObject.SetActive(true);
        parent.SetActive(true);
    }

    public void Buy()
    {
        KnifeManager.activeManager.Buy(knifeID);
        Cancel();
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
        parent.SetActive(false);
        SoundManagerScript.buttonAudioSource.Play();
    }
}

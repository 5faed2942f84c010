/*
 * Draws one shop slot for the knife whose index is the button object's name, and turns clicks into
 * selection or a buy dialog. Start fills the sprites and cost and subscribes UpdateStatus to the
 * manager's buy and select events. Those events redraw the slot in one of four looks: selected,
 * available, locked but affordable, or locked and unaffordable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KnifeButton : MonoBehaviour, IPointerClickHandler
{
    public KnifeManager manager;
    public Image knifeIco;
    public Image knifeMask;
    public GameObject costBar;
    public Text costTag;
    public BuyKnifeDialog buyKnifeDialog;

    public Sprite selectedImage;
    public Sprite availableImage;
    public Sprite unavailableImage;

    int id;

    Image image;
    Color colorAvailable;

    public bool test;
    public Text testProperties;

    Color subBlack = new Color(0.25f, 0.25f, 0.25f, 1f);

    void Start()
    {
        // Convert.ToInt32 throws a FormatException when the name is not a number, and the parsed
        // value indexes knives directly.
        id = System.Convert.ToInt32(gameObject.name);
        knifeIco.sprite = manager.knives[id].image;
        costTag.text = manager.knives[id].cost.ToString();
        knifeMask.sprite = manager.knives[id].image;
        image = GetComponent<Image>();
        colorAvailable = image.color;
        costTag.text = manager.knives[id].cost.ToString();
        UpdateStatus();
        manager.OnKnifeBuy += UpdateStatus;
        manager.OnKnifeSelect += UpdateStatus;
        if (test && testProperties != null) {
            GameObject p = Instantiate(testProperties.gameObject, transform);
            RectTransform rt = p.GetComponent<RectTransform>();
            // The copied debug text is inset 20 pixels from each edge.
            rt.offsetMin = new Vector2(20f, 20f);
            rt.offsetMax = new Vector2(-20f, -20f);
            p.GetComponent<Text>().text = string.Format(
                "{4}: {3}\nSpeed: {0}\nAngular: {1}\nPenetration: {2}",
                manager.knives[id].Speed,
                manager.knives[id].startAngularVelocity,
                manager.knives[id].Penetration,
                manager.knives[id].knifeName,
                manager.knives[id].ID
            );
            p.SetActive(true);
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // The index comes from whatever object the raycast hit, so any child under the pointer is
        // parsed by its own name.
        int id = System.Convert.ToInt32(eventData.pointerCurrentRaycast.gameObject.name);
        if (manager.knives[id].Available) {
            manager.selector.Select(id);
            SoundManagerScript.buttonAudioSource.Play();
        } else {
            // A locked knife the player cannot afford gets no dialog and no sound.
            if (manager.knives[id].cost <= CoinManager.coins) {
                buyKnifeDialog.Show(id);
                SoundManagerScript.buttonAudioSource.Play();
            }
        }
    }

    void UpdateStatus() {
        if (manager.knives[id].Available) {
            // On owned knives the cost bar stays visible only in test mode.
            costBar.SetActive(test);
            knifeIco.sprite = manager.knives[id].image;
            knifeIco.color = Color.white;
            // The IDs are compared as strings, so a button named 03 is never shown as selected
            // even though its name parses to 3.
            if (manager.GetSelectedKnifeID().ToString() == gameObject.name) {
                image.sprite = selectedImage;
            } else {
                image.sprite = availableImage;
            }
            image.color = Color.white;
            knifeMask.gameObject.SetActive(true);
        } else {
            if (manager.knives[id].cost > CoinManager.coins) {
                costBar.SetActive(false);
                image.color = Color.white;
                knifeIco.color = Color.white;
                image.sprite = unavailableImage;
                knifeMask.gameObject.SetActive(false);
            } else {
                image.sprite = availableImage;
                // A locked but affordable knife is dimmed to a quarter-grey tint, with the cost
                // bar shown.
                image.color = subBlack;
                knifeIco.color = subBlack;
                costBar.SetActive(true);
                knifeMask.gameObject.SetActive(true);
            }
        }
    }
}

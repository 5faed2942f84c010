/*
 * Drives the knife selection panel. Select stores the chosen index in PlayerPrefs under "Knife",
 * tells KnifeManager.activeManager about it, and fills the image, name and stat fields from that
 * knife's entry. It also shows the upgrade price only below the maximum level, and the upgrade
 * button only when CoinManager.coins covers the cost. InitializeSelector restores the saved index,
 * or 0 if none is saved. UpgradeAnimation plays an "Increase" animation on each stat whose
 * displayed text differs from the selected knife's current value, then punches the preview image
 * and plays the particle effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectKnifeScript : MonoBehaviour
{

    public Image selected;
    public Button upgradeButton;
    public Text nameField, levelField, damageField, speedField, penetrationField, upgradePriceField;

    Animation levelAnim, damageAnim, speedAnim, penetrationAnim;
    List<Animation> animations = new List<Animation>();

    public ParticleSystem upgradeEffect;

    // Start is called before the first frame update
    void Start()
    {
        // The animations are looked up once here; Start must run before UpgradeAnimation uses
        // them.
        levelAnim = levelField.GetComponent<Animation>();
        damageAnim = damageField.GetComponent<Animation>();
        speedAnim = speedField.GetComponent<Animation>();
        penetrationAnim = penetrationField.GetComponent<Animation>();
    }

    public void InitializeSelector()
    {
        if (PlayerPrefs.HasKey("Knife"))
        {
            Select(PlayerPrefs.GetInt("Knife"));
        }
        else
        {
            Select(0);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Select(int id)
    {
        // The index is saved before KnifeManager.activeManager.SelectKnife() is called.
        PlayerPrefs.SetInt("Knife", id);
        KnifeManager.activeManager.SelectKnife();
        selected.sprite = KnifeManager.activeManager.knives[id].image;
        nameField.text = KnifeManager.activeManager.knives[id].knifeName;
        levelField.text = KnifeManager.activeManager.knives[id].Level.ToString();
        damageField.text = KnifeManager.activeManager.knives[id].Damage.ToString();
        // Speed and penetration are cast to int, so fractions are dropped; for example, 7.9 shows
        // as 7.
        speedField.text = ((int)KnifeManager.activeManager.knives[id].Speed).ToString();
        penetrationField.text = ((int)KnifeManager.activeManager.knives[id].Penetration).ToString();
        if (KnifeManager.activeManager.knives[id].Level < KnifeManager.activeManager.knives[id].maxLevel)
        {
            upgradePriceField.transform.parent.gameObject.SetActive(true);
            upgradePriceField.text = KnifeManager.activeManager.knives[id].UpgradeCost.ToString();
            // The button shows only if the upgrade cost is at most the coin count; for example, a
            // cost of 100 with 99 coins hides it.
            if (KnifeManager.activeManager.knives[id].UpgradeCost <= CoinManager.coins)
                upgradeButton.gameObject.SetActive(true);
            else
            {
                upgradeButton.gameObject.SetActive(false);
            }
        }
        else
        {
            // At the maximum level the whole price panel is hidden, and upgradeButton is left as
            // it was.
            upgradePriceField.transform.parent.gameObject.SetActive(false);
        }
    }

    public void UpgradeAnimation()
    {
        Knife currentKnife = KnifeManager.activeManager.GetSelectedKnife();
        ChangeFieldAnimation(levelAnim, levelField, currentKnife.Level.ToString());
        ChangeFieldAnimation(penetrationAnim, penetrationField, ((int)currentKnife.Penetration).ToString());
        ChangeFieldAnimation(damageAnim, damageField, currentKnife.Damage.ToString());
        ChangeFieldAnimation(speedAnim, speedField, ((int)currentKnife.Speed).ToString());
        // Completes any running tween on the image first, so repeated punches start from its final
        // scale instead of stacking.
        selected.transform.DOComplete();
        selected.transform.DOPunchScale(new Vector3(0.2f, 0.2f), 1, 5);
        upgradeEffect.Play();
    }

    public void ChangeFieldAnimation (Animation anim, Text text, string newValue)
    {
        // The animation plays only when the shown text differs from newValue, so unchanged stats
        // stay still; this method does not write newValue into the field.
        if (anim != null && text.text != newValue)
        {
            anim.Stop();
            anim.Play("Increase");
        }
    }

}

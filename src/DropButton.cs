/*
 * Shows one boost as a clickable UI button. AttachBoost binds the button to a Boost and subscribes
 * to its four events, which then drive the icon, count label, fill bar and animations. Opening
 * shows the button and recenters the group, and using a timed boost drains the fill. Finishing
 * either updates the count or plays the disappearing animation and hides the button after
 * disapperingTime. A click activates the boost only while it is Available.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropButton : MonoBehaviour, IPointerClickHandler {

    Boost boost;
    public int id;
    public string appearing = "SizeAppearing";
    public string activate = "Activate";
    public string disappearing = "SizeDisappearing";
    public Image boostIcon;
    public Text boostCount;
    public Image fill;
    public float disapperingTime = 1f;
    Image image;
    public ObjectGroupCentering group;
    Animation anim;

    void Awake () {
        image = GetComponent<Image>();
        // Hidden until the boost is first opened; Boost_OnOpen shows it.
        gameObject.SetActive(false);
        anim = GetComponent<Animation>();
    }
	
	void Update () {
		
	}


    public void AttachBoost(Boost boost)
    {
        this.boost = boost;
        print("boost " + boost.name);
        image.color = boost.color;
        boostIcon.sprite = boost.icon;
        boostCount.text = boost.count.ToString();
        boost.OnOpen += Boost_OnOpen;
        boost.OnFinish += Boost_OnFinish;
        boost.OnActivate += Boost_OnActivate;
        boost.OnUse += Boost_OnUse;
    }

    private void Boost_OnUse(Boost boost)
    {
        // The fill falls from 1 to 0 with the remaining time; 2.5 of 5 seconds left gives 0.5.
        fill.fillAmount = boost.UsingDuration / boost.startUsingDuration;
    }

    private void Boost_OnActivate(Boost boost)
    {
        if(boost.boostUsingType != BoostUsingType.Once)
        {
            fill.gameObject.SetActive(true);
            fill.fillAmount = 1;
        }
    }

    private void Boost_OnFinish(Boost boost)
    {
        fill.gameObject.SetActive(false);
        // With charges left, the label shows only counts above one and is hidden at exactly one,
        // as in Boost_OnOpen.
        if(boost.count > 0)
        {
            if(boost.count > 1)
            {
                boostCount.text = boost.count.ToString();
            }
            else
            {
                boostCount.gameObject.SetActive(false);
            }
            anim.Play(activate, PlayMode.StopAll);
        }
        else
        {
            anim.Play(disappearing);
            // Disappear re-checks the count when it runs, so a boost opened again within
            // disapperingTime keeps its button.
            Invoke("Disappear", disapperingTime);
        }
    }

    private void Boost_OnOpen(Boost boost)
    {
        boostCount.text = boost.count.ToString();
        gameObject.SetActive(true);
        // The first charge makes the button appear at the screen point of the world position where
        // the boost was opened. Later charges show the count and replay the activate animation.
        if(boost.count == 1)
        {
            boostCount.gameObject.SetActive(false);
            anim.Play(appearing);
            transform.position = Camera.main.WorldToScreenPoint(boost.Position);
        }
        else
        {
            boostCount.gameObject.SetActive(true);
            anim.Play(activate);
        }
        group.Center();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks while the boost is in use or has no charges are ignored.
        if(boost.BoostMode == BoostMode.Available)
        {
            boost.Activate();
            SoundManagerScript.buttonAudioSource.Play();
        }
    }

    void Disappear()
    {
        if (boost.count > 0) return;
        gameObject.SetActive(false);
        boostCount.gameObject.SetActive(false);
        group.Center();
    }
}

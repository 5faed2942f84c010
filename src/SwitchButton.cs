/*
 * Animated on/off toggle: Change sets the label and image alpha for the new state, mirrors the
 * label and knob across x, and flips on at the end. The Button is disabled when each tween starts
 * and re-enabled when it completes, so clicks are ignored while the animation runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SwitchButton : MonoBehaviour
{
    public bool on = false;
    public string onText = "On", offText = "Off";
    public float speed = 0.2f;
    public Transform point;
    public Image stateOnImage;
    public Text text;
    Button button;

    void Awake()
    {
        button = this.GetComponent<Button>();
    }
    
    void Update()
    {
        
    }

    public void Change()
	{
        Color imageColor = stateOnImage.color;

		if (on)
        {

            text.text = offText;

            // Alpha 0 fades the on-state image out; alpha 1 fades it in.
            imageColor.a = 0;
		} else
        {
            text.text = onText;

            imageColor.a = 1;
        }

        stateOnImage.DOColor(imageColor, speed);

        // Moving to the negated local x mirrors the label, so x = 30 goes to -30 and the next call
        // brings it back; all three tweens share speed, so they end together.
        text.transform.DOLocalMoveX(-text.transform.localPosition.x, speed).OnComplete(EnableButton).OnPlay(DisableButton);
        text.transform.DOPunchScale(new Vector3(-0.75f, -0.75f, -0.75f), speed, 1, 1).SetLoops(1, LoopType.Incremental).OnComplete(EnableButton).OnPlay(DisableButton);
        point.transform.DOLocalMoveX(-point.transform.localPosition.x, speed).OnComplete(EnableButton).OnPlay(DisableButton);

        // on is flipped only after the tweens are set up, so the branch above chose the text for
        // the new state from the old value.
        on = !on;
	}

    
    void EnableButton()
    {
        // Guards a missing Button component, so the toggle still works without one.
        if (button != null)
        {
            button.enabled = true;
        }
    }

    void DisableButton()
    {
        if (button != null)
        {
            button.enabled = false;
        }
    }
}

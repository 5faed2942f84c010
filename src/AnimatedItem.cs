/*
 * Gives an item its own copy of a template's GameObject and plays named appear or disappear clips
 * on it, with Appeared reporting which of the two was called last.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedItem {
    public Animation animation;
    public string appearAnim, disappearAnim;

    private bool appeared;

    public bool Appeared {
        get {
            return appeared;
        }
    }

    public AnimatedItem(Animation template, Transform parent, string appearAnimation, string disappearAnimation) {
        animation = GameObject.Instantiate(template.gameObject, parent).GetComponent<Animation>();
        appearAnim = appearAnimation;
        disappearAnim = disappearAnimation;
    }

    public void Appear() {
        appeared = true;
        animation.Play(appearAnim);
    }

    public void Disappear() {
        appeared = false;
        animation.Play(disappearAnim);
    }
}

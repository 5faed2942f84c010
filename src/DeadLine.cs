/*
 * Mirrors the health of the HitTarget on the same object in a text label and a heart animation,
 * and pulses a red glow on each hit. On death it plays the game-over animation, fades the glow to
 * black and has the game script run GameOver one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(HitTarget))]
public class DeadLine : MonoBehaviour {

    public GameScript gameScript;
    HitTarget hitTarget;
    public string textPattern = "x{0}";
    public string actionAnimation = "Activate";
    public string gameOverAnimation = "SizeDisappearing";
    public Text text;
    public Animation heartImage;
    public Image bloodGlow;

    void Start () {
        hitTarget = GetComponent<HitTarget>();
        hitTarget.OnDamage += HitTarget_OnDamage;
        hitTarget.OnDeath += HitTarget_OnDeath;
        text.text = string.Format(textPattern, hitTarget.health);
    }
    
    private void HitTarget_OnDeath(HitTarget hitTarget, HitTargetPart part, int damage)
    {
        heartImage.Play(gameOverAnimation);
        // Invoke finds GameOver on gameScript by name, so the target method must keep that exact
        // name.
        gameScript.Invoke("GameOver", 1f);
        bloodGlow.DOColor(Color.black, 1f);
    }

    private void HitTarget_OnDamage(HitTarget hitTarget, HitTargetPart part, int damage)
    {
        text.text = string.Format(textPattern, hitTarget.health);
        heartImage.Play(actionAnimation);
        Color color = Color.red;
        
        // Color is a struct, so each DOColor call takes the alpha set just before it. The glow
        // fades up to 15% red from 0.2s to 0.3s, then back to transparent from 0.3s to 0.5s.
        color.a = .15f;
        bloodGlow.DOColor(color, .1f).SetDelay(.2f);
        color.a = 0f;
        bloodGlow.DOColor(color, .2f).SetDelay(.3f);
    }

    void Update () {
		
	}
}

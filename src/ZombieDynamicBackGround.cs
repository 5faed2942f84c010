/*
 * Plays a staged intro. After minDelay the background punch-scales and the attached AudioSource
 * plays. Each hand rises from four units below its place, paired with its own copy of the rock
 * effect. The hands are staggered so their delays spread evenly from minDelay toward maxDelay.
 */
using UnityEngine;
using DG.Tweening;

public class ZombieDynamicBackGround : MonoBehaviour {

	public Transform[] hands;
	public ParticleSystem rockThroughEffect;

	public float minDelay;
	public float maxDelay;

	public Transform background;

	// Use this for initialization
	void Start () {
		// The punch lasts maxDelay - minDelay + 1 seconds, covering the hand sequence plus one
		// second.
		background.DOPunchScale(new Vector3(0.15f, 0.15f, 0), maxDelay - minDelay + 1, 10, 0)
			.SetLoops(1, LoopType.Incremental).SetDelay(minDelay);
		
		float delay = minDelay;

		GetComponent<AudioSource>().PlayDelayed(minDelay);

		foreach (var hand in hands)
		{
			Vector3 finalPoint = hand.position;
			hand.position = hand.position - Vector3.up * 4;
			hand.DOMoveY(finalPoint.y, 1.0f)
			.SetDelay(delay)
			.SetEase(Ease.InBounce);

			ParticleSystem currentRockThroughEffect = Instantiate(rockThroughEffect.gameObject).GetComponent<ParticleSystem>();
			
			for (int i = 0; i < currentRockThroughEffect.transform.childCount; i++)
			{
				var main = currentRockThroughEffect.transform.GetChild(i).GetComponent<ParticleSystem>().main;
				// Each child particle system starts 0.3 seconds after its hand begins rising.
				main.startDelay = delay + 0.3f;
			}

			currentRockThroughEffect.transform.position = finalPoint;
			currentRockThroughEffect.gameObject.SetActive(true);

			// Example: minDelay 1, maxDelay 3 and four hands give delays 1, 1.5, 2 and 2.5.
			delay += (maxDelay - minDelay) / hands.Length;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}

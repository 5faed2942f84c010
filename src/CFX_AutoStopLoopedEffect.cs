/*
 * Stops the particle system and its children effectDuration seconds after each enable.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;

	private float d;


	void OnEnable()
	{
		d = effectDuration;
	}

	void Update()
	{
		// d stays at or below zero after the stop, so the stop runs once per enable.
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				var p = gameObject.GetComponent<CFX_Demo_Translate>();
				if (p != null) p.enabled = false;
			}
		}
	}
}

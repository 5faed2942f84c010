/*
 * Each time the object is enabled, polls its ParticleSystem every half second. Once no particle,
 * children included, is alive, it deactivates or destroys the object depending on OnlyDeactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();

		while (true && ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			if (!ps.IsAlive(true))
			{
				if (OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
					break;
				}
				else
				{
					GameObject.Destroy(gameObject);
					break;
				}
			}
		}
	}
}

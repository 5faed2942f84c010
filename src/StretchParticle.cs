/*
 * Bursts particles in the shape of a given renderer: the effect is moved to the template, scaled
 * to its half-size, and each listed particle system is given the template's texture and a matching
 * start size before this object is activated and played.
 */
using UnityEngine;

public class StretchParticle : MonoBehaviour
{
    public Material mat;
    public ParticleSystem[] particles;

    void Start()
    {
    }

    public void ExplodeSprite(Renderer template)
    {

        transform.position = template.transform.position;
        // bounds.extents is half the size in world units, so a sprite 2 by 4 wide gives a scale of
        // (1, 2, 1).
        transform.localScale = new Vector3(template.bounds.extents.x, template.bounds.extents.y, 1);
        for (int i = 0; i < particles.Length; i++)
        {
            
            particles[i].GetComponent<Renderer>().material.mainTexture = template.material.mainTexture;
            ParticleSystem.MainModule child = particles[i].main;
            // Enables separate per-axis start sizes so that X and Y can follow the template's
            // proportions.
            child.startSize3D = true;
            child.startSizeX = template.bounds.extents.x;
            child.startSizeY = template.bounds.extents.y;

        }
        gameObject.SetActive(true);
        GetComponent<ParticleSystem>().Play();
    }

  
}

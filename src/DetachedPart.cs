/*
 * Returns a detached object to a given parent after a delay and then hides it.
 */
using UnityEngine;
using Spine.Unity;

public class DetachedPart : MonoBehaviour {

    Transform parent;

	void Start () {
        
	}
	
	void Update () {
		
	}

    public void ReattachPart(Transform parent, float time)
    {
        this.parent = parent;
        // Attach is invoked by name, so renaming it breaks the delayed reattach.
        Invoke("Attach", time);
    }

    void Attach()
    {
        transform.parent = parent;
        gameObject.SetActive(false);
    }
}

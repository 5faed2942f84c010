using UnityEngine;

[System.Serializable]
public class ZombiePart
{
	//Id, how name of part looks
	public string name;
	//What part should be active when zombie is alive
	public GameObject alivePart;
	//What part should be active then this part is detached
	public GameObject detachedPart;

	bool alive = true;
	public bool Alive { get { return alive; } }

	public int healthForDetaching = 2;

	//call then this part should be removed from zombie
	public void DetachPart(float deathTime)
	{
		detachedPart.SetActive(true);
		// The parent is passed before it is cleared on the next line.
		detachedPart.AddComponent<DetachedPart>().ReattachPart(detachedPart.transform.parent, deathTime);
		detachedPart.transform.parent = null;

		// Once detached, nothing here sets Alive back to true.
		alive = false;
		alivePart.SetActive(false);

	}
}

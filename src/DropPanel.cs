/*
 * Builds the boost button panel. For each boost of the drop manager it clones the template button,
 * binds it to the boost, and lists it between the two border transforms in the
 * ObjectGroupCentering component. Unless staticBorders is set, the bottom border moves down one
 * slot when a boost gets its first charge and back up when one runs out, and the group then resets
 * its borders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class NamedDrop {
    public int dropCount = 1;
    public Boost boost;
}

public class DropPanel : MonoBehaviour
{
    public Transform borderUp;
    public Transform borderBottom;
    float distance;

    public List<DropButton> boosts;
    public DropButton template;

    DropButton[] buttons;
    public DropManager dropManager;
    public bool staticBorders;

    ObjectGroupCentering group;

    void Awake ()
    {
        // The slot height is the border spacing as placed in the editor, read before either border
        // moves.
        distance = borderUp.transform.localPosition.y - borderBottom.transform.localPosition.y;
        print("distance - " + distance);
        group = GetComponent<ObjectGroupCentering>();
        // The borders take the first and last of Length + 2 slots. With three boosts, the buttons
        // fill indices 1 to 3 and the bottom border sits at 4.
        group.objects = new Transform[dropManager.boosts.Length + 2];
        group.objects[0] = borderUp;
        group.objects[dropManager.boosts.Length + 1] = borderBottom;
        int i = 1;
        foreach (Boost boost in dropManager.boosts)
        {
            if(!staticBorders)
            {
                boost.OnOpen += Boost_OnOpen;
                boost.OnFinish += Boost_OnFinish;
            }
            print("boost " + boost.name);
            GameObject newButtonGO = Instantiate(template.gameObject, transform);
            DropButton newButton = newButtonGO.GetComponent<DropButton>();
            newButton.AttachBoost(boost);
            group.objects[i++] = newButtonGO.transform;
            newButton.group = group;
            // id is set after i is incremented, so the first button gets 2.
            newButton.id = i;
        }

        group.Init();
        group.ResetBorders();
    }

    private void Boost_OnFinish(Boost boost)
    {
        // Frees a slot only when the boost's last charge is spent.
        if(boost.count <= 0)
        {
            borderBottom.transform.localPosition += Vector3.up * distance;
            group.ResetBorders();
        }
    }

    private void Boost_OnOpen(Boost boost)
    {
        // Count 1 after opening marks the step from no charges to one with the default count;
        // later charges reuse the slot.
        if (boost.count == 1)
        {
            borderBottom.transform.localPosition -= Vector3.up * distance;
            group.ResetBorders();
        }
    }

    void Update () {
		
	}
}

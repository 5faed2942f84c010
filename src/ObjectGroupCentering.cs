using UnityEngine;

/// <summary>
/// Lines up its objects between two borders, the first and the last of objects.
/// </summary>
public class ObjectGroupCentering : MonoBehaviour
{
    public Transform[] objects;

    Transform top, bottom;
    Vector3 topPosition, bottomPosition;

    public void Init()
    {
        top = objects[0];
        bottom = objects[objects.Length - 1];
    }

    // Reads the borders again, e.g. after the bottom one has moved.
    public void ResetBorders()
    {
        topPosition = top.position;
        bottomPosition = bottom.position;
    }

    // n active objects split the space between the borders into n + 1 equal steps.
    public void Center()
    {
        int count = 0;
        for (int i = 1; i < objects.Length - 1; i++)
            if (objects[i].gameObject.activeSelf) count++;
        for (int i = 1, j = 1; i < objects.Length - 1; i++)
            if (objects[i].gameObject.activeSelf)
                objects[i].position = topPosition + (bottomPosition - topPosition) * ((float)j++ / (count + 1));
    }
}

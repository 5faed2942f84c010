using UnityEngine;

/// <summary>
/// Scales its object by how far up the road it is: its start scale at the road's bottom, shrinking
/// linearly to the top-to-bottom width ratio at the top.
/// </summary>
public class PerspectiveScaler : MonoBehaviour
{
    Vector3 startScale;

    void Start()
    {
        startScale = transform.localScale;
    }

    void Update()
    {
        float length = (RoadSidesWrapper.topCenter - RoadSidesWrapper.bottomCenter).magnitude;
        // scalingCoef is the width ratio divided by the road's length.
        float ratio = RoadSidesWrapper.scalingCoef * length;
        float up = (transform.position.y - RoadSidesWrapper.bottomCenter.y) / length;
        transform.localScale = startScale * (1 + (ratio - 1) * up);
    }
}

/*
 * Builds two trigger colliders along the left and right edges of a road, using four corner points
 * given in the scene, and for the main instance publishes static road geometry. Start flattens the
 * corners to z=0 and places each side object as a strip of the given width just outside its edge.
 * Each strip is stretched along the edge, turned to face it and parented under this object.
 */
using UnityEngine;

public class RoadSidesWrapper : MonoBehaviour
{
    public Transform topLPoint, topRPoint, bottomLPoint, bottomRPoint;
    public GameObject screenSideL, screenSideR;
    public bool main = true;
    

    /// <summary>
    /// Corner positions with z cleared, taken once in Start.
    /// </summary>
    Vector3 topL, topR, bottomL, bottomR;
    public float width;

    /// <summary>
    /// Set only by the instance with main true; if several main instances exist, the last Start to
    /// run wins.
    /// </summary>
    public static Vector3 topCenter, bottomCenter;
    public static float scalingCoef;

    // Start is called before the first frame update
    void Start()
    {
        topL = ClearZCoord(topLPoint.position);
        topR = ClearZCoord(topRPoint.position);
        bottomL = ClearZCoord(bottomLPoint.position);
        bottomR = ClearZCoord(bottomRPoint.position);

        Vector3 leftS = topL - bottomL, rightS = topR - bottomR;
        // Centers the strip at the midpoint of the left edge and pushes it half the width further
        // left, so its inner face lies on the edge.
        screenSideL.transform.position = bottomL + leftS / 2 + width / 2 * Vector3.left;
        screenSideL.AddComponent<BoxCollider2D>().isTrigger = true;
        // Scale y is the edge length and scale x is the strip width.
        screenSideL.transform.localScale = Vector3.up * leftS.magnitude + Vector3.right * width;
        screenSideL.transform.up = leftS.normalized;
        screenSideL.transform.parent = transform;
        screenSideL.name = "LeftRoadSide";
        screenSideR.transform.position = bottomR + rightS / 2 + width / 2 * Vector3.right;
        screenSideR.AddComponent<BoxCollider2D>().isTrigger = true;
        screenSideR.transform.localScale = Vector3.up * rightS.magnitude + Vector3.right * width;
        screenSideR.transform.up = rightS.normalized;
        screenSideR.transform.parent = transform;
        // Flips the right strip's right axis to point the opposite way from the left strip's.
        screenSideR.transform.right = -screenSideR.transform.right;
        screenSideR.name = "RightRoadSide";
        

        if (main)
        {
            Vector3 topS = topR - topL, bottomS = bottomR - bottomL;
            topCenter = topS / 2 + topL;
            bottomCenter = bottomS / 2 + bottomL;
            // The ratio of top width to bottom width, divided by the center-to-center distance;
            // for example, a top 4 wide, a bottom 8 wide and a height of 10 give 0.5 / 10 = 0.05.
            scalingCoef = topS.magnitude / bottomS.magnitude / (topCenter - bottomCenter).magnitude;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Возвращает вектор с z=0
    /// </summary>
    public static Vector3 ClearZCoord(Vector3 vector)
    {
        // For example, (1, 2, 5) becomes (1, 2, 0).
        return vector - Vector3.forward * vector.z;
    }
}

/*
 * Turns a swipe on the screen into a throw direction for the knife. OnBeginDrag moves the knife to
 * the touch point unless the magazine is recharging. OnDrag aims the knife along the clamped
 * direction and shows debug points and the line. OnEndDrag, which is also reached once the finger
 * moves 2 units from this object, hands the clamped direction to knife.Slide. The drag flag ties
 * the three handlers together, so a throw happens at most once per drag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Slider : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{

    public float maxAngle = 70;
	public GameScript knife;
    public GameObject lineRenderer;
    Vector3 startPos;
    bool drag;
    Vector2 screenPos;

    Vector3 swiperCenterPos;
    /// <summary>
    /// Unit vectors at maxAngle either side of straight up, computed in Start.
    /// </summary>
    Vector3 leftBorder, rightBorder;

    public Transform pointA, pointB;
    public bool showPoints;
    
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Ignoring the start while recharging leaves drag false, so the following OnDrag and
        // OnEndDrag calls do nothing.
        if (knife.magazine.Mode == MagazineMode.Recharging)
        {
            return;
        }
        startPos = Camera.main.ScreenToWorldPoint(eventData.position);
        startPos = new Vector3(startPos.x, startPos.y, 0);
        knife.transform.position = startPos;
        pointA.position = startPos;
        drag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (drag)
        {
            Vector3 dragPos = Camera.main.ScreenToWorldPoint(eventData.position);
            dragPos.z = 0;

            Vector3 dirVector = SwipeDirection(dragPos);
            knife.transform.up = dirVector;

            pointA.gameObject.SetActive(showPoints);
            pointB.gameObject.SetActive(showPoints);
            pointA.position = startPos;
            pointB.position = dragPos;

            // A clamped direction is a unit vector, so it always passes this 0.5 threshold; a raw
            // direction needs a drag longer than half a unit.
            if (dirVector.magnitude > 0.5f)
            {
                lineRenderer.SetActive(true);
            }

            // Distance is measured from this object, which Start places at the knife's starting
            // position, not from startPos.
            if ((dragPos - transform.position).magnitude >= 2f)
            {
                OnEndDrag(eventData);
            }

        }

    }

    /// <summary>
    /// Ограничивает вектор с учетом границ
    /// </summary>
    Vector3 SwipeDirection(Vector3 dragPos)
    {
        Vector3 dirVector;

        // A drag below the start always snaps to a border, so the knife can never point downward.
        if (dragPos.y < startPos.y)//down side
        {
            dirVector = dragPos - startPos;
            if (dirVector.x > 0)
            {
                dirVector = rightBorder;
            }
            else
            {
                dirVector = leftBorder;
            }
        }
        else
        {
            dirVector = dragPos - startPos;
            // For example, with maxAngle 70, a start at (0,0) and a drag to (1,0.2), the angle
            // from up is about 78.7 degrees, so the direction becomes rightBorder; a drag within
            // 70 degrees keeps its raw, unnormalized length.
            if (Vector3.Angle(dirVector, Vector3.up) > maxAngle)
            {
                if (dirVector.x > 0)
                {
                    dirVector = rightBorder;
                }
                else
                {
                    dirVector = leftBorder;

                }

            }

        }

        return dirVector;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (drag)
        {
            // Cleared first, so a second end call for the same drag, such as the real end event
            // after OnDrag already ended it, does not slide again.
            drag = false;
            Vector3 dragPos = Camera.main.ScreenToWorldPoint(eventData.position);
            dragPos.z = 0;
            knife.Slide(SwipeDirection(dragPos));


            pointA.gameObject.SetActive(false);
            pointB.gameObject.SetActive(false);
            lineRenderer.SetActive(false);
        }

    }

    // Start is called before the first frame update
    void Start()
    {

        transform.position = knife.transform.position;
        swiperCenterPos = transform.position;
        swiperCenterPos.z = 0;
        // The angle is measured from the x axis, so 90 - maxAngle lies maxAngle from up; with 70
        // this gives (cos 20°, sin 20°) ≈ (0.94, 0.34), and the left border is (-0.94, 0.34).
        leftBorder = rightBorder = new Vector3(Mathf.Cos((90 - maxAngle) * Mathf.Deg2Rad), Mathf.Sin((90 - maxAngle) * Mathf.Deg2Rad));
        leftBorder.x = -leftBorder.x;


    }

    // Update is called once per frame
    void Update()
    {

    }

}

/*
 * Draws an aiming guide of up to maxLines sprite segments, starting at the base director and
 * pointing along its up direction, and bounces off objects tagged side collider. The segments are
 * cloned from the template once in Awake. Each Update raycasts one segment at a time, stretches
 * its sprite to the hit distance, mirrors the direction at the hit point, and hides the segments
 * it did not use.
 */
using UnityEngine;

public class DottedLineEffect : MonoBehaviour {

    public SpriteRenderer template;
    SpriteRenderer[] renderers;

    public int maxLines = 3;
    public float maxDistance;
    public Transform baseDirector;

    private void Awake()
    {
        renderers = new SpriteRenderer[maxLines];
        for (int i = 0; i < maxLines; i++)
        {
            GameObject newLine = Instantiate(template.gameObject, transform);
            renderers[i] = newLine.GetComponent<SpriteRenderer>();
            renderers[i].transform.localPosition = Vector3.zero;
            renderers[i].transform.up = transform.up;
        }
    }

    private void Update()
    {
        Vector2 position = new Vector2(baseDirector.position.x, baseDirector.position.y);
        Vector2 dir = new Vector2(baseDirector.up.x, baseDirector.up.y);
        RaycastHit2D hit;
        float distance = maxDistance;
        int bounces = 0;
        int preLayer = 0;
        Collider2D preCol = null;
        do
        {
            renderers[bounces].transform.position = position;
            hit = Physics2D.Raycast(position, dir);
            if(preCol != null)
            {
                preCol.gameObject.layer = preLayer;
            }
            // The collider just hit goes to layer 2, Unity's Ignore Raycast layer, so the next
            // ray, which starts on its surface, does not hit it again. Its old layer is restored
            // on the next pass or after the loop.
            preLayer = hit.collider.gameObject.layer;
            preCol = hit.collider;
            preCol.gameObject.layer = 2;
            // The remaining length caps each segment. With maxDistance 10 and hits at 6 and 7, the
            // segments are 6 and 4 long, leaving 0 and ending the loop.
            float newDistance = Mathf.Min(hit.distance, distance);
            // Sprite size is in local units, so the world length is divided by the local y scale.
            renderers[bounces].size = new Vector2(renderers[bounces].size.x, newDistance / renderers[bounces].transform.localScale.y);
            renderers[bounces].transform.up = new Vector3(dir.x, dir.y);
            position = hit.point;
            // Negating only x reflects the direction as off a vertical surface.
            dir = new Vector3(-dir.x, dir.y);
            distance -= newDistance;
            renderers[bounces].gameObject.SetActive(true);
            bounces++;
        } while (hit.collider.CompareTag("side collider") && distance > 0.0001f && bounces < maxLines);
        
        if(preCol != null)
        {
            preCol.gameObject.layer = preLayer;
        }

        // Segments not reached this frame are hidden, since an earlier frame may have shown more
        // of them.
        while (bounces < maxLines)
        {
            renderers[bounces].gameObject.SetActive(false);
            bounces++;
        }
    }
}

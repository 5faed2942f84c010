/*
 * Copies the point list into the LineRenderer every frame and sets texture tiling to the
 * whole-number distance between the first two points, so a distance of 3.7 gives 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineRendererDottedLine : MonoBehaviour
{
    LineRenderer lR;
    public List<Vector2> positions;
    Renderer rend;
    void Start()
    {
        lR = GetComponent<LineRenderer>();
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        for (int i = 0; i < positions.Count; i++) {
            lR.SetPosition(i, positions[i]);
        }
        rend.material.mainTextureScale = new Vector2((int)Vector2.Distance(positions[0], positions[1]), 1);
    }
}

/*
 * Orbits the object about world up around rotationCenter at speed degrees per second while the
 * shared static flag rotating is true.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
	public static bool rotating = true;
	public float speed = 30;
	public Transform rotationCenter = null;


	void Update()
	{
		if (rotating) transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}

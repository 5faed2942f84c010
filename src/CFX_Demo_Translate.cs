/*
 * At start, gives the object a random local rotation, with each angle scaled by rotation. Each
 * frame it then moves along axis in its own space, so that rotation sets the direction of travel.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	public float speed = 30;
	public bool gravity = false;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;

	private Vector3 dir;


	void Start()
	{
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}

	void Update()
	{
		transform.Translate((axis) * speed * Time.deltaTime, Space.Self);
	}
}

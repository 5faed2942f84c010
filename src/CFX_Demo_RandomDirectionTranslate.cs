/*
 * Moves the object each frame along a random direction fixed at start, optionally adding gravity
 * drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public float speed = 30;
	public bool gravity = false;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;

	private Vector3 dir;


	void Start()
	{
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
		// The vector is normalized before axis masks it. With the default forward axis, only its z
		// part is kept before baseDir is added.
		dir.Scale(axis);
		dir += baseDir;
	}

	void Update()
	{
		transform.Translate(dir * speed * Time.deltaTime);

		if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
	}
}

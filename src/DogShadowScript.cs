/*
 * Keeps a shadow upright by turning its up axis toward world up by at most 1 unit per frame, but
 * only while the parent's rigidbody is awake.
 */
using UnityEngine;

public class DogShadowScript : MonoBehaviour
{
	void Start()
	{

	}
	
	void Update()
	{
		if (transform.parent.rigidbody && !transform.parent.rigidbody.IsSleeping())
		{
			transform.up = Vector3.MoveTowards(transform.up, Vector3.up, 1);
		}
	}
}

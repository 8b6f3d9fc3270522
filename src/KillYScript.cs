/*
 * Destroys its object once it falls below y = -25.
 */
using UnityEngine;

public class KillYScript : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{
		if (transform.position.y < -25.0f)
		{
			Destroy(gameObject);
		}
	}
}

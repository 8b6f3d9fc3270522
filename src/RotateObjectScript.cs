using UnityEngine;

/// <summary>
/// Turns the object about z at m_Rate degrees per second in the physics step.
/// </summary>
public class RotateObjectScript : MonoBehaviour
{
	// Speed to rotate at
	public float m_Rate = 0.0f;

	// Use this for initialization
	void Start()
	{
	}

	// Called every physics step
	void FixedUpdate()
	{
		transform.Rotate(Vector3.forward * m_Rate * Time.deltaTime);
	}

	// Update is called once per frame
	void Update()
	{
	}
}

using UnityEngine;

/// <summary>
/// Spins for m_RotateTime seconds after each hit; another hit restarts the timer.
/// </summary>
public class PegLargeScript : MonoBehaviour
{
	// The timer to rotate how long
	float m_RotateTimer = 0.0f;
	
	// How fast to rotate on hit
	public float m_RotateRate = 150.0f;
	
	// How long to rotate for
	public float m_RotateTime = 3.0f;
	
	// Use this for initialization
	void Start()
	{
	}

	// Called on collision
	void OnCollisionEnter(Collision collisionInfo)
	{
		// Start to rotate
		m_RotateTimer = m_RotateTime;
	}

	// Called every physics step
	void FixedUpdate()
	{
		// If we should rotate, do it
		if(m_RotateTimer > 0.0f)
		{
			transform.Rotate(Vector3.forward * m_RotateRate * Time.deltaTime);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// If we should rotate, do it
		if(m_RotateTimer > 0.0f)
		{
			// The timer runs in Update while the rotation runs in FixedUpdate.
			m_RotateTimer -= Time.deltaTime;
		}
	}
}

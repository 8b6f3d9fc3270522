/*
 * Moves an object at m_MoveRate per second and snaps it back to where it started every
 * m_ResetPositionTime seconds, so it keeps looping over the same stretch.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour
{
	public Vector3 m_MoveRate;
	public float m_ResetPositionTime = 5.0f;

	private Vector3 m_DefaultPosition;
	private float m_ResetPositionTimer;

	void Start()
	{
		m_DefaultPosition = transform.position;
		m_ResetPositionTimer = m_ResetPositionTime;
	}

	void Update()
	{
		// Keep resetting so there is uniform spacing
		
		m_ResetPositionTimer -= Time.deltaTime;
		
		// For example, a rate of (1,0,0) with a 5 s reset travels about 5 units before returning.
		if (m_ResetPositionTimer < 0.0f)
		{
			transform.position = m_DefaultPosition;
			
			m_ResetPositionTimer = m_ResetPositionTime;
		}
		
		transform.position += m_MoveRate * Time.deltaTime;
	}
}

using UnityEngine;

/// <summary>
/// Moves the object along a sine path from its start position, up to m_MaxWaveOffset either way.
/// </summary>
public class ObjectWaveScript : MonoBehaviour
{
	// Start position to wave from
	public Vector3 m_StartPosition;
	
	// Max wave away from the starting position
	public Vector3 m_MaxWaveOffset;
	
	// Speed to wave at
	public float m_WaveRate = 1.0f;

	// Use this for initialization
	void Start()
	{
		// Any start position set in the inspector is overwritten by the scene position.
		m_StartPosition = transform.position;
	}
	
	// Called on demand
	void UpdateWave()
	{
		Vector3 newPosition = m_StartPosition + (m_MaxWaveOffset * Mathf.Sin(Time.time * m_WaveRate));
		
		transform.position = newPosition;
	}

	// Called every physics step
	void FixedUpdate()
	{
		// Objects with a rigidbody move in the physics step; others move in Update, so each moves
		// only once per frame.
		if(rigidbody)
		{
			UpdateWave();
		}

	}

	// Update is called once per frame
	void Update()
	{
		// Do not do the wave if we have rigidbody motion going
		if(!rigidbody)
		{
			Vector3 newPosition = m_StartPosition + (m_MaxWaveOffset * Mathf.Sin(Time.time * m_WaveRate));
			
			transform.position = newPosition;
		}
	}
}

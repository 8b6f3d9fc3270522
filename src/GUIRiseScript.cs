using UnityEngine;

/// <summary>
/// Moves steadily up at m_Rate per second, or down if the rate is negative.
/// </summary>
public class GUIRiseScript : MonoBehaviour
{
	// The rate up or down, can be negative
	public float m_Rate = 1.0f;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		Vector3 thisPos = transform.position;
		// The position is never limited, so the element keeps moving until something removes it.
		thisPos += Vector3.up * m_Rate * Time.deltaTime;
		
		transform.position = thisPos;
	}
}

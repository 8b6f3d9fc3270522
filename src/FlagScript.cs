/*
 * Places a flag at height m_StartYOffset at start. Once the stored peg-light count reaches
 * m_PegIndex, it eases the flag back to its placed position.
 */
using UnityEngine;

public class FlagScript : MonoBehaviour
{
	public int m_PegIndex = 0;

	public float m_StartYOffset = 10;
	public float m_RaiseSpeed = 2.5f;
	
	private Vector3 m_DefaultPosition;

	void Start()
	{
		m_DefaultPosition = transform.position;
	
		transform.position = new Vector3(m_DefaultPosition.x, m_StartYOffset, m_DefaultPosition.z);
	}
	
	void Update()
	{
		if (PlayerPrefs.GetInt("DogPile_Pref_PegLights") >= m_PegIndex)
		{
			// Lerps from the current position, so the flag slows as it nears the target; at 2.5
			// and 60 fps it closes about 4% of the remaining gap each frame.
			transform.position = Vector3.Lerp(transform.position, m_DefaultPosition, m_RaiseSpeed * Time.deltaTime);
		}
	}
}

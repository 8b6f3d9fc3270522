using UnityEngine;

/// <summary>
/// Waits m_StartTime seconds, then lowers the text alpha by m_Rate per second.
/// </summary>
public class GUITextFadeOutScript : MonoBehaviour
{
	// The general count down timer
	public float m_StartTime = 1.0f;
	
	// The general fading rate
	public float m_Rate = 1.0f;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// We have to go there first
		if(m_StartTime > 0.0f)
		{
			m_StartTime -= Time.deltaTime;
		}
		else
		{
			Color newColor = guiText.material.color;
			
			// Decrease the alpha
			newColor.a -= m_Rate * Time.deltaTime;
			guiText.material.color = newColor;
		}
	}
}

using UnityEngine;

public class GUIFadeInOutScript : MonoBehaviour
{
	// Our fade level
	float m_DefaultAlpha;
	/// <summary>
	/// Alpha eases towards m_DesiredAlpha; the first alpha is saved as the visible level.
	/// </summary>
	float m_DesiredAlpha;
	
	// The fade rate
	public float m_FadeRate = 5.0f;
	
	// The two message to check for this ad
	public string m_FadeInMessage = string.Empty;
	public string m_FadeOutMessage = string.Empty;

	// Use this for initialization
	void Start()
	{
		// Store the color and such
		m_DefaultAlpha = guiTexture.color.a;
		
		// Update us to 0 to start
		UpdateAlpha(0.0f);

		if(m_FadeInMessage != string.Empty)
		{
			Messenger.AddListener(m_FadeInMessage, OnFadeIn);
			m_DesiredAlpha = 0.0f;
		}
		else
		{
			// We need to be visible at default
			m_DesiredAlpha = m_DefaultAlpha;
		}
		
		if(m_FadeOutMessage != string.Empty)
		{
			Messenger.AddListener(m_FadeOutMessage, OnFadeOut);
		}
		
		// Always hide to listener
		Messenger<string>.AddListener("loadlevel", OnHide);
	}

	// Respond to what the manager wants
	void OnFadeIn()
	{
		// Now visible
		m_DesiredAlpha = m_DefaultAlpha;
	}

	// Respond to what the manager wants
	void OnFadeOut()
	{
		// Now hidden
		m_DesiredAlpha = 0.0f;
	}
	
	// Update us alpha
	void UpdateAlpha(float alpha)
	{
		// Store the color and such
		Color thisColor = guiTexture.color;
		thisColor.a = alpha;
		
		guiTexture.color = thisColor;
	}
	
	// Called on level change
	void OnHide(string levelName)
	{
		m_DesiredAlpha = 0.0f;
	}

	// Update is called once per frame
	void Update()
	{
		// Lerp by rate times frame time slows down near the target; at 5 and 60 frames a second it
		// closes about 8% of the gap per frame.
		float newAlpha = Mathf.Lerp(guiTexture.color.a, m_DesiredAlpha, m_FadeRate * Time.deltaTime);
		UpdateAlpha(newAlpha);
	}
}

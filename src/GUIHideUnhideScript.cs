using UnityEngine;

public class GUIHideUnhideScript : MonoBehaviour
{
	// The two message to check for this ad
	public string m_HideMessage = string.Empty;
	public string m_UnhideMessage = string.Empty;

	// Use this for initialization
	void Start()
	{
		// An empty message name means no listener is added for it.
		if(m_HideMessage != string.Empty)
		{
			Messenger.AddListener(m_HideMessage, OnHide);
		}
		
		if(m_UnhideMessage != string.Empty)
		{
			Messenger.AddListener(m_UnhideMessage, OnUnhide);
		}
	}
	
	// On destroy
	void OnDisable()
	{
		// Removal checks the same conditions as adding, so the listener pairs match.
		if(m_HideMessage != string.Empty)
		{
			Messenger.RemoveListener(m_HideMessage, OnHide);
		}
		
		if(m_UnhideMessage != string.Empty)
		{
			Messenger.RemoveListener(m_UnhideMessage, OnUnhide);
		}
	}

	// Hide it
	void OnHide()
	{
		guiTexture.enabled = false;
	}
	
	// Unhide it
	void OnUnhide()
	{
		guiTexture.enabled = true;
	}

	// Update is called once per frame
	void Update()
	{

	}
}

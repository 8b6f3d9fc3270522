using UnityEngine;

/// <summary>
/// Persists across scenes and shows a sign-in status icon only in the scenes listed by exact name.
/// </summary>
public class OnlineTablesManagerScript : MonoBehaviour
{
	// textures for different connection states
	public Texture m_LoggedInTexture;
	/// <summary>
	/// The icon starts in the logged-out state until OnLoggedIn is called.
	/// </summary>
	public Texture m_LoggedOutTexture;
	
	// logged status holder
	private bool m_LoggedIn;
	
	// scene names to show the connection status texture in
	public string[] m_ShowInLevelNameList;
	
	// Use this for initialization
	void Start ()
	{
		// set the dont destroy on load flag
		DontDestroyOnLoad(transform.gameObject);
		
		// set the default texture to the offline status
		guiTexture.texture = m_LoggedOutTexture;
		
		// check to turn on/off the texture based on current level
		UpdateTextureState();
	}
	
	// intelligent showing/hiding of connection status texture
	void UpdateTextureState()
	{
		// default to hide
		guiTexture.enabled = false;

		// look for appropriate level names in Inspector
		foreach (string _levelName in m_ShowInLevelNameList)
		{
			// if the name matches, show the gui texture
			if (Application.loadedLevelName == _levelName)
			{
				// show it
				guiTexture.enabled = true;
				
				// stop since we found a match
				break;
			}
		}
	}
	
	// fires when ANY level is loaded (since this object is never destroyed)
    void OnLevelWasLoaded(int _levelIndex)
    {
    	// check to turn on/off the texture based on current level
    	UpdateTextureState();
    }

	// fires when we connect to an online service
	void OnLoggedIn()
	{
		// set texture to logged in
		guiTexture.texture = m_LoggedInTexture;
	}
	
	// fires when we disconnect from an online service
	void OnLoggedOut()
	{
		// set texture to logged out
		guiTexture.texture = m_LoggedOutTexture;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

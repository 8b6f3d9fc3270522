/*
 * Loads m_LevelName on click unless the level is locked. Awake asks the LoadManager for a
 * prerequisite level, and the button is locked when that level's PlayerPrefs flag is not 1. A
 * locked button shows any "Lock"-tagged child textures or, lacking one, hides its own texture.
 */
using UnityEngine;

public class LevelSelectButtonScript : MonoBehaviour {
	
	public bool m_HardwareBackButton;
	public bool m_OnlyAllowPress;
	public string m_LevelName;
	
	bool m_CanClick = true;
	
	// Use this for initialization
	void Start () {
		gameObject.AddComponent( "ButtonClickScript" );
		
		if(m_HardwareBackButton)
		{
			gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton();
		}
		
		if(m_OnlyAllowPress)
		{
			gameObject.GetComponent<ButtonClickScript>().OnlyAllowPress();
		}
	}
	
	public void SetCanClick( bool canClick ) 
	{
		m_CanClick = canClick;
	}
	
	void Awake() {
		
		bool foundLock = false;
		bool lockButton = false;
		
		GameObject LoadManager = GameObject.FindWithTag("LoadManager");
		
		if(LoadManager)
		{
			LoadManagerScript _LoadManager = LoadManager.GetComponent<LoadManagerScript>();
			 
			string lockName = _LoadManager.GetRequiredLevel( m_LevelName );
			
			if( lockName != string.Empty )
			{
				lockButton = (PlayerPrefs.GetInt( lockName ) != 1);
				
				foreach( Transform childTransform in transform )
				{
					if(childTransform.tag == "Lock")
					{
						foundLock = true;
						childTransform.guiTexture.enabled = lockButton;
					}
				}
			}
		}
		
		// With no LoadManager or no prerequisite, the button stays clickable.
		m_CanClick = !lockButton;
		 
		if(lockButton && !foundLock)
		{
			guiTexture.enabled = false;
		}
	}

	void OnButtonClick()
	{
		if(m_CanClick && guiTexture.enabled)
		{
			// Cleared before the message below, so its echo back to this object is ignored and the
			// level loads once.
			m_CanClick = false;
			
			Messenger<string>.Broadcast("loadlevel", m_LevelName); 
			Messenger.Broadcast("buttonclicksound"); 
			
			gameObject.SendMessage( "OnButtonClick", SendMessageOptions.DontRequireReceiver); 
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Broadcasts "togglepause" on a fresh press, and is shut off for good when a "roundend" broadcast
 * arrives.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour {

	public bool m_HardwareBackButton;
	
	// Use this for initialization
	void Start () {
		gameObject.AddComponent( "ButtonClickScript" );
		
		if(m_HardwareBackButton)
		{
			gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton();
		}
		
		gameObject.GetComponent<ButtonClickScript>().OnlyAllowPress();
		
		Messenger<bool>.AddListener("roundend", new Callback<bool>(OnRoundEnd)); 
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener("roundend", new Callback<bool>(OnRoundEnd)); 
	}
	
	void OnRoundEnd( bool success )
	{
		// Hiding the texture stops both touch hits and the back button in ButtonClickScript;
		// disabling this component also drops the listener through OnDisable.
		guiTexture.enabled = false;
		enabled = false;
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound"); 
		Messenger.Broadcast("togglepause"); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

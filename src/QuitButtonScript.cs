using UnityEngine;

public class QuitButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.AddComponent( "ButtonClickScript" );
		
		gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton();
		
		// On iPhone the button is hidden and does nothing. On other platforms it, or the Back
		// button, quits.
		if(guiTexture && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			guiTexture.enabled = false;
		} 
	}
	
	void OnButtonClick()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
		
			Application.Quit();
		
		} 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

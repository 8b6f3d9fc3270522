using UnityEngine;

public class URLButtonScript : MonoBehaviour {
	
	public string m_GameBundleID = "com.TalbeZa.TowerPuzzle";
	
	// Use this for initialization
	void Start () {
		gameObject.AddComponent( "ButtonClickScript" );
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound"); 
		
		// Only Android opens the store page. Other platforms just play the click sound.
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL( "market://details?id=" + m_GameBundleID );
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

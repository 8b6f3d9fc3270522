/*
 * Records a confirm or cancel choice on the StoreManager, then loads the store level it names, or
 * "DogPile_Menu_StoreHUB" if none.
 */
using UnityEngine;

public class StoreConfirmButtonScript : MonoBehaviour {
	
	StoreManagerScript m_StoreManager;
	public bool m_ConfirmOk;
	bool m_CanClick = true;
	
	// Use this for initialization
	void Start () {
		gameObject.AddComponent( "ButtonClickScript" );
		
		if(!m_ConfirmOk)
		{
			// Only the cancel button answers the hardware back button.
			gameObject.GetComponent<ButtonClickScript>().SetHardwareBackButton();
		} 
		
		GameObject storeManager = GameObject.FindWithTag("StoreManager");
		m_StoreManager = storeManager.GetComponent<StoreManagerScript>();
	}
	
	void OnButtonClick()
	{
		if(m_CanClick)
		{
			m_StoreManager.m_ConfirmScreenOk = m_ConfirmOk;
			
			string storeName = m_StoreManager.m_ConfirmStoreName;
			
			if(storeName != string.Empty)
			{
				Messenger<string>.Broadcast("loadlevel", storeName); 
			}
			else
			{
				Messenger<string>.Broadcast("loadlevel", "DogPile_Menu_StoreHUB"); 
			}
			
			Messenger.Broadcast("buttonclicksound"); 
			// One-shot: later clicks are ignored.
			m_CanClick = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

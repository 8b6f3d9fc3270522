/*
 * Asks the StoreManager for this item's status texture, price and icon by pref key, and redraws
 * them on start and on each "storeitem changed" broadcast. Clicks go to
 * StoreManager.ClickStoreItem.
 */
using UnityEngine;

public class StoreItemButtonScript : MonoBehaviour {
	
	
	StoreManagerScript m_StoreManager;
	public string m_PlayerPref = "DogPile_StoreItem_";
	
	// Use this for initialization
	void Start () {
		gameObject.AddComponent( "ButtonClickScript" );
		
		GameObject storeManager = GameObject.FindWithTag("StoreManager");
		m_StoreManager = storeManager.GetComponent<StoreManagerScript>();
		
		UpdateStatus();
	}
	
	// Listens while enabled, so a button turned off and on again still refreshes
	void OnEnable() {
		Messenger.AddListener("storeitem changed", new Callback(OnStoreItemChanged)); 
	}
	
	void OnDisable() {
		Messenger.RemoveListener("storeitem changed", new Callback(OnStoreItemChanged)); 
	}
	
	void OnScrollFinished()
	{
		// Re-enables clicks on this button once something has switched its ButtonClickScript off.
		GetComponent<ButtonClickScript>().enabled = true;
	}
	
	void OnStoreItemChanged()
	{
		UpdateStatus();
	}
	
	void UpdateStatus()
	{
		Transform storeItemPriceTransform = null;
		Transform storeItemIconTransform = null;
		Transform storeItemPriceTagTransform = null;
		
		guiTexture.texture = m_StoreManager.GetStatusTexture(m_PlayerPref);
		
		// If several children share a tag, the last one found wins.
		foreach(Transform childTransform in transform)
		{
			if(childTransform.tag == "StoreItemPriceText")
			{
				storeItemPriceTransform = childTransform;
			}
			if(childTransform.tag == "StoreItemIcon")
			{
				storeItemIconTransform = childTransform;
			}
			if(childTransform.tag == "StoreItemPriceTag")
			{
				storeItemPriceTagTransform = childTransform;
			}
		}
		
		// The price text and price tag children are used without a null check, so both tags must
		// exist under the item; the icon is optional.
		if(m_StoreManager.HidePriceTag(m_PlayerPref))
		{
			storeItemPriceTransform.guiText.enabled = false;
			storeItemPriceTagTransform.guiTexture.enabled = false;
		}
		else if(storeItemPriceTransform.guiText.enabled == true)
		{
			// The price is only rewritten while its text is visible.
			storeItemPriceTransform.guiText.text = "" + m_StoreManager.GetCost(m_PlayerPref);
		}
		if(storeItemIconTransform)
		{
			storeItemIconTransform.guiTexture.texture = m_StoreManager.GetStoreIcon(m_PlayerPref);
		}
	}
	
	void OnButtonClick()
	{
		Messenger.Broadcast("buttonclicksound"); 
		m_StoreManager.ClickStoreItem( m_PlayerPref );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Holds the store items in memory and mirrors each item's state in EncryptedPlayerPrefs under the
 * item's name. Clicking an available item, or a locked one the player can afford, marks it pending
 * and broadcasts a load of the confirm level. When any store level other than the confirm level
 * loads next, OnLevelWasLoaded settles the pending item according to m_ConfirmScreenOk: it charges
 * bones for a sale and, on success, deactivates other activated items of the same type. The object
 * persists across scene loads, so this state survives the trip to the confirm screen.
 */
using UnityEngine;

public class StoreManagerScript : MonoBehaviour
{
	public enum StoreItemEnum
	{
		Locked = 0,
		Available,
		Activated,			// Waiting to turn on in game
		ConfirmingActivate,
		ConfirmingSale
	}

	[System.Serializable]
	public class StoreItemInfo
	{
		/// <summary>
		/// The name doubles as the EncryptedPlayerPrefs key for the item's state.
		/// </summary>
		public string m_Name;
		public int m_Cost;
		public Texture m_StoreIcon;
		[HideInInspector]
		public StoreItemEnum m_State;
		/// <summary>
		/// Indexed by the slot number passed to GetStoreItemInGame; a null entry means nothing
		/// attaches in that slot.
		/// </summary>
		public Material[] m_InGameMat;
		public bool m_InGameOverride;
		public Vector3 m_LocalPositionOverride;
		public Vector3 m_LocalScaleOverride;
	}

	[System.Serializable]
	public class StoreTypeInfo
	{
		public string m_TypeName;
		public StoreItemInfo[] m_StoreItemList;
	}

	/// <summary>
	/// Remembers the last item GetCurrentItem found, and its type, so repeated lookups of the same
	/// name skip the search.
	/// </summary>
	private string m_CachedTypeName = null;
	private StoreItemInfo m_CachedItem = null;

	public StoreTypeInfo[] m_StoreTypeList;

	public Texture m_StoreItemLockedTexture;
	public Texture m_StoreItemAvailableTexture;
	public Texture m_StoreItemActivatedTexture;

	[HideInInspector]
	public bool m_ConfirmingChoice = false;
	public string m_ConfirmStoreName = "";

	/// <summary>
	/// Read when the next store level loads, then reset to false after settling.
	/// </summary>
	public bool m_ConfirmScreenOk = false;
	
	void Start()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
	
	void Awake()
	{
		// Set default values, if it's the first time starting game
		if (!PlayerPrefs.HasKey("DogPile_Store_Init"))
		{
			// First run only: the player starts with 250 bones.
			EncryptedPlayerPrefs.SetInt("DogPile_Pref_BoneTotal", 250);

			// The init flag lives in plain PlayerPrefs, while the bone total and item states use
			// EncryptedPlayerPrefs.
			PlayerPrefs.SetInt("DogPile_Store_Init", 1);
			
			// DogPack item available right away
			EncryptedPlayerPrefs.SetInt("DogPile_StoreItem_DogPack1", (int)StoreItemEnum.Activated);
			
			// Sunglasses item when falling down available right away
			EncryptedPlayerPrefs.SetInt("DogPile_StoreItem_Sunglasses10", (int)StoreItemEnum.Activated);
		}
		
		// Initialize store with corresponding pref states
		foreach (StoreTypeInfo stype in m_StoreTypeList)
		{
			foreach (StoreItemInfo si in stype.m_StoreItemList)
			{
				// Runs on each Awake, so the in-memory states start from the saved ones.
				si.m_State = (StoreItemEnum)EncryptedPlayerPrefs.GetInt(si.m_Name);
			}
		}
	}

	void OnLevelWasLoaded(int level)
	{
		// Settling happens on return to a store menu, not on the confirm level itself.
		if ((Application.loadedLevelName.IndexOf("DogPile_Menu_Store") != -1) && Application.loadedLevelName != "DogPile_Menu_StoreConfirm")
		{
			int totalBones = EncryptedPlayerPrefs.GetInt("DogPile_Pref_BoneTotal");
			
			bool foundConfirmed = false;
			
			foreach (StoreTypeInfo stype in m_StoreTypeList)
			{
				foreach (StoreItemInfo si in stype.m_StoreItemList)
				{
					if (si.m_State == StoreItemEnum.ConfirmingSale)
					{
						if (m_ConfirmScreenOk)
						{
							// Deduct item cost and activate item
							
							EncryptedPlayerPrefs.SetInt("DogPile_Pref_BoneTotal", totalBones - si.m_Cost);
							si.m_State = StoreItemEnum.Activated;
							
							EncryptedPlayerPrefs.SetInt(si.m_Name, (int)si.m_State);
						}
						else
						{
							// Declining a sale returns the item to Locked.
							si.m_State = StoreItemEnum.Locked;
							
							EncryptedPlayerPrefs.SetInt(si.m_Name, (int)si.m_State);
						}
						
						foundConfirmed = true;
					}
					else if (si.m_State == StoreItemEnum.ConfirmingActivate)
					{
						// Activate item
						
						if (m_ConfirmScreenOk)
						{
							si.m_State = StoreItemEnum.Activated;
							
							EncryptedPlayerPrefs.SetInt(si.m_Name, (int)si.m_State);
						}
						else
						{
							// Declining an activation returns the item to Available.
							si.m_State = StoreItemEnum.Available;
							
							EncryptedPlayerPrefs.SetInt(si.m_Name, (int)si.m_State);
						}
						
						foundConfirmed = true;
					}
					
					// Checked after each item inside the loop. Once a pending item is accepted,
					// every other Activated item of its type becomes Available and the loops stop;
					// activating hat B, for example, turns a previously active hat A back to
					// Available.
					if (m_ConfirmScreenOk && foundConfirmed)
					{
						// Deactivate any other activated item

						foreach (StoreItemInfo currentActive in stype.m_StoreItemList)
						{
							// Compared by name so the item just activated keeps its state.
							if (currentActive.m_Name == si.m_Name)
								continue;
							
							if (currentActive.m_State == StoreItemEnum.Activated)
							{
								currentActive.m_State = StoreItemEnum.Available;
								
								EncryptedPlayerPrefs.SetInt(currentActive.m_Name, (int)currentActive.m_State);
							}
						}
						
						break;
					}
				}
				
				// After a decline, the rest of that type is still scanned before stopping here.
				if (foundConfirmed)
					break;
			}
			
			// Both flags are cleared even when no item was pending.
			m_ConfirmScreenOk = false;
			m_ConfirmingChoice = false;
		}
	}
	
	/// <summary>
	/// Searches every type in list order, and the first item with a matching name wins. On no match
	/// it returns false with an empty type name and a null item.
	/// </summary>
	bool GetCurrentItem(string storeItemName, out StoreItemInfo getStoreItem, out string getTypeName)
	{
		if (m_CachedItem != null && m_CachedItem.m_Name == storeItemName)
		{
			getStoreItem = m_CachedItem;
			getTypeName = m_CachedTypeName;
			
			return true;
		}
		
		// Find current item info in list
		foreach (StoreTypeInfo stype in m_StoreTypeList)
		{
			foreach (StoreItemInfo si in stype.m_StoreItemList)
			{
				if (si.m_Name == storeItemName)
				{
					m_CachedTypeName = stype.m_TypeName;
					getTypeName = stype.m_TypeName;
					
					m_CachedItem = si;
					getStoreItem = si;
					
					return true;
				}
			}
		}
		
		getTypeName = string.Empty;
		getStoreItem = null;
		
		return false;
	}
	
	// Returns true if we can fall through to open pack
	public bool ClickStoreItem(string storeItemName)
	{
		// Available moves to ConfirmingActivate and returns false. Locked moves to ConfirmingSale
		// if affordable and returns false either way. Activated returns to Available unless its
		// type is DogPack, then returns true. Any other state returns true. Both true cases
		// broadcast "storeitem changed".
		string storeTypeName;
		StoreItemInfo currentItem;
		
		if (!GetCurrentItem(storeItemName, out currentItem, out storeTypeName))
			return(false);

		// Handle clicking on store item

		bool fallThrough = true;
		
		if (currentItem.m_State == StoreItemEnum.Available)
		{
			// Activate/switch item...

			m_ConfirmingChoice = true;
			m_ConfirmScreenOk = false;
			m_ConfirmStoreName = Application.loadedLevelName;
			// The pending state is kept only in memory; the saved state changes only when
			// OnLevelWasLoaded settles it.
			currentItem.m_State = StoreItemEnum.ConfirmingActivate;

			// Show confirmation screen
			Messenger<string>.Broadcast("loadlevel", "DogPile_Menu_StoreConfirm");
			fallThrough = false;
		}
		else if (currentItem.m_State == StoreItemEnum.Activated)
		{
			// De-activate item (unless it's a DogPack)
			if (storeTypeName != "DogPack")
			{
				// Clicking an active DogPack item leaves it active, but the click still falls
				// through.
				currentItem.m_State = StoreItemEnum.Available;
				
				EncryptedPlayerPrefs.SetInt(storeItemName, (int)currentItem.m_State);
			}
		}
		else if (currentItem.m_State == StoreItemEnum.Locked)
		{

			int totalBones = EncryptedPlayerPrefs.GetInt("DogPile_Pref_BoneTotal");
			
			// For example, with 250 bones and a cost of 300, nothing changes and the method
			// returns false.
			if (totalBones >= currentItem.m_Cost)
			{
				m_ConfirmingChoice = true;
				m_ConfirmScreenOk = false;
				m_ConfirmStoreName = Application.loadedLevelName;

				Messenger<string>.Broadcast("loadlevel", "DogPile_Menu_StoreConfirm");
				
				currentItem.m_State = StoreItemEnum.ConfirmingSale;
			}
			
			fallThrough = false;
		}
		
		if (fallThrough)
		{
			Messenger.Broadcast("storeitem changed");
			return(true);
		}

		return(false);
	}

	public Texture GetStoreIcon(string storeItemName)
	{
		string storeTypeName;
		StoreItemInfo currentItem;

		if (!GetCurrentItem(storeItemName, out currentItem, out storeTypeName))
			return(null);

		return(currentItem.m_StoreIcon);
	}

	// Returns whether there is an activated item setup
	public bool GetStoreItemInGame(string storeItemTypeName, int index, out Material attachMat, out bool useOverride, out Vector3 newPos, out Vector3 newScale)
	{
		// These defaults are what callers get whenever the method returns false.
		attachMat = null;
		useOverride = false;
		newPos = newScale = Vector3.zero;

		foreach (StoreTypeInfo storeType in m_StoreTypeList)
		{
			if (storeType.m_TypeName == storeItemTypeName)
			{
				StoreItemInfo activatedStoreItem = null;
				StoreItemInfo confirmStoreItem = null;
				
				foreach (StoreItemInfo storeItem in storeType.m_StoreItemList)
				{
					// If several items share a state, the last one in the list wins.
					if (storeItem.m_State == StoreItemEnum.ConfirmingSale || storeItem.m_State == StoreItemEnum.ConfirmingActivate)
					{
						confirmStoreItem = storeItem;
					}
					
					if (storeItem.m_State == StoreItemEnum.Activated)
					{
						activatedStoreItem = storeItem;
					}
				}
				
				// During a confirmation, the pending item's material replaces the active one,
				// previewing the choice in game.
				if (m_ConfirmingChoice && confirmStoreItem != null)
				{
					activatedStoreItem = confirmStoreItem;
				}

				if (activatedStoreItem != null)
				{
					// Found selected item...look at active material to see if we should attach to game object

					if (index < activatedStoreItem.m_InGameMat.Length && activatedStoreItem.m_InGameMat[index] != null)
					{
						attachMat = activatedStoreItem.m_InGameMat[index];
						
						if (activatedStoreItem.m_InGameOverride)
						{
							useOverride = true;
							newPos = activatedStoreItem.m_LocalPositionOverride;
							newScale = activatedStoreItem.m_LocalScaleOverride;
						}
						
						return(true);
					}
				}
			}
		}
		
		return(false);
	}
	
	public Texture GetStatusTexture(string storeItemName)
	{
		string storeTypeName;
		StoreItemInfo currentItem;

		if (!GetCurrentItem(storeItemName, out currentItem, out storeTypeName))
			return(null);

		// Any other state, including both confirming states, shows the locked texture.
		if (currentItem.m_State == StoreItemEnum.Activated)
			return(m_StoreItemActivatedTexture);
	
		if (currentItem.m_State == StoreItemEnum.Available)
			return(m_StoreItemAvailableTexture);

		return(m_StoreItemLockedTexture);
	}
	
	public bool HidePriceTag(string storeItemName)
	{
		// Returns true for activated or available items, and false for locked, pending or unknown
		// names (the last give a null texture).
		Texture tex = GetStatusTexture(storeItemName);
	
		if (tex != null && tex != m_StoreItemLockedTexture)
			return(true);
		
		return(false);
	}
		
	public int GetCost(string storeItemName)
	{
		string storeTypeName;
		StoreItemInfo currentItem;
		
		// -1 marks an unknown item name.
		if (!GetCurrentItem(storeItemName, out currentItem, out storeTypeName))
			return(-1);
		
		return(currentItem.m_Cost);
	}
	
	void Update()
	{
		
	}
}

using UnityEngine;

/// <summary>
/// Shows a store item on its parent ball, or destroys itself when no item applies.
/// </summary>
public class StoreItemAttachScript : MonoBehaviour
{
	private StoreManagerScript m_StoreManager = null;
	
	// The index to use from the list
	public int m_StoreItemMatIndex = 0;
	
	// If set only matches qualifying matches when considering this
	public bool m_OnlyMatching = true;
	
	// The name of the list to search in the managers for
	public string m_StoreItemTypeName = "ItemName";

	// Use this for initialization
	protected virtual void Start()
	{
		bool showIt = false;

		// We need a mesh to attach to it
		MeshRenderer meshRen = GetComponent<MeshRenderer>();
		if(meshRen)
		{
			// We need an object manager
			GameObject storeObj = GameObject.FindWithTag("StoreManager");
			if(storeObj)
			{
				m_StoreManager = storeObj.GetComponent<StoreManagerScript>();
				
				// We need to make sure this is a valid object to attach to
				MatchBallScript parentMatch = transform.parent.GetComponent<MatchBallScript>();
				
				// A store preview, or m_OnlyMatching being false, lets the item show even on balls
				// that cannot match.
				if(m_StoreManager.m_ConfirmingChoice || m_OnlyMatching == false || parentMatch.CanCollisionMatch() == true)
				{
					// Get the object in the game and attach it
					bool wantPosChange = false;
					Vector3 newPos;
					Vector3 newScale;
					Material newMaterial;
					// The item shows only if the store manager returns an item for this name and
					// index.
					if(m_StoreManager.GetStoreItemInGame(m_StoreItemTypeName, m_StoreItemMatIndex, out newMaterial, out wantPosChange, out newPos, out newScale))
					{
						// Set us to show and attach the material
						showIt = true;
						meshRen.material = newMaterial;
						meshRen.enabled = true;
						
						if(wantPosChange)
						{
							// Set the position and scale as needed
							transform.localPosition = newPos;
							transform.localScale = newScale;
						}
					}
				}
			}
		}
		
		// If they should not be shown, don't show them
		if(showIt == false)
		{
			// Every failed check ends here, so the object never stays in the scene hidden.
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
}

/*
 * Collectible bone that removes itself at start if already collected on this level. Any object
 * whose tag contains "BallType" that touches it records the pickup under the level name and
 * m_BoneIndex, adds one to the bone total, and destroys the bone.
 */
using UnityEngine;

public class BonePickupScript : MonoBehaviour
{
	public int m_BoneIndex = -1;

	void Start()
	{
		if (PlayerPrefs.GetInt(Application.loadedLevelName + "DogPile_Pref_BonePickups" + m_BoneIndex) == 1)
		{
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// IndexOf matches any tag that contains BallType, not only that exact tag.
		if (other.transform.tag.IndexOf("BallType") != -1)
		{
			PlayerPrefs.SetInt(Application.loadedLevelName + "DogPile_Pref_BonePickups" + m_BoneIndex, 1);
			
			EncryptedPlayerPrefs.SetInt("DogPile_Pref_BoneTotal", PlayerPrefs.GetInt("DogPile_Pref_BoneTotal") + 1);

			Destroy(gameObject);
		}
	}

	void Update()
	{
	
	}
}

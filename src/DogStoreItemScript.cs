/*
 * Shows a store-item mesh on a dog only when the parent ball can collision-match and the
 * PlayerPrefs key m_PlayerPref holds 1; otherwise it destroys the object at start.
 */
using UnityEngine;

public class DogStoreItemScript : MonoBehaviour
{
	public string m_PlayerPref = "DogPile_Pref_";
	
	private MeshRenderer m_MeshRen;

	void Start()
	{
		m_MeshRen = GetComponent<MeshRenderer>();

		MatchBallScript ballParent = transform.parent.GetComponent<MatchBallScript>();
		
		if (m_MeshRen && ballParent.CanCollisionMatch() &&
			PlayerPrefs.GetInt(m_PlayerPref) == 1)
		{
			m_MeshRen.enabled = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Update()
	{

	}
}

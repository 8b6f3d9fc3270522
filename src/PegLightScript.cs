using UnityEngine;

/// <summary>
/// Lights once on the first scoring hit and adds to the stored peg light count used as the score
/// multiplier.
/// </summary>
public class PegLightScript : MonoBehaviour
{
	// If we lit up already or not
	bool m_LitUp = false;
	
	// Use the lit up material for this
	public Material m_LightMaterial;

	// Use this for initialization
	void Start()
	{
	}

	// Return the score we need, basically when this gets called we set the desired material and give us points
	public int GetCollisionScore()
	{
		// If not litup give larger points, else give good points
		if(m_LitUp == false)
		{
			// Only the first hit changes the material, raises the count and broadcasts peglight;
			// later hits just give 100.
			renderer.material = m_LightMaterial;
			m_LitUp = true;
			
			// Set collision pegs amounts
			int pegCount = PlayerPrefs.GetInt("DogPile_Pref_PegLights") + 1;
			PlayerPrefs.SetInt("DogPile_Pref_PegLights", pegCount);
		
			// Broadcast
			Messenger.Broadcast("peglight");
			
			// Give larger score
			return 250;
		}
		
		return 100;
	}

	// Called on collision
	void OnCollisionEnter(Collision collisionInfo)
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}

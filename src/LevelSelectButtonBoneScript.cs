/*
 * Picks the bone texture for a level-select button from how many of its three bone pickups are
 * still unrecorded in PlayerPrefs; a key reading 0 counts as left.
 */
using UnityEngine;

public class LevelSelectButtonBoneScript : MonoBehaviour {

	public Texture[] m_BoneTexture;

	// Use this for initialization
	void Start () {
	
		LevelSelectButtonScript levelSelectButton = transform.parent.GetComponent<LevelSelectButtonScript>();
		
		int bonesLeft = 0;
		
		if( PlayerPrefs.GetInt( levelSelectButton.m_LevelName + "DogPile_Pref_BonePickups0" ) == 0 )
		{
			bonesLeft++;
		}
		if( PlayerPrefs.GetInt( levelSelectButton.m_LevelName + "DogPile_Pref_BonePickups1" ) == 0 )
		{
			bonesLeft++;
		}
		if( PlayerPrefs.GetInt( levelSelectButton.m_LevelName + "DogPile_Pref_BonePickups2" ) == 0 )
		{
			bonesLeft++;
		}
		
		// E.g. two bones collected gives index 1; an array too short for the index leaves the
		// texture unchanged.
		if( m_BoneTexture.Length > bonesLeft )
		{
			guiTexture.texture = m_BoneTexture[bonesLeft];
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

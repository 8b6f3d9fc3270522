using UnityEngine;

/// <summary>
/// Shows the texture that goes with the current value of a player pref; the texture list is in
/// the same order as the option list.
/// </summary>
public class GUITextureFromPlayerPrefScript : MonoBehaviour {
	
	public string[] m_OptionsList = {"On", "Off"};
	public Texture[] m_TextureList;
	public string m_PlayerPref;
	
	// Use this for initialization
	void Start () {
		UpdateForPref();
	}
	
	// Shows the texture for the stored value; an unknown value keeps the current texture.
	public void UpdateForPref()
	{
		string currentOption = PlayerPrefs.GetString(m_PlayerPref);
		
		for(int iOption = 0; iOption < m_OptionsList.Length && iOption < m_TextureList.Length; iOption++)
		{
			if(m_OptionsList[iOption] == currentOption)
			{
				guiTexture.texture = m_TextureList[iOption];
				break;
			}
		}
	}
}

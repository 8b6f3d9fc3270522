/*
 * Each click advances a PlayerPrefs string to the next entry of m_OptionsList, wrapping around. It
 * then refreshes the texture and broadcasts "optioncycle" plus the pref key.
 */
using UnityEngine;

public class OptionCycleScript : MonoBehaviour {
	
	public string[] m_OptionsList = {"On", "Off"};
	public string m_PlayerPref;
	
	string m_CurrentOption;
	
	// Use this for initialization
	void Start () {
		gameObject.AddComponent( "ButtonClickScript" );
		
		m_CurrentOption = PlayerPrefs.GetString(m_PlayerPref);
	}
	
	void OnButtonClick()
	{
		for(int iOption = 0; iOption < m_OptionsList.Length; iOption++)
		{
			if(m_OptionsList[iOption] == m_CurrentOption)
			{
				// E.g. "Off" at index 1 of {"On","Off"} wraps to "On".
				if(iOption+1 >= m_OptionsList.Length)
				{
					m_CurrentOption = m_OptionsList[0];
				}
				else
				{
					m_CurrentOption = m_OptionsList[iOption+1];
				}
				
				PlayerPrefs.SetString(m_PlayerPref, m_CurrentOption);
				
				GetComponent<GUITextureFromPlayerPrefScript>().UpdateForPref();
				
				Messenger.Broadcast("optioncycle" + m_PlayerPref); 
				
				break;
			}
		}
		

		// A stored value missing from the list changes nothing, but the click sound still plays.
		Messenger.Broadcast("buttonclicksound"); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Holds empty handlers for round, pause, level-load and application-pause messages, so receiving
 * them does nothing.
 */
using UnityEngine;

public class iOSMobclixScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		 
		
	}
	 
	void OnRoundStart()
	{
	}
	
	void OnRoundEnd( bool success )
	{
	}
	
	void OnPauseGame()
	{
	}
	
	void OnUnPauseGame()
	{
	}
	 
	void OnLevelWasLoaded( int levelIndex )
	{ 
	}
	
	void OnApplicationPause( bool pause )
	{ 
	}
}

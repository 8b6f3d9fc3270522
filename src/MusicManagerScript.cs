using UnityEngine;

/// <summary>
/// Persists across scenes and plays the first clip whose prefix appears in the relevant scene name.
/// Music is stopped when music is switched off or when no prefix matches.
/// </summary>
public class MusicManagerScript : MonoBehaviour
{
	// used to relate clips to levels or levels to clips
	[System.Serializable]
	public class LevelMusicInfo
	{
		/// <summary>
		/// Matched as a substring, and list order decides which entry wins when several prefixes
		/// match.
		/// </summary>
		public string m_LoadedLevelPrefix;
		public AudioClip m_MusicClip;
	}
	
	// the full list of level music links
	public LevelMusicInfo[] m_LevelMusicList;
	
	// flag to identify if we are trying to load a level for intro music to play on
	private bool m_WaitingForLoad;
	
	// Use this for initialization
	void Start ()
	{
		// set the dont destroy on load flag
		DontDestroyOnLoad(transform.gameObject);
		
		// add the music change event listener
		Messenger.AddListener("optioncycleDogPile_Pref_Music", OnOptionChanged);
		
		// add the round end event listener
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
		
		// go through main check to play music function
		CheckToPlay(Application.loadedLevelName);
	}
	
	// fires when the an option changes
	void OnOptionChanged()
	{
		// go through main check to play music function
		CheckToPlay(Application.loadedLevelName);
	}
	
	// fires when the round has ended
	void OnRoundEnd(bool _success)
	{
		// go through main check to play music function
		CheckToPlay("DogPile_Menu");
	}
	
	// checks to see what we need to do with the music based on the full pool of music (includes clips and levels they play on)
	void CheckToPlay(string _levelName)
	{
		// set initial music holder
		bool _musicFound = false;
		
		// if music is on at all
		if (PlayerPrefs.GetString("DogPile_Pref_Music") == "On")
		{
			// go through level music list
			foreach (LevelMusicInfo _musicInfo in m_LevelMusicList)
			{
				// see if this level is supposed to play a music clip
				if (_levelName.IndexOf(_musicInfo.m_LoadedLevelPrefix) != -1)
				{
					// check if we are already playing the appropriate music
					if (_musicInfo.m_MusicClip == audio.clip && audio.isPlaying == true)
					{
						// just let the found flag be set to true so we keep playing music
						_musicFound = true;
						// The right clip is already playing, so it is left alone and does not
						// restart from the beginning.
						break;
					}
					// if the music is not playing, or not the right clip, start it
					else if (_musicInfo.m_MusicClip != audio.clip || audio.isPlaying == false)
					{
						// set music clip to play
						audio.clip = _musicInfo.m_MusicClip;
						
						// if we are currently loading and this is not the menu, we want to wait until loading is finished
						if (Application.isLoadingLevel == true && _levelName.IndexOf("DogPile_Menu") == -1)
							m_WaitingForLoad = true;
						// otherwise just start the track immediately
						else
							audio.Play();
						
						// set music found flag
						_musicFound = true;
						// While a non-menu level is still loading, playback is held and Update
						// starts it once loading ends. The stop below silences the old track in
						// the meantime.
						break;
					}
				}
			}
		}
		
		// if the music was not found or
		// we are in the middle of loading a level (and we want to delay the start of music)
		if (m_WaitingForLoad == true || _musicFound == false)
		{
			// stop what is currently being played so it can start on the next level
			audio.Stop();
		}
	}
	
	// fires when ANY level is loaded (since this object is never destroyed)
	void OnLevelWasLoaded(int _levelIndex)
	{
		// go through main check to play music function
		CheckToPlay(Application.loadedLevelName);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// if done loading and flag is set to play music
		if (m_WaitingForLoad == true && Application.isLoadingLevel == false)
		{
			// play music
			audio.Play();
			
			// turn off the flag so we don't keep checking for the end of loading
			m_WaitingForLoad = false;
		}
	}
}

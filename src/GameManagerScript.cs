using UnityEngine;

/// <summary>
/// Sets option defaults, registers for the round and pause events, and sets up global and per-level
/// objects for whichever scene holds it. Its listeners are removed in OnDisable, so each add must
/// stay paired with a remove there.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
	// impoertant game objects to be instantiated at the beginning
    public Transform[] m_GlobalObjectList;
    /// <summary>
    /// Instantiated on every non-menu scene with no existence check, unlike the global list, which
    /// is only created when no object with the same tag exists yet.
    /// </summary>
    public Transform[] m_LevelObjectList;
    
    // the level id that should be loaded after this level successfully ends
    public string m_NextLevel;
    
    // identify whether or not the round has ended
    private bool m_RoundOver;
    
    // identify whether or not the game is currently paused
    private bool m_IsPaused;
    
    // how long the game is paused before it goes back to normal
    private float m_PauseTimer;
    /// <summary>
    /// Not read anywhere in this class, and neither is m_PauseTimer.
    /// </summary>
    public float m_PauseTime = 0.1f;
    
    // the "normal" time scale that will be valid at the given time
    private float m_CurrentTimeScale = 1;
    // the time scale to use once the round starts (to speed up the action)
    public float m_GameTimeScale = 1.3f;
    
	// Use this for initialization
	void Start () 
    {
        // set the screen to not fade
        iPhoneSettings.screenCanDarken = false;
        
		// check sounds
		if (PlayerPrefs.GetString("DogPile_Pref_Sounds", "Invalid") == "Invalid")
			PlayerPrefs.SetString("DogPile_Pref_Sounds", "On");
			
			
		// check music
		if (PlayerPrefs.GetString("DogPile_Pref_Music", "Invalid") == "Invalid")
			PlayerPrefs.SetString("DogPile_Pref_Music", "On");
	}
    
    // called when object first created
    void Awake()
    {
        // init encrypted prefs stuff
        EncryptedPlayerPrefs.keys = new string[5];
        // The key strings are filled in here in Awake so they are in place before any Start method
        // reads or writes encrypted prefs.
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
        
    	// set defaults
        PlayerPrefs.SetInt("DogPile_Pref_PegLights", 0);
    
        // add the load level event listener
        Messenger<string>.AddListener("loadlevel", OnLoadLevel);
        
        // add the toggle pause event listener
        Messenger.AddListener("togglepause", OnTogglePause);
        
        // add the round start event listener
        Messenger.AddListener("roundstart", OnRoundStart);
        
        // add the round end event listener
        Messenger<bool>.AddListener("roundend", OnRoundEnd);
        
        // loop through the global objects
        foreach (Transform _globalObject in m_GlobalObjectList)
        {
            // grab the instantiated object if there is one
            GameObject _gob = GameObject.FindWithTag(_globalObject.tag);
            
            // if the object does not exist, create it
            if (_gob == null)
                Instantiate(_globalObject);
        }
        
        // if we are at a level, load the HUD too
        if (Application.loadedLevelName.IndexOf("DogPile_Menu") == -1 && 
        	Application.loadedLevelName.IndexOf("DogPile_Cinema") == -1)
        {
            // turn the time scale on
            m_CurrentTimeScale = m_GameTimeScale;
            // Scenes whose names contain neither menu nor cinema are treated as playable levels
            // and run faster than real time; for example, at 1.3, 10 seconds of play take about
            // 7.7 real seconds.
            Time.timeScale = m_GameTimeScale;
            
            // The HUD comes in as an additive scene, so it stacks on top of the level and does not
            // replace it.
            Application.LoadLevelAdditive("DogPile_AddMenu_Hud");
            
            // loop through the level objects
            foreach (Transform _levelObject in m_LevelObjectList)
            {
                // instantiate the object
                Instantiate(_levelObject);
            }
        }
        else
        {
            // turn the time scale off
            m_CurrentTimeScale = 1;
            // Menu and cinema scenes run at normal speed. m_CurrentTimeScale has to match, because
            // the pause toggle subtracts from it.
            Time.timeScale = 1;
            
            // if this is the level select screen, track it
            if (Application.loadedLevelName.IndexOf("_LevelSelect") != -1)
                PlayerPrefs.SetString("DogPile_Pref_LastLevelSelect", Application.loadedLevelName);
        }
    }
    
    // called when this object is disabled
    void OnDisable()
    {
        // remove the load level event listener
        Messenger<string>.RemoveListener("loadlevel", OnLoadLevel);
        
        // remove the toggle pause event listener
        Messenger.RemoveListener("togglepause", OnTogglePause);
        
        // remove the round start event listener
        Messenger.RemoveListener("roundstart", OnRoundStart);
        
        // remove the round end event listener
        Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
    }
    
    // fires whenever a level is about to change
    void OnLoadLevel(string _levelName)
    {
    	// if we were paused, un-pause
        if (m_IsPaused)
        {
            // A level change always clears the pause, so the next scene does not start frozen.
            m_IsPaused = false;
            Time.timeScale = 1;
        }
    }
    
    // fires when we start a round
    void OnRoundStart()
    {
        // mark as not round over yet
        m_RoundOver = false;
        
        // keep track of the last loaded level
        PlayerPrefs.SetString("DogPile_Pref_LastLevel", Application.loadedLevelName);
        
        // shouldn't be necessary right now
        PlayerPrefs.SetInt("DogPile_Pref_TotalScore", 0);
    }
    
    // fires when the round ends
    void OnRoundEnd(bool _success)
    {
        // mark as round over
        m_RoundOver = true;
        
        // if we succeeded, mark it in the prefs
        if (_success)
        {
            // keep track of final score earned
            PlayerPrefs.SetInt("DogPile_Pref_TotalScore", GameObject.FindWithTag("Score").GetComponent<ScoreScript>().GetTotalScore());
            
            // keep track that we have finished the round
            PlayerPrefs.SetInt(Application.loadedLevelName, 1);
        }
        // otherwise don't give a score bonus
        else
            PlayerPrefs.SetInt("DogPile_Pref_TotalScore", 0);
        
        // now load the round summary screen
        Application.LoadLevelAdditiveAsync("DogPile_Menu_SummaryMenu");
    }
    
    // fires when the game gets a pause or un-pause request
    void OnTogglePause()
    {
        // toggle the pause state
        m_IsPaused = !m_IsPaused;
        
        // toggle the time scale
        Time.timeScale = m_CurrentTimeScale - Time.timeScale;

        // if we are paused now, notify the game objects
        if (m_IsPaused)
            Messenger.Broadcast("pausegame");
        // otherwise let the objects know they are back to normal
        else
            Messenger.Broadcast("unpausegame");
    }
    
    // fires when ANY level is loaded (since this object is never destroyed)
    void OnLevelWasLoaded(int _levelIndex)
    {
        // turn off pause mode (technically we can't be paused here but just in case)
        m_IsPaused = false;
        // This also reaches the new scene's manager after its Awake, so it restores the speed
        // that Awake chose for the scene.
        Time.timeScale = m_CurrentTimeScale;
    }
    
    // this event fires when we either put the app into the background, or pull it back from the background
    // in a sloppy way, to make sure a lot of things work correctly, we'll pause the game when we background
    // otherwise, when we return to it, the physics is not in a good state, as we are unable to, say, press buttons to pause
    // the game AND the time is not timed correctly when we put the game into the background (we lose seconds)
    void OnApplicationPause(bool _pause)
    {
        // only pause the game if we are in round mode, and not in the pause mode already
        if (_pause && !m_RoundOver && !m_IsPaused && Application.loadedLevelName.IndexOf("DogPile_Menu") == -1)
            OnTogglePause();
    }
    
    // Update is called once per frame
    void Update () 
    {
        
    }
}

using UnityEngine;

/// <summary>
/// Persists across scenes and shows a fading loading screen before each level load. It resolves
/// aliases like "NextLevel" and "Retry" into real scene names and answers level order queries.
/// </summary>
public class LoadManagerScript : MonoBehaviour
{
    // used by the stage progress information that determines how levels lead into each other
    [System.Serializable]
    public class LevelProgressionInfo
    {
        /// <summary>
        /// A level name equal to another entry's next level name forms a chain. The lookups return
        /// the first match in stage order, so duplicates after it are ignored.
        /// </summary>
        public string m_LevelName;
        public string m_NextLevelName;
    }
    
    // used to determine level progression for each stage
    [System.Serializable]
    public class StageProgressionInfo
    {
        /// <summary>
        /// Stages only group the levels. The lookups search all stages as one flat list.
        /// </summary>
        public string m_StageName;
        public LevelProgressionInfo[] m_LevelProgressionList;
    }
    
    // used to map level name prefixes to load screen textures
    [System.Serializable]
    public class LoadTextureInfo
    {
        /// <summary>
        /// Matched as a substring anywhere in the target level name, not only at its start.
        /// </summary>
        public string m_LoadedLevelPrefix;
        public Texture m_LoadTexture;
    }
    
    // keep track of last loaded level name to check for change
    private string m_LastLoadLevelName = string.Empty;
    
    // important timer to prevent a fade bug
    private float m_LoadLevelTimer;
    
    // used to keep track of the next level to load
    private string m_LoadLevelName = string.Empty;
    
    // stage progress tracking to help determine what level to load next
    public StageProgressionInfo[] m_StageProgressionList;

    // important stuff for fade effects
    private float m_CurrentFadeAlpha;
    /// <summary>
    /// The fade moves toward this value: 1 while a load is pending, and 0 after any level finishes
    /// loading.
    /// </summary>
    private float m_DesiredFadeAlpha;
    /// <summary>
    /// Applied per second of scaled time, so the fade stands still while the time scale is 0.
    /// </summary>
    public float m_FadeRate = 15.0f;

    // the pool of images to load per level
    public LoadTextureInfo[] m_LoadTextureList;

    // all the tutorial textures for the game
    public Texture[] m_TutorialTextureList;

    
    // Use this for initialization
    void Start () 
    {
        // set the dont destroy on load flag
        DontDestroyOnLoad(transform.gameObject);
        
        // add the load level event listener
        Messenger<string>.AddListener("loadlevel", OnLoadLevel);
        
        // add the round end event listener
        Messenger<bool>.AddListener("roundend", OnRoundEnd);
	}
    
    // fires when we need to load a new level
    void OnLoadLevel(string _levelName)
    {
        // set timer to make sure we can see the loading screen for at least a short amount of time
        m_LoadLevelTimer = 0.15f;
        
        // set level to load
        m_LoadLevelName = _levelName;
        
        // if we are replaying the last level someone was on, grab the pref
        if (m_LoadLevelName == "LevelSelect")
            m_LoadLevelName = PlayerPrefs.GetString("DogPile_Pref_LastLevelSelect");
        // if we are retrying/replaying this level, pick the last loaded level name for sure
        else if (m_LoadLevelName == "Replay" || m_LoadLevelName == "Retry")
            m_LoadLevelName = Application.loadedLevelName;
        else if (m_LoadLevelName == "ReplayLast")
            m_LoadLevelName = PlayerPrefs.GetString("DogPile_Pref_LastLevel");
        // if we are going to the next level, grab the prefs
        else if (m_LoadLevelName == "NextLevel")
            m_LoadLevelName = GetNextLevel(PlayerPrefs.GetString("DogPile_Pref_LastLevel"));
        
        // with no level to load (a level that leads nowhere), no loading screen is shown
        if (m_LoadLevelName == string.Empty)
            return;
        
        // loop through load textures
        Texture _finalTexture = null;
        // Every matching entry overwrites the earlier ones, so the last match in the list wins. If
        // nothing matches, the background texture is set to null.
        foreach (LoadTextureInfo _loadTexture in m_LoadTextureList)
        {
            // check if the loaded level has this prefix
            if (m_LoadLevelName.IndexOf(_loadTexture.m_LoadedLevelPrefix) != -1)
            {
                // set the texture
                _finalTexture = _loadTexture.m_LoadTexture;
            }
        }
        
        // turn on overall fade values
        m_DesiredFadeAlpha = 1.0f;
        
        // loop through item children
        foreach (Transform _guiItem in transform)
        {
            // set initial fade up values
            m_CurrentFadeAlpha = 0;
            // Every child restarts from fully transparent and fades in at m_FadeRate per second.
            UpdateAlpha(_guiItem, m_CurrentFadeAlpha);

            // if this is the load background, turn it on, and set the load texture
            if (_guiItem.transform.tag == "LoadBackground")
            {
                // Only enabled items are faded in Update. Enabling here is what lets this
                // background take part in the fade.
                _guiItem.guiTexture.texture = _finalTexture;
                _guiItem.guiTexture.enabled = true;
            }
            // if this is the tutorial background, turn it on, and randomize the texture
            else if (_guiItem.transform.tag == "LoadTutorial")
            {
                // Random.Range with ints excludes its upper bound, so every index is valid. An
                // empty tutorial list would throw here.
                _guiItem.guiTexture.texture = m_TutorialTextureList[Random.Range(0, m_TutorialTextureList.Length)];
                // A tutorial is only shown when going from a menu scene into a scene with "_Level"
                // in its name that is not itself a menu.
                _guiItem.guiTexture.enabled = (Application.loadedLevelName.IndexOf("DogPile_Menu") != -1 && 
                	m_LoadLevelName.IndexOf("DogPile_Menu") == -1 && 
                	m_LoadLevelName.IndexOf("_Level") != -1);
            }
        }
    }
    
    // fires when the round has ended
    void OnRoundEnd(bool _success)
    {
        // check if we succeeded, and have any stages defined
        if (_success && m_StageProgressionList.Length > 0)
        {
            // loop through the progression stages
            foreach (StageProgressionInfo _stageInfo in m_StageProgressionList)
            {
                // if we have any elements check them
                if (_stageInfo.m_LevelProgressionList.Length > 0)
                {
                    // loop through the level progress info
                    foreach (LevelProgressionInfo _levelInfo in _stageInfo.m_LevelProgressionList)
                    {
                        // if this level leads into the current level, clear the bones on it, as a required level for the level we completed
                        if (_levelInfo.m_NextLevelName == Application.loadedLevelName)
                        {
                            if (PlayerPrefs.GetInt(_levelInfo.m_LevelName + "DogPile_Pref_BonePickups0") == 1)
                                PlayerPrefs.SetInt(_levelInfo.m_LevelName + "DogPile_Pref_BonePickups0", 0);
                            else if (PlayerPrefs.GetInt(_levelInfo.m_LevelName + "DogPile_Pref_BonePickups1") == 1)
                                PlayerPrefs.SetInt(_levelInfo.m_LevelName + "DogPile_Pref_BonePickups1", 0);
                            else if (PlayerPrefs.GetInt(_levelInfo.m_LevelName + "DogPile_Pref_BonePickups2") == 1)
                                PlayerPrefs.SetInt(_levelInfo.m_LevelName + "DogPile_Pref_BonePickups2", 0);
                        }
                    }
                }
            }
        }
    }
    
    // given a level name, return the "required" level that this level requires to play
    public string GetRequiredLevel(string _levelName)
    {
        // if requesting next level, get the real level
        if (_levelName == "NextLevel")
            _levelName = GetNextLevel(Application.loadedLevelName);

        // check if we have any stages defined
        if (m_StageProgressionList.Length > 0)
        {
            // loop through the progression stages
            foreach (StageProgressionInfo _stageInfo in m_StageProgressionList)
            {
                // if we have any elements check them
                if (_stageInfo.m_LevelProgressionList.Length > 0)
                {
                    // loop through the level progress info
                    foreach (LevelProgressionInfo _levelInfo in _stageInfo.m_LevelProgressionList)
                    {
                        // if this is the level we are looking for, return the required level
                        if (_levelInfo.m_NextLevelName == _levelName)
                            return _levelInfo.m_LevelName;
                    }
                }
            }
        }
        
        // if we failed to find the level, return an empty name
        return string.Empty;
    }
    
    // given a level name, return the next level that this level leads into
    public string GetNextLevel(string _levelName)
    {
        // check if we have any stages defined
        if (m_StageProgressionList.Length > 0)
        {
            // loop through the progression stages
            foreach (StageProgressionInfo _stageInfo in m_StageProgressionList)
            {
                // if we have any elements check them
                if (_stageInfo.m_LevelProgressionList.Length > 0)
                {
                    // loop through the level progress info
                    foreach (LevelProgressionInfo _levelInfo in _stageInfo.m_LevelProgressionList)
                    {
                        // if this is the level we are looking for, return the next level id
                        if (_levelInfo.m_LevelName == _levelName)
                            return _levelInfo.m_NextLevelName;
                    }
                }
            }
        }
        
        // if we failed to find the level, return an empty name
        return string.Empty;
    }
    
    // fires when ANY level is loaded (since this object is never destroyed)
    void OnLevelWasLoaded(int _levelIndex)
    {
        // mark that we are no longer loading the last loaded level (thus if the load completes immediately, it doesn't instantly fade out)
        if (Application.loadedLevelName == m_LastLoadLevelName)
            m_LastLoadLevelName = string.Empty;
             
        // turn off overall fade values
        m_DesiredFadeAlpha = 0.0f;
    }
    
    // used to update the alpha of a transform color
    void UpdateAlpha(Transform _guiTrans, float _alpha)
    {
        // grab the color
        Color _gc = _guiTrans.guiTexture.color;
        
        // set the alpha level
        _gc.a = _alpha;
        
        // now save the color information
        _guiTrans.guiTexture.color = _gc;
    }
    
    // Update is called once per frame
    void Update () 
    {
        // update the load level timer
        m_LoadLevelTimer -= Time.deltaTime;
        
        // if the load level timer is up and we have a level waiting to load
        if (m_LoadLevelTimer < 0 && m_LoadLevelName != string.Empty)
        {
            // load the actual level
            Application.LoadLevelAsync(m_LoadLevelName);
            
            // set the "last load" tracking variable
            m_LastLoadLevelName = m_LoadLevelName;
            
            // now clear the "load level" tracking variable
            m_LoadLevelName = string.Empty;
            
            // pause the game during the load screen
            Time.timeScale = 0;
        }
        
        // calculate the current and desired fade alpha of the gui textures
        m_CurrentFadeAlpha = Mathf.MoveTowards(m_CurrentFadeAlpha, m_DesiredFadeAlpha, m_FadeRate * Time.deltaTime);
        
        // loop through item children
        foreach (Transform _guiItem in transform)
        {
            // no point to this unless if the gui item is in fact enabled
            if (_guiItem.guiTexture.enabled == true)
            {
                // update the alpha value
                UpdateAlpha(_guiItem, m_CurrentFadeAlpha);
            
                // turn off the gui texture if we have faded completely
                if (m_CurrentFadeAlpha <= 0)
                    _guiItem.guiTexture.enabled = false;
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Persists across scenes and plays one-shot effects for named events, only while the sound option
/// reads "On".
/// </summary>
public class SoundManagerScript : MonoBehaviour
{
    // used to map tags to sounds
    [System.Serializable]
    public class ImpactSoundInfo
    {
        /// <summary>
        /// Compared by exact string equality. The first matching entry is used.
        /// </summary>
        public string m_Tag;
        public AudioClip m_Sound;
    }
    
	// bunch of sound clips
	public ImpactSoundInfo[] m_ImpactSoundList;
    /// <summary>
    /// Also used for any impact tag that has no entry in the list.
    /// </summary>
    public AudioClip m_DogImpactSound;
    public AudioClip m_PunchGloveSound;
    public AudioClip m_TrapDoorSound;
    public AudioClip m_RoundStartSound;
    public AudioClip m_RoundEndSuccessSound;
    public AudioClip m_RoundEndFailSound;
    public AudioClip m_ButtonClickSound;
    public AudioClip m_MatchSound;
    
    // flag to indicate whether or not sounds can be played
    private bool m_CanPlaySounds;
    
    // Use this for initialization
	void Start () 
    {
        // set the dont destroy on load flag
        DontDestroyOnLoad(transform.gameObject);
        
    	// add the sound change event listener
        Messenger.AddListener("optioncycleDogPile_Pref_Sounds", OnOptionChanged);
        
        // go through option change method initially
        OnOptionChanged();
        
        // add the impact sound event listener
        Messenger<string>.AddListener("impactsound", OnImpactSound);
        
        // add the punch glove sound event listener
        Messenger.AddListener("punchglovesound", OnPunchGloveSound);

        // add the trap door sound event listener
        Messenger.AddListener("trapdoorsound", OnTrapDoorSound);
        
        // add the button click sound event listener
        Messenger.AddListener("buttonclicksound", OnButtonClick);
        
        // add the round start event listener
        Messenger.AddListener("roundstart", OnRoundStartSound);
        
        // add the round end event listener
        Messenger<bool>.AddListener("roundend", OnRoundEndSound);
        
        // add the match event listener
        Messenger.AddListener("matchsound", OnMatchSound);
	}
    
    // fires when an option is changed
    void OnOptionChanged()
    {
        // update sound flag
        m_CanPlaySounds = (PlayerPrefs.GetString("DogPile_Pref_Sounds") == "On");
    }
    
    // publicly accessible way to check if we can play sounds
    public bool CanPlaySounds()
    {
        // return flag
        return m_CanPlaySounds;
    }
    
    // check should be made outside this method, to prevent extra loading
    public void PlaySound(AudioClip _sound)
    {
        // only if sounds are enabled, and we have a sound to play
        if (m_CanPlaySounds == true && _sound)
        {
            // play the sound
            audio.PlayOneShot(_sound);
        }
    }
    
    // fires when an impact event happens so we can figure out what sound to play if there is one
    void OnImpactSound(string _tag)
    {
        // loop through sound pool
        foreach (ImpactSoundInfo _info in m_ImpactSoundList)
        {
            // see if tag matches
            if (_info.m_Tag == _tag)
            {
                // play sound
                PlaySound(_info.m_Sound);
                
                // done
                return;
            }
        }
        
        // if we failed to find the sound in the list, play the dog sound
        PlaySound(m_DogImpactSound);
    }
    
    // fires when the punch glove sound is being played
    void OnPunchGloveSound()
    {
        // play sound
        PlaySound(m_PunchGloveSound);
    }
    
    // fires when the trap door sound is being played
    void OnTrapDoorSound()
    {
        // play sound
        PlaySound(m_TrapDoorSound);
    }
    
    // fires when the round is starting
    void OnRoundStartSound()
    {
        // play sound
        PlaySound(m_RoundStartSound);
    }
    
    // fires when the round is over
    void OnRoundEndSound(bool success)
    {
        // check if we succeeded
        if (success)
        {
            // play success sound
            PlaySound(m_RoundEndSuccessSound);
        }
        else
        {
            // play fail sound
            PlaySound(m_RoundEndFailSound);
        }
    }
    
    // fires when a match sound is requested
    void OnMatchSound()
    {
        // play match sound
        PlaySound(m_MatchSound);
    }
    
    // fires when the any button is clicked
    void OnButtonClick()
    {
        // play sound
        PlaySound(m_ButtonClickSound);
    }
    
    // Update is called once per frame
	void Update ()
    {
        
    }
}

using UnityEngine;

public class GameObjectAudioScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		GameObject soundManagerGob = GameObject.FindWithTag("SoundManager");
		
		// Muting is read once at start; with no sound manager or no AudioSource, mute is left as
		// it is.
		if(soundManagerGob && (gameObject.audio))
		{
			gameObject.audio.mute = !soundManagerGob.GetComponent<SoundManagerScript>().CanPlaySounds();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

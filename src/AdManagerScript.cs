using UnityEngine;

public class AdManagerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Kept across scene loads, so a single object stays alive from scene to scene.
		DontDestroyOnLoad( transform.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

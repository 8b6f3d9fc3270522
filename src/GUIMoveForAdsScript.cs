using UnityEngine;

/// <summary>
/// On Android with an ad manager present, moves the element down by 80 pixels in 0 to 1 screen
/// space.
/// </summary>
public class GUIMoveForAdsScript : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{		
		// Make room for the ad banner on android
		GameObject adManagerRef = GameObject.FindWithTag("AdManager");
		if(adManagerRef && Application.platform == RuntimePlatform.Android)
		{
			// Move us up and down
			transform.position -= Vector3.up * (80.0f / Screen.height);
		}
	}

	// Update is called once per frame
	void Update()
	{
	
	}
}

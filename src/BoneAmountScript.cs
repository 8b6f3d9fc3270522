using UnityEngine;

public class BoneAmountScript : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// Adds the button handler by name when the object starts.
		gameObject.AddComponent("ButtonClickScript");
	}

	// Respond to the click
	void OnButtonClick()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}

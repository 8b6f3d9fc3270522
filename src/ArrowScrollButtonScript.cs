using UnityEngine;

public class ArrowScrollButtonScript : MonoBehaviour {
	
	public float m_ScrollOffset;					// amount to scroll

	// Use this for initialization
	void Start () {
		// Adds the click handler, which sends OnButtonClick to this object on release.
		gameObject.AddComponent( "ButtonClickScript" );
	}
	
	void OnDisable() {
		
	}
	
	void OnButtonClick()
	{
		// Each listener shifts by this amount and clamps it to its own range.
		Messenger<float>.Broadcast("arrowscroll", m_ScrollOffset); 
		Messenger.Broadcast("buttonclicksound"); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

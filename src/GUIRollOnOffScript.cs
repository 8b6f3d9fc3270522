using UnityEngine;

/// <summary>
/// Slides between an off-screen start and its scene position when messages arrive.
/// </summary>
public class GUIRollOnOffScript : MonoBehaviour
{
	// Our destination and default positions
	Vector3 m_DestPosition;
	Vector3 m_DefaultPosition;
	
	// The starting position
	public Vector3 m_StartPosition = new Vector3();
	
	// The speed we move
	public float m_MoveRate = 1.0f;
	
	// The two message to check for this ad
	public string m_RollOnMessage = string.Empty;
	public string m_RollOffMessage = string.Empty;

	// Use this for initialization
	void Start()
	{
		// Store the default position and put us off screen
		m_DefaultPosition = transform.position;
		// The scene position is saved as the on-screen target before moving off screen.
		transform.position = m_StartPosition;
		m_DestPosition = m_StartPosition;
		
		// Default is off screen, goto the start screen
		if(m_RollOnMessage != string.Empty)
		{
			Messenger.AddListener(m_RollOnMessage, OnRollOn);
		}
		else
		{
			// We need to be visible at default
			m_DestPosition = m_DefaultPosition;
		}
		
		if(m_RollOffMessage != string.Empty)
		{
			Messenger.AddListener(m_RollOffMessage, OnRollOff);
		}
		
		// Always rolloff for new levels
		Messenger<string>.AddListener("loadlevel", OnLevelRollOff);
	}

	// Respond to what the manager wants
	void OnRollOn()
	{
		// Now visible
		m_DestPosition = m_DefaultPosition;
	}

	// Respond to what the manager wants
	void OnRollOff()
	{
		// Now hidden
		m_DestPosition = m_StartPosition;
	}
	
	// Called on level change
	void OnLevelRollOff(string levelName)
	{
		OnRollOff();
	}

	// Update is called once per frame
	void Update()
	{
		Vector3 movePos = transform.position;
		// Lerp by rate times frame time eases in, so the element only gets closer and never
		// exactly reaches the target.
		movePos = Vector3.Lerp(movePos, m_DestPosition, m_MoveRate * Time.deltaTime);
		
		// No matter what happens we need to be on the back layer
		movePos.z = m_DefaultPosition.z;
		
		transform.position = movePos;
	}
}

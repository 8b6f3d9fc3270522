using UnityEngine;

/// <summary>
/// Pulls solid bodies inside the trigger towards its centre and lets balls there be swiped.
/// </summary>
public class BlackHoleVolumeScript : MonoBehaviour
{
	// If we should destroy objects that get too close
	public bool m_DestroyClose = false;
	
	// The forc eof the pull directions
	public float m_Force = 25.0f;

	// Use this for initialization
	void Start()
	{
	}

	// Called on trigger
	void OnTriggerEnter(Collider other)
	{
		// If we have a rigidbody and not a trigger
		if(other.rigidbody && !other.isTrigger)
		{
			// Zero velocity
			other.rigidbody.velocity = Vector3.zero;
		}
	}
	
	// Called on trigger
	void OnTriggerStay(Collider other)
	{
		// Apply some force
		Vector3 blackHolePos = transform.position - other.transform.position;
		
		// Based on bool, either suck to, or destroy it if it gets close enough
		if(m_DestroyClose && blackHolePos.magnitude < 0.25f)
		{
			// Destroy it
			Destroy(other.gameObject);
		}
		else if(!other.isTrigger)
		{
			// The pull has a fixed size of m_Force, whatever the distance.
			blackHolePos.Normalize();
			other.rigidbody.AddForce(blackHolePos * m_Force);
			
			// If it is a ball, then allow us to swipe it, we allow multi match there
			MatchBallScript ballScript = other.transform.GetComponent<MatchBallScript>();
			if(ballScript)
			{
				ballScript.SetCanSwipe(true);
			}
		}
	}
	
	// Called on trigger
	void OnTriggerExit(Collider other)
	{
		// Disable us from swiping on this one
		MatchBallScript ballScript = other.transform.GetComponent<MatchBallScript>();
		// Leaving the volume turns swiping off again.
		if(ballScript)
		{
			ballScript.SetCanSwipe(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
}

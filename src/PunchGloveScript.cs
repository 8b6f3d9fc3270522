/*
 * Punch glove. After OnActivate, it gives one push along its right axis to the first rigidbody
 * found inside its trigger within m_ActiveTime seconds, and broadcasts a sound message. A
 * rigidbody entering the trigger turns on the TouchHighlight children whether or not the glove is
 * armed.
 */
using UnityEngine;

public class PunchGloveScript : MonoBehaviour
{
	public float m_ActiveTime = 0.5f;
	public float m_PunchForce = 2500.0f;
	private float m_ActiveTimer;
	
	private PackedSprite m_Sprite;
	
	private bool m_CanPlaySound = true;
	
	void Start()
	{
		m_Sprite = GetComponent<PackedSprite>();
	}

	public void OnActivate()
	{
		// Arms the punch window; Update counts it down.
		m_ActiveTimer = m_ActiveTime;

		m_Sprite.DoAnim("Punch");
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.rigidbody)
		{
			foreach (Transform child in transform)
			{
				if (child.tag == "TouchHighlight")
				{
					child.GetComponent<TouchHighlightScript>().SetShow(true, false);
				}
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (m_ActiveTimer > 0.001f && other.rigidbody)
		{
			if (m_CanPlaySound)
			{
				Messenger.Broadcast("punchglovesound");
				// Stays false until some collider leaves the trigger, so repeat punches on a body
				// that never left are silent.
				m_CanPlaySound = false;
			}
			
			other.rigidbody.AddForce(transform.right * m_PunchForce);
			
			// Zeroing the timer limits each activation to a single push on a single body.
			m_ActiveTimer = 0.0f;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		m_CanPlaySound = true;
	}

	void Update()
	{
		if (m_ActiveTimer > 0.0f)
		{
			m_ActiveTimer -= Time.deltaTime;
		}
	}
}

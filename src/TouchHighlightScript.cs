using UnityEngine;

/// <summary>
/// Pulses a highlight on and off, or shows a fixed tilt material.
/// </summary>
public class TouchHighlightScript : MonoBehaviour
{
	// The mesh renderer of this object to turn on or of
	MeshRenderer m_MeshRen;
	
	// If we are showing the tilt arrows
	bool m_ShowTilt = false;
	public Material m_TiltMaterial;
	// The material the pulse shows, put back when the tilt ends
	Material m_PulseMaterial;

	// If this should be checking to show right now or not
	bool m_Show = false;
	
	// If we should show on start
	public bool m_ShowOnStart = false;
	
	// The timer to show it on and off
	float m_ShowTimer = 0.0f;
	
	// How long to show it in the pulse
	public float m_ShowTime = 2.0f;
	public float m_RepeatShowTime = 4.0f;

	// Use this for initialization
	void Start()
	{
		Messenger.AddListener("roundstart", OnRoundStart);
		// Highlights on balls that cannot match are removed at start.
		MatchBallScript parentMatch = transform.parent.GetComponent<MatchBallScript>();
		if(parentMatch && parentMatch.CanCollisionMatch() == false)
		{
			Destroy(gameObject);
		}
	}
	
	// On destroy
	void OnDisable()
	{
		// The listener is removed on disable so the messenger does not call a destroyed object.
		Messenger.RemoveListener("roundstart", OnRoundStart);
	}
	
	// Called when the round starts
	void OnRoundStart()
	{
		// Only show on start if we wan it to
		if(m_ShowOnStart)
		{
			SetShow(true);
		}
	}
	
	// Set up a ref from visual to MeshRenderer thing
	void Awake()
	{
		m_MeshRen = GetComponent<MeshRenderer>();
	}
	
	// Set if we should show or not
	public void SetShow(bool show, bool showTilt = false)
	{
		// Check for change
		if(m_Show != show)
		{
			// New show then
			m_Show = show;
			// With the timer at zero, the next Update toggles the mesh straight away.
			m_ShowTimer = 0.0f;
			
			// Make us disabled by default, the timer will be up shortly
			if(m_MeshRen)
			{
				m_MeshRen.enabled = false;
				
				// Leave a tilt shown before, so the pulse runs with its own material
				if(m_ShowTilt)
				{
					m_ShowTilt = false;
					m_MeshRen.sharedMaterial = m_PulseMaterial;
				}
				
				// If we should show the material we should
				if(showTilt && m_TiltMaterial)
				{
					m_ShowTilt = true;
					
					m_PulseMaterial = m_MeshRen.sharedMaterial;
					m_MeshRen.material = m_TiltMaterial;
					m_MeshRen.enabled = true;
				}
			}
		}
	}


	// Update is called once per frame
	void Update()
	{
		// If we are not supposed to show, make sure we are not showing
		if(m_MeshRen && m_Show && m_ShowTilt == false)
		{
			// When a phase ends the mesh flips: m_ShowTime while shown, then m_RepeatShowTime
			// while hidden.
			m_ShowTimer -= Time.deltaTime;
			if(m_ShowTimer <= 0.0f)
			{
				// Set the timer from what we back up
				if(m_MeshRen.enabled)
				{
					m_ShowTimer = m_RepeatShowTime;
				}
				else
				{
					m_ShowTimer = m_ShowTime;				
				}
			
				// Show if not showing and vice versa
				m_MeshRen.enabled = (m_MeshRen.enabled == false);
				
				// A phase time of zero or below stops the pulse after this toggle.
				if(m_ShowTimer <= 0.0f)
				{
					m_Show = false;
				}
			}
		}
		
		// If active, give us a rotation effect
		if(m_MeshRen && m_MeshRen.enabled)
		{
			if(m_ShowTilt)
			{
				// A step of 1 lets up reach world up at once.
				transform.up = Vector3.MoveTowards(transform.up, Vector3.up, 1.0f);
			}
			else
			{
				// The wobble speed comes from m_ShowTime, so changing the pulse length also
				// changes the wobble.
				transform.Rotate(Vector3.forward * Mathf.Sin(Time.time * m_ShowTime));
			}
		}
	}
}

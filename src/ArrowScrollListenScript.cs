/*
 * Moves this object sideways in response to "arrowscroll" broadcasts, easing its x toward a
 * clamped target. That target is kept in PlayerPrefs per scene and object, so the view reopens
 * where it was left. While the object moves, its ButtonClickScript is switched off, and it comes
 * back once the position settles.
 */
using UnityEngine;

public class ArrowScrollListenScript : MonoBehaviour {
	
	public float m_MinOffset = -1.5f;				// amount that the rect can be moved
	public float m_ScrollRate = 5.0f;				// amount to scroll

	float m_MaxOffset;								// maximum offset
	float m_DesiredOffset;							// amount to scroll
	float m_CurrentScrollRate;						// rate to scroll
	
	ButtonClickScript m_ButtonClick;
	
	// Use this for initialization
	void Start () {
		
		Messenger<float>.AddListener("arrowscroll", new Callback<float>(OnArrowScroll)); 
		
		m_MaxOffset = transform.position.x;
		// The inspector value is relative to the start x; e.g. a start x of 2 with -1.5 gives a
		// range of 0.5 to 2.
		m_MinOffset = m_MaxOffset + m_MinOffset;
		
		m_DesiredOffset = PlayerPrefs.GetFloat( "DogPile_Pref_" + Application.loadedLevelName + this + "1.2", transform.position.x );
		
		Vector3 pos = transform.position;
		pos.x = m_DesiredOffset;
		// A Lerp factor of 1 puts the object straight at the saved x rather than easing it there.
		transform.position = Vector3.Lerp( transform.position, pos, 1.0f );
	}
	
	void OnDisable() {
		Messenger<float>.RemoveListener("arrowscroll", new Callback<float>(OnArrowScroll)); 
	}
	
	void OnArrowScroll( float offset )
	{
		// E.g. with a range of 0.5 to 2 and a target of 1, a further -1 clamps to 0.5, not 0.
		m_DesiredOffset = Mathf.Max( m_MinOffset, Mathf.Min( m_MaxOffset,  m_DesiredOffset + offset) ); 
		
		PlayerPrefs.SetFloat( "DogPile_Pref_" + Application.loadedLevelName + this + "1.2", m_DesiredOffset );
		
		m_ButtonClick = GetComponent<ButtonClickScript>();
		if(m_ButtonClick)
		{
			m_ButtonClick.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 pos = transform.position;
		pos.x = m_DesiredOffset;
		
		if(m_ButtonClick)
		{
			// Clicks stay blocked until x is within 0.01 of the target.
			m_ButtonClick.enabled = (Mathf.Abs(transform.position.x - pos.x) < 0.01f);
		}
		
		transform.position = Vector3.Lerp( transform.position, pos, m_ScrollRate * Time.deltaTime );
	}
}

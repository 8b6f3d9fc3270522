/*
 * Turns presses on a GUITexture, or on any child texture, into an "OnButtonClick" message sent to
 * the same object, firing on release rather than on press. Each frame Update reads touches on
 * iPhone and Android, or mouse "Fire1" elsewhere. It runs a None/Pressed/Released state machine,
 * shrinks the button while pressed and sends the message when the state reaches Released. A
 * "loadlevel" broadcast stops all further input for this instance.
 */
using UnityEngine;

public class ButtonClickScript : MonoBehaviour {

	bool m_CanClick = true;
	bool m_HardwareBackButton;
	bool m_OnlyAllowPress;
	
	enum ButtonClickState
	{
		EBCS_None,
		EBCS_Pressed,
		EBCS_Released
	}
	
	ButtonClickState m_ButtonClickState;
	Vector3 m_DesiredScale;
	Vector3 m_DefaultScale;
	Vector3 m_PressedScale;
	
	// Use this for initialization
	void Start () {
		
		m_ButtonClickState = ButtonClickState.EBCS_None;
		
		m_DesiredScale = m_DefaultScale = transform.localScale;
		// The pressed scale is an absolute size, not a fraction of the default scale.
		m_PressedScale = new Vector3( 0.05f, 0.05f, 0.0f );
		
		Messenger<string>.AddListener("loadlevel", new Callback<string>(OnLoadLevel)); 
	}
	
	void OnDisable()
	{
		Messenger<string>.RemoveListener("loadlevel", new Callback<string>(OnLoadLevel)); 
	}
	
	void OnLoadLevel( string levelName )
	{
		// Once any level load starts, Update does nothing, so no click can start a second load.
		m_CanClick = false;
	}
	
	public void SetHardwareBackButton( )
	{
		m_HardwareBackButton = true;
	}
	
	/// <summary>
	/// With this set, a press can only begin on a new touch or button-down, so sliding onto the
	/// button or holding down does not press it.
	/// </summary>
	public void OnlyAllowPress( bool onlypress = true ) 
	{
		m_OnlyAllowPress = onlypress;
	}
	
	bool CheckGUIHit( Vector3 clickPos )
	{
		bool hitGUI = false;
		
		if(guiTexture)
		{
			// Only enabled textures count, so hiding a button's texture also makes it unclickable.
			hitGUI = (guiTexture.enabled && guiTexture.HitTest( clickPos ));
		}
		
		if(!hitGUI)
		{
			foreach(Transform childTransform in transform)
			{
				if(childTransform.guiTexture)
				{
					hitGUI = (childTransform.guiTexture.enabled && childTransform.guiTexture.HitTest( clickPos ));
				}
				if(hitGUI)
				{
					break;
				}
			}
		}
		
		return hitGUI;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_CanClick)
		{
			// The back button is ignored while this object's own texture is hidden.
			if(guiTexture == null ||
				(guiTexture && guiTexture.enabled))
				
			{
				// handle back button...
				if(m_HardwareBackButton && Input.GetButtonDown("Back"))
				{
					gameObject.SendMessage( "OnButtonClick", SendMessageOptions.DontRequireReceiver); 
				}
			}
				
			if(Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.Android)
			{
				// All touches share one state, so a later touch in the same frame can override
				// what an earlier one set.
				for(int iTouch = 0; iTouch != Input.touchCount; iTouch++)
				{
					bool hitGUI = CheckGUIHit( Input.GetTouch(iTouch).position );
					
					bool clickPress = false;
					if(m_OnlyAllowPress)
					{
						if(m_ButtonClickState != ButtonClickState.EBCS_Pressed)
						{
							clickPress = (Input.GetTouch(iTouch).phase == TouchPhase.Began);
						}
						else
						{ 
							clickPress = (Input.GetTouch(iTouch).phase == TouchPhase.Moved ||
										  Input.GetTouch(iTouch).phase == TouchPhase.Stationary);
						}
					}
					else
					{
						clickPress = (Input.GetTouch(iTouch).phase == TouchPhase.Began ||
									  Input.GetTouch(iTouch).phase == TouchPhase.Moved ||
									  Input.GetTouch(iTouch).phase == TouchPhase.Stationary);
					}
					
					// Release is tested before the off-button cancel, so letting go anywhere still
					// clicks. Holding while dragging off resets to None without a click.
					if(m_ButtonClickState != ButtonClickState.EBCS_Pressed && 
						clickPress && hitGUI)
					{
						m_ButtonClickState = ButtonClickState.EBCS_Pressed;
						m_DesiredScale = m_PressedScale;
					}
					else if(m_ButtonClickState == ButtonClickState.EBCS_Pressed && 
							!clickPress)
					{
						m_ButtonClickState = ButtonClickState.EBCS_Released;
						m_DesiredScale = m_DefaultScale;
					}
					else if(m_ButtonClickState != ButtonClickState.EBCS_None && !hitGUI)
					{
						m_ButtonClickState = ButtonClickState.EBCS_None;
						m_DesiredScale = m_DefaultScale;
					} 
				}
			}
			else
			{
				bool hitGUI = CheckGUIHit( Input.mousePosition );
				 
				bool clickPress = Input.GetButton("Fire1");
				
				if(m_OnlyAllowPress && m_ButtonClickState != ButtonClickState.EBCS_Pressed)
				{
					clickPress = Input.GetButtonDown("Fire1");
				}
				
				if(m_ButtonClickState != ButtonClickState.EBCS_Pressed && clickPress && hitGUI)
				{
					m_ButtonClickState = ButtonClickState.EBCS_Pressed;
					m_DesiredScale = m_PressedScale;
				}
				else if(m_ButtonClickState == ButtonClickState.EBCS_Pressed && !clickPress)
				{
					m_ButtonClickState = ButtonClickState.EBCS_Released;
					m_DesiredScale = m_DefaultScale;
				}
				else if(m_ButtonClickState != ButtonClickState.EBCS_None && !hitGUI)
				{
					m_ButtonClickState = ButtonClickState.EBCS_None;
					m_DesiredScale = m_DefaultScale;
				}
			}
			
			// With timeScale at 0, deltaTime is 0 and the Lerp would never move, so the scale
			// snaps instead. Otherwise a factor of 25 * deltaTime is about 0.42 per frame at 60
			// fps.
			if(Time.timeScale <= 0.0f)
			{
				transform.localScale = m_DesiredScale;
			}
			else
			{
				transform.localScale = Vector3.Lerp( transform.localScale, m_DesiredScale, 25.0f * Time.deltaTime);
			}
			
			// Released lasts one frame: the message goes out and the state returns to None.
			if(m_ButtonClickState == ButtonClickState.EBCS_Released)
			{
				gameObject.SendMessage( "OnButtonClick", SendMessageOptions.DontRequireReceiver); 
				m_ButtonClickState = ButtonClickState.EBCS_None;
			}

		}
	}
}

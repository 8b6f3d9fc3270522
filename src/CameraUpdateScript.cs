/*
 * Eases the camera in from 18 units back to an origin once a start delay runs out. After that it
 * either follows a tracked object with a wider field of view, or sits at the origin with a
 * decaying sine shake. "camtrack" broadcasts set the target and "camshake" broadcasts add shake.
 */
using UnityEngine;

public class CameraUpdateScript : MonoBehaviour {

	public float m_ShakeRate = 15.0f;				// shake rate
	float m_SettleRate = 2.5f;						// settle rate
	float m_ShakeMax = 2.0f;						// max shake
	
	Vector3 m_ActualPos;							// accum pos
	public Vector3 m_CamOrigin;						// origin
	Vector3 m_CurrentShake;							// current shake
	
		
	float m_DefaultFov;
	float m_DesiredFov = 30.0f;						// desired fov
	float m_CurrentTrackFov;
	public float m_FovRate = 1.0f;					// fov track rate
	
	float m_TrackRate = 10.0f;						// track speed
	
	public float m_TrackFov = 35.0f;				// fov when tracking
	GameObject m_TrackingGob;						// tracking this object
	
	public float m_UpdateWaitTime = 2.5f;
	
	void Start () {
		m_CamOrigin = transform.position;
		
		if(Application.platform == RuntimePlatform.Android &&
			GameObject.FindWithTag("AdManager") != null)
		{
			// On Android with an "AdManager"-tagged object present, the origin is raised one unit
			// and pulled two units back.
			m_CamOrigin += (Vector3.up);
			m_CamOrigin += (Vector3.forward * -2.0f);
		}
		
		if(camera.pixelWidth < 640.00f )
		{
			// Narrow screens get the field of view divided by the aspect ratio; e.g. 480 by 320
			// gives 30 / 1.5 = 20.
			camera.fieldOfView = m_DesiredFov / (camera.pixelWidth / camera.pixelHeight);
		}
		
		m_DefaultFov = camera.fieldOfView; 
		
		// m_CamOrigin was set before this shift, so the camera starts 18 units behind it and eases
		// in.
		transform.position = m_ActualPos = transform.position - (Vector3.forward * 18.0f);
		
		Messenger<GameObject>.AddListener("camtrack", new Callback<GameObject>(OnCameraTrack)); 
		Messenger<Vector3>.AddListener("camshake", new Callback<Vector3>(OnCameraShake)); 
	}
	
	void OnCameraTrack( GameObject trackObj )
	{
		m_TrackingGob = trackObj;
	}
	
	void OnCameraShake( Vector3 shake )
	{
		m_CurrentShake += shake;
		if(m_CurrentShake.magnitude > m_ShakeMax)
		{
			m_CurrentShake.Normalize();
			// Shake adds up, but its length is clamped to 2.
			m_CurrentShake *=  m_ShakeMax;
		}
	}
 
	
	// Update is called once per frame
	void Update () {
		
		if(m_UpdateWaitTime > 0.0f)
		{
			m_UpdateWaitTime -= Time.deltaTime;
			return;
		}
		
		
		if(m_TrackingGob)
		{
			Vector3 objDir = m_TrackingGob.transform.position - transform.position;
			objDir.Normalize();
			
			// Follow speed scales with how far sideways the object lies, so an object straight
			// ahead is barely followed.
			float objRight = Mathf.Abs(Vector3.Dot( objDir, transform.right));
			
			Vector3 desiredPos = m_TrackingGob.transform.position;
			// Only x and y follow the object; z stays at the origin's.
			desiredPos.z = m_CamOrigin.z;
			
			m_ActualPos = Vector3.Lerp( m_ActualPos, desiredPos, objRight * m_TrackRate * Time.deltaTime);
			
			camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, m_TrackFov, m_FovRate * Time.deltaTime );
		}
		else
		{
			m_CurrentShake = Vector3.Lerp( m_CurrentShake, Vector3.zero, m_SettleRate * Time.deltaTime );
			
			m_ActualPos = Vector3.Lerp( m_ActualPos, 
										m_CamOrigin + Mathf.Sin(Time.time * m_ShakeRate) * m_CurrentShake,
										5.0f * Time.deltaTime);
			
			camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, m_DefaultFov, m_FovRate * Time.deltaTime );
		}
		
		transform.position = m_ActualPos;
	}
}

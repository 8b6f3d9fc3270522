/*
 * Animates a dog's eye mesh whose parent holds a MatchBallScript and a rigidbody. While visible,
 * the eye bobs in position and scale around its starting values. On each Falling message it turns
 * to face against the parent's motion in the XY plane. When the renderer starts enabled and the
 * parent can collision-match, an activated Sunglasses10 store item limits the eyes to showing only
 * while falling.
 */
using UnityEngine;

public class DogEyeScript : StoreItemAttachScript
{
	public Vector3 m_BobOffset = Vector3.zero;
	public Vector3 m_BobScale = Vector3.one;
	
	private MeshRenderer m_MeshRen;
	private Vector3 m_DefaultLocalPos;
	private Vector3 m_DefaultLocalScale;

	private bool m_ShowEyes;
	private bool m_OnlyShowFalling;

	protected virtual void Start()
	{
		base.Start();
	
		m_DefaultLocalPos = transform.localPosition;
		m_DefaultLocalScale = transform.localScale;

		m_MeshRen = GetComponent<MeshRenderer>();

		MatchBallScript ballParent = transform.parent.GetComponent<MatchBallScript>();

		if (m_MeshRen && m_MeshRen.enabled && ballParent.CanCollisionMatch())
		{
			m_ShowEyes = true;
			// With the sunglasses item on, eyes show only while falling.
			m_OnlyShowFalling = EncryptedPlayerPrefs.GetInt("DogPile_StoreItem_Sunglasses10") == (int)StoreManagerScript.StoreItemEnum.Activated;
			// With sunglasses active, the eye starts hidden and appears only on Falling(true).
			m_MeshRen.enabled = m_ShowEyes && !m_OnlyShowFalling;
		}
	}
	
	void Falling(bool isFalling)
	{
		if (m_MeshRen && m_ShowEyes && m_OnlyShowFalling)
		{
			m_MeshRen.enabled = isFalling;
		}
		
		Vector3 downDir = Vector3.up;
		
		// Without XY motion, downDir stays up, so the eye turns toward world down.
		if (Mathf.Abs(transform.parent.rigidbody.velocity.x) > 0.0f || 
			Mathf.Abs(transform.parent.rigidbody.velocity.y) > 0.0f)
		{
			// For example, a velocity of (3,4,z) gives downDir (0.6,0.8,0), and the eye's up axis
			// moves toward (-0.6,-0.8,0), at most 1 unit per call.
			downDir = transform.parent.rigidbody.velocity;
			downDir.z = 0.0f;
			downDir.Normalize();
		}
		
		transform.up = Vector3.MoveTowards(transform.up, -downDir, 1);
	}

	void Update()
	{
		if (m_MeshRen && m_MeshRen.enabled)
		{
			// Position bobs at 9 rad/s, about a 0.7 s period; scale bobs at half that rate, about
			// 1.4 s.
			Vector3 newPos = m_DefaultLocalPos + m_BobOffset * Mathf.Sin(Time.time * 9);
			
			transform.localPosition = newPos;
			
			Vector3 newScale = m_DefaultLocalScale + m_BobScale * Mathf.Sin(Time.time * 4.5f);
			
			transform.localScale = newScale;
		}
	}
}

/*
 * When a collision's relative speed exceeds m_MinShakeThresh, sends a "camshake" message carrying
 * the scaled relative velocity.
 */
using UnityEngine;

public class CollisionShakeScript : MonoBehaviour
{
	public float m_MinShakeThresh = 5.0f;
	public float m_ShakeScale = 0.025f;
	
	void Start()
	{
		
	}
		
	void OnCollisionEnter(Collision collisionInfo)
	{
		if (collisionInfo.relativeVelocity.magnitude > m_MinShakeThresh)
		{
			// For example, a relative speed of 10 with the default 0.025 scale sends a vector of
			// length 0.25.
			Messenger<Vector3>.Broadcast("camshake", collisionInfo.relativeVelocity * m_ShakeScale);
		}
	}
	
	void Update()
	{

	}
}

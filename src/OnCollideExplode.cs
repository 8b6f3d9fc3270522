using UnityEngine;

// This script handles explosions on collision from 2 specific types of collisions
public class OnCollideExplode : MonoBehaviour
{
	// Prefab explosions if we have one or more
	public Transform[] m_ExplosionPrefabList;
	
	// Only explode from these balls
	string[] m_BallTagList = { "BallType1", "BallType2", "BallType3", "BallType4" };
	
	// How long should we be invincible after being spawned
	public float m_InvincibleTime = 2.0f;

	// Called on collesion, get the impact direction
	void OnCollisionEnter(Collision collision)
	{
		// Only take effect if hit by an object with a rigidbody
		if(!collision.transform.rigidbody || m_InvincibleTime > 0.0f)
		{
			return;
		}
		
		// Only take effect if hit by one of our balls if we need to
		if(m_BallTagList.Length > 0)
		{
			bool isBallMatch = false;
			foreach(string tag in m_BallTagList)
			{
				if(collision.transform.tag == tag)
				{
					isBallMatch = true;
					break;
				}
			}
			
			// If not found, stop
			if(!isBallMatch)
			{
				return;
			}
			
			// Also make sure this is a collidable ball
			MatchBallScript matchScript = collision.transform.GetComponent<MatchBallScript>();
			// Balls that are not yet able to match do not set it off.
			if(matchScript && matchScript.CanCollisionMatch() == false)
			{
				return;
			}
		}
		
		// If we have an explosoin prefab, instantiate it
		if(m_ExplosionPrefabList.Length > 0)
		{
			// Go through the list and create it all
			foreach(Transform explosionTrans in m_ExplosionPrefabList)
			{
				// If this was specified, push them away from the object
				Transform expRef = (Transform)Instantiate(explosionTrans, transform.position, Quaternion.identity);
				
				// After creating the explosion apply the directions away from the object and towards the collision object.
				if(expRef)
				{
					if(expRef.rigidbody)
					{
						// Pieces fly away from this object's centre and from the first contact
						// point; the speed grows with distance from both.
						expRef.rigidbody.velocity = (expRef.position - transform.position) + (expRef.position - collision.contacts[0].point);
					}
					
					// Only direct children are given velocity.
					foreach(Transform subObj in expRef)
					{
						if(subObj.rigidbody)
						{
							subObj.rigidbody.velocity = (subObj.position - transform.position) + (subObj.position - collision.contacts[0].point);									
						}
					}
				}
			}
			
		}
		
		// Destroy ourselves because this explosion means destruction
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
		// Decrease invincible time if we have any
		if(m_InvincibleTime > 0.0f)
		{
			m_InvincibleTime -= Time.deltaTime;
		}
	}
}

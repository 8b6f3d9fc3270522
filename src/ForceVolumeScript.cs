/*
 * Each physics step, pushes non-kinematic rigidbodies inside this trigger along the volume's right
 * axis with m_Force, but only those already moving mostly that way.
 */
using UnityEngine;

public class ForceVolumeScript : MonoBehaviour
{
	public float m_DotTolerance = 0.2f;
	public float m_Force = 150;

	void Start()
	{
		
	}
	
	void OnTriggerStay(Collider other)
	{
		// A collider without a rigidbody counts as at rest
		Vector3 otherDir = other.rigidbody ? other.rigidbody.velocity : Vector3.zero;
		otherDir.Normalize();
		
		// A dot of at least 0.2 means the heading is within about 78 degrees of the right axis; a
		// body at rest gives a dot of 0 and gets no push.
		if (Vector3.Dot(otherDir, transform.right) >= m_DotTolerance)
		{
			if (other.rigidbody && !other.rigidbody.isKinematic)
			{
				other.rigidbody.AddForce(transform.right * m_Force);
			}
		}
	}
	
	void Update()
	{
		
	}
}

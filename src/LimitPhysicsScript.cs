using UnityEngine;

// This script solves 3D Rigidbody problems to make it a 2D
public class LimitPhysicsScript : MonoBehaviour
{
	// Disable Z movement
	public bool m_AllowZMovement = false;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// If we need to allow/disallow Z movement.
	public void SetAllowZ(bool allowZ)
	{
		m_AllowZMovement = allowZ;
	}
	
	// Called every physics step
	void FixedUpdate ()
	{
		// We only want this code to be called for regular objects
		if(rigidbody.isKinematic == false && rigidbody.IsSleeping() == false)
		{
			// Keeps the object in the boundary (not using the back plane and at a rotation of 0)
			if(m_AllowZMovement == false)
			{
				// MovePosition with z of 0 pulls the body back onto the play plane each step;
				// zeroing velocity z stops it drifting off again.
				rigidbody.MovePosition(new Vector3(rigidbody.position.x, rigidbody.position.y, 0.0f));
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0.0f);
			}
			
			// Rotate around what the up rotation should be (Z)
			Vector3 defaultUp = new Vector3(0.0f, 0.0f, rigidbody.rotation.eulerAngles.z);
			// Only the z Euler angle is kept, so x and y tilt is reset every step and the ball
			// spins only in the play plane.
			Quaternion newRot = Quaternion.Euler(defaultUp);
			rigidbody.MoveRotation(newRot);
			// Angular velocity keeps just its z part for the same reason.
			rigidbody.angularVelocity = new Vector3(0.0f, 0.0f, rigidbody.angularVelocity.z);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

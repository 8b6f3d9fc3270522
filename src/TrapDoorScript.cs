/*
 * Opens a hinged trap door when "collisionSwitch" arrives by raising the hinge's upper limit from
 * zero or below to 360 and broadcasting "trapdoorsound"; later messages do nothing because the
 * limit is already positive.
 */
using UnityEngine;

public class TrapDoorScript : MonoBehaviour
{
	void Start()
	{
		Messenger.AddListener("collisionSwitch", OnCollisionSwitch);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("collisionSwitch", OnCollisionSwitch);
	}
	
	void OnCollisionSwitch()
	{
		if (hingeJoint.limits.max <= 0.0f)
		{
			// JointLimits is a struct, so it must be copied, changed and assigned back for the
			// hinge to see the new limit.
			JointLimits limits = hingeJoint.limits;
			limits.max = 360;
			hingeJoint.limits = limits;

			Messenger.Broadcast("trapdoorsound");
		}
	}

	void Update()
	{

	}
}

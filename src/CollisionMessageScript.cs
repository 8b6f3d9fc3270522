/*
 * Broadcasts "collision" joined with this object's tag whenever something enters its trigger or
 * collides with it; a tag of Switch, for example, sends "collisionSwitch".
 */
using UnityEngine;

public class CollisionMessageScript : MonoBehaviour
{
	void Start()
    {
        
    }
	
	void OnTriggerEnter()
    {
        Messenger.Broadcast("collision" + transform.tag);
    }

    void OnCollisionEnter()
    {
		Messenger.Broadcast("collision" + transform.tag);
    }

    void Update()
    {

    }
}

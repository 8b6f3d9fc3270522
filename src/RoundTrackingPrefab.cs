using UnityEngine;

/// <summary>
/// One per level. It counts down to "roundstart" and decides success or failure, first by
/// elimination and then by the timer. After a grace period it broadcasts "roundover" and then
/// "roundend" once.
/// </summary>
public class RoundTrackingPrefab : MonoBehaviour
{
    // track the round success
    private bool m_RoundSuccess;
    
    // keeps track of whether or not the round has officially started
    private bool m_RoundStarted;
    
    // keep track of round-over stuff
    private bool m_RoundOver;
    /// <summary>
    /// Cleared after "roundend" is sent, which stops Update from sending any more events.
    /// </summary>
    private bool m_RoundActive = true;
    
    // how long to wait before the round starts
    public float m_RoundStartTime = 3.0f;
    
    // how much time after the round ends to take snapshots before returning the final score
    public float m_RoundOverTime = 2.5f;
    
    // Use this for initialization
	void Start ()
	{
        // add the matched event listener
        Messenger<GameObject>.AddListener("matched", OnMatched);
        
        // add the round end event listener
        Messenger.AddListener("timerup", OnRoundEndEvent);
	}
    
    // called when this object is disabled
    void OnDisable()
    {
        // remove the matched event listener
        Messenger<GameObject>.RemoveListener("matched", OnMatched);
        
        // remove the round end event listener
        Messenger.RemoveListener("timerup", OnRoundEndEvent);
    }
    
    // fires when a match is made
    void OnMatched(GameObject _matchedGob)
    {
        // only if the round is not-over yet (still in the active phase)
        if (m_RoundOver == false)
        {
            // set elimination result
            // default to dead unless a living dog is found
            bool _eliminationResult = true;
            
            // grab ball pieces in the scene
            string[] _ballTags = { "BallType1", "BallType2", "BallType3", "BallType4" };
            // Only these four tags are checked. Balls with any other tag never keep the round
            // going.
            foreach (string _ballTag in _ballTags)
            {
                // grab the objects
                GameObject[] _gobs = GameObject.FindGameObjectsWithTag(_ballTag);
                
                // loop through the objects
                foreach (GameObject _gob in _gobs)
                {
                    // only care for ones that are not trigger and not kinematic (meaning dog crate dropped)
                    if (_gob.collider.isTrigger == false && _gob.rigidbody.isKinematic == false)
                    {
                        // see if this ball can match still
                        if (_gob.GetComponent<MatchBallScript>().CanCollisionMatch() == false)
                        {
                            // found a living dog, that's all it takes to keep the round going
                            _eliminationResult = false;
                            // One ball that can no longer match is enough to keep the round
                            // running, so the search stops at the first one.
                            break;
                        }
                    }
                }
                
                // if a living dog was found, break
                if (_eliminationResult == false)
                    break;
            }

            // if no living dogs were found, mark the round as over and succeeded
            if (_eliminationResult == true)
            {
                // m_RoundOver guards the round end: once it is set, neither a later match nor the
                // timer event can change the result.
                m_RoundOver = true;
                m_RoundSuccess = true;
            }
        }
    }
    
    // fires when the timer ends the round
    void OnRoundEndEvent()
    {
        // only if this is the actual first call
        if (m_RoundOver == false)
        {
            // mark as round over, and NOT completed (since the time ran out)
            m_RoundOver = true;
            // This only runs when no elimination came first, so finishing the elimination before
            // time runs out takes precedence over the timer.
            m_RoundSuccess = false;
        }
    }
    
	// Update is called once per frame
	void Update ()
    {
        // only continue processing if the round is active
        if (m_RoundActive == false)
            return;
        
        // check to see if the round should be started
        if (m_RoundStarted == false && Application.isLoadingLevel == false)
        {
            // start the timer on this objects Update call
            m_RoundStartTime -= Time.deltaTime;
            
            // if the timer is up, start the round
            if (m_RoundStartTime < 0)
            {
                // broadcast the round start event
                Messenger.Broadcast("roundstart");
                
                // mark it so we cant start it again later
                m_RoundStarted = true;
            }
        }
        
        // if the round is over
        if (m_RoundOver == true && m_RoundOverTime > 0)
        {
            // start the timer on this objects Update call
            m_RoundOverTime -= Time.deltaTime;
            
            // if the timer is up, end the round
            if (m_RoundOverTime <= 0)
            {
                // broadcast the round over event
                Messenger.Broadcast("roundover");
                
                // broadcast the round end (with info on if the round was successful)
                Messenger<bool>.Broadcast("roundend", m_RoundSuccess);
                
                // turn off round activity so this never calls anything again
                m_RoundActive = false;
            }
        }
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles launching, tilting and colour matching for one ball; matching needs at least two
/// touching balls with the same tag.
/// </summary>
public class MatchBallScript : MonoBehaviour
{
	// Can we match this ball with others?
	private bool m_CanCollisionMatch;
	
	// Can the player swipe this ball?
	private bool m_CanSwipe;

	// The default score given when two of the same type collide
	public int m_MatchScore = 1000;
	
	// The effect that plays when a new match has been completed
	public Transform m_MatchEffect;
	
	// If tilting device
	private bool m_Tilting = false;
	
	// If we already matched
	private bool m_Matched = false;
	
	// The min time until we can score on this item
	private float m_ScoreTime = 0f;
	
	// Last time we hit points and what game object that was.
	private Transform m_LastPointsHit;
	private float m_LastPointsHitTime = 0.0f;
	
	// Prefab reference we get points from
	public Transform m_PointsPrefab;
	
	// Ball spawner reference to signal when released
	private GameObject m_Spawner;
	
	// Arrow to visualize where the user is aiming
	public Transform m_LaunchArrowPrefab;
	private Transform m_LaunchArrowRef;

	// Use this for initialization
	void Start()
	{
	}
	
	/// <summary>
	/// Disabling also frees the launcher slot so the spawner is not left waiting on this ball.
	/// </summary>
	void OnDisable()
	{
		ReleaseSpawnedBall();
	}

	// Set the spawner
	public void SetSpawner(GameObject spawner)
	{
		m_Spawner = spawner;
	}
	
	// Release this spawned ball and allow for additional in our launcher
	void ReleaseSpawnedBall()
	{
		// First make us have physics
		rigidbody.isKinematic = false;
	
		// The spawner is cleared after signalling, so BallSpawned is sent at most once per ball.
		if(m_Spawner)
		{
			m_Spawner.GetComponent<BallSpawnerScript>().BallSpawned();
			m_Spawner = null;
		}

		if(m_LaunchArrowRef)
		{
			Destroy(m_LaunchArrowRef.gameObject);
		}
		
	}
	
	// If ready to be launched, start up the arrow prefab, else returns false
	public bool ReadyForLaunch()
	{
		// If not ready to launch
		if(m_CanSwipe == false)
		{
			return false;
		}
	
		// Create the game object for the launch arrow if we have one specified
		if(m_LaunchArrowPrefab && m_LaunchArrowRef == null)
		{
			// The arrow sits one unit along z so it draws apart from the ball.
			m_LaunchArrowRef = (Transform)Instantiate(m_LaunchArrowPrefab, transform.position + Vector3.forward, Quaternion.identity);
		}
		
		return true;
	}
	
	// Update the launch location, returns if available/can launch
	public bool UpdateLaunch(Vector3 launchPos)
	{
		// See if we should release (certain actions make the ball lose touch control)
		if(m_CanSwipe == false)
		{
			ReleaseSpawnedBall();
			return false;
		}
	
		// If we have an arrow, center it around us so that it looks like we are pushing it
		if(m_LaunchArrowRef)
		{
			Vector3 dirVec = launchPos - transform.position;
			dirVec.Normalize();
			
			// The arrow is placed two units from the ball towards the touch point, and its right
			// axis points along the aim.
			m_LaunchArrowRef.position = transform.position + Vector3.forward + (dirVec * 2.0f);
			m_LaunchArrowRef.right = dirVec;
		}
		
		return true;
	}
	
	// Launch us towards the specified position
	public void Launch(Vector3 launchPos)
	{
		// Disable us from continuing any swiping actions
		SetCanSwipe(false);
	
		// Release as needed
		ReleaseSpawnedBall();

		Vector3 vec = (launchPos - transform.position);

		// Offsets shorter than 1 are stretched to length 1, so a launch always has some speed; a
		// zero offset stays zero.
		if(vec.magnitude < 1.0f)
		{
			vec.Normalize();
		}
		// Launch speed is capped at 25; for example an offset of 50 to the right gives a velocity
		// of 25 to the right.
		if(vec.magnitude > 25.0f)
		{
			vec.Normalize();
			vec = vec * 25.0f;
		}
		rigidbody.velocity = vec;
	}
	
	// If the player has performed a swipe or fling, launch us off
	public void OnSwipe(Vector3 swipeVec)
	{
		// If we are not enabled to swipe
		if(m_CanSwipe == false)
		{
			return;
		}
	
		// Swipe speed is capped at 10, lower than the launch cap of 25.
		if(swipeVec.magnitude > 10.0f)
		{
			swipeVec.Normalize();
			swipeVec *= 10.0f;
		}

		// Swiping is turned off before release so one ball cannot take a second swipe.
		SetCanSwipe(false);
		
		// Release as needed
		ReleaseSpawnedBall();
	
		// Set a velocity based on the swipe
		rigidbody.velocity = swipeVec;
	}
	
	// Set if we should allow taps and swipes to this ball
	public void SetCanSwipe(bool canSwipe)
	{
		// Only take effect if we need to change values
		if(m_CanSwipe != canSwipe)
		{
			m_CanSwipe = canSwipe;
			
			// Look for the highlight and set it's show
			foreach(Transform child in transform)
			{
				if(child.tag == "TouchHighlight")
				{
					child.GetComponent<TouchHighlightScript>().SetShow(canSwipe);
				}
			}
		}
	}
	
	// Is this ball able to be matched in this phase?
	public bool CanCollisionMatch()
	{
		return m_CanCollisionMatch;
	}

	// Set if this ball can match
	public void SetCanCollisionMatch(bool collMatch)
	{
		m_CanCollisionMatch = collMatch;
	}
	
	// Count touching objects with a matching tag, recursively
	private void CountTouching(ref int scoreCount, ref List<GameObject> gobList)
	{
		// Store this for future
		m_ScoreTime = Time.time;
		
		// Count this as one
		++scoreCount;
		
		// Add our gameobject so we can destroy later
		gobList.Add(gameObject);
	
		// Find out if we have objects next to use that have the same tag
		SphereCollider sphereColl = (SphereCollider)collider;
		// The search radius is just over twice the collider radius, so equal-size balls that touch
		// are found despite rounding.
		Collider[] touchingList = Physics.OverlapSphere(transform.position, sphereColl.radius * 2.01f);
		
		foreach(Collider coll in touchingList)
		{
			// Skip if the same, then make sure this is a matching one
			if(coll == collider || coll.transform.tag != tag)
			{
				continue;
			}
			
			// Call counting on the object we found, it makes no sense to call it if m_ScoreTime is ahead of time overall
			MatchBallScript matchScript = coll.transform.GetComponent<MatchBallScript>();
			// m_ScoreTime is set to Time.time on each visit, so a ball already counted in this
			// pass is skipped and the recursion always ends.
			if(matchScript && matchScript.m_ScoreTime < Time.time)
			{
				// For ever object we find touching add to the count
				RaycastHit rayHit;
		
				// The raycast stops counting through a ball that lies in between; only a directly
				// visible neighbour continues the chain.
				if(Physics.Raycast(transform.position, coll.transform.position - transform.position, out rayHit))
				{
					if(rayHit.transform == coll.transform)
					{
						// Count touching from here
						matchScript.CountTouching(ref scoreCount, ref gobList);
					}
				}
			}
		}
	}
	
	void DropBallFromPlayfield()
	{
		if(rigidbody && collider)
		{
			// Make us not collide anymore
			collider.isTrigger = true;
			
			// If free'ing this from a spawned ball, free us
			if(m_Spawner)
			{
				ReleaseSpawnedBall();
			}
			
			// Make us go wherever we want then
			rigidbody.constraints ^= RigidbodyConstraints.FreezePositionZ;
			rigidbody.AddTorque(Random.onUnitSphere * 150.0f);
			rigidbody.AddForce(Vector3.up * 250.0f);
			// The upward and backward forces push the ball up and out of the plane once it has
			// become a trigger.
			rigidbody.AddForce(Vector3.forward * -250.0f);
			
			// Max velocity is important here, otherwise it can get out of hand
			Vector3 velocity = rigidbody.velocity;
			velocity.y = Mathf.Min(2.5f, velocity.y);
			rigidbody.velocity = velocity;
		}
		else
		{
			// Without a rigidbody or collider it cannot fall away, so it is removed at once.
			Destroy(gameObject);
		}
	}
	
	// Called on collision so we can score items
	void OnCollisionEnter(Collision collisionInfo)
	{
		// If we somehow don't have a rigidbody, do not do this
		if(!rigidbody)
		{
			return;
		}
	
		// Do nothing if this ball cannot play other matching
		if(CanCollisionMatch() == false) 
		{
			return;
		}
		
		// Add rand val so they fly in a random direction
		if(Mathf.Abs(collisionInfo.relativeVelocity.x) <= 0.0f)
		{
			rigidbody.AddForce(Vector3.right * (Random.value - 0.5f) * 25.0f);
		}
		
		// Count this matches and apply points
		int scoreCount = 0;
		
		List<GameObject> gobList = new List<GameObject>();
		// scoreCount includes this ball, so a lone ball gives 1 and does not score a match.
		CountTouching(ref scoreCount, ref gobList);
			
		int score = 0;
	
		// If we touched the correct number, give another point and destroy us (We don't come down directly)
		if(scoreCount >= 2)
		{
			// Calc points; the points block below broadcasts them
			score = m_MatchScore * scoreCount;
			Messenger.Broadcast("matchsound");
			
			// Play the effect at our position first
			if(m_MatchEffect)
			{
				Transform effect = (Transform)Instantiate(m_MatchEffect, transform.position, Quaternion.identity);
				effect.position = effect.position + Vector3.forward;
				effect.parent = transform;
			}
			
			// Max velocity is important here, otherwise it can get out of hand
			Vector3 velocity = rigidbody.velocity;
			velocity.y = Mathf.Min(2.5f, velocity.y);
			rigidbody.velocity = velocity;
			
			// Then apply the force
			foreach(GameObject gob in gobList)
			{
				// Play the effect at all the positions we touched as well
				if(m_MatchEffect)
				{
					Transform effect = (Transform)Instantiate(m_MatchEffect, gob.transform.position, Quaternion.identity);
					effect.position = effect.position + Vector3.forward;
					effect.parent = gob.transform;
				}
				
				gob.GetComponent<MatchBallScript>().DropBallFromPlayfield();
			}
			
			Messenger<GameObject>.Broadcast("matched", gameObject);
			
			// Check for end at all
			GameObject[] similiarList = GameObject.FindGameObjectsWithTag(transform.tag);
			bool canContinue = false;
			
			foreach(GameObject gob in similiarList)
			{
				// Ignore triggers, they are dropping already
				if(gob.collider.isTrigger == false && gob.GetComponent<MatchBallScript>().CanCollisionMatch() == false)
				{
					canContinue = true;
					break;
				}
			}
			
			// Drop the rest because we are all done with this round
			if(canContinue == false)
			{
				// Otherwise every solid ball of this colour left in play is dropped.
				foreach(GameObject gob in similiarList)
				{
					if(gob.collider.isTrigger == false)
					{
						gob.GetComponent<MatchBallScript>().DropBallFromPlayfield();
					}
				}
			}
		}
		else if(collisionInfo.transform != m_LastPointsHit || Time.time - m_LastPointsHitTime > 1.0f)
		{
			// Calculate points if we touched other collision items
			if(collisionInfo.transform.tag == "Peg")
			{
				score = 100;
			}
			else if(collisionInfo.transform.tag == "PegLarge")
			{
				score = 500;
			}
			else if(collisionInfo.transform.tag == "SatLarge")
			{
				score = 1000;
			}
			else if(collisionInfo.transform.tag == "AsteroidLarge")
			{
				score = 500;
			}
			else if(collisionInfo.transform.tag == "AsteroidMedium")
			{
				score = 100;
			}
			else if(collisionInfo.transform.tag == "AsteroidSmall")
			{
				score = 50;
			}
			else if(collisionInfo.transform.tag == "PegLight")
			{
				score = collisionInfo.transform.GetComponent<PegLightScript>().GetCollisionScore();
			}
			
			// Play on collision impact sound like pop
			if(score > 0 || collisionInfo.relativeVelocity.magnitude > 4.0f)
			{	
				Messenger<string>.Broadcast("impactsound", collisionInfo.transform.tag);
			}
		
			if(score > 0)
			{
				m_LastPointsHit = collisionInfo.transform;
				m_LastPointsHitTime = Time.time;
			}
		}
		
		// Check for point based score, spawn that, after earning more points then you can count
		if(score > 0)
		{
			Transform pointsRef = null;
			if(m_PointsPrefab)
			{
				pointsRef = (Transform)Instantiate(m_PointsPrefab);
			
				// Set this object to be right where the TEXT is
				Vector2 gamePos = Camera.main.WorldToScreenPoint(collisionInfo.transform.position);
				// The screen position is divided by the screen size to get the 0 to 1 GUI space
				// that guiText uses.
				pointsRef.transform.position = new Vector3(gamePos.x / Screen.width, gamePos.y / Screen.height, 25.0f);
				
				// Check for pegs, then add
				int pegCount = PlayerPrefs.GetInt("DogPile_Pref_PegLights");
				// A stored count of 0 or 1 leaves the score unchanged; a count of 3 turns 100 into
				// 300.
				if(pegCount > 1)
				{
					pointsRef.guiText.text = "+" + (score * pegCount);
					score *= pegCount;
				}
				else
				{
					pointsRef.guiText.text = "+" + score;
				}
				
				// After 2 seconds this object is to be destroyed
				Destroy(pointsRef.gameObject, 2.0f);
			}
			
			// Tell the manager we need more points
			Messenger<int>.Broadcast("score", score);
		}
	}
	
	void FixedUpdate()
	{
		// Check if we can collide, then apply in-game movement
		if(CanCollisionMatch() == true && rigidbody.isKinematic == false && rigidbody.IsSleeping() == false)
		{
			Vector3 accel = Vector3.zero;
			
			// On iPhones we update in regards to the app (always for iPhone version)
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				accel.x = Input.acceleration.x;
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				accel.x = -Input.acceleration.y;
			}
			else
			{
				accel.x = Input.GetAxis("Horizontal");
			}
			
			// Input is clamped to length 1 so tilt force never goes above 250 per second.
			if(accel.sqrMagnitude > 1.0f)
			{
				accel.Normalize();
			}
			
			rigidbody.AddForce(accel * 250.0f * Time.deltaTime);

		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}

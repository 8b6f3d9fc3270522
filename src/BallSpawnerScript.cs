/*
 * Runs a state machine that gives the player one ball at a time. After a wait it loads a ball at
 * its own position, holds it frozen until a swipe launches it, then waits again. Update does
 * nothing in the None state, so the cycle begins only when OnRoundStart or a call to BallSpawned
 * sets Wait. In Wait, Update moves to Load once m_WaitTime has passed. In Load, it either restarts
 * the wait because a ball is still near the spawn point, or picks the next prefab round-robin and
 * spawns it.
 */
using UnityEngine;

public class BallSpawnerScript : MonoBehaviour
{
	private enum BallSpawnerState
	{
		EBSS_None = 0,
		EBSS_Wait,
		EBSS_Load,
		EBSS_Ready
	}

	public Transform[] m_BallPrefab;
	public float m_MaxSpawnVel = 2.0f;
	public float m_WaitTime = 2.0f;
	public bool m_SpawnFrozen = true;
	
	private float m_StartWaitTime;
	private int m_PrefabShotCounter;
	private Transform m_LastBall;
	private BallSpawnerState m_SpawnerState = BallSpawnerState.EBSS_None;

	void Start()
	{
		// Starts at -1 so that the first increment in Update selects prefab 0.
		m_PrefabShotCounter = -1;

		// The spawner's own marker mesh is hidden during play.
		renderer.enabled = false;
		
		for (int i = 0; i < m_BallPrefab.Length; i++)
		{
			// Cache up object pool for prefabs
			
			Transform t = (Transform)Instantiate(m_BallPrefab[i], transform.position + (Vector3.up * 1000.0f), transform.rotation);
			Destroy(t.gameObject);
		}

		Messenger.AddListener("roundstart", OnRoundStart);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("roundstart", OnRoundStart);
	}

	void OnRoundStart()
	{
		// The wait is then measured from 0.1 s of game time, so a round starting at, say, 30 s
		// gives 30 - 0.1 >= 2, and the first ball loads on the next Update instead of after a full
		// wait.
		BallSpawned();
		
		m_StartWaitTime = 0.1f;
	}

	public void BallSpawned()
	{
		// Only the reference to the last ball is dropped; the ball itself stays in the scene.
		m_SpawnerState = BallSpawnerState.EBSS_Wait;
		
		m_StartWaitTime = Time.time;
		m_LastBall = null;
	}

	public void OnSpawnSwipeRequest(Vector3 clickVel)
	{
		if (m_SpawnerState == BallSpawnerState.EBSS_Ready)
		{
			// m_LastBall is set whenever the state is Ready, because Update assigns it before
			// switching to Ready; clearing kinematic lets the velocity below take effect.
			m_LastBall.rigidbody.isKinematic = false;
			
			// Caps the launch speed while keeping its direction, e.g. (6,8,0) with magnitude 10
			// and a max of 2 becomes (1.2,1.6,0).
			if (clickVel.magnitude > m_MaxSpawnVel)
			{
				clickVel.Normalize();
				clickVel = clickVel * m_MaxSpawnVel;
			}
			
			m_LastBall.rigidbody.velocity = clickVel;
			
			m_SpawnerState = BallSpawnerState.EBSS_Wait;
			
			m_StartWaitTime = Time.time;
			m_LastBall = null;
		}
	}

	void Update()
	{
		if (m_SpawnerState == BallSpawnerState.EBSS_Wait &&
		    Time.time - m_StartWaitTime >= m_WaitTime)
		{
			m_SpawnerState = BallSpawnerState.EBSS_Load;
			m_StartWaitTime = 0.0f;
		}

		if (m_SpawnerState == BallSpawnerState.EBSS_Load)
		{
			// Only colliders on the BallType layer count as blocking the spawn point.
			LayerMask ballMask = 1 << LayerMask.NameToLayer("BallType");
			
			Collider[] overlapColliders = Physics.OverlapSphere(transform.position, 1.0f, ballMask.value);
			
			// A ball still within 1 unit of the spawner restarts a full wait instead of having a
			// new ball spawn on top of it.
			if (overlapColliders.Length > 0)
			{
				BallSpawned();
			}
			else
			{
				// Spawn		
				
				// Don't allow prefabs to spawn that have all instances already triggering collision actions

				bool found = false;

				// Advances the round-robin counter once per pass, for at most one full lap. It
				// stops at the first prefab whose tag has a live non-trigger object that cannot
				// collision-match.
				for(int i = 0; i < m_BallPrefab.Length; i++)
				{
					m_PrefabShotCounter++;
					
					if (m_PrefabShotCounter >= m_BallPrefab.Length)
					{
						m_PrefabShotCounter = 0;
					}

					GameObject[] objList = GameObject.FindGameObjectsWithTag(m_BallPrefab[m_PrefabShotCounter].tag);
					
					foreach (GameObject obj in objList)
					{
						// Every object carrying this tag must have a collider and a
						// MatchBallScript.
						if (!obj.collider.isTrigger && !obj.GetComponent<MatchBallScript>().CanCollisionMatch())
						{
							found = true;
						}
					}
					
					if (found)
						break;
				}

				MatchBallScript b = null;

				// If no prefab qualifies, nothing spawns. The counter has gone a full lap back to
				// where it began, and the else branch below restarts the wait.
				if (found)
				{
					m_LastBall = (Transform)Instantiate(m_BallPrefab[m_PrefabShotCounter], transform.position, transform.rotation);
					
					b = m_LastBall.GetComponent<MatchBallScript>();
					b.SetCanCollisionMatch(true);
				}
				
				// With m_SpawnFrozen off, a spawned ball falls freely and the spawner goes back to
				// Wait instead of Ready.
				if (m_LastBall && b && m_SpawnFrozen)
				{
					m_LastBall.rigidbody.isKinematic = true;
					
					b.SetCanSwipe(true);
					b.SetSpawner(gameObject);
					
					m_SpawnerState = BallSpawnerState.EBSS_Ready;
				}
				else
				{
					BallSpawned();
				}
			}
		}
	}
}

/*
 * Drives a dog's sprite animation and sounds from its rigidbody speed. Above 2.5 units per second
 * it plays Fall; when it slows again it stops the animation and may play a random idle sound. The
 * falling flag is sent to each direct child as a "Falling" message, which the eye script handles.
 * A collision faster than 1 plays Hit. Sounds go through the scene's SoundManager, and only for
 * balls that can still collision-match, with fall sounds spaced by m_FallSoundWaitTime.
 */
using UnityEngine;

public class DogAnimScript : MonoBehaviour
{
	private bool m_IsFalling = false;

	private PackedSprite m_Sprite;

	public AudioClip[] m_IdleSounds;

	public float m_FallSoundWaitTime = 2.0f;
	private float m_FallSoundWaitTimer = 0.0f;
	public AudioClip[] m_FallSounds;
	
	private MatchBallScript m_MatchBall;
	private SoundManagerScript m_SoundManager;

	void Start()
	{
		m_MatchBall = GetComponent<MatchBallScript>();
		m_SoundManager = GameObject.FindWithTag("SoundManager").GetComponent<SoundManagerScript>();
		
		foreach (Transform child in transform)
		{
			// Uses the first direct child tagged DogSprite; m_Sprite stays null if there is none.
			if (child.tag == "DogSprite")
			{
				m_Sprite = child.GetComponent<PackedSprite>();
				break;
			}
		}
	}
	
	void SetFallingState(bool isFalling)
	{
		m_IsFalling = isFalling;
		
		foreach (Transform child in transform)
		{
			// DontRequireReceiver lets children without a Falling handler ignore the message
			// without an error.
			child.SendMessage("Falling", isFalling, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnCollisionEnter(Collision collisionInfo)
	{
		// When we hit something, make sure we change our animation
		
		if (Mathf.Abs(collisionInfo.relativeVelocity.magnitude) > 1.0f)
		{
			m_Sprite.PlayAnim("Hit");

			SetFallingState(false);
		}
	}

	void Update()
	{
		// The timer can end slightly below zero; the 0.0001 check below treats zero or negative as
		// expired.
		if (m_FallSoundWaitTimer > 0.0f)
		{
			m_FallSoundWaitTimer -= Time.deltaTime;
		}

		if (rigidbody && rigidbody.velocity.magnitude > 2.5f)
		{
			// Almost a set threshold for going from none to fall sprite

			if (!m_IsFalling)
			{
				m_Sprite.DoAnim("Fall");
				
				if (m_SoundManager && m_FallSoundWaitTimer < 0.0001f && m_MatchBall.CanCollisionMatch() && m_FallSounds.Length > 0)
				{
					m_SoundManager.PlaySound(m_FallSounds[Random.Range(0, m_FallSounds.Length)]);

					m_FallSoundWaitTimer = m_FallSoundWaitTime;
				}
			}
			
			// Runs on every fast frame, so children receive Falling(true) repeatedly, not only on
			// the transition.
			SetFallingState(true);
		}
		else
		{
			// Acts only on the transition from fast to slow, so the idle sound plays once per
			// slowdown.
			if (m_IsFalling)
			{
				m_Sprite.StopAnim();

				SetFallingState(false);
				
				if (m_SoundManager && m_MatchBall.CanCollisionMatch() && m_IdleSounds.Length > 0)
				{
					m_SoundManager.PlaySound(m_IdleSounds[Random.Range(0, m_IdleSounds.Length)]);
				}
			}
		}
	}
}

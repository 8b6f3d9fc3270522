/*
 * Round timer. After "roundstart" it accumulates frame time, pulses its sprite during the last
 * quarter, broadcasts "timerup" once the limit is reached, and spins its TimerHand children. It
 * stops on "roundend" or timerup, and does nothing while timeScale is zero.
 */
using UnityEngine;

public class TimerScript : MonoBehaviour
{
	public float m_Rate = 3;
	public float m_Seconds = 60;

	private PackedSprite m_Sprite;

	private bool m_RoundStarted = false;
	private float m_TimeElapsed = 0.0f;
	private bool m_TimeUp = false;

	void Start()
	{
		m_Sprite = GetComponent<PackedSprite>();

		Messenger.AddListener("roundstart", OnRoundStart);
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("roundstart", OnRoundStart);
		Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
	}

	void OnRoundStart()
	{
		m_RoundStarted = true;
	}
	
	void OnRoundEnd(bool success)
	{
		// The success flag is ignored; any round end stops the timer.
		m_TimeUp = true;
	}

	void Update()
	{
		if (m_RoundStarted && !m_TimeUp && Time.timeScale > 0.0f)
		{
			// deltaTime is already scaled, so scaling the limit keeps it at m_Seconds of real
			// time; at timeScale 0.5, 60 becomes 30 scaled seconds, which is still 60 real
			// seconds.
			float maxSeconds = m_Seconds * Time.timeScale;

			m_TimeElapsed += Time.deltaTime;
			
			// With a 60 s limit, the pulse starts at 45 s of elapsed time and timerup fires at 60
			// s.
			if (m_TimeElapsed >= maxSeconds)
			{
				Messenger.Broadcast("timerup");
				m_TimeUp = true;
			}
			else if (m_TimeElapsed >= maxSeconds - (maxSeconds * 0.25f))
			{
				// Warn time running out
				m_Sprite.DoAnim("Pulse");
			}
			
			foreach (Transform child in transform)
			{
				// Dividing by timeScale cancels the scaling of deltaTime, so the hand turns m_Rate
				// degrees per real second; 3 gives 180 degrees over 60 s.
				float timeScale = 1.0f / Time.timeScale;
				
				if (child.tag == "TimerHand")
				{
					child.Rotate(-Vector3.forward * m_Rate * timeScale * Time.deltaTime);
				}
			}
		}
	}
}

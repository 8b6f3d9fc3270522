/*
 * Plays a ring sprite's On animation once, on the first "peglight" message that arrives after the
 * stored peg-light count has reached m_PegIndex.
 */
using UnityEngine;

public class LightRingScript : MonoBehaviour
{
	public int m_PegIndex = 0;

	private PackedSprite m_Sprite;
	private bool m_Playing = false;

	void Start()
	{
		m_Sprite = GetComponent<PackedSprite>();

		Messenger.AddListener("peglight", OnPegLight);

	}

	void OnDisable()
	{
		Messenger.RemoveListener("peglight", OnPegLight);
	}

	void OnPegLight()
	{
		// m_Playing stops later messages from restarting the animation.
		if (!m_Playing && PlayerPrefs.GetInt("DogPile_Pref_PegLights") >= m_PegIndex)
		{
			m_Sprite.DoAnim("On");
			m_Playing = true;
		}
	}

	void Update()
	{
	
	}
}

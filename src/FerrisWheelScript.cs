using UnityEngine;

public class FerrisWheelScript : MonoBehaviour {

	private PackedSprite m_Sprite;
	private bool m_Playing = false;

	// Use this for initialization
	void Start () {
		m_Sprite = GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame; the flag ensures DoAnim runs only once, restarting would reset the
		// spin.
		if (!m_Playing && PlayerPrefs.GetInt("DogPile_Pref_PegLights") >= 3)
		{
			m_Sprite.DoAnim("FerrisSpin");
			m_Playing = true;
		}
	}
}

using UnityEngine;

/// <summary>
/// The HUD score: adds up every "score" broadcast of the round.
/// </summary>
public class ScoreScript : MonoBehaviour
{
    // the points earned so far
    private int m_TotalScore;
    
    // Use this for initialization
    void Start ()
    {
        // add the score event listener
        Messenger<int>.AddListener("score", OnScore);
    }
    
    // called when this object is disabled
    void OnDisable()
    {
        // remove the score event listener
        Messenger<int>.RemoveListener("score", OnScore);
    }
    
    // fires when points are earned
    void OnScore(int _score)
    {
        // add them to the total
        m_TotalScore += _score;
    }
    
    // the points earned so far
    public int GetTotalScore()
    {
        return m_TotalScore;
    }
}

/*
 * Holds gameplay tuning values on one object that survives scene loads and is reached through
 * Instance: ball diameter, scores, level counts, path preparation percentage and skill timings.
 * The first GameConfig to run Start becomes Instance, and any later one destroys its own
 * GameObject.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameConfig : MonoBehaviour
{
    public const int MAX_WORLD = 4;
    public float m_fBallDiameter = 0.7863854f;
    public int m_nNormalBallScore = 10;
    public int m_nSpecialBallScore = 20;
    public int m_nBonusScore = 10;

    public int m_nMaxLevelOfWorld = 45;
    public int m_nMaxLevelOfWorld_Classic = 45;
    public float m_fPrepareByPathLengthPercent = 20;

    public float m_fSkillSurvivalTime = 5.0f;
    public float m_fSkillGenTime = 10.0f;
    static GameConfig m_instance = null;
    public static GameConfig Instance
    {
        get
        {
            return m_instance;
        }
    }

	// Use this for initialization
	void Start () {
		// Instance stays null until this Start runs, so reading GameConfig.Instance from another
		// object's Awake gets null.
		if(m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Keeps one LoadingManager alive across scene loads, holding a GameScene value in m_eGameScene.
 * The first instance to wake becomes Instance, and any later one destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour {
    public GameScene m_eGameScene;
    static LoadingManager m_instance = null;
    public static LoadingManager Instance
    {
        get
        {
            return m_instance;
        }
    }
	void Awake ()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            DestroyObject(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

public class GameIntroManager : MonoBehaviour {
    public GameObject m_objPanelIntro;
    public static GameIntroManager m_instance = null;
    public static GameIntroManager Instance
    {
        get
        {
            return m_instance;
        }
    }

	// Use this for initialization
	void Start () {
		if (m_instance == null)
		{
			m_instance = this;
		}
	}
	
	// Update is called once per frame
	void Update () {
        // A development build's shortcut, as the award list's key A.
        if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.I))
        {
            ShowIntro(true);
        }
    }

    public void ShowIntro(bool bShow)
    {
        // The panel must carry a DotweenActiveManager, which handles the show and hide.
        m_objPanelIntro.GetComponent<DotweenActiveManager>().SetActive(bShow);
    }
}

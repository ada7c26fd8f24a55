using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Close button on the intro panel; it hides the panel through GameIntroManager.
/// </summary>
public class IntroSlider : MonoBehaviour {
    public Button m_pBtnClose;
	// Use this for initialization
	void Start () {
        m_pBtnClose.onClick.AddListener(() => { OnButtonClick(m_pBtnClose); });

    }

    void OnButtonClick(Button pButton)
    {
        if(m_pBtnClose == pButton)
        {
            // Needs a GameIntroManager in the scene, which registers itself as Instance.
            GameIntroManager.Instance.ShowIntro(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Keeps one tab focused among listBtnTabs. Start wires each tab's Button to OnButtonClick and
 * focuses the tab at defaultTabIndex. Each click unfocuses the previous tab before focusing the
 * new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlidePanel : MonoBehaviour 
{

    public List<GameObject> listBtnTabs;
    public int defaultTabIndex;

    GameObject currentBtnTab;
    GameObject lastBtnTab;

    int tabLength;

    void Start()
    {
        
        for (var i = 0; i < listBtnTabs.Count; i++)
        {
            // btnTab is declared inside the loop, so each listener captures its own tab.
            BtnTab btnTab = listBtnTabs[i].GetComponent<BtnTab>();
            btnTab.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                OnButtonClick(btnTab);
            });
        }

        OnButtonClick(listBtnTabs[defaultTabIndex].GetComponent<BtnTab>());
    }

    void OnButtonClick(BtnTab btnTab)
    {
        currentBtnTab = btnTab.gameObject;

        // Clicking the focused tab again unfocuses it and then focuses it again.
        if (lastBtnTab)
        {
            lastBtnTab.GetComponent<BtnTab>().SetUnfocusedPanel();
        }
        
        lastBtnTab = currentBtnTab;
        btnTab.SetFocusedPanel();

    }

	// Update is called once per frame
	void Update () 
    {
		
	}
}

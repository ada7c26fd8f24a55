using UnityEngine;

/// <summary>
/// Tab button bound to a control panel, which shows while the tab is focused.
/// </summary>
public class BtnTab : MonoBehaviour {
    public GameObject objControlPanel;
    public int selectIndex;
    public bool isActive;

    // Use this for initialization
    void Start () {
		
	}

    public void SetFocusedPanel()
    {
        isActive = true;
        objControlPanel.SetActive(true);
    }

    public void SetUnfocusedPanel()
    {
        isActive = false;
        objControlPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
		
	}
}

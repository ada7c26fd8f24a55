using UnityEngine;

/// <summary>
/// Tab button bound to a control panel; its focus methods are empty.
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
    }

    public void SetUnfocusedPanel()
    {
    }

    // Update is called once per frame
    void Update () {
		
	}
}

using UnityEngine;

/// <summary>
/// Placeholder that has no behaviour.
/// </summary>
public class PanelTab : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

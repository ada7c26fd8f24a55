/*
 * When the rate button is clicked, opens the Google Play store page for the app's bundle
 * identifier.
 */
using UnityEngine;

public class RateButton : MonoBehaviour {
    public void OnClickButtonRate()
    {
        string packageName = Application.bundleIdentifier;
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
    }
}

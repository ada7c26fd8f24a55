/*
 * A single instance that persists across scenes and builds store rating links in Start. The Google
 * Play link uses the bundle identifier, which overwrites any m_sAndroidAppID set in the inspector.
 * The iOS App Store link uses m_sIOSAppID. OpenRateLink opens the Google Play link.
 */
using UnityEngine;

public class RateManager : MonoBehaviour {
    public string m_sAndroidAppID;
    public string m_sIOSAppID;

    string m_sIOSRateLink;
    string m_sAndroidRateLink;

    static RateManager m_instance = null;
    public static RateManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    // Use this for initialization
    void Start () {
        if(m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);

        m_sAndroidAppID = Application.bundleIdentifier;
        
        m_sAndroidRateLink = "https://play.google.com/store/apps/details?id=" + m_sAndroidAppID;
        m_sIOSRateLink = "itms-apps://itunes.apple.com/app/id" + m_sIOSAppID;
    }

    public void OpenRateLink()
    {
        // m_sAndroidRateLink is only assigned in Start, so this must be called after Start has
        // run.
        Application.OpenURL(m_sAndroidRateLink);
    }

    // Update is called once per frame
    void Update () {
		
	}
}

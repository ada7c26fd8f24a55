/*
 * Wraps the StartApp ad SDK in a single instance that persists across scenes. Start calls InitAds
 * only when DHCrossPromotion.Instance reports that server settings are not in use. InitAds
 * initializes the SDK, preloads an interstitial and a rewarded video with a listener, and shows a
 * bottom banner. ShowInterstitial and ShowRewardVideo each display the loaded ad and then queue
 * the next load of the same kind.
 */
using StartApp;
using UnityEngine;

public class StartAppManager : MonoBehaviour{
    
    static StartAppManager m_instance = null;
    public static StartAppManager Instance
    {
        get
        {
            return m_instance;
        }
    }
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
    // Use this for initialization
    void Start () {
        // DHCrossPromotion.Instance must already be set when this Start runs.
        if(false == DHCrossPromotion.Instance.m_bIsUseServerSetting)
        {
            InitAds();
        }
    }

    public void InitAds()
    {
        StartAppWrapper.init();
        StartAppWrapper.loadAd();

        StartAppWrapper.setVideoListener(new StartAppVideoListener());
        StartAppWrapper.loadAd(StartAppWrapper.AdMode.REWARDED_VIDEO);

        ShowBanner(true);
    }

    public void ShowBanner(bool bShow)
    {
        if(bShow)
        {
            StartAppWrapper.addBanner(StartAppWrapper.BannerType.AUTOMATIC, StartAppWrapper.BannerPosition.BOTTOM); // Shows banner   
        }
        else
        {
            StartAppWrapper.removeBanner();
        }
        
    }

    public void ShowInterstitial()
    {
        StartAppWrapper.showAd();
        // Loading again right after showing keeps an interstitial ready for the next call.
        StartAppWrapper.loadAd();
    }

    public void ShowRewardVideo()
    {
        StartAppWrapper.showAd();
        StartAppWrapper.loadAd(StartAppWrapper.AdMode.REWARDED_VIDEO);
    }
    void OnGUI()
    {
        // Unity can call OnGUI several times per frame, so showSplash runs on every one of those
        // calls.
        StartAppWrapper.showSplash();  // Set splash
    }
	// Update is called once per frame
	void Update () {
		
	}
}

/// <summary>
/// Passed to setVideoListener in InitAds. onVideoCompleted has an empty body, so finishing a
/// rewarded video triggers nothing in this code.
/// </summary>
public class StartAppVideoListener :  StartAppWrapper.VideoListener
{
    public void onVideoCompleted()
    {
    }
}

using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Sets up AdMob ads with the ids that the cross-promotion server sends: shows the banner and loads the
/// interstitial and rewarded video.
/// </summary>
public class AdmobManager : MonoBehaviour {
    public string m_sAndroidBannerID;
    public string m_sAndroidInterstitialID;
    public string m_sAndroidRewardVideoID;

    BannerView m_pBannerView;
    InterstitialAd m_pInterstitial;

    static AdmobManager m_instance = null;
    public static AdmobManager Instance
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

    public void InitAds()
    {
        m_pBannerView = new BannerView(m_sAndroidBannerID, AdSize.SmartBanner, AdPosition.Bottom);
        m_pBannerView.LoadAd(new AdRequest.Builder().Build());
        m_pBannerView.Show();

        m_pInterstitial = new InterstitialAd(m_sAndroidInterstitialID);
        m_pInterstitial.LoadAd(new AdRequest.Builder().Build());

        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), m_sAndroidRewardVideoID);
    }
}

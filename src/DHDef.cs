/*
 * Holds the plain data types that the cross-promotion code fills from JSON. DHProject keeps the
 * project settings and the flags that GetProject reads. DHApp keeps one promoted app, with its
 * image links and store links plus the loading flags and sprites that image downloads fill in.
 * DHAds keeps one network's ad ids, and DHAdSetting maps each network to those ids.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DHProject
{
    public string m_sID;
    public string m_sName;
    public string m_sDescription;
    public string m_sStudioID;
    public string m_sAPIKey;
    /// <summary>
    /// Defaults to true, but GetProject sets it to false when a project loads.
    /// </summary>
    public bool m_bActivated = true;
	public bool m_bIsUseBanner;
    public bool m_bIsUseInterstitial;
    public bool m_bIsUseListApp;
    public bool m_bIsUseIcons;
	public bool m_bIsUseReward;
    public DHAdSetting m_pAdsSeting;

    /// <summary>
    /// The ad setting is created up front so that LoadAdsSettingForProject can call ParseAdsSetting
    /// without a null check.
    /// </summary>
    public DHProject()
    {
        m_pAdsSeting = new DHAdSetting();
    }
}

[System.Serializable]
public class DHPlayer
{
    public string m_sID;
    public string m_sUniqueID;
    public string m_sName;
    public string m_sAvatar;
}

[System.Serializable]
public class DHApp
{
    public long m_nID;
    public long m_nCategoryID;
    public string m_sTitle;
    public string m_sDescription;
    public string m_sIconLink;
    /// <summary>
    /// Each image link is passed by a caller to DownLoadImage; the sprite with the matching name
    /// holds the result.
    /// </summary>
    public string m_sImgFeature;
    public string m_sImgInterstitialPortrait;
    public string m_sImgInterstitialLandscape;
    public string m_sPlayStoreLink;
    public string m_sAppleStoreLink;
    public string m_sWPStoreLink;

    /// <summary>
    /// Set by whoever starts a download, cleared by DHCrossPromotion when it ends.
    /// </summary>
    public bool m_bIsLoadingIcon;
    public bool m_bIsLoadingFeature;
    public bool m_bIsLoadingInterstitialPortrait;
    public bool m_bIsLoadingInterstitialLandscape;

    public Sprite m_pSpriteIcon;
    public Sprite m_pSpriteFeatureImage;
    public Sprite m_pSpriteInterstitialPortrait;
    public Sprite m_pSpriteInterstitialLandscape;
}

[System.Serializable]
public class DHAppCategory
{
}

[System.Serializable]
public class DHAds
{
    public string m_sBannerID;
    public string m_sIntersitialID;
    public string m_sRewardVideoID;
}

/// <summary>
/// The ad unit ids of each network, as the server's adsData gives them.
/// </summary>
[System.Serializable]
public class DHAdSetting
{
    /// <summary>
    /// Keyed by network; parsing the same network again replaces its entry.
    /// </summary>
    public Dictionary<DHAdsSDK, DHAds> m_dicAds = new Dictionary<DHAdsSDK, DHAds>();

    /// <summary>
    /// Reads one network's object ("bannerId", "interstitialId", "rewardVideoId") and keeps it for that network.
    /// </summary>
    public DHAds ParseAdsSetting(DHAdsSDK eSDK, Dictionary<string, object> objData)
    {
        DHAds pAds = new DHAds();
        // Indexing throws KeyNotFoundException when a key is missing; a value that is not a string
        // becomes null through "as".
        pAds.m_sBannerID = objData["bannerId"] as string;
        pAds.m_sIntersitialID = objData["interstitialId"] as string;
        pAds.m_sRewardVideoID = objData["rewardVideoId"] as string;

        // The indexer overwrites an existing entry, whereas Add would throw on a repeated network.
        m_dicAds[eSDK] = pAds;
        return pAds;
    }
}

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
    /// Defaults to true, but GetProject always sets it to false.
    /// </summary>
    public bool m_bActivated = true;
	public bool m_bIsUseBanner;
    public bool m_bIsUseInterstitial;
    public bool m_bIsUseListApp;
    public bool m_bIsUseIcons;
	public bool m_bIsUseReward;
    public DHAdSetting m_pAdsSeting;

    /// <summary>
    /// Always creates the ad setting, so LoadAdsSettingForProject can use it without a null check.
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

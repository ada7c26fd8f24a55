using UnityEngine;

/// <summary>
/// The promoted apps not yet installed on the device.
/// </summary>
public class DHPromoteAppAward : DHPromoteListApps
{
    protected override bool IsListed(DHApp pApp)
    {
        string sBundleID = DHCrossPromotion.Instance.GetBundleIDFromLink(pApp.m_sPlayStoreLink);
        return !DHCrossPromotion.Instance.IsAppInstalled(sBundleID);
    }
}

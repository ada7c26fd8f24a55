/*
 * Shows the Feature image of one cross-promoted app in m_pImage: both the public
 * ReloadPromoteBanner and the Reload override pass the app id straight to ShowOneApp.
 */
using UnityEngine;

/// <summary>
/// One app's feature image.
/// </summary>
public class DHPromoteBanner : DHPromoteWidget
{
    public ImageLoading m_pImage;

    protected override DHCrossPromotion.GameImageType eImageType
    {
        get { return DHCrossPromotion.GameImageType.Feature; }
    }

    public void ReloadPromoteBanner(int nAppID)
    {
        Reload(nAppID);
    }

    protected override void Reload(int nAppID)
    {
        ShowOneApp(m_pImage, nAppID);
    }
}

/*
 * Shows one cross-promoted app's interstitial in m_pImage, with the image type picked from the
 * current screen shape each time eImageType is read; the public ReloadPromoteInterstitial and the
 * Reload override both pass the app id to ShowOneApp.
 */
using UnityEngine;

/// <summary>
/// One app's interstitial image, landscape or portrait by the screen.
/// </summary>
public class DHPromoteInterstitial : DHPromoteWidget
{
    public ImageLoading m_pImage;

    protected override DHCrossPromotion.GameImageType eImageType
    {
        get
        {
            // A 1280 by 720 screen gives InterstitialLandscape; a square screen, with width equal
            // to height, gives InterstitialPortrait.
            if (Screen.width > Screen.height)
                return DHCrossPromotion.GameImageType.InterstitialLandscape;
            return DHCrossPromotion.GameImageType.InterstitialPortrait;
        }
    }

    public void ReloadPromoteInterstitial(int nAppID)
    {
        Reload(nAppID);
    }

    protected override void Reload(int nAppID)
    {
        ShowOneApp(m_pImage, nAppID);
    }
}

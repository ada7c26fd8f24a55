using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the promotion widgets share: each shown app sits in an ImageLoading slot whose Button opens the app's
/// store link. The app's image is downloaded once and set on the slot when it arrives.
/// </summary>
public class DHPromoteWidget : MonoBehaviour
{
    List<ImageLoading> m_listSlots = new List<ImageLoading>();
    List<DHApp> m_listApps = new List<DHApp>();

    protected virtual DHCrossPromotion.GameImageType eImageType
    {
        get { return DHCrossPromotion.GameImageType.Icon; }
    }

    /// <summary>
    /// Loads an app first if none is shown yet.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        if (m_listApps.Count == 0)
            Reload(-1);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the app with nAppID, or with -1 the widget's own choice.
    /// </summary>
    protected virtual void Reload(int nAppID)
    {
    }

    protected DHApp GetApp(int nAppID)
    {
        if (nAppID == -1)
            return DHCrossPromotion.Instance.GetRandomApp();
        return DHCrossPromotion.Instance.GetAppByAppID(nAppID);
    }

    protected void ClearSlots()
    {
        m_listSlots.Clear();
        m_listApps.Clear();
    }

    protected void ShowOneApp(ImageLoading pSlot, int nAppID)
    {
        ClearSlots();
        DHApp pApp = GetApp(nAppID);
        if (pApp != null)
            ShowApp(pSlot, pApp);
    }

    protected void ShowApp(ImageLoading pSlot, DHApp pApp)
    {
        m_listSlots.Add(pSlot);
        m_listApps.Add(pApp);
        pSlot.Reset();

        Button pButton = pSlot.GetComponent<Button>();
        pButton.onClick.RemoveAllListeners();
        pButton.onClick.AddListener(() => { DHCrossPromotion.Instance.OpenStoreURL(pApp); });

        if (GetSprite(pApp) == null)
            DownLoadImage(pApp);
    }

    /// <summary>
    /// Sets the loading flag before the download, as DHCrossPromotion.DownLoadImage asks; an image already on
    /// its way is not asked for again.
    /// </summary>
    void DownLoadImage(DHApp pApp)
    {
        string sLink = null;
        if (eImageType == DHCrossPromotion.GameImageType.Icon && !pApp.m_bIsLoadingIcon)
        {
            pApp.m_bIsLoadingIcon = true;
            sLink = pApp.m_sIconLink;
        }
        else if (eImageType == DHCrossPromotion.GameImageType.Feature && !pApp.m_bIsLoadingFeature)
        {
            pApp.m_bIsLoadingFeature = true;
            sLink = pApp.m_sImgFeature;
        }
        else if (eImageType == DHCrossPromotion.GameImageType.InterstitialLandscape && !pApp.m_bIsLoadingInterstitialLandscape)
        {
            pApp.m_bIsLoadingInterstitialLandscape = true;
            sLink = pApp.m_sImgInterstitialLandscape;
        }
        else if (eImageType == DHCrossPromotion.GameImageType.InterstitialPortrait && !pApp.m_bIsLoadingInterstitialPortrait)
        {
            pApp.m_bIsLoadingInterstitialPortrait = true;
            sLink = pApp.m_sImgInterstitialPortrait;
        }

        if (sLink != null)
            DHCrossPromotion.Instance.DownLoadImage(pApp, sLink, eImageType);
    }

    Sprite GetSprite(DHApp pApp)
    {
        if (eImageType == DHCrossPromotion.GameImageType.Feature)
            return pApp.m_pSpriteFeatureImage;
        if (eImageType == DHCrossPromotion.GameImageType.InterstitialLandscape)
            return pApp.m_pSpriteInterstitialLandscape;
        if (eImageType == DHCrossPromotion.GameImageType.InterstitialPortrait)
            return pApp.m_pSpriteInterstitialPortrait;
        return pApp.m_pSpriteIcon;
    }

    void Update()
    {
        for (int i = 0; i < m_listSlots.Count; ++i)
        {
            m_listSlots[i].SetSprite(GetSprite(m_listApps[i]));
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of icons of distinct random apps; icons left without an app are hidden.
/// </summary>
public class DHPromoteIcons : DHPromoteWidget
{
    public List<ImageLoading> m_listIcons;

    public void ReloadPromoteIconButtons(int nAppID)
    {
        Reload(nAppID);
    }

    protected override void Reload(int nAppID)
    {
        ClearSlots();
        List<DHApp> listApps;
        if (nAppID == -1)
            listApps = DHCrossPromotion.Instance.GetRandomApp(m_listIcons.Count);
        else
            listApps = new List<DHApp> { GetApp(nAppID) };

        for (int i = 0; i < m_listIcons.Count; ++i)
        {
            bool bHasApp = i < listApps.Count && listApps[i] != null;
            m_listIcons[i].gameObject.SetActive(bHasApp);
            if (bHasApp)
                ShowApp(m_listIcons[i], listApps[i]);
        }
    }
}

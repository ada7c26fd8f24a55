using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry per promoted app: a copy of the inactive template (an ImageLoading with a Button) beside it,
/// showing the app's icon.
/// </summary>
public class DHPromoteListApps : DHPromoteWidget
{
    public GameObject m_objTemplate;

    List<GameObject> m_listEntries = new List<GameObject>();

    /// <summary>
    /// With -1 every listed app, else only the app with nAppID.
    /// </summary>
    public void ReloadPromoteListApps(int nAppID)
    {
        Reload(nAppID);
    }

    protected override void Reload(int nAppID)
    {
        ClearSlots();
        foreach (GameObject objEntry in m_listEntries)
        {
            Destroy(objEntry);
        }
        m_listEntries.Clear();

        foreach (DHApp pApp in DHCrossPromotion.Instance.m_listPromoteApps)
        {
            if ((nAppID != -1 && pApp.m_nID != nAppID) || !IsListed(pApp))
                continue;

            GameObject objEntry = Instantiate(m_objTemplate);
            objEntry.transform.SetParent(m_objTemplate.transform.parent, false);
            objEntry.SetActive(true);
            m_listEntries.Add(objEntry);
            ShowApp(objEntry.GetComponent<ImageLoading>(), pApp);
        }
    }

    protected virtual bool IsListed(DHApp pApp)
    {
        return true;
    }
}

/*
 * A scene singleton that holds the five promotion widgets and routes reload and show/hide calls to
 * their components. Each Show method does nothing until DHCrossPromotion reports data ready and
 * the matching flag in DHCrossPromotionSetting, which is written from the server project, is on.
 * Each Reload method passes -1 to its widget.
 */
using UnityEngine;

public class DHCrossPromotionManager : MonoBehaviour 
{
	/// <summary>
	/// The field is public and static, so other code can assign it directly; Instance only returns
	/// it.
	/// </summary>
	public static DHCrossPromotionManager m_instance = null;
	public static DHCrossPromotionManager Instance 
	{
		get
		{
			return m_instance;
		}
	}

    public GameObject m_objBanner;
    public GameObject m_objInterstitial;
    public GameObject m_objIconButtons;
    public GameObject m_objListMoreGame;
    public GameObject m_objListAwardGame;

	// Use this for initialization
	void Start () 
	{
        //Singleton pattern
		if (m_instance == null)
		{
			// The singleton is claimed in Start, not Awake, so other scripts' Awake methods still
			// see Instance as null.
			m_instance = this;	
		}
		else
		{
			Destroy(this.gameObject);
		}
		
		//Dont destroy
		DontDestroyOnLoad(this.gameObject);
        
        // Activating and then deactivating the award list runs its Awake and OnEnable once while
        // leaving it hidden.
        m_objListAwardGame.SetActive(true);
        m_objListAwardGame.SetActive(false);
	}
	
    void Update()
    {
        // Pressing A opens the award list, in a development build only.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.A))
        {
            ShowListAward(true);
        }
    }
	/*
	 * Banner
	 */
	public void ReloadBanner()
	{
		m_objBanner.GetComponent<DHPromoteBanner>().ReloadPromoteBanner(-1);
	}
	
	/*
	 * Interstitial
	 */
	
	public void ReloadInterstitial()
	{
		m_objInterstitial.GetComponent<DHPromoteInterstitial>().ReloadPromoteInterstitial(-1);
	}

	/*
	 * Icon buttons
	 */
	public void ReloadIconButtons()
	{
		m_objIconButtons.GetComponent<DHPromoteIcons>().ReloadPromoteIconButtons(-1);
	}
	
	/*
	 * More game
	 */
	 
	 public void ReloadListMoreGame()
	 {
		m_objListMoreGame.GetComponent<DHPromoteListApps>().ReloadPromoteListApps(-1);
	 }

	 /// <summary>
	 /// Returns silently when data isn't ready or the banner flag is off, so an early call has no
	 /// effect and is not queued.
	 /// </summary>
	 public void ShowBanner(bool bShow)
	 {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner)
            return;

        if (bShow)
            m_objBanner.GetComponent<DHPromoteBanner>().Show();
        else
            m_objBanner.GetComponent<DHPromoteBanner>().Hide();
	 }

     public void ShowInterstitial(bool bShow)
     {
         if (!DHCrossPromotion.Instance.m_bIsDataReady)
             return;

         if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial)
             return;

         if (bShow)
             m_objInterstitial.GetComponent<DHPromoteInterstitial>().Show();
         else
             m_objInterstitial.GetComponent<DHPromoteInterstitial>().Hide();
     }
 
	 public void ShowIconButtons(bool bShow)
	 {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons)
            return;

        if (bShow)
           m_objIconButtons.GetComponent<DHPromoteIcons>().Show();
        else
            m_objIconButtons.GetComponent<DHPromoteIcons>().Hide();
	 }

     /// <summary>
     /// Gated by the reward flag; the component shown is DHPromoteAppAward.
     /// </summary>
     public void ShowListAward(bool bShow)
     {
         if (!DHCrossPromotion.Instance.m_bIsDataReady)
             return;

         if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossReward)
             return;
         if (bShow)
             m_objListAwardGame.GetComponent<DHPromoteAppAward>().Show();
         else
             m_objListAwardGame.GetComponent<DHPromoteAppAward>().Hide();
     }

	 public void ShowListMoreGame(bool bShow)
	 {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp)
            return;

        if (bShow)
            m_objListMoreGame.GetComponent<DHPromoteListApps>().Show();
        else
		    m_objListMoreGame.GetComponent<DHPromoteListApps>().Hide();
	 }
}

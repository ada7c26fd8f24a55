/*
 * Holds the inspector settings: the project id and API key, the host and API version, and whether
 * apps are picked by category or by id list. It also holds the five feature flags that
 * DHCrossPromotion overwrites from the server. Its Awake also runs in edit mode and sets Instance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DHCrossPromotionSetting : MonoBehaviour 
{
    /// <summary>
    /// The first Awake claims it; later instances neither replace it nor destroy themselves.
    /// </summary>
    public static DHCrossPromotionSetting m_instance;

    public bool m_bIsUseCrossBanner;
    public bool m_bIsUseCrossInterstitial;
    public bool m_bIsUseCrossListApp;
    public bool m_bIsUseCrossIcons;
    public bool m_bIsUseCrossReward;

    // Host server url
    public string m_sHostURL = "http://crossp.example/api/";
    public string m_sAPIVersion = "v2";

    /*
     * Project info
     */
    public string m_sProjectID = "TNSPRJ-X-XX";
    public string m_sAPIKey = string.Empty;
	public bool m_bIsUseCrossPromotion = true;
    /// <summary>
    /// Not read by the code shown here; DHCrossPromotion uses its cache files regardless of this
    /// flag.
    /// </summary>
    public bool m_bIsUseCached = true;
	public bool m_bIsShowInOfflineMode = true;

    /*
     * App list
     */
    public int m_nCategoryID;
    public string m_sAppIDs = string.Empty;
    public bool m_bIsUseCategory = true;
    public bool m_bIsShowAppList = true;
	
	public static DHCrossPromotionSetting Instance
	{
		get
		{
			return m_instance;
		}
	}

    /// <summary>
    /// Example: a base ending "/api/" with version "v2" gives ".../api/v2/". The base must
    /// therefore end with "/", and the result is never empty.
    /// </summary>
    public string HostUrl
    {
        get
        {
            return m_sHostURL + m_sAPIVersion + "/";
        }
    }
	
	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;	
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	   
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

/*
 * Loads a project's cross-promotion setup and its list of promoted apps from a web API, and keeps
 * one instance alive across scenes. Start copies the project id and key from
 * DHCrossPromotionSetting, then starts GetProject. GetProject reads the project flags, pushes them
 * into the settings singleton, can configure ad networks, and then starts an app-list request by
 * category or by app ids. Each response, or the cached copy when the request errors, is saved
 * under Application.persistentDataPath and parsed by LoadData into m_listPromoteApps. LoadData
 * then sets m_bIsDataReady and raises OnLoadAppInfoFinish. Widgets then pick apps, download their
 * images into DHApp sprites and report clicks through SendAnalytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Events;

public class DHCrossPromotion : MonoBehaviour 
{
    /// <summary>
    /// When true, Start replaces whatever host the settings give with a fixed local host URL after
    /// the settings host has been applied.
    /// </summary>
    public bool m_bIsDebugMode;
    /// <summary>
    /// When true, GetProject also parses the project's "adsData" and hands the ad ids on to the ad
    /// networks; when false, ad ids are left as they are.
    /// </summary>
    public bool m_bIsUseServerSetting = true;

	public bool m_bIsBusy;
    /// <summary>
    /// Set only after a project response with code 200 has been fully applied.
    /// </summary>
    public bool m_bIsProjectInfoLoaded;
	/// <summary>
	/// Set by LoadData after each list parse, whether or not any app was found;
	/// DHCrossPromotionManager's Show methods do nothing until this is true.
	/// </summary>
	public bool m_bIsDataReady;
	public bool m_bIsImgDataReady;
	/// <summary>
	/// Set when the list is still empty after a parse; nothing in this class sets it back to false.
	/// </summary>
	public bool m_bIsEmptyData;

    // Events
    public UnityEvent OnLoadProjectInfoFinish;
    /// <summary>
    /// Raised when the project reply, or the cache used in its place, fails to parse or carries a
    /// code other than 200.
    /// </summary>
    public UnityEvent OnLoadProjectInfoFailed;

    public UnityEvent OnLoadAppInfoFinish;
    /// <summary>
    /// Raised on a network error before the cache fallback; LoadData still runs afterwards, so
    /// OnLoadAppInfoFinish follows in the same call.
    /// </summary>
    public UnityEvent OnLoadAppInfoFailed;

	public DHProject m_pProject;
	public DHPlayer m_pPlayer;
	/// <summary>
	/// Created empty in Start and filled only by LoadData; the selection and lookup methods below
	/// read from it.
	/// </summary>
	public List<DHApp> m_listPromoteApps;
    public List<DHAppCategory> m_listAppCategories;

    /// <summary>
    /// Base of every request; endpoint paths are appended with no separator, so the base must end
    /// with "/".
    /// </summary>
    private string m_sHostUrl       = "http://localhost/dhcrosspromotion/api/";
    private string m_sGetProject    = "project/get";
	private string m_sGetAppList    = "get_app";
	private string m_sSendLog       = "analytics/send_log";
    private string m_sGetPlayer     = "player/get_player";
    private string m_sUpdateHighScore    = "highscore/update_highscore";
    private string m_sGetHighScore  = "highscore/get_highscore";

    /// <summary>
    /// Set to "android" in Start and sent as the platform query parameter of both app-list
    /// requests.
    /// </summary>
    private string m_sPlatform = string.Empty;

    public enum DHPlatform
    {
         Android
        ,iOs
        ,Editor
    }

    public enum GameImageType
    {
         Icon
        ,Feature
        ,InterstitialLandscape
        ,InterstitialPortrait
    }

    private string m_sDefaultFilePath = "DHData/data";
    /// <summary>
    /// Holds the last app-list text from either parameterised GetPromoteData, whether it came from
    /// the network or from this cache.
    /// </summary>
    private string m_sCachedFilePath = "/DHCPCached.json";
    /// <summary>
    /// Written only by the parameterless GetPromoteData; nothing in this class reads it back.
    /// </summary>
    private string m_sAppListCachedFilePath = "/DHCPAppListCached.json";
    /// <summary>
    /// Each cache path is appended directly to Application.persistentDataPath, which is why each
    /// one starts with "/".
    /// </summary>
    private string m_sProjectCachedFilePath = "/ProjectCached.json";

    private ConnectionTesterStatus eConnectionTestResult = ConnectionTesterStatus.Undetermined;
    /// <summary>
    /// Indexed by the DHPlatform ordinal: Android (0) gives 1 and Editor (2) gives 3. The value is
    /// sent as platform_id.
    /// </summary>
    private int[] m_arrDHPlatformID = new int[]{1, 2, 3};   // Android, iOS, Editor
	
	private static DHCrossPromotion m_instance = null;
	public static DHCrossPromotion Instance 
	{
		get
		{
			return m_instance;
		}
	}
	
	/// <summary>
	/// The first instance claims the singleton; any later instance destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;	
		}
		else
		{
			Destroy(this.gameObject);
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		//Load the cross promotion data
		m_bIsBusy = false;
		m_bIsDataReady = false;
		
        m_listPromoteApps = new List<DHApp>();

        m_pProject = new DHProject();
        // The id and key come from the settings singleton, whose Awake sets Instance; this Start
        // depends on that having happened.
        m_pProject.m_sID = DHCrossPromotionSetting.Instance.m_sProjectID;
        m_pProject.m_sAPIKey = DHCrossPromotionSetting.Instance.m_sAPIKey;

        m_pPlayer = new DHPlayer();
        m_pPlayer.m_sUniqueID = SystemInfo.deviceUniqueIdentifier;

        // HostUrl always ends with "/", so it is never empty. The settings host therefore replaces
        // the default here, and only debug mode below can override it.
        if (DHCrossPromotionSetting.Instance.HostUrl != string.Empty)
            m_sHostUrl = DHCrossPromotionSetting.Instance.HostUrl;

        m_sPlatform = "android";

        if (m_bIsDebugMode)
        {
            m_sHostUrl = "http://localhost/dhcrosspromotion/api/";
        }

        // Starts the whole chain: the project request, then the app list, and then the ready flags
        // and events.
        StartCoroutine(GetProject());
	}
	
    /// <summary>
    /// Only "1" after trimming counts as true; "0", "true" and "" give false. A null argument makes
    /// Trim throw a NullReferenceException.
    /// </summary>
    public bool ConvertBoolean(string sStrBool)
    {
        if (sStrBool.Trim() == "1")
            return true;
        return false;
    }

     IEnumerator GetProject()
    {      
        // The project id and API key travel as query parameters of a GET request.
        string strRequestLink = m_sHostUrl + m_sGetProject + 
                                "?id=" + m_pProject.m_sID + 
                                "&apikey=" + m_pProject.m_sAPIKey;

        // The logged link leaves out the API key, so it does not show up in the console.
        Debug.Log("Link: " + m_sHostUrl + m_sGetProject + "?id=" + m_pProject.m_sID);
        WWW www = new WWW(strRequestLink);

        yield return www;

        // On a network error the cached copy replaces the response. If no cache exists this is an
        // empty string, which parses to null and fails the load.
        string sJsonString = www.text;
        if (!string.IsNullOrEmpty(www.error))
        {
            sJsonString = LoadCachedFile(m_sProjectCachedFilePath);
        }
       
        Debug.Log("DHCrossPromotion: Project - " + sJsonString);

        Dictionary<string, object> objData = MiniJSON.Json.Deserialize(sJsonString) as Dictionary<string, object>;

        // A null parse result is given code 0, so it takes the failure branch. Otherwise the
        // unboxing cast requires "code" to be present and parsed as a long.
        long nResponseCode = objData == null ? 0 : (long)objData["code"];
        if (nResponseCode != 200)
        {
            string sError = objData == null ? www.error : objData["msg"] as string;
            Debug.LogWarning("DHCrossPromotion: " + sError);

            OnLoadProjectInfoFailed.Invoke();
        }
        else
        {
            // Only a good project is cached, so an error reply keeps the last good data.
            SaveCachedFile(sJsonString, m_sProjectCachedFilePath);

            // The "data" object carries the name, the description and the feature flags, which
            // arrive as "0"/"1" strings.
            objData = objData["data"] as Dictionary<string, object>;

            m_pProject.m_sName              = objData["name"] as string;
            m_pProject.m_sDescription       = objData["description"] as string;
            // m_bActivated is forced to false here whatever the reply holds.
            m_pProject.m_bActivated         = false;

            m_pProject.m_bIsUseBanner       = ConvertBoolean(objData["useBanner"] as string);
            m_pProject.m_bIsUseIcons        = ConvertBoolean(objData["useIcons"] as string);
            m_pProject.m_bIsUseInterstitial = ConvertBoolean(objData["useInterstitial"] as string);
            m_pProject.m_bIsUseListApp      = ConvertBoolean(objData["useListApp"] as string);
            m_pProject.m_bIsUseReward       = ConvertBoolean(objData["useReward"] as string);

            // The flags are copied into the settings singleton because DHCrossPromotionManager
            // gates each Show call on those fields and not on m_pProject.
            DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner = m_pProject.m_bIsUseBanner;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial = m_pProject.m_bIsUseInterstitial;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp = m_pProject.m_bIsUseListApp;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossReward = m_pProject.m_bIsUseReward;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons = m_pProject.m_bIsUseIcons;

            if (m_bIsUseServerSetting)
            {
                // Ads setting
                string strAdsData = objData["adsData"] as string;
                // adsData is JSON text nested inside the reply, so LoadAdsSettingForProject parses
                // it a second time.
                LoadAdsSettingForProject(strAdsData);
            }
            
            // Finish load project info
            LoadPromoteAppsForProject();

            // The flag is set before the event so that listeners already see true.
            m_bIsProjectInfoLoaded = true;
            OnLoadProjectInfoFinish.Invoke();
        }
    }

    /// <summary>
    /// Parses the ads JSON and stores each network's ids in m_pProject.m_pAdsSeting. Only the AdMob
    /// ids are passed on, to AdmobManager, followed by InitAds. All six network keys must be
    /// present, because ParseAdsSetting indexes the object it is given.
    /// </summary>
    public void LoadAdsSettingForProject(string sData)
    {
        Dictionary<string, object> objData = MiniJSON.Json.Deserialize(sData) as Dictionary<string, object>;

        DHAds pDHAdSetting;        

        // Admob    
        pDHAdSetting = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.AdMob, objData["ADMOB"] as Dictionary<string, object>);
        // The AdMob ids go into the Android fields whatever the platform.
        AdmobManager.Instance.m_sAndroidBannerID = pDHAdSetting.m_sBannerID;
        AdmobManager.Instance.m_sAndroidInterstitialID = pDHAdSetting.m_sIntersitialID;
        AdmobManager.Instance.m_sAndroidRewardVideoID = pDHAdSetting.m_sRewardVideoID;
        AdmobManager.Instance.InitAds();

        // Facebook
        pDHAdSetting = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.Facebook, objData["FACEBOOK"] as Dictionary<string, object>);

        // Unity Ads
        pDHAdSetting = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.UnityAds, objData["UNITYADS"] as Dictionary<string, object>);
               
        // StartApp
        pDHAdSetting = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.StartApp, objData["STARTAPP"] as Dictionary<string, object>);
                
        // Chartboost
        pDHAdSetting = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.ChartBoost, objData["CHARTBOOST"] as Dictionary<string, object>);

        // AdColony
        pDHAdSetting = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.AdColony, objData["ADCOLONY"] as Dictionary<string, object>);
    }

    /// <summary>
    /// The settings choose between a category request and an explicit id list; both routes end in
    /// LoadData.
    /// </summary>
    public void LoadPromoteAppsForProject()
    {
        if (DHCrossPromotionSetting.Instance.m_bIsUseCategory)
            StartCoroutine(GetPromoteData(DHCrossPromotionSetting.Instance.m_nCategoryID));
        else
            StartCoroutine(GetPromoteData(DHCrossPromotionSetting.Instance.m_sAppIDs));
    }

	/// <summary>
	/// Appends to m_listPromoteApps without clearing it, so a second load duplicates every app. Text
	/// that does not parse, such as a missing cache, counts as an empty list.
	/// </summary>
	private void LoadData(string sJsonString)
    {
        // The ?? fallback turns unparsable or non-array text into an empty list instead of a null
        // dereference.
        List<object> objList = (MiniJSON.Json.Deserialize(sJsonString) as List<object>) ?? new List<object>();
        for (int i = 0; i < objList.Count ; i++)
        {
            DHApp dhApp = new DHApp();
            Dictionary<string, object> objData = objList[i] as Dictionary<string, object>;
                // The numeric fields are unboxed as long, so "id" and "cat_id" must be numbers in
                // the JSON, not strings.
                dhApp.m_nID = (long)objData["id"];  
                dhApp.m_nCategoryID = (long)objData["cat_id"];
                dhApp.m_sTitle = objData["title"] as string;
                dhApp.m_sDescription = objData["description"] as string;
                dhApp.m_sIconLink = objData["icon"] as string;
                dhApp.m_sImgFeature = objData["img_feature"] as string;
                dhApp.m_sImgInterstitialPortrait = objData["img_interstitial_portrait"] as string;
                dhApp.m_sImgInterstitialLandscape = objData["img_interstitial_landscape"] as string;
                dhApp.m_sPlayStoreLink = objData["play_store_link"] as string;
                dhApp.m_sAppleStoreLink = objData["apple_store_link"] as string;
                dhApp.m_sWPStoreLink = objData["wp_store_link"] as string;

                m_listPromoteApps.Add(dhApp);
        }

        // The count covers the whole list, including apps kept from earlier loads, not only the
        // ones parsed just now.
        if (m_listPromoteApps.Count == 0)
        {
            Debug.LogWarning("DHCrossPromotion: Got empty list!");
            m_bIsEmptyData = true;
        }

        // Ready is set even for an empty list, so callers must check the list or m_bIsEmptyData
        // themselves.
        m_bIsDataReady = true;
        m_bIsBusy = false;

        OnLoadAppInfoFinish.Invoke();
        Debug.Log("DHCrossPromotion: Finished loading data!");
    }

    /*
    Load data from resource path
    */
    private void LoadPromoteData(string sPath)
    {              
       // Loads a JSON text asset from Resources by path and parses it the same way as a network
       // reply. Resources.Load returns null for a missing asset, and .text would then throw.
       TextAsset crossPromotionData = Resources.Load<TextAsset>(sPath);

       Debug.Log(crossPromotionData.text);

       LoadData(crossPromotionData.text);
    }

	/// <summary>
	/// Logs the click with the app id, then opens only the Play Store link; the Apple and WP links
	/// are not used here.
	/// </summary>
	public void OpenStoreURL(DHApp pApp)
	{
		// Send tracker event
		SendAnalytics("Click App", "Open Store Link", pApp.m_nID);
        
		Application.OpenURL(pApp.m_sPlayStoreLink);
        Debug.Log("DHPromoteIconButtons: Open link - " + pApp.m_sPlayStoreLink);
	}

	/// <summary>
	/// Fetches the app list without platform or filter parameters and only caches it: it neither
	/// parses the text nor raises events. The text is saved even when the request errors.
	/// </summary>
	IEnumerator GetPromoteData()
	{		
		WWW www = new WWW(m_sHostUrl + m_sGetAppList);

		yield return www;

		Debug.Log("DHCrossPromotion: New app list data - " + www.text);

        SaveCachedFile(www.text, m_sAppListCachedFilePath);
	}

    /// <summary>
    /// Requests the apps of one category for the current platform, for example
    /// "?platform=android&amp;cat_id=4".
    /// </summary>
    IEnumerator GetPromoteData(int nCatID)
    {
        Debug.Log("DHCrossPromotion: Getting promote data by category id!");
       
        string strRequestLink = m_sHostUrl + m_sGetAppList +
                                "?platform=" + m_sPlatform +
                                "&cat_id=" + nCatID;
        Debug.Log("Link: " + strRequestLink);
        WWW www = new WWW(strRequestLink);

        yield return www;

        string sJsonString = www.text;
        if (!string.IsNullOrEmpty(www.error))
        {
            // The cached text replaces the failed reply, and the failure event fires before the
            // cached list is parsed below.
            sJsonString = LoadCachedFile(m_sCachedFilePath);
            OnLoadAppInfoFailed.Invoke();
        }
        
        Debug.Log("DHCrossPromotion: New banner data - " + sJsonString);

        // The text is saved whatever its source. After a fallback this writes the cache back
        // unchanged, or writes an empty file if there was no cache.
        SaveCachedFile(sJsonString, m_sCachedFilePath);

        LoadData(sJsonString);        
    }

    /// <summary>
    /// Requests specific apps. sAppIDs is appended as-is, without URL escaping, so it must already
    /// be valid in a query string.
    /// </summary>
    IEnumerator GetPromoteData(string sAppIDs)
    {
        Debug.Log("DHCrossPromotion: Getting promote data by app ids!");
        string strRequestLink = m_sHostUrl + m_sGetAppList +
                                "?platform=" + m_sPlatform + 
                                "&app_ids=" + sAppIDs;
        Debug.Log("Link: " + strRequestLink);
        WWW www = new WWW(strRequestLink);

        yield return www;

        string sJsonString = www.text;
        if (!string.IsNullOrEmpty(www.error))
        {
            sJsonString = LoadCachedFile(m_sCachedFilePath);
            OnLoadAppInfoFailed.Invoke();
        }
      
        Debug.Log("DHCrossPromotion: New data - " + sJsonString);
        // The same save-then-parse order as the category variant, so the cache always holds the
        // text that was parsed last.
        SaveCachedFile(sJsonString, m_sCachedFilePath);
        LoadData(sJsonString);
    }

    /// <summary>
    /// The file is truncated to the new length after writing, so a shorter payload leaves no
    /// leftover bytes. The text is written as UTF-8, as LoadCachedFile reads it.
    /// </summary>
    private void SaveCachedFile(string sData, string sCachedPath)
    {
        // Cache last version
        string sLastVersionFilePath = Application.persistentDataPath + 
                                  sCachedPath;

        Debug.Log("DHCrossPromotion: Save cached file! " + sLastVersionFilePath);

        FileStream pFS = null;
        if (File.Exists(sLastVersionFilePath))
        {
            // OpenWrite keeps the existing length and starts at offset 0, so the old bytes stay
            // until SetLength below.
            pFS = File.OpenWrite(sLastVersionFilePath);
        }
        else
        {
            pFS = File.Create(sLastVersionFilePath);
        }

        byte[] byteToSave = Encoding.UTF8.GetBytes(sData);
        pFS.Write(byteToSave, 0, byteToSave.Length);
        // Example: writing 10 bytes over a 50-byte file would otherwise leave old bytes 10 to 49
        // after the new JSON.
        pFS.SetLength(byteToSave.Length);

        pFS.Close();
    }

    /// <summary>
    /// Returns the file text, or "" when the file is absent. The callers then parse "" and treat it
    /// as a failed or empty load.
    /// </summary>
    private string LoadCachedFile(string sCachedPath)
    {
        // Load cached file
        string sCachedFilePath = Application.persistentDataPath + sCachedPath;

        Debug.Log("DHCrossPromotion: Load cached file! " + sCachedFilePath);

        string sData = string.Empty;
        if (File.Exists(sCachedFilePath))
        {
            sData = File.ReadAllText(sCachedFilePath);
        }

        return sData;
    }

	/// <summary>
	/// Signature of the callback GetImage runs after a successful download.
	/// </summary>
	public delegate void OnOnImageDownloaded(DHApp pDHApp, Texture2D pTexture, GameImageType eImgType);
	/// <summary>
	/// Callers set the matching m_bIsLoading flag on the DHApp; GetImage or OnImageDownloaded
	/// clears it when the download ends.
	/// </summary>
	public void DownLoadImage(DHApp pDHApp, string sLink, GameImageType eImgType)
	{
        StartCoroutine(GetImage(pDHApp, sLink, OnImageDownloaded, eImgType));
	}

	/// <summary>
	/// On a network error only the loading flag for eImgType is cleared and no sprite is set. On
	/// success the texture goes to the callback, which creates the sprite and clears the flag.
	/// </summary>
	IEnumerator GetImage(DHApp pDHApp, string sLink, OnOnImageDownloaded DownloadedCallBack, GameImageType eImgType)
	{
		WWW www = new WWW (sLink);
		yield return www;		

		if (!string.IsNullOrEmpty(www.error))
		{			
			if (eImgType == DHCrossPromotion.GameImageType.Icon)
			{
				pDHApp.m_bIsLoadingIcon = false;
			}
			else if(eImgType == DHCrossPromotion.GameImageType.Feature)
			{
				pDHApp.m_bIsLoadingFeature = false;
			}
            else if(eImgType == DHCrossPromotion.GameImageType.InterstitialLandscape)
			{
				pDHApp.m_bIsLoadingInterstitialLandscape = false;
			}
            else if(eImgType == DHCrossPromotion.GameImageType.InterstitialPortrait)
			{
				pDHApp.m_bIsLoadingInterstitialPortrait = false;
			}

			Debug.LogWarning("DHCrosspromotion: Couldnt download image for " + pDHApp.m_sTitle + ", " + eImgType);
		}
		else 
		{			
			DownloadedCallBack(pDHApp, www.texture, eImgType);     
		}
	}

	private void OnImageDownloaded(DHApp pDHApp, Texture2D pTexture, GameImageType eImgType)
	{
		// The sprite covers the whole texture, with a centre pivot and 100 pixels per unit; a
		// 512×512 icon becomes 5.12 × 5.12 world units.
		Rect imgRect = new Rect(0f, 0f, pTexture.width, pTexture.height);	
		Sprite spriteImg = Sprite.Create(pTexture, imgRect, new Vector2(0.5f, 0.5f), 100);
		
		if (eImgType == DHCrossPromotion.GameImageType.Icon)
		{
			pDHApp.m_pSpriteIcon = spriteImg;
			pDHApp.m_bIsLoadingIcon = false;
		}
		else if(eImgType == DHCrossPromotion.GameImageType.Feature)
		{
			pDHApp.m_pSpriteFeatureImage = spriteImg;
			pDHApp.m_bIsLoadingFeature = false;
		}
		else if(eImgType == DHCrossPromotion.GameImageType.InterstitialLandscape)
		{
			pDHApp.m_pSpriteInterstitialLandscape = spriteImg;
			pDHApp.m_bIsLoadingInterstitialLandscape = false;
		}
		else if(eImgType == DHCrossPromotion.GameImageType.InterstitialPortrait)
		{
			pDHApp.m_pSpriteInterstitialPortrait = spriteImg;
			pDHApp.m_bIsLoadingInterstitialPortrait = false;
		}        
	}

    /// <summary>
    /// Uses the Android PackageManager through JNI. getLaunchIntentForPackage returns null for a
    /// package that is not installed or has no launcher activity, and a thrown exception is logged
    /// and also counts as not installed.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");


        Debug.Log(" ********LaunchOtherApp ");

        AndroidJavaObject launchIntent = null;
        try
        {            
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (System.Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }

        if (launchIntent == null)
            return false;
        return true;
    }

    /// <summary>
    /// Takes the id from the first "=" up to the first "&amp;". A link ending
    /// "?id=com.x.y&amp;hl=en" gives "com.x.y", and one ending "?id=com.x.y" gives everything after
    /// "=". The id must be the first parameter.
    /// </summary>
    public string GetBundleIDFromLink(string sLink)
    {
        // An empty link gives null rather than "", so callers must null-check the result.
        if (sLink == string.Empty)
        {
            return null;
        }

        // Check contains only id
        if (sLink.IndexOf('&') == -1)
        {
            int nFirstPos = sLink.IndexOf('=');
            return sLink.Substring(nFirstPos+1);
        }

        int nFirstEqualPos = sLink.IndexOf('=');
        int nLastEqualPos = sLink.IndexOf('&');

        return sLink.Substring(nFirstEqualPos+1, nLastEqualPos-nFirstEqualPos-1);
    }

	public DHApp GetRandomApp() 
	{
		if (m_listPromoteApps.Count == 0) 
		{
			return null;
		}
		
		// Create rand icon		
		int nrRandom = Random.Range(0, m_listPromoteApps.Count);		

		return m_listPromoteApps[nrRandom];
	}

	/// <summary>
	/// Draws up to nCount distinct apps by removing each drawn index from a pool. With 5 apps,
	/// nCount 3 gives 3 distinct apps, and nCount 8 stops after 5.
	/// </summary>
	public List<DHApp> GetRandomApp(int nCount)
	{
		List<DHApp> listApp = new List<DHApp>();      

		List<int> listIndex = new List<int>();
		for (int i = 0; i < m_listPromoteApps.Count; ++i)
		{
			listIndex.Add(i);
		}

		for (int i = 0; i < nCount; ++i)
		{
            // When the pool is empty, Range(0, 0) returns 0, and the break below leaves the loop
            // before that index is used.
            int nrRandom = Random.Range(0, listIndex.Count);

			if (listIndex.Count == 0)
			{
				break;
			}

			int nIndexToAdd = listIndex[nrRandom];
			listIndex.RemoveAt(nrRandom);

			listApp.Add(m_listPromoteApps[nIndexToAdd]);
		}

		return listApp;
	}

    /// <summary>
    /// A linear search that returns the first app with this id, or null. If repeated loads left
    /// duplicates, the earliest one is returned.
    /// </summary>
    public DHApp GetAppByAppID(long nAppID)
    {
        DHApp pApp = null;

        for (int i = 0; i < m_listPromoteApps.Count; ++i)
        {
            DHApp app = m_listPromoteApps[i];
            if (app.m_nID == nAppID)
            {
                pApp = app;
                break;
            }
        }
        return pApp;
    }

	public void SendAnalytics(string sCategory, string sMsg, long nAppID)
	{
        // The platform is fixed to Android, so platform_id is always sent as 1.
        DHPlatform ePlatform = DHPlatform.Android;
        StartCoroutine(SendLog(m_pProject.m_sID, sCategory, sMsg, nAppID, ePlatform));
	}

    IEnumerator SendLog(string sProjectID, string sCategory, string sMsg, long nAppID, DHPlatform ePlatform)
    {
        // The device model is put in front of the message, so model "X1" turns "Open Store Link"
        // into "X1: Open Store Link".
        sMsg = SystemInfo.deviceModel + ": " + sMsg;

        Network.TestConnection();
        
        Debug.Log("DHCrossPromotion: Sending log!");

        WWWForm form = new WWWForm();
        form.AddField("projectid", sProjectID);
        form.AddField("category", sCategory);
        form.AddField("message", sMsg);
        form.AddField("app_id", nAppID.ToString());
        // AddField's int overload sends the mapped platform number, not the enum name.
        form.AddField("platform_id", m_arrDHPlatformID[(int)ePlatform]);
        form.AddField("ip", Network.connectionTesterIP);

        string strRequestLink = m_sHostUrl + m_sSendLog;

        Debug.Log("Link: " + strRequestLink);
        // Passing form.data makes this a POST with the form fields as its body.
        WWW www = new WWW(strRequestLink, form.data);


        yield return www;

        Debug.Log(www.text);
        
        Debug.Log("DHCrossPromotion: Sent log " + strRequestLink);
    }	

	void Update()
    {
        if (m_bIsDataReady || m_bIsBusy)
        {
            return;
        }
    }

    /*
     * More action calls
     */ 

     IEnumerator GetHighScore()
    {      
        // Calls the highscore endpoint with the project id and key. On code 200 its data object is
        // applied to m_pProject and to the settings flags, and the app list is requested again;
        // unlike GetProject, nothing is cached and there is no fallback.
        string strRequestLink = m_sHostUrl + m_sGetHighScore + 
                                "?id=" + m_pProject.m_sID + 
                                "&apikey=" + m_pProject.m_sAPIKey;

        Debug.Log("Link: " + m_sHostUrl + m_sGetHighScore + "?id=" + m_pProject.m_sID);
        WWW www = new WWW(strRequestLink);

        yield return www;

        string sJsonString = www.text;       
       
        Debug.Log("DHCrossPromotion: Project - " + sJsonString);

        Dictionary<string, object> objData = MiniJSON.Json.Deserialize(sJsonString) as Dictionary<string, object>;

        long nResponseCode = (long)objData["code"];
        if (nResponseCode != 200)
        {
            string sError = objData["msg"] as string;
            Debug.LogWarning("DHCrossPromotion: " + sError);
        }
        else
        {
            objData = objData["data"] as Dictionary<string, object>;

            m_pProject.m_sDescription       = objData["description"] as string;
            m_pProject.m_bActivated         = false;

            m_pProject.m_bIsUseBanner       = ConvertBoolean(objData["useBanner"] as string);
            m_pProject.m_bIsUseIcons        = ConvertBoolean(objData["useInterstitial"] as string);
            m_pProject.m_bIsUseInterstitial = ConvertBoolean(objData["useIcons"] as string);
            m_pProject.m_bIsUseListApp      = ConvertBoolean(objData["useReward"] as string);
            m_pProject.m_bIsUseReward       = ConvertBoolean(objData["useListApp"] as string);

            DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner = m_pProject.m_bIsUseBanner;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial = m_pProject.m_bIsUseInterstitial;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp = m_pProject.m_bIsUseListApp;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossReward = m_pProject.m_bIsUseReward;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons = m_pProject.m_bIsUseIcons;
        
            LoadPromoteAppsForProject();
        }
    }

    /// <summary>
    /// Has the same flow as GetHighScore but calls the update endpoint, as a GET request with only
    /// the id and key.
    /// </summary>
    IEnumerator UpdateHighScore()
    {      
        string strRequestLink = m_sHostUrl + m_sUpdateHighScore + 
                                "?id=" + m_pProject.m_sID + 
                                "&apikey=" + m_pProject.m_sAPIKey;

        Debug.Log("Link: " + m_sHostUrl + m_sUpdateHighScore + "?id=" + m_pProject.m_sID);
        WWW www = new WWW(strRequestLink);

        yield return www;

        string sJsonString = www.text;       
       
        Debug.Log("DHCrossPromotion: Project - " + sJsonString);

        Dictionary<string, object> objData = MiniJSON.Json.Deserialize(sJsonString) as Dictionary<string, object>;

        long nResponseCode = (long)objData["code"];
        if (nResponseCode != 200)
        {
            string sError = objData["msg"] as string;
            Debug.LogWarning("DHCrossPromotion: " + sError);
        }
        else
        {
            objData = objData["data"] as Dictionary<string, object>;

            m_pProject.m_sDescription       = objData["description"] as string;
            m_pProject.m_bActivated         = false;

            m_pProject.m_bIsUseBanner       = ConvertBoolean(objData["useBanner"] as string);
            m_pProject.m_bIsUseIcons        = ConvertBoolean(objData["useInterstitial"] as string);
            m_pProject.m_bIsUseInterstitial = ConvertBoolean(objData["useIcons"] as string);
            m_pProject.m_bIsUseListApp      = ConvertBoolean(objData["useReward"] as string);
            m_pProject.m_bIsUseReward       = ConvertBoolean(objData["useListApp"] as string);

            DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner = m_pProject.m_bIsUseBanner;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial = m_pProject.m_bIsUseInterstitial;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp = m_pProject.m_bIsUseListApp;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossReward = m_pProject.m_bIsUseReward;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons = m_pProject.m_bIsUseIcons;
        
            LoadPromoteAppsForProject();
        }
    }

}

// The menu scene, as Unity would load it: its objects, their components, and the fields the Inspector sets.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    /// <summary>
    /// Build copies both values into DHCrossPromotionSetting as m_sProjectID and m_sAPIKey.
    /// </summary>
    public const string ProjectID = "DHPRJ-DEMO";
    public const string APIKey = "demo-api-key";

    /// <summary>
    /// Parents the object with worldPositionStays false, so its local position, rotation and scale
    /// are kept, and only then sets its own active flag; a child made active under an inactive
    /// parent is still inactive in the hierarchy.
    /// </summary>
    public static GameObject Make(string sName, GameObject objParent = null, bool bActive = true)
    {
        GameObject obj = new GameObject(sName);
        if (objParent != null)
            obj.transform.SetParent(objParent.transform, false);
        obj.SetActive(bActive);
        return obj;
    }

    /// <summary>
    /// Returns only the added component, so callers reach the new object through its gameObject to
    /// add children or more components.
    /// </summary>
    public static T Make<T>(string sName, GameObject objParent = null, bool bActive = true) where T : Component
    {
        return Make(sName, objParent, bActive).AddComponent<T>();
    }

    /// <summary>
    /// Always makes the object active and puts a Button on the same object as T, so clicking that
    /// object by name reaches the Button; a caller that needs it inactive switches it off
    /// afterwards.
    /// </summary>
    static T MakeButton<T>(string sName, GameObject objParent) where T : Component
    {
        T pComponent = Make<T>(sName, objParent);
        pComponent.gameObject.AddComponent<Button>();
        return pComponent;
    }

    /// <summary>
    /// An ImageLoading with a Button, and its loading and main Images as children.
    /// </summary>
    public static ImageLoading MakeImageLoading(string sName, GameObject objParent = null, bool bActive = true)
    {
        ImageLoading pImage = MakeButton<ImageLoading>(sName, objParent);
        // MakeButton left the object active, so the requested state is applied here, before the
        // two child Images are added; sName BannerImage gives the children BannerImageLoading and
        // BannerImageMain.
        pImage.gameObject.SetActive(bActive);
        pImage.m_pImgLoading = Make<Image>(sName + "Loading", pImage.gameObject);
        pImage.m_pImgMain = Make<Image>(sName + "Main", pImage.gameObject);
        return pImage;
    }

    /// <summary>
    /// Makes a root UserStorage, then a root SoundManager with two AudioSource children, Sounds and
    /// Music, and returns the SoundManager.
    /// </summary>
    public static SoundManager MakeSoundManager()
    {
        Make<UserStorage>("UserStorage");
        SoundManager pSound = Make<SoundManager>("SoundManager");
        pSound.m_pAudioSource = Make<AudioSource>("Sounds", pSound.gameObject);
        pSound.m_pMusicSource = Make<AudioSource>("Music", pSound.gameObject);
        // Add relies on SoundManager having already created both lists; each list gets one clip
        // that carries only a name.
        pSound.m_listAudios.Add(new AudioClip { name = "Click" });
        pSound.m_listMusic.Add(new AudioClip { name = "Main" });
        return pSound;
    }

    /// <summary>
    /// The list starts inactive and its template sits two levels down: for sName MoreGames the tree
    /// is MoreGames, then MoreGamesContent, then MoreGamesEntry, with the entry also inactive.
    /// </summary>
    static T MakeList<T>(string sName, GameObject objCanvas) where T : DHPromoteListApps
    {
        T pList = Make<T>(sName, objCanvas, false);
        pList.m_objTemplate = MakeImageLoading(sName + "Entry", Make(sName + "Content", pList.gameObject), false).gameObject;
        return pList;
    }

    /// <summary>
    /// Every manager, the promotion widgets, the intro panel, a slide toggle, a tab bar, a carousel with dots,
    /// a progress bar and a rate button; the cross-promotion client asks the server at sHostUrl.
    /// </summary>
    public static void Build(string sHostUrl)
    {
        // The setting gets the host URL, project id and key before any other manager is created.
        DHCrossPromotionSetting pSetting = Make<DHCrossPromotionSetting>("CrossPromotionSetting");
        pSetting.m_sHostURL = sHostUrl;
        pSetting.m_sProjectID = ProjectID;
        pSetting.m_sAPIKey = APIKey;
        Make<DHCrossPromotion>("CrossPromotion");
        Make<AdmobManager>("AdmobManager");
        Make<StartAppManager>("StartAppManager");
        MakeSoundManager();
        Make<SceneNavigationManager>("SceneNavigationManager").m_sLoadingScene = "LoadingScene";
        Make<LoadingManager>("LoadingManager");
        Make<RateManager>("RateManager");
        Make<GameConfig>("GameConfig");

        GameObject objCanvas = Make("Canvas");
        // The manager sits at the root, while the widgets it controls are inactive children of
        // Canvas and are handed to it as GameObjects.
        DHCrossPromotionManager pManager = Make<DHCrossPromotionManager>("CrossPromotionManager");
        DHPromoteBanner pBanner = Make<DHPromoteBanner>("Banner", objCanvas, false);
        pBanner.m_pImage = MakeImageLoading("BannerImage", pBanner.gameObject);
        DHPromoteInterstitial pInterstitial = Make<DHPromoteInterstitial>("Interstitial", objCanvas, false);
        pInterstitial.m_pImage = MakeImageLoading("InterstitialImage", pInterstitial.gameObject);
        DHPromoteIcons pIcons = Make<DHPromoteIcons>("Icons", objCanvas, false);
        // Icon0 to Icon2 are active themselves but stay inactive in the hierarchy until Icons is
        // switched on.
        for (int i = 0; i < 3; i++)
            pIcons.m_listIcons.Add(MakeImageLoading("Icon" + i, pIcons.gameObject));
        pManager.m_objBanner = pBanner.gameObject;
        pManager.m_objInterstitial = pInterstitial.gameObject;
        pManager.m_objIconButtons = pIcons.gameObject;
        pManager.m_objListMoreGame = MakeList<DHPromoteListApps>("MoreGames", objCanvas).gameObject;
        pManager.m_objListAwardGame = MakeList<DHPromoteAppAward>("Award", objCanvas).gameObject;

        // The intro panel starts inactive, with a half-second tween, its close button as the child
        // IntroClose, and a root GameIntroManager that holds it.
        GameObject objIntro = Make("IntroPanel", objCanvas, false);
        objIntro.AddComponent<DOTweenAnimation>().duration = 0.5f;
        objIntro.AddComponent<DotweenActiveManager>();
        // MakeButton returns the Image, so GetComponent fetches the Button on the same object.
        objIntro.AddComponent<IntroSlider>().m_pBtnClose = MakeButton<Image>("IntroClose", objIntro).GetComponent<Button>();
        Make<GameIntroManager>("GameIntroManager").m_objPanelIntro = objIntro;

        ButtonSlide pToggle = Make<ButtonSlide>("Toggle", objCanvas);
        pToggle.m_pImgBackground = MakeButton<Image>("ToggleBackground", pToggle.gameObject);
        pToggle.m_pImgSlide = MakeButton<Image>("ToggleKnob", pToggle.gameObject);
        // The knob's two anchor points are empty children at local x 40 and -40.
        pToggle.m_objOnPosition = Make("ToggleOn", pToggle.gameObject);
        pToggle.m_objOnPosition.transform.localPosition = new Vector3(40, 0, 0);
        pToggle.m_objOffPosition = Make("ToggleOff", pToggle.gameObject);
        pToggle.m_objOffPosition.transform.localPosition = new Vector3(-40, 0, 0);
        pToggle.m_pOnSprite = new Sprite { name = "ToggleOnSprite" };
        pToggle.m_pOffSprite = new Sprite { name = "ToggleOffSprite" };

        SlidePanel pTabs = Make<SlidePanel>("Tabs", objCanvas);
        for (int i = 0; i < 3; i++)
        {
            // Each tab's selectIndex equals its place in listBtnTabs, so Tab1 is item 1 and is
            // paired with Panel1, which starts inactive beside it under Tabs.
            BtnTab pTab = MakeButton<BtnTab>("Tab" + i, pTabs.gameObject);
            pTab.selectIndex = i;
            pTab.objControlPanel = Make("Panel" + i, pTabs.gameObject, false);
            pTabs.listBtnTabs.Add(pTab.gameObject);
        }

        // The carousel's children are made before it, so their Start runs before its own.
        GameObject objCarousel = Make("Carousel", objCanvas);
        GameObject objItems = Make("Items", objCarousel);
        for (int i = 0; i < 5; i++)
            MakeButton<Item>("Item" + i, objItems).gameObject.AddComponent<Image>();
        GameObject objDots = Make("Dots", objCarousel);
        // A single Dot serves as the dot base, with on and off sprites; DotActive is a separate
        // sibling with its own AnimUI.
        SpriteToggle pDot = MakeButton<SpriteToggle>("Dot", objDots);
        pDot.gameObject.AddComponent<Image>();
        pDot.gameObject.AddComponent<AnimUI>();
        pDot.m_pOnSprite = new Sprite { name = "DotOnSprite" };
        pDot.m_pOffSprite = new Sprite { name = "DotOffSprite" };
        GameObject objDotActive = Make("DotActive", objDots);
        objDotActive.AddComponent<AnimUI>();
        // SelectItem is added to Carousel only after all its children exist, and its fields are
        // set right after AddComponent; the snap distance is set to 100.
        SelectItem pCarousel = objCarousel.AddComponent<SelectItem>();
        pCarousel.m_objContent = objItems;
        pCarousel.m_objDotContainer = objDots;
        pCarousel.m_objDotBase = pDot.gameObject;
        pCarousel.m_objDotActive = objDotActive;
        pCarousel.m_fMinSnapDistance = 100;

        Image pProgressBar = Make<Image>("ProgressBar", objCanvas);
        // The bar starts empty, with a fill of 0, before AnimProgressBar is added.
        pProgressBar.fillAmount = 0;
        pProgressBar.gameObject.AddComponent<AnimProgressBar>();

        RateButton pRate = MakeButton<RateButton>("RateButton", objCanvas);
        // The click is wired in code, as the Inspector would wire it, so clicking RateButton calls
        // OnClickButtonRate.
        pRate.GetComponent<Button>().onClick.AddListener(pRate.OnClickButtonRate);
    }
}

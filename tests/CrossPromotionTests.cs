/*
 * Tests the cross-promotion client against a local test server reached at Server.Url. LaunchMenu
 * opens the menu scene, taking an optional setup callback and an optional server URL, and
 * RunUntilDataReady advances frames until loading completes. Replies from the server fill the
 * shared DHCrossPromotionSetting flags, the promoted app list and the AdMob IDs. Data from a
 * successful launch is reused after Host.Reset when the server cannot be reached. The manager
 * tests then show, hide and reload the widgets built from that data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class CrossPromotionTests : HostTest
{
    /// <summary>
    /// Shorthand for the shared settings singleton; the setup callbacks handed to LaunchMenu change
    /// its fields.
    /// </summary>
    static DHCrossPromotionSetting Setting
    {
        get { return DHCrossPromotionSetting.Instance; }
    }

    [Fact]
    public void LoadsTheProjectAndItsAppsByCategoryOrByIds()
    {
        int nProjectLoaded = 0;
        int nAppsLoaded = 0;
        // Category 2 is expected to yield apps 3 and 4. The listeners are added after LaunchMenu
        // returns and still count both loads, because loading finishes on later frames.
        DHCrossPromotion pPromotion = LaunchMenu(() => Setting.m_nCategoryID = 2);
        pPromotion.OnLoadProjectInfoFinish.AddListener(() => nProjectLoaded++);
        pPromotion.OnLoadAppInfoFinish.AddListener(() => nAppsLoaded++);

        Assert.True(RunUntilDataReady());
        Assert.True(pPromotion.m_bIsProjectInfoLoaded);
        Assert.Equal("Ball Blast", pPromotion.m_pProject.m_sName);
        // The five widget flags all come back true from the server's project info.
        Assert.True(Setting.m_bIsUseCrossBanner && Setting.m_bIsUseCrossIcons && Setting.m_bIsUseCrossInterstitial
                    && Setting.m_bIsUseCrossListApp && Setting.m_bIsUseCrossReward);
        Assert.Equal(new long[] { 3, 4 }, pPromotion.m_listPromoteApps.Select(a => a.m_nID));
        DHApp pApp = pPromotion.m_listPromoteApps[0];
        Assert.Equal("Tank Run", pApp.m_sTitle);
        Assert.Equal(Server.Url + "images/icon.png", pApp.m_sIconLink);
        // Each finish event fires exactly once for a single load.
        Assert.Equal(1, nProjectLoaded);
        Assert.Equal(1, nAppsLoaded);

        Host.Reset();
        pPromotion = LaunchMenu(() =>
        {
            // With the category off, the comma list in m_sAppIDs picks the apps, and they come
            // back in the order given, 1 then 4.
            Setting.m_bIsUseCategory = false;
            Setting.m_sAppIDs = "1,4";
        });
        Assert.True(RunUntilDataReady());
        Assert.Equal(new long[] { 1, 4 }, pPromotion.m_listPromoteApps.Select(a => a.m_nID));
    }

    [Fact]
    public void WrongKeyOrUnknownProjectFails()
    {
        // Two failure cases run with a reset between them: a wrong API key and an unknown project
        // ID. Each must fire OnLoadProjectInfoFailed once. Five more frames then show that nothing
        // later marks the project loaded or the data ready.
        foreach (Action pSetUp in new Action[] { () => Setting.m_sAPIKey = "wrong-key", () => Setting.m_sProjectID = "NO-SUCH" })
        {
            Host.Reset();
            int nFailed = 0;
            DHCrossPromotion pPromotion = LaunchMenu(pSetUp);
            pPromotion.OnLoadProjectInfoFailed.AddListener(() => nFailed++);

            Assert.True(Host.RunUntil(() => nFailed == 1));
            Host.RunFrames(5);
            Assert.False(pPromotion.m_bIsProjectInfoLoaded);
            Assert.False(pPromotion.m_bIsDataReady);
        }
    }

    [Fact]
    public void UsesTheCachedDataWhenTheServerIsDown()
    {
        int nProjectFailed = 0;
        LaunchMenu(null, "http://127.0.0.1:" + FreePort() + "/").OnLoadProjectInfoFailed.AddListener(() => nProjectFailed++);
        Assert.True(Host.RunUntil(() => nProjectFailed == 1));
        Assert.DoesNotContain(Host.Lines, l => l.StartsWith("Exception"));

        Host.Reset();
        // This launch reaches the real server and succeeds, so the following launch can find its
        // data.
        LaunchMenu();
        Assert.True(RunUntilDataReady());

        Host.Reset();
        int nAppsFailed = 0;
        // With the server unreachable again, the data still becomes ready. The project and all
        // four apps come from the earlier launch, while OnLoadAppInfoFailed fires exactly once.
        DHCrossPromotion pPromotion = LaunchMenu(null, "http://127.0.0.1:" + FreePort() + "/");
        pPromotion.OnLoadAppInfoFailed.AddListener(() => nAppsFailed++);
        Assert.True(RunUntilDataReady());
        Assert.Equal("Ball Blast", pPromotion.m_pProject.m_sName);
        Assert.Equal(4, pPromotion.m_listPromoteApps.Count);
        Assert.Equal(1, nAppsFailed);
    }

    [Fact]
    public void DownloadsEachImageTypeAndClearsItsOwnFlag()
    {
        DHCrossPromotion pPromotion = LaunchMenu();
        Assert.True(RunUntilDataReady());
        DHApp pApp = pPromotion.m_listPromoteApps[0];
        // The flags are set by hand to mimic pending downloads, so each download can be seen
        // clearing only the flag for its own image type.
        pApp.m_bIsLoadingIcon = pApp.m_bIsLoadingFeature = true;
        pApp.m_bIsLoadingInterstitialLandscape = pApp.m_bIsLoadingInterstitialPortrait = true;

        pPromotion.DownLoadImage(pApp, pApp.m_sImgInterstitialLandscape, DHCrossPromotion.GameImageType.InterstitialLandscape);
        Assert.True(Host.RunUntil(() => pApp.m_pSpriteInterstitialLandscape != null));
        // The WWW stub reads the width from the PNG header, so 1280 shows that the landscape file
        // reached the landscape sprite.
        Assert.Equal(1280, pApp.m_pSpriteInterstitialLandscape.texture.width);
        Assert.False(pApp.m_bIsLoadingInterstitialLandscape);
        Assert.True(pApp.m_bIsLoadingInterstitialPortrait);

        pPromotion.DownLoadImage(pApp, pApp.m_sImgInterstitialPortrait, DHCrossPromotion.GameImageType.InterstitialPortrait);
        pPromotion.DownLoadImage(pApp, pApp.m_sIconLink, DHCrossPromotion.GameImageType.Icon);
        pPromotion.DownLoadImage(pApp, pApp.m_sImgFeature, DHCrossPromotion.GameImageType.Feature);
        Assert.True(Host.RunUntil(() => !pApp.m_bIsLoadingInterstitialPortrait && !pApp.m_bIsLoadingIcon && !pApp.m_bIsLoadingFeature));
        Assert.Equal(1280, pApp.m_pSpriteInterstitialPortrait.texture.height);
        Assert.Equal(128, pApp.m_pSpriteIcon.texture.width);
        Assert.Equal(500, pApp.m_pSpriteFeatureImage.texture.height);

        DHApp pOther = pPromotion.m_listPromoteApps[1];
        pOther.m_bIsLoadingInterstitialLandscape = pOther.m_bIsLoadingInterstitialPortrait = true;
        // The missing image fails. Its portrait flag is still cleared and its sprite stays null,
        // while the landscape flag it did not touch stays set.
        pPromotion.DownLoadImage(pOther, Server.Url + "images/missing.png", DHCrossPromotion.GameImageType.InterstitialPortrait);
        Assert.True(Host.RunUntil(() => !pOther.m_bIsLoadingInterstitialPortrait));
        Assert.True(pOther.m_bIsLoadingInterstitialLandscape);
        Assert.Null(pOther.m_pSpriteInterstitialPortrait);
    }

    [Fact]
    public void OpenStoreUrlSendsTheLogAndOpensTheLink()
    {
        DHCrossPromotion pPromotion = LaunchMenu();
        Assert.True(RunUntilDataReady());
        DHApp pApp = pPromotion.GetAppByAppID(3);
        int nLogs = Server.m_listLogs.Count;

        pPromotion.OpenStoreURL(pApp);
        // The store link opens at once, since the line is already logged. The log post reaches the
        // server later, which RunUntil waits for.
        Assert.Contains("Application.OpenURL: " + pApp.m_sPlayStoreLink, Host.Lines);
        Assert.True(Host.RunUntil(() => Server.m_listLogs.Count > nLogs));
        Dictionary<string, string> dicLog = Server.m_listLogs[nLogs];
        Assert.Equal(MenuScene.ProjectID, dicLog["projectid"]);
        Assert.Equal("Click App", dicLog["category"]);
        Assert.EndsWith(": Open Store Link", dicLog["message"]);
        Assert.Equal("3", dicLog["app_id"]);
        // The log carries the project ID, the "Click App" category, a message ending in ": Open
        // Store Link", the app ID, and platform 1.
        Assert.Equal("1", dicLog["platform_id"]);
    }

    [Fact]
    public void AnswersAppQueries()
    {
        DHCrossPromotion pPromotion = LaunchMenu();
        Assert.True(RunUntilDataReady());
        // IsAppInstalled checks against Host.InstalledPackages, so only the jewel swap package
        // counts as installed below.
        Host.InstalledPackages.Add("com.dh.jewelswap");

        Assert.Contains(pPromotion.GetRandomApp(), pPromotion.m_listPromoteApps);
        Assert.Equal(2, pPromotion.GetRandomApp(2).Distinct().Count());
        // Asking for 9 of the 4 apps still gives 4 distinct apps, with no duplicates used to fill
        // the request.
        Assert.Equal(4, pPromotion.GetRandomApp(9).Distinct().Count());
        Assert.Equal("Tank Run", pPromotion.GetAppByAppID(3).m_sTitle);
        Assert.Null(pPromotion.GetAppByAppID(99));

        // The bundle ID is taken from the store link's id; an empty link gives null.
        string sJewelSwap = pPromotion.GetBundleIDFromLink(pPromotion.GetAppByAppID(2).m_sPlayStoreLink);
        Assert.Equal("com.dh.jewelswap", sJewelSwap);
        Assert.Equal("com.dh.tankrun", pPromotion.GetBundleIDFromLink(pPromotion.GetAppByAppID(3).m_sPlayStoreLink));
        Assert.Null(pPromotion.GetBundleIDFromLink(string.Empty));
        Assert.True(pPromotion.IsAppInstalled(sJewelSwap));
        Assert.False(pPromotion.IsAppInstalled("com.dh.tankrun"));
        // ConvertBoolean ignores the surrounding spaces and accepts "1", but treats "true" as
        // false.
        Assert.True(pPromotion.ConvertBoolean(" 1 "));
        Assert.False(pPromotion.ConvertBoolean("true"));

        // With an empty list, a single pick gives null and a counted pick gives an empty result.
        pPromotion.m_listPromoteApps.Clear();
        Assert.Null(pPromotion.GetRandomApp());
        Assert.Empty(pPromotion.GetRandomApp(3));
    }

    static GameObject[] Widgets(DHCrossPromotionManager pManager)
    {
        return new[] { pManager.m_objBanner, pManager.m_objInterstitial, pManager.m_objIconButtons, pManager.m_objListMoreGame, pManager.m_objListAwardGame };
    }

    /// <summary>
    /// Counts the children of the list's content object minus one, treating one child as something
    /// other than an entry.
    /// </summary>
    static int Entries(string sList)
    {
        return Host.Find(sList + "Content").transform.childCount - 1;
    }

    [Fact]
    public void ManagerShowsAndHidesEachWidget()
    {
        LaunchMenu();
        Host.RunFrame();
        DHCrossPromotionManager pManager = DHCrossPromotionManager.Instance;
        Assert.True(RunUntilDataReady());
        // Fruit link is marked installed before the award list is shown, which is why the award
        // list below holds 3 entries and never opens its link.
        Host.InstalledPackages.Add("com.dh.fruitlink");
        Host.IsDebugBuild = false;
        // Outside a debug build the A key does nothing and the award list stays hidden; after
        // IsDebugBuild is set back, the same key shows it.
        Host.PressKey(KeyCode.A);
        Host.RunFrame();
        Assert.False(pManager.m_objListAwardGame.activeSelf);
        Host.IsDebugBuild = true;

        pManager.ShowBanner(true);
        pManager.ShowInterstitial(true);
        pManager.ShowIconButtons(true);
        pManager.ShowListMoreGame(true);
        Host.PressKey(KeyCode.A);
        // Images download asynchronously, so frames run until both main images are active.
        Assert.True(Host.RunUntil(() => Host.Find("BannerImageMain").activeSelf && Host.Find("InterstitialImageMain").activeSelf));
        // The banner shows the feature image, and at the default landscape screen the interstitial
        // shows its landscape image.
        Assert.Equal("feature.png", pManager.m_objBanner.GetComponent<DHPromoteBanner>().m_pImage.m_pImgMain.sprite.name);
        Assert.Equal("interstitial_landscape.png", Host.Find("InterstitialImageMain").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // An active Icon2 means at least three icon buttons were built.
        Assert.True(Host.Find("Icon2").activeInHierarchy);
        Assert.Equal(4, Entries("MoreGames"));
        Assert.True(pManager.m_objListAwardGame.activeSelf);
        Assert.Equal(3, Entries("Award"));

        Host.Lines.Clear();
        // Clicking an award entry opens a Play Store link on the test's package prefix, and never
        // the installed fruit link.
        Host.Click(Host.Find("AwardEntry(Clone)"));
        Assert.Contains(Host.Lines, l => l.StartsWith("Application.OpenURL: https://play.google.com/store/apps/details?id=com.dh."));
        Assert.DoesNotContain("Application.OpenURL: https://play.google.com/store/apps/details?id=com.dh.fruitlink", Host.Lines);

        pManager.ShowBanner(false);
        pManager.ShowInterstitial(false);
        pManager.ShowIconButtons(false);
        pManager.ShowListMoreGame(false);
        pManager.ShowListAward(false);
        Assert.All(Widgets(pManager), obj => Assert.False(obj.activeSelf));
    }

    [Fact]
    public void WidgetsWaitForDataAndTheirFlag()
    {
        LaunchMenu();
        Host.RunFrame();
        DHCrossPromotionManager pManager = DHCrossPromotionManager.Instance;
        // Show calls made before the data is ready leave the widgets hidden.
        pManager.ShowBanner(true);
        pManager.ShowListAward(true);
        Assert.False(pManager.m_objBanner.activeSelf);
        Assert.False(pManager.m_objListAwardGame.activeSelf);

        Assert.True(RunUntilDataReady());
        // Once the data is ready, clearing every use flag makes every show call a no-op.
        Setting.m_bIsUseCrossBanner = Setting.m_bIsUseCrossInterstitial = Setting.m_bIsUseCrossIcons = false;
        Setting.m_bIsUseCrossListApp = Setting.m_bIsUseCrossReward = false;
        pManager.ShowBanner(true);
        pManager.ShowInterstitial(true);
        pManager.ShowIconButtons(true);
        pManager.ShowListMoreGame(true);
        pManager.ShowListAward(true);
        Assert.All(Widgets(pManager), obj => Assert.False(obj.activeSelf));
    }

    [Fact]
    public void ManagerReloadsTheWidgets()
    {
        // Switching to a portrait screen makes the reloaded interstitial use its portrait image.
        // The last line sets back the 1280x720 size that the earlier widget test expects without
        // setting it.
        Host.SetScreenSize(720, 1280);
        LaunchMenu();
        Host.RunFrame();
        DHCrossPromotionManager pManager = DHCrossPromotionManager.Instance;
        Assert.True(RunUntilDataReady());

        Func<bool> pImagesShown = () => Host.Find("InterstitialImageMain").activeSelf && Host.Find("Icon0Main").activeSelf;
        pManager.ShowListMoreGame(true);
        pManager.ShowInterstitial(true);
        pManager.ShowIconButtons(true);
        Assert.True(Host.RunUntil(pImagesShown));

        pManager.ReloadListMoreGame();
        pManager.ReloadBanner();
        pManager.ReloadInterstitial();
        pManager.ReloadIconButtons();
        // The reloads hide the loaded images at once. One frame rebuilds the more-games list with
        // 4 entries, and the images then load again.
        Assert.False(pImagesShown());
        Host.RunFrame();
        Assert.Equal(4, Entries("MoreGames"));
        Assert.True(Host.RunUntil(pImagesShown));
        Assert.Equal("interstitial_portrait.png", Host.Find("InterstitialImageMain").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.DoesNotContain(Host.Lines, l => l.StartsWith("Exception"));
        Host.SetScreenSize(1280, 720);
    }

    [Fact]
    public void AdMobTakesTheServersIds()
    {
        LaunchMenu();
        Assert.True(RunUntilDataReady());
        // The server settings supply the Android AdMob IDs. AdMob shows the banner and loads the
        // interstitial and the rewarded video, and StartApp is never started.
        Assert.Equal("admob-banner-001", AdmobManager.Instance.m_sAndroidBannerID);
        Assert.Equal("admob-interstitial-001", AdmobManager.Instance.m_sAndroidInterstitialID);
        Assert.Equal("admob-reward-001", AdmobManager.Instance.m_sAndroidRewardVideoID);
        Assert.Contains("AdMob: banner admob-banner-001 shown", Host.Lines);
        Assert.Contains("AdMob: interstitial admob-interstitial-001 loaded", Host.Lines);
        Assert.Contains("AdMob: rewarded video admob-reward-001 loaded", Host.Lines);
        Assert.DoesNotContain("StartApp: init", Host.Lines);
    }

    [Fact]
    public void StartAppRunsWithoutServerSettings()
    {
        // Turning off server settings runs StartApp instead, and on the first frame it logs this
        // exact sequence of StartApp calls in this order.
        LaunchMenu(() => DHCrossPromotion.Instance.m_bIsUseServerSetting = false);
        Host.RunFrame();
        Assert.Equal(new[] { "StartApp: init", "StartApp: load ad AUTOMATIC", "StartApp: video listener set", "StartApp: load ad REWARDED_VIDEO",
                             "StartApp: banner AUTOMATIC shown at BOTTOM", "StartApp: splash shown" },
                     Host.Lines.Where(l => l.StartsWith("StartApp")));

        Host.Lines.Clear();
        StartAppManager.Instance.ShowInterstitial();
        StartAppManager.Instance.ShowRewardVideo();
        StartAppManager.Instance.ShowBanner(false);
        // Each show loads another ad of the same type right after it, so one is ready next time.
        // Hiding the banner removes it, and AdMob stays silent even after the data loads.
        Assert.Equal(new[] { "StartApp: show ad", "StartApp: load ad AUTOMATIC", "StartApp: show ad", "StartApp: load ad REWARDED_VIDEO", "StartApp: banner removed" },
                     Host.Lines);
        Assert.True(RunUntilDataReady());
        Assert.DoesNotContain(Host.Lines, l => l.StartsWith("AdMob"));
    }
}

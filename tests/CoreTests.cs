using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuScene;

public class CoreTests : HostTest
{
    /// <summary>
    /// The callback runs while the scene opens and captures the SoundManager it builds. One
    /// RunFrame lets the manager finish starting before the test plays anything.
    /// </summary>
    SoundManager BuildSound()
    {
        SoundManager pSound = null;
        Host.OpenScene("MenuScene", () => { pSound = MakeSoundManager(); });
        Host.RunFrame();
        return pSound;
    }

    [Fact]
    public void SoundAndMusicPlay()
    {
        SoundManager pSound = BuildSound();
        pSound.PlayGameSound(GameSound.Click);
        // Host.Lines records each audio call as "AudioSource(source name): action", so a one-shot
        // click shows as a line on the Sounds source.
        Assert.Contains("AudioSource(Sounds): play once Click", Host.Lines);

        pSound.PlayGameMusic(GameMusic.Main);
        Assert.Equal("Main", pSound.m_pMusicSource.clip.name);
        Assert.True(pSound.m_pMusicSource.isPlaying && pSound.m_pMusicSource.loop);

        pSound.StopGameMusic();
        Assert.False(pSound.m_pMusicSource.isPlaying);
        pSound.ResumeGameMusic();
        Assert.True(pSound.m_pMusicSource.isPlaying);
        // The last log line has to be an unpause, which shows that ResumeGameMusic continues the
        // paused track rather than starting it again.
        Assert.Equal("AudioSource(Music): unpause", Host.Lines[^1]);
    }

    [Fact]
    public void SoundOffAndMusicOffStaySilent()
    {
        SoundManager pSound = BuildSound();
        // The flags change after the manager is built, so the test shows that each play call reads
        // them when it runs. Clearing Lines keeps start-up lines from counting against
        // Assert.Empty.
        UserStorage.Instance.m_bUseSound = false;
        UserStorage.Instance.m_bUseMusic = false;
        Host.Lines.Clear();

        pSound.PlayGameSound(GameSound.Click);
        pSound.PlayGameMusic(GameMusic.Main);
        pSound.PlayRandomMusic();
        Assert.Empty(Host.Lines);
        Assert.False(pSound.m_pMusicSource.isPlaying);
    }

    /// <summary>
    /// Host.Reset drops the scene objects, but the test below expects m_nOpenAppCount to go from 1
    /// to 2 and the saved values to come back, so what SaveData stored outlives the reset.
    /// </summary>
    UserStorage Launch()
    {
        Host.Reset();
        Host.OpenScene("MenuScene", () => Make<UserStorage>("UserStorage"));
        return UserStorage.Instance;
    }

    [Fact]
    public void UserStorageKeepsDataAcrossLaunches()
    {
        UserStorage pFirst = Launch();
        Assert.Equal(1, pFirst.m_nOpenAppCount);
        Assert.True(pFirst.m_bUseMusic);
        pFirst.m_nBestScore = 120;
        pFirst.m_bUseMusic = false;
        pFirst.m_bUseSound = false;
        pFirst.SaveData();
        // The int, string and bool overloads are the ones read back after the relaunch.
        pFirst.SaveData("coins", 25);
        pFirst.SaveData("name", "Ann");
        pFirst.SaveData("vip", true);

        UserStorage pSecond = Launch();
        Assert.NotSame(pFirst, pSecond);
        Assert.Equal(2, pSecond.m_nOpenAppCount);
        Assert.Equal(120, pSecond.m_nBestScore);
        Assert.False(pSecond.m_bUseMusic);
        Assert.False(pSecond.m_bUseSound);
        Assert.Equal(25, pSecond.GetData<int>("coins"));
        Assert.Equal("Ann", pSecond.GetData<string>("name"));
        Assert.True(pSecond.GetData<bool>("vip"));
    }

    [Fact]
    public void UserStorageKeepsOtherTypesOnlyInMemory()
    {
        UserStorage pStorage = Launch();
        pStorage.SaveData("speed", 1.5f);
        // A float is kept as the text "1.5" in m_dicUserData, yet GetData gives 0 for it both as
        // float and as int.
        Assert.Equal("1.5", pStorage.m_dicUserData["speed"]);
        Assert.Equal(0f, pStorage.GetData<float>("speed"));
        Assert.Equal(0, pStorage.GetData<int>("speed"));
    }

    /// <summary>
    /// MainScene is only registered here, and its builder runs when a load reaches it. Both scenes
    /// build a LoadingManager with a different m_eGameScene, so a later check can tell which
    /// instance survived the load.
    /// </summary>
    SceneNavigationManager BuildNavigation()
    {
        Host.AddScene("MainScene", () =>
        {
            Make<LoadingManager>("LoadingManager").m_eGameScene = GameScene.Menu;
            Make("GameBoard");
        });
        Host.OpenScene("MenuScene", () =>
        {
            Make<SceneNavigationManager>("Navigation").m_sLoadingScene = "LoadingScene";
            Make<LoadingManager>("LoadingManager").m_eGameScene = GameScene.GamePlay;
            MakeSoundManager();
            Make("MenuPanel");
        });
        Host.RunFrame();
        return SceneNavigationManager.Instance;
    }

    [Fact]
    public void SceneLoadsKeepTheManagers()
    {
        SceneNavigationManager pNavigation = BuildNavigation();
        pNavigation.LoadScene(GameScene.GamePlay);
        // The load does not finish inside LoadScene; two frames let it complete.
        Host.RunFrames(2);

        Assert.Equal("MainScene", Host.ActiveScene);
        Assert.Equal(GameScene.Menu, pNavigation.m_eLastScene);
        Assert.Equal(GameScene.GamePlay, pNavigation.m_eCurrentScene);
        Assert.Null(Host.Find("MenuPanel"));
        Assert.NotNull(Host.Find("GameBoard"));
        Assert.True(SceneNavigationManager.Instance && SoundManager.Instance && UserStorage.Instance);
        // The instance still reads GamePlay, the menu's value, so the manager from before the load
        // stays and MainScene's copy, set to Menu, does not replace it.
        Assert.Equal(GameScene.GamePlay, LoadingManager.Instance.m_eGameScene);

        // Loading opens the scene named by m_sLoadingScene, and m_eLastScene takes the scene that
        // was current, GamePlay.
        pNavigation.LoadScene(GameScene.Loading);
        Host.RunFrame();
        Assert.Equal("LoadingScene", Host.ActiveScene);
        Assert.Equal(GameScene.GamePlay, pNavigation.m_eLastScene);
    }

    [Fact]
    public void AsyncLoadWaitsForActivation()
    {
        SceneNavigationManager pNavigation = BuildNavigation();
        AsyncOperation pLoad = pNavigation.LoadSceneAsync(GameScene.GamePlay);
        // Three frames pass without activation, so the load stays pending and the menu stays
        // active. Setting allowSceneActivation on the same operation lets it finish on the next
        // frame.
        Host.RunFrames(3);
        Assert.False(pLoad.isDone);
        Assert.Equal("MenuScene", Host.ActiveScene);

        pNavigation.SceneAsyncOperation.allowSceneActivation = true;
        Host.RunFrame();
        Assert.True(pLoad.isDone);
        Assert.Equal("MainScene", Host.ActiveScene);
    }

    [Fact]
    public void RateOpensTheStoreLink()
    {
        // The expected store link is the Play Store details URL with this bundle identifier as its
        // id.
        Host.BundleIdentifier = "com.dh.ballgame";
        Host.OpenScene("MenuScene", () =>
        {
            Make<RateManager>("RateManager");
            GameObject objButton = Make("RateButton");
            RateButton pRate = objButton.AddComponent<RateButton>();
            // The listener is wired by hand here. Host.Click on the button object must then
            // produce exactly one OpenURL line, checked below.
            objButton.AddComponent<Button>().onClick.AddListener(pRate.OnClickButtonRate);
        });
        Host.RunFrame();
        string sLink = "Application.OpenURL: https://play.google.com/store/apps/details?id=com.dh.ballgame";

        RateManager.Instance.OpenRateLink();
        Assert.Equal(sLink, Host.Lines[^1]);
        Host.Lines.Clear();
        Host.Click(Host.Find("RateButton"));
        Assert.Equal(new[] { sLink }, Host.Lines);
    }

    [Fact]
    public void ProgressBarEasesToItsTarget()
    {
        AnimProgressBar pBar = null;
        Host.OpenScene("MenuScene", () =>
        {
            pBar = Make<AnimProgressBar>("Progress");
            pBar.gameObject.AddComponent<Image>().fillAmount = 0;
        });
        Image pImage = pBar.GetComponent<Image>();
        Host.RunFrame();

        pBar.SetTargetFillAmount(0.8f);
        Host.RunFrame();
        // Starting from 0 with a target of 0.8, one frame lands between 0.1 and 0.2, and 60 more
        // frames get within 0.01 without passing the target.
        Assert.InRange(pImage.fillAmount, 0.1f, 0.2f);
        Host.RunFrames(60);
        Assert.InRange(pImage.fillAmount, 0.79f, 0.8f);

        pBar.Reset();
        Host.RunFrame();
        Assert.Equal(0f, pImage.fillAmount);
        pBar.SetTargetFillAmount(0.5f);
        Host.RunFrame();
        // After Reset, a target of 0.5 gives a first step of 0.05 to 0.1, which is smaller than
        // the first step toward 0.8, so the step grows with the distance left.
        Assert.InRange(pImage.fillAmount, 0.05f, 0.1f);

        // With bIsActive false the bar stops moving: ten frames leave the fill in the same range.
        pBar.bIsActive = false;
        Host.RunFrames(10);
        Assert.InRange(pImage.fillAmount, 0.05f, 0.1f);
    }

    [Fact]
    public void ImagePlaceholderShowsTheSprite()
    {
        ImageLoading pImage = null;
        Host.OpenScene("MenuScene", () => { pImage = MakeImageLoading("Icon"); });
        Host.RunFrame();

        // Reset hides the main image and shows the loading placeholder. A null sprite leaves the
        // placeholder up, and a real sprite is assigned and swaps the two.
        pImage.Reset();
        Assert.False(pImage.m_pImgMain.gameObject.activeSelf);
        Assert.True(pImage.m_pImgLoading.gameObject.activeSelf);
        pImage.SetSprite(null);
        Assert.True(pImage.m_pImgLoading.gameObject.activeSelf);

        Sprite pSprite = new Sprite { name = "icon" };
        pImage.SetSprite(pSprite);
        Assert.Same(pSprite, pImage.m_pImgMain.sprite);
        Assert.True(pImage.m_pImgMain.gameObject.activeSelf);
        Assert.False(pImage.m_pImgLoading.gameObject.activeSelf);
    }
}

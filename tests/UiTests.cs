/*
 * Drives the menu UI through the Host harness, which steps frames, injects key presses, clicks and
 * drags, and records log lines; each test then asserts on component state, positions and log
 * output. Every test launches the menu and runs frames before it interacts. The carousel tests
 * share the m_nSelected and m_nChanged counters, which LaunchCarousel hooks to the SelectItem
 * events. xUnit builds a fresh test object per test, so the counters start at zero, but a test
 * that calls Host.Reset and relaunches must clear them itself.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : HostTest
{
    static GameObject Find(string sName)
    {
        return Host.Find(sName);
    }

    [Fact]
    public void KeyIShowsTheIntroAndItsCloseButtonHidesIt()
    {
        LaunchMenu();
        Host.RunFrame();
        GameObject objIntro = Find("IntroPanel");
        Host.IsDebugBuild = false;
        Host.PressKey(KeyCode.I);
        Host.RunFrame();
        Assert.False(objIntro.activeSelf);

        Host.IsDebugBuild = true;
        Host.PressKey(KeyCode.I);
        Host.RunFrame();
        Assert.True(objIntro.activeSelf);
        Host.RunFrames(40);

        Assert.True(Host.Click(Find("IntroClose")));
        // Closing plays the panel's tween backwards and deactivates it only when the tween ends:
        // still active after 20 frames, inactive by 35.
        Assert.Contains("DOTween: IntroPanel plays backwards", Host.Lines);
        Host.RunFrames(20);
        Assert.True(objIntro.activeSelf);
        Host.RunFrames(15);
        Assert.False(objIntro.activeSelf);
    }

    [Fact]
    public void ButtonSlideFlipsOnClick()
    {
        LaunchMenu();
        // After 120 frames the knob has settled at its on position, x = 40.
        Host.RunFrames(120);
        ButtonSlide pToggle = Find("Toggle").GetComponent<ButtonSlide>();
        Image pKnob = pToggle.m_pImgSlide;
        int nChanged = 0;
        pToggle.OnChanged.AddListener(() => nChanged++);
        Assert.True(pToggle.bIsOn);
        Assert.Equal(40f, pKnob.transform.position.x, 2);

        // The click flips bIsOn, fires OnChanged, recolours the knob, swaps its sprite and logs
        // the click sound at once, while the knob only moves over later frames: between 0 and 39
        // after one frame, resting at -40 after 120.
        Host.Click(pKnob.gameObject);
        Assert.False(pToggle.bIsOn);
        Assert.Equal(1, nChanged);
        Assert.Equal(Color.gray, pKnob.color);
        Assert.Equal("ToggleOffSprite", pKnob.sprite.name);
        Assert.Contains("AudioSource(Sounds): play once Click", Host.Lines);
        Host.RunFrame();
        Assert.InRange(pKnob.transform.position.x, 0f, 39f);
        Host.RunFrames(120);
        Assert.Equal(-40f, pKnob.transform.position.x, 2);

        // Deactivating and reactivating the toggle before clicking its background checks that it
        // still responds after re-enable, and that the background flips it as the knob does.
        pToggle.gameObject.SetActive(false);
        pToggle.gameObject.SetActive(true);
        Host.Click(Find("ToggleBackground"));
        Assert.True(pToggle.bIsOn);
        Assert.Equal(2, nChanged);
        Assert.Equal(Color.white, pKnob.color);
    }

    [Fact]
    public void SlidePanelFocusesOneTab()
    {
        LaunchMenu();
        Host.RunFrame();
        // Panel0 and Tab0 start focused.
        Assert.True(Find("Panel0").activeSelf && Find("Tab0").GetComponent<BtnTab>().isActive);
        Assert.False(Find("Panel2").activeSelf);

        Host.Click(Find("Tab2"));
        Assert.True(Find("Panel2").activeSelf && Find("Tab2").GetComponent<BtnTab>().isActive);
        Assert.False(Find("Panel0").activeSelf || Find("Tab0").GetComponent<BtnTab>().isActive);

        // Clicking the tab that already has focus keeps its panel shown rather than hiding it.
        Host.Click(Find("Tab2"));
        Assert.True(Find("Panel2").activeSelf);
    }

    int m_nSelected;
    int m_nChanged;

    /// <summary>
    /// pSetUp is passed into LaunchMenu's callback so a test can change carousel fields during
    /// launch; the event listeners are added afterwards, then one frame runs.
    /// </summary>
    SelectItem LaunchCarousel(Action<SelectItem> pSetUp = null)
    {
        LaunchMenu(() =>
        {
            if (pSetUp != null)
                pSetUp(Find("Carousel").GetComponent<SelectItem>());
        });
        SelectItem pCarousel = Find("Carousel").GetComponent<SelectItem>();
        pCarousel.OnItemSelect.AddListener(() => m_nSelected++);
        pCarousel.OnItemChanged.AddListener(() => m_nChanged++);
        Host.RunFrame();
        return pCarousel;
    }

    [Fact]
    public void CarouselClicksSelectOrChangeTheItem()
    {
        SelectItem pCarousel = LaunchCarousel();
        // Clicking the current item, index 0, fires only OnItemSelect; clicking another item makes
        // it current and fires OnItemChanged instead.
        Host.Click(Find("Item0"));
        Assert.Equal(1, m_nSelected);
        Assert.Equal(0, m_nChanged);

        Host.Click(Find("Item2"));
        Assert.Equal(1, m_nChanged);
        Assert.Equal(2, pCarousel.nCurrentIndex);
        Host.RunFrames(120);
        // Once settled, the current item sits at x 0 and items are 201 apart, so Item3 is at +201
        // and Item0, two steps left, is at -402.
        Assert.Equal(0f, Find("Item2").GetComponent<RectTransform>().anchoredPosition.x, 1);
        Assert.Equal(201f, Find("Item3").GetComponent<RectTransform>().anchoredPosition.x, 1);
        Assert.Equal(-402f, Find("Item0").GetComponent<RectTransform>().anchoredPosition.x, 1);
    }

    void Press(KeyCode eKey)
    {
        Host.PressKey(eKey);
        Host.RunFrame();
    }

    [Fact]
    public void ArrowKeysPageWithLoopOrClamp()
    {
        SelectItem pCarousel = LaunchCarousel();
        // With looping on, Left from index 0 wraps to 4, the last of five items, and Right wraps
        // back to 0; three moves give three OnItemChanged events.
        Press(KeyCode.LeftArrow);
        Assert.Equal(4, pCarousel.nCurrentIndex);
        Press(KeyCode.RightArrow);
        Assert.Equal(0, pCarousel.nCurrentIndex);
        Press(KeyCode.RightArrow);
        Assert.Equal(1, pCarousel.nCurrentIndex);
        Assert.Equal(3, m_nChanged);

        Host.Reset();
        // Host.Reset starts a fresh scene, but the counter belongs to this test object and must be
        // zeroed here.
        m_nChanged = 0;
        pCarousel = LaunchCarousel(c => c.m_bIsLoopSlide = false);
        // With looping off, Left at 0 and Right at 4 stay put; setting nCurrentIndex directly
        // fires no event either, so the count stays 0.
        Press(KeyCode.LeftArrow);
        Assert.Equal(0, pCarousel.nCurrentIndex);
        pCarousel.nCurrentIndex = 4;
        Press(KeyCode.RightArrow);
        Assert.Equal(4, pCarousel.nCurrentIndex);
        Assert.Equal(0, m_nChanged);
    }

    [Fact]
    public void PagesOverItemsAddedByCode()
    {
        SelectItem pCarousel = LaunchCarousel(c =>
        {
            // The list is built from code instead of the children, and it must page the same way
            // and log no exception.
            c.m_bIsInitListFromChilds = false;
            foreach (Transform pChild in c.m_objContent.transform)
                c.AddItem(pChild.gameObject);
        });
        Press(KeyCode.RightArrow);
        Assert.Equal(1, pCarousel.nCurrentIndex);
        Assert.Equal(1, m_nChanged);
        Assert.DoesNotContain(Host.Lines, l => l.StartsWith("Exception"));

        Host.Reset();
        pCarousel = LaunchCarousel();
        // A sixth item added after launch widens the range, so wrapping runs between 0 and 5.
        pCarousel.AddItem(MenuScene.Make<Item>("Item5").gameObject);
        Press(KeyCode.LeftArrow);
        Assert.Equal(5, pCarousel.nCurrentIndex);
        Press(KeyCode.RightArrow);
        Assert.Equal(0, pCarousel.nCurrentIndex);
        Assert.DoesNotContain(Host.Lines, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void DragsPageInEasySlideAndSnapInSnapChild()
    {
        SelectItem pCarousel = LaunchCarousel();
        // In the default effect, a -200 drag pages forward one item, a 10-unit drag is too short
        // to page, and +120 pages back.
        Host.Drag(pCarousel.gameObject, Vector2.zero, new Vector2(-200, 0));
        Assert.Equal(1, pCarousel.nCurrentIndex);
        Host.Drag(pCarousel.gameObject, Vector2.zero, new Vector2(10, 0));
        Assert.Equal(1, pCarousel.nCurrentIndex);
        Host.Drag(pCarousel.gameObject, Vector2.zero, new Vector2(120, 0));
        Assert.Equal(0, pCarousel.nCurrentIndex);

        Host.Reset();
        // Under SnapChild the same -200 drag moves two items, to index 2, and a 20-unit drag
        // leaves it there.
        pCarousel = LaunchCarousel(c => c.m_eSlideEffect = SelectItem.SlideEffect.SnapChild);
        Host.Drag(pCarousel.gameObject, Vector2.zero, new Vector2(-200, 0));
        Assert.Equal(2, pCarousel.nCurrentIndex);
        Host.Drag(pCarousel.gameObject, Vector2.zero, new Vector2(20, 0));
        Assert.Equal(2, pCarousel.nCurrentIndex);
    }

    [Fact]
    public void DotPlacedByVPositionKeepsItsAnchoredPosition()
    {
        LaunchCarousel();
        // Moving the Dots parent must leave a Dot placed through vPosition at exactly (30, 0) in
        // anchoredPosition.
        Find("Dots").transform.localPosition = new Vector3(0, -100, 0);
        Find("Dot").GetComponent<AnimUI>().vPosition = new Vector2(30, 0);
        Host.RunFrames(10);
        Vector2 vPosition = Find("Dot").GetComponent<RectTransform>().anchoredPosition;
        Assert.Equal(30f, vPosition.x);
        Assert.Equal(0f, vPosition.y);
    }

    [Theory]
    [InlineData(SelectItem.IndicatorType.dotSlide)]
    [InlineData(SelectItem.IndicatorType.dotZoom)]
    [InlineData(SelectItem.IndicatorType.spriteToggle)]
    public void DotsFollowTheCurrentItemAndSelectIt(SelectItem.IndicatorType eType)
    {
        SelectItem pCarousel = LaunchCarousel(c => c.m_eIndicatorType = eType);
        Host.RunFrame();
        GameObject objFirst = Find("Dot");
        GameObject objSecond = Find("Dot(Clone)");
        // Dots holds six children, and DotActive is shown only for dotSlide.
        Assert.Equal(6, Find("Dots").transform.childCount);
        Assert.Equal(eType == SelectItem.IndicatorType.dotSlide, Find("DotActive").activeSelf);

        Host.Click(objSecond);
        Assert.Equal(1, pCarousel.nCurrentIndex);
        Assert.Equal(1, m_nChanged);
        // Clicking the dot of the current item again fires no further change.
        Host.Click(objSecond);
        Assert.Equal(1, m_nChanged);
        Host.RunFrames(120);

        // After settling on index 1, dotSlide puts DotActive at x -50, dotZoom scales the current
        // dot to 1.5 and leaves the others at 1, and spriteToggle swaps the on and off sprites.
        if (eType == SelectItem.IndicatorType.dotSlide)
        {
            Assert.Equal(-50f, Find("DotActive").GetComponent<RectTransform>().anchoredPosition.x, 1);
        }
        else if (eType == SelectItem.IndicatorType.dotZoom)
        {
            Assert.Equal(1f, objFirst.transform.localScale.x);
            Assert.Equal(1.5f, objSecond.transform.localScale.x);
        }
        else
        {
            Assert.Equal("DotOffSprite", objFirst.GetComponent<Image>().sprite.name);
            Assert.Equal("DotOnSprite", objSecond.GetComponent<Image>().sprite.name);
        }
    }
}

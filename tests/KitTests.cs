/*
 * Exercises single UI and game components directly: each test builds its objects in code, fills
 * their fields, calls their handlers itself and moves time on with Host.Wait before checking
 * state. Objects whose fields must be in place before Awake are made inactive first. Only the HP
 * test and the tap-effect test start the game through the host; the others start no round.
 */
using System.Collections.Generic;
using System.Linq;
using PelbeVik;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class KitTests : GameTest
{
    /// <summary>
    /// Its delta is never set, so it stays zero; the drag in the slider view test builds its own
    /// event data with a delta.
    /// </summary>
    private static readonly PointerEventData Pointer = new PointerEventData();

    /// <summary>An inactive object: its fields are set before Awake, as a scene file's are.</summary>
    private static GameObject Inactive(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void GameSceneLoadsHeaderAndFooterThenClosesTheLoadingView()
    {
        GameObject header = null;
        var scene = new GameObject("GameScene").AddComponent<GameScene>();
        // Loads the Header address through the coroutine helper and keeps the result, which the
        // last assert compares with Resources.Load of the same name.
        scene.StartCoroutine(ResourceUtils.getResourceFromGameObjectReference(new AssetReferenceGameObject("Header"), p => header = p));
        (scene.headerPre, scene.footerPre) = (new AssetReferenceGameObject("Header"), new AssetReferenceGameObject("Footer"));
        // A second scene with isAdvDebug set runs in the same frames; no assertion reads it
        // directly.
        var debug = new GameObject("Debug").AddComponent<GameScene>();
        debug.isAdvDebug = true;
        LoadingView.Instance.showLoading();
        // The loading view is still reported shown after this short wait and hidden after the next
        // 0.1 s, so the scene hides it between the two checks.
        Host.Wait(2 / 60f);
        Assert.Contains("loading shown", Show());
        Host.Wait(0.1f);
        Assert.Contains("loading hidden", Show());
        Assert.Equal(Resources.Load<GameObject>("Header"), header);
    }

    [Fact]
    public void ButtonsAndTogglesFollowTheirRules()
    {
        var button = new GameObject("Button").AddComponent<CommonButton>();
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        // The click straight after the first is not counted, while the one 0.3 s later is, so a
        // counted click blocks further clicks for some time under 0.3 s.
        button.OnPointerClick(Pointer);
        button.OnPointerClick(Pointer);
        Assert.Equal(1, clicks);
        Host.Wait(0.3f);
        button.OnPointerClick(Pointer);
        Assert.Equal(2, clicks);

        var shown = Inactive("Shown");
        var toggle = new GameObject("Toggle").AddComponent<HasOnObjectToggle>();
        toggle.onObject = shown;
        int turnedOn = 0;
        toggle.onTabIsOn.AddListener(() => turnedOn++);
        Host.Wait(0.1f);
        // Each click flips isOn and the onObject follows it; onTabIsOn fires only on turning on,
        // so two clicks give one call.
        toggle.OnPointerClick(Pointer);
        Assert.True(shown.activeSelf);
        toggle.OnPointerClick(Pointer);
        Assert.False(shown.activeSelf);
        Assert.Equal(1, turnedOn);

        var zoom = new GameObject("Zoom").AddComponent<ZoomToggle>();
        // Compared with the value read first, so the check holds whether the screen starts full or
        // windowed.
        var fullScreen = Screen.fullScreen;
        zoom.OnPointerDown(Pointer);
        Assert.Equal(!fullScreen, Screen.fullScreen);
    }

    [Fact]
    public void SwitchNotifiesOnlyOnAChangeAndSliderAndButtonClampsOntoTenSteps()
    {
        var go = Inactive("Switch");
        var sw = go.AddComponent<Switch>();
        (sw.offToggle, sw.onToggle) = (go.AddComponent<CommonToggle>(), new GameObject("On").AddComponent<CommonToggle>());
        var seen = new List<bool>();
        sw.onValueChanged.AddListener(seen.Add);
        // Neither init(true) nor setValue(true), which repeats the current value, notifies; only
        // setValue(false) does, leaving only offToggle on.
        sw.init(true);
        sw.setValue(true);
        sw.setValue(false);
        Assert.Equal(new[] { false }, seen);
        Assert.True(sw.offToggle.isOn && !sw.onToggle.isOn);

        var slider = new GameObject("Slider").AddComponent<SliderAndButton>();
        (slider.slider, slider.decreaseBtn, slider.increaseBtn) = (slider.gameObject.AddComponent<Slider>(), new GameObject("-").AddComponent<CommonButton>(), new GameObject("+").AddComponent<CommonButton>());
        var values = new List<float>();
        slider.onValueChanged.AddListener(values.Add);
        // The asserted values fit a scale of ten steps: 25 of a maximum of 50 is step 5, and init
        // raises no event, as values.Single below shows.
        slider.init(25, 50);
        Assert.Equal(5, slider.slider.value);
        Assert.True(slider.decreaseBtn.interactable && slider.increaseBtn.interactable);
        // Step 5 + 5 = 10, the top, reported as 10 / 10 × 50 = 50, and the + button is turned off.
        slider.onClickNumberBtn(5);
        Assert.Equal(50, values.Single(), 3);
        Assert.False(slider.increaseBtn.interactable);
        // Step 10 − 20 = −10 is clamped to 0 and reported as 0; the − button is turned off and +
        // on again.
        slider.onClickNumberBtn(-20);
        Assert.Equal(0, slider.slider.value);
        Assert.Equal(0, values.Last());
        Assert.False(slider.decreaseBtn.interactable);
        Assert.True(slider.increaseBtn.interactable);
    }

    [Fact]
    public void SmallViewsShowWhatTheirSourcesHold()
    {
        var go = Inactive("Swap");
        var swap = go.AddComponent<SwapOnMouseOver>();
        var (on, off) = (new GameObject("On"), new GameObject("Off"));
        swap.Set("onObj", on).Set("offObj", off);
        go.SetActive(true);
        Host.Wait(0.05f);
        Assert.False(on.activeSelf);
        // With OnOff false, entering shows on and hides off, and leaving swaps them back.
        go.SendMessage("OnMouseEnter");
        Assert.True(on.activeSelf && !off.activeSelf);
        go.SendMessage("OnMouseExit");
        Assert.True(!on.activeSelf && off.activeSelf);
        // With OnOff set, leaving shows on and hides off, the reverse of the exit above.
        swap.OnOff = true;
        go.SendMessage("OnMouseExit");
        Assert.True(on.activeSelf && !off.activeSelf);

        var fill = Inactive("Fill");
        fill.AddComponent<FillValueNumber>().TargetImage = fill.AddComponent<Image>();
        // 0.456 shows as 46: 45.6 percent rounded to the nearest whole number rather than cut to
        // 45.
        fill.GetComponent<Image>().fillAmount = 0.456f;
        fill.AddComponent<Text>();
        fill.SetActive(true);
        Host.Wait(0.05f);
        Assert.Equal("46", fill.GetComponent<Text>().text);

        var variable = new SetBoolVariable { onEnableEvent = new UnityEvent<bool>() };
        var enabled = new List<bool>();
        variable.onEnableEvent.AddListener(enabled.Add);
        // The variable holds true before Init; across Init and one disable and re-enable the event
        // is raised exactly once, with that value.
        variable.variable.Value = true;
        variable.Init(fill);
        fill.SetActive(false);
        fill.SetActive(true);
        Assert.Equal(new[] { true }, enabled);
    }

    [Fact]
    public void TapEffectOutlivesASceneLoadAndTheViewHelpersRunWithoutErrors()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var tap = new GameObject("Tap").AddComponent<TapEffect>();
        var view = new GameObject("View", typeof(RectTransform));
        view.AddComponent<AutoHideOutCamera>().rootObj = view;
        view.AddComponent<WindowComponent>().SetWindow(Host.Find<TitleView>());
        // The click loads the game scene; Unity's == treats a destroyed object as null, so the
        // next assert shows the tap effect survived it.
        Run("click", "wait 0.5");
        Assert.False(tap == null);
        // The press gives the tap effect input to react to and the move gives the auto-hide helper
        // a new position; the only check is that the captured console shows no exception from
        // these frames.
        Engine.PressMouse(new Vector3(10, 20));
        view.transform.position = new Vector3(3, 0);
        Host.Wait(0.1f);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void CharacterSelectorListsTheCharactersWithOnlyTheFirstActiveAndBold()
    {
        var go = Inactive("Selector");
        var characters = new[] { "Red", "Green", "Blue" }.Select(n => new GameObject(n)).ToArray();
        go.AddComponent<CharacterSelector>().Set("_Text", go.AddComponent<Text>()).Set("_Characters", characters);
        go.SetActive(true);
        // Characters are numbered from 1, one per line, with only the first wrapped in bold tags
        // and left active.
        Assert.Equal("<b>1 = Red</b>\n2 = Green\n3 = Blue", go.GetComponent<Text>().text);
        Assert.Equal(new[] { true, false, false }, characters.Select(c => c.activeSelf));
    }

    [Fact]
    public void AddHpHealsBelowFullOrScoresAtFullAndShowHpIsCapped()
    {
        StartRound();
        var unit = Character.Instance.GetComponent<DeDamageable>();
        // From the round's start this call leaves the score at 110; at 1 HP the same call heals to
        // 2 and the score reaches 120.
        Character.Instance.AddHp(1);
        Assert.Equal(110, GameSystem.Instance.Score.Value);
        unit.currentHitPoints.Value = 1;
        Character.Instance.AddHp(1);
        Assert.Equal((2, 120), (unit.currentHitPoints.Value, GameSystem.Instance.Score.Value));

        var home = Host.Find<HomeView>();
        // Three hearts, as the first check shows; ShowHp turns on that many from the first, all of
        // them for 9 and none for 0.
        var hearts = home.Get<GameObject[]>("_hpObjs");
        home.ShowHp(2);
        Assert.Equal(new[] { true, true, false }, hearts.Select(h => h.activeSelf));
        home.ShowHp(9);
        Assert.All(hearts, h => Assert.True(h.activeSelf));
        home.ShowHp(0);
        Assert.All(hearts, h => Assert.False(h.activeSelf));
    }

    [Fact]
    public void SliderViewLaysOutCellsAroundTheCentreAndMovesItWithWrapAround()
    {
        var view = new GameObject("SliderView", typeof(RectTransform)).AddComponent<SliderView>();
        ((RectTransform)view.transform).sizeDelta = new Vector2(400, 100);
        view.content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        (view.cellWidth, view.centerSpaceWidth, view.spaceWidth, view.viewWidth) = (100, 20, 10, 400);
        var ended = new List<(int, string, string)>();
        view.onMoveEnded.AddListener((i, page, cell) => ended.Add((i, page?.name, cell.name)));
        // Cells are built more than once (11 children for 7 cells), so X takes the copy nearest
        // the centre.
        float X(string cell) => view.content.Cast<Transform>().Where(t => t.name == cell).Select(t => t.localPosition.x).MinBy(System.Math.Abs);
        void Move(System.Action move) { move(); Host.Wait(0.2f); }

        // Selecting cell 0 of 7: the centre cell sits at 0, its neighbours at ±(100 + 20) = ±120,
        // with the last cell, 6, wrapping round to the left, and the next out at 120 + 100 + 10 =
        // 230.
        view.initSelect(7, i => new GameObject("cell" + i));
        Assert.Equal(11, view.content.Cast<Transform>().Count());
        Assert.Equal((0f, 120f, -120f, 230f), (X("cell0"), X("cell1"), X("cell6"), X("cell2")));
        Move(view.moveRight);
        Move(view.moveLeft);
        Move(view.moveLeft);
        // Cell 1 is centred after the three moves, so the copy at 230 is cell 3.
        var twoRight = view.content.Cast<Transform>().First(t => t.localPosition.x == 230).gameObject;
        Move(() => view.moveToCell(twoRight));
        view.OnBeginDrag(Pointer);
        view.OnDrag(new PointerEventData { delta = new Vector2(-70, 0) });
        Move(() => view.OnEndDrag(Pointer));
        // Six indices for five moves, as the initial selection reports 0 first: right goes to 6,
        // left twice gives 0 then 1, the cell at 230 gives 3, and a 70-pixel drag to the left
        // settles on 4.
        Assert.Equal(new[] { 0, 6, 0, 1, 3, 4 }, ended.Select(e => e.Item1));
        Assert.Equal("cell4", ended.Last().Item3);

        var pages = new GameObject("Pages").transform;
        ended.Clear();
        // Starting at index 2, one page per cell object is built under pages, 11 in all; the start
        // reports page2 and cell2, then moving right reports page1, which is placed at 0.
        view.initSelectWithView(7, i => new GameObject("cell" + i), i => new GameObject("page" + i), pages, 2);
        Assert.Equal(11, pages.Cast<Transform>().Count(t => t.name.StartsWith("page")));
        Move(view.moveRight);
        Assert.Equal(new[] { (2, "page2", "cell2"), (1, "page1", "cell1") }, ended);
        Assert.Contains(pages.Cast<Transform>(), t => t.name == "page1" && t.localPosition.x == 0);
    }
}

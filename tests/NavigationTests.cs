/*
 * Checks ViewController's window and root transitions on a test root: NoteWindow keeps in Seen
 * whatever parameter a transition hands it, and the constructor makes every root setting build the
 * same three-window root before opening TITLE. The tests then move between windows and roots, step
 * back through history, clear it and close popups, reading which windows are active and what each
 * received.
 */
using System.Collections.Generic;
using System.Linq;
using PelbeVik;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class Note
{
    public string text;
}

public class NoteWindow : BaseWindow<Note>
{
    public Note Seen;
    /// <summary>
    /// Keeps the parameter handed over by a transition so the tests can read it.
    /// </summary>
    protected override void SetData() => Seen = Parameter;
}

public class NavigationTests : GameTest
{
    private static ViewController vc => ViewController.Instance;

    /// <summary>A root of three NoteWindows stands in for both TITLE and HOME; TITLE's is opened.</summary>
    public NavigationTests()
    {
        var root = Engine.MakePrefab("NoteRoot");
        var baseRoot = root.AddComponent<BaseRoot>();
        baseRoot.windows = Enumerable.Range(0, 3).Select(i =>
        {
            var w = new GameObject("W" + i);
            w.transform.SetParent(root.transform);
            return (BaseWindow)w.AddComponent<NoteWindow>();
        }).ToArray();
        foreach (var setting in vc.rootConfig.settings) setting.prefab = baseRoot;
        vc.Transition(SceneConst.RootName.TITLE, 0, false);
        // Gives the TITLE root time to be built before a test runs.
        Host.Wait(0.1f);
    }

    /// <summary>
    /// Looks the BaseRoot up afresh on each call, because a root transition replaces it.
    /// </summary>
    private NoteWindow Window(int i) => (NoteWindow)Host.Find<BaseRoot>().windows[i];

    [Fact]
    public void WindowTransitionHandsOnItsParameterAndHistoryBackHandsBackTheSaveData()
    {
        Window(0).SaveData.text = "kept";
        vc.Transition(SceneConst.RootName.TITLE, 1, true, new Note { text = "to 1" });
        Assert.Equal("to 1", Window(1).Seen.text);
        Assert.False(Window(0).gameObject.activeSelf);
        // Going back hands window 0 its SaveData as the parameter; a second back, with no history
        // left, stays on window 0.
        vc.HistoryBack();
        Assert.Equal("kept", Window(0).Seen.text);
        Assert.True(Window(0).gameObject.activeSelf);
        Assert.False(Window(1).gameObject.activeSelf);
        vc.HistoryBack();
        Assert.Equal(0, vc.GetTransitionData().windowNo);
        Assert.True(Window(0).gameObject.activeSelf);
    }

    [Fact]
    public void RootTransitionReplacesTheRootUnderTheRootBaseAndHandsOnItsParameter()
    {
        var rootBase = new GameObject("RootBase").transform;
        vc.Set("_rootBase", rootBase);
        vc.Transition(SceneConst.RootName.HOME, 0, false);
        Host.Wait(0.1f);
        var home = Host.Find<BaseRoot>();
        vc.Transition(SceneConst.RootName.TITLE, 2, false, new Note { text = "to title" });
        Host.Wait(0.1f);
        // Unity's == reports the destroyed HOME root as null.
        Assert.True(home == null);
        Assert.Equal("to title", Window(2).Seen.text);
        Assert.Same(rootBase, Host.Find<BaseRoot>().transform.parent);
        Assert.Contains("loading hidden", Show());
    }

    [Fact]
    public void ClearHistoriesKeepsTheBottomEntryAndClearForTutorialDropsTheRoot()
    {
        vc.Transition(SceneConst.RootName.TITLE, 1, true, new Note());
        vc.Transition(SceneConst.RootName.TITLE, 2, true, new Note());
        // Clearing keeps the bottom entry, window 0, so going back from window 2 lands there.
        vc.clearHistories();
        vc.HistoryBack();
        Assert.True(Window(0).gameObject.activeSelf);
        Assert.False(Window(2).gameObject.activeSelf);
        // A null window slot does not stop clearForTutorial, which drops the transition data and
        // destroys the root.
        Host.Find<BaseRoot>().windows[1] = null;
        vc.clearForTutorial();
        Host.Wait(0.1f);
        Assert.Null(vc.GetTransitionData());
        Assert.True(Host.Find<BaseRoot>() == null);
    }

    [Fact]
    public void ChangeEventFiresOnANewRootOnly()
    {
        int changes = 0;
        vc.nowRoot.ChangeEvent = new UnityEvent();
        vc.nowRoot.ChangeEvent.AddListener(() => changes++);
        // The same root with the extra flag raises nothing; moving to HOME raises the event at
        // once, before any wait.
        vc.Transition(SceneConst.RootName.TITLE, 0, false, true);
        Assert.Equal(0, changes);
        vc.Transition(SceneConst.RootName.HOME, 0, false);
        Assert.Equal(1, changes);
        Host.Wait(0.1f);
    }

    [Fact]
    public void PopupClosesOnABackgroundClickOnlyWhenAllowed()
    {
        var open = new GameObject("Popup").AddComponent<BasePopup>();
        var kept = new GameObject("Kept").AddComponent<BasePopup<Note>>();
        kept.closeByClickBG = false;
        // The default popup is destroyed after a background click; the one with closeByClickBG off
        // survives.
        open.onClickBG();
        kept.onClickBG();
        Host.Wait(0.1f);
        Assert.True(open == null);
        Assert.False(kept == null);
    }
}

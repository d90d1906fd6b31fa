/*
 * Checks the start-up and menu flow: how the UI root and camera fit given screen sizes, level
 * loading, the world-select page (progress labels, locks, music and background for each world),
 * the level-select page with its locks and long-press preview, back-key handling through the
 * window stack, and progress queries on GamePlay. Progress is made with Game.ClearLevels, and
 * Game.Start with keepPrefs set restarts while keeping that saved progress, so pages that depend
 * on progress are rebuilt from it. AssertFit and AssertWorld bundle the checks that several tests
 * repeat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    static BackGroundManager Bg() { return BackGroundManager.Instance; }
    /// <summary>
    /// World numbers are 1-based, so world 1 looks inside scenes[0].
    /// </summary>
    static GameObject Part(int world, string name) { return ControllerTable.GetObject(Game.Window<SceneSelectWindow>().scenes[world - 1], name); }

    /// <summary>
    /// Compares the UIRoot's manual size and fit flags, then the camera's orthographic size to two
    /// decimal places.
    /// </summary>
    static void AssertFit(int w, int h, bool fitW, bool fitH, float ortho)
    {
        UIRoot r = uiRoot.root.GetComponent<UIRoot>();
        Assert.Equal((w, h, fitW, fitH), (r.manualWidth, r.manualHeight, r.fitWidth, r.fitHeight));
        Assert.Equal(ortho, Camera.main.orthographicSize, 2);
    }

    /// <summary>
    /// A world is open when the centred item, the scene label and the playing music clip all match
    /// it. The label colour table is indexed by id, but the back material list by id - 1.
    /// </summary>
    static void AssertWorld(int id, string name)
    {
        Assert.Equal(id, Game.Window<SceneSelectWindow>().scrollview.currentCenterItem().ItemId);
        Assert.Equal(name, Game.Text("labelScene"));
        Assert.Equal(name, Game.Music.clip.name);
        Assert.True(Game.Music.isPlaying);
        Assert.Equal(GameConstance.sceneBackgroundLabelColors[id], Bg().labelNum1.color);
        Assert.True(Host.Find("frontTexs/front" + id).activeSelf);
        Assert.Same(Bg().backmats[id - 1], Bg().backPoly.material);
        Assert.True(Bg().blur.enabled);
    }

    [Fact]
    public void StartFitsScreenLoadsLevelsAndOpensSavedWorld()
    {
        Game.Start(640, 1136);
        // A portrait 640x1136 screen fits width, and the orthographic size is 568, half of 1136.
        AssertFit(640, 1136, true, false, 568);
        // Level 1 loads with the single step 4 that PlayTests uses to solve it.
        Assert.Equal(new List<int> { 4 }, GamePlay.Instance.GetLevel(1).steps);
        Assert.Equal(5, Bg().blur.iterations);
        AssertWorld(1, "Ocean");
        Game.Tap("btnNext", 1);
        // Restarting in landscape after paging to world 2 fits height with size 320, half of 640,
        // and reopens world 2.
        Game.Start(1136, 640, true);
        AssertFit(1136, 640, false, true, 320);
        Assert.NotNull(Game.Window<SceneSelectWindow>());
        AssertWorld(2, "Forest");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UiRootPinsWidthBelowAspect15()
    {
        Game.Start(1024, 768);
        // A 1024x768 screen has an aspect of about 1.33, so the root is pinned to 960x640 with
        // both fit flags set.
        AssertFit(960, 640, true, true, 360);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WorldSelectLocksCountsPagesAndOpens()
    {
        Game.Start();
        // Clearing 1 to 26 fills world 1 (24 of 24, yellow counter), leaves world 2 at 2 with no
        // lock, and keeps world 3 locked with a grey texture.
        Game.ClearLevels(1, 24);
        Game.ClearLevels(25, 26);
        Game.Start(keepPrefs: true);
        Assert.Equal(("24", "/24"), (Part(1, "labelCur").GetComponent<UILabel>().text, Part(1, "labelAll").GetComponent<UILabel>().text));
        Assert.Equal(new Color(0.957f, 1f, 0.2f), Part(1, "labelCur").GetComponent<UILabel>().color);
        Assert.Equal("2", Part(2, "labelCur").GetComponent<UILabel>().text);
        Assert.NotEqual(new Color(0.957f, 1f, 0.2f), Part(2, "labelCur").GetComponent<UILabel>().color);
        Assert.False(Part(2, "spLock").activeSelf);
        Assert.True(Part(3, "spLock").activeSelf);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Part(3, "tex").GetComponent<UITexture>().color);
        Game.Tap("btnNext", 1);
        AssertWorld(2, "Forest");
        Assert.True(Part(2, "spSelect").activeSelf);
        Assert.False(Part(1, "spSelect").activeSelf);
        Game.Tap("btnNext", 1);
        AssertWorld(3, "Flower");
        // Tapping locked world 3 and then start opens no level select.
        Game.Tap("world3");
        Game.Tap("btnStart");
        Assert.Null(Game.Window<LevelSelectWindow>());
        Game.Tap("btnMenu");
        Assert.NotNull(Game.Window<SettingWindow>());
        Game.Tap("SettingWindow(Clone)/btnBack");
        Assert.Null(Game.Window<SettingWindow>());
        // The back key on world select only records a quit request, so the test goes on.
        Host.Back();
        Assert.True(Host.QuitRequested);
        Game.Tap("btnPre", 1);
        // Opening world 2 sets the level select's sceneId to 2 and closes world select.
        Game.Tap("world2", 1);
        Assert.Equal(2, Game.Window<LevelSelectWindow>().sceneId);
        Assert.Null(Game.Window<SceneSelectWindow>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelSelectPagesLocksPreviewAndBack()
    {
        Game.Start();
        // With 13 levels cleared, level select opens on page ItemId 1 of two. Position 12 on page
        // 0 is open, and level 14 sits at pos2 of page 1, which implies twelve levels per page
        // with 1-based positions. Level 14 carries the current marker, and level 15 at pos3 is
        // locked.
        Game.ClearLevels(1, 13);
        Game.Start(keepPrefs: true);
        Game.Tap("btnStart", 1);
        LevelSelectWindow w = Game.Window<LevelSelectWindow>();
        Assert.Equal(2, w.scrollview._grid.transform.childCount);
        Assert.Equal(1, w.scrollview.currentCenterItem().ItemId);
        Assert.Equal("14", Game.Text("1/pos2/item(Clone)/labelLevel"));
        Assert.NotNull(Host.Find("1/pos2/item(Clone)/spCurrent"));
        Assert.Null(Host.Find("1/pos1/item(Clone)/spCurrent"));
        Assert.Null(Host.Find("1/pos2/item(Clone)/spLock"));
        Assert.NotNull(Host.Find("1/pos3/item(Clone)/spLock"));
        Assert.Null(Host.Find("0/pos12/item(Clone)/spLock"));
        Assert.False(Bg().blur.enabled);
        // A tap or a 0.8 long press on locked level 15 opens nothing and keeps the preview hidden
        // at alpha 0.
        Game.Tap("1/pos3/item(Clone)");
        Host.Press("1/pos3/item(Clone)");
        Host.Wait(0.8f);
        Host.Release("1/pos3/item(Clone)");
        Assert.Null(Game.Window<GameMainWindow>());
        Assert.Equal(0f, w.spsv.GetComponent<UIWidget>().alpha);
        Host.Press("1/pos1/item(Clone)");
        Host.Wait(0.8f);
        Assert.Equal(1f, w.spsv.GetComponent<UIWidget>().alpha);
        // A long press on cleared level 13 shows the preview with one child for each enabled item
        // in that level.
        Assert.Equal(GamePlay.Instance.GetLevel(13).GetItems().Values.Count(i => i.mEnable), w.scrollView._grid.transform.childCount);
        Host.Release("1/pos1/item(Clone)");
        // The tap that follows the long-press release does not open the level, and the preview
        // fades out.
        Host.Tap("1/pos1/item(Clone)");
        Host.Wait(0.5f);
        Assert.Equal(0f, w.spsv.GetComponent<UIWidget>().alpha);
        Assert.Null(Game.Window<GameMainWindow>());
        Game.Tap("btnBack", 1);
        Assert.NotNull(Game.Window<SceneSelectWindow>());
        Assert.Null(Game.Window<LevelSelectWindow>());
        // Returning to world select turns blur back on; level select had it off.
        Assert.True(Bg().blur.enabled);
        Game.Tap("btnStart", 1);
        Game.Tap("1/pos2/item(Clone)", 1);
        Assert.Equal(14, GameMainWindow.lastLevelNum);
        Assert.NotNull(Game.Window<GameMainWindow>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BackKeyRunsTopHandler()
    {
        // Each back press closes only the top window: language, then settings, then level select.
        // Only world select turns it into a quit request.
        Game.Start();
        Game.Tap("btnMenu");
        Game.Tap("btnLanguage");
        Assert.NotNull(Game.Window<LanguageWindow>());
        Host.Back();
        Host.Wait(0.5f);
        Assert.Null(Game.Window<LanguageWindow>());
        Assert.NotNull(Game.Window<SettingWindow>());
        Host.Back();
        Host.Wait(0.5f);
        Assert.Null(Game.Window<SettingWindow>());
        Assert.NotNull(Game.Window<SceneSelectWindow>());
        Game.Tap("btnStart", 1);
        Host.Back();
        Host.Wait(1);
        Assert.Null(Game.Window<LevelSelectWindow>());
        Assert.NotNull(Game.Window<SceneSelectWindow>());
        Assert.False(Host.QuitRequested);
        Host.Back();
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WindowStackShowsChildStaticBackAndCallbacks()
    {
        Game.Start();
        int settingsClosed = 0, newClosed = 0;
        SettingWindow.Show().AddOnCloseFunc(() => settingsClosed++);
        NewWindow nw = NewWindow.Show();
        nw.AddOnCloseFunc(() => newClosed++);
        // Showing NewWindow as the main window closes settings and world select; the settings
        // close callback runs once after one frame step.
        Host.Step();
        Assert.Equal(1, settingsClosed);
        Assert.Null(Game.Window<SceneSelectWindow>());
        Assert.Null(Game.Window<SettingWindow>());
        Assert.Same(nw, uiRoot.root.getCurrentMainWindow());
        // A static window does not replace the current main window.
        NewWindow st = uiRoot.root.showStaticWindow<NewWindow>("NewWindow");
        Assert.True(st.isStatic);
        Assert.Same(nw, uiRoot.root.getCurrentMainWindow());
        uiRoot.root.closeWindow(st);
        Host.Log.Clear();
        uiRoot.root.TraceBackList();
        // The back history holds world select and then NewWindow, and TraceBackList logs their
        // names in that order.
        Assert.Equal(new[] { "SceneSelectWindow", "NewWindow" }, Host.Log);
        uiRoot.root.backToLastWindow();
        Host.Wait(1);
        NewWindow.Close();
        // Each close callback ran exactly once, and world select is the main window again.
        Assert.Equal((1, 1), (settingsClosed, newClosed));
        Assert.IsType<SceneSelectWindow>(uiRoot.root.getCurrentMainWindow());
        Assert.NotNull(Game.Window<SceneSelectWindow>());
        Host.Back();
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ProgressQueriesFollowClearedLevels()
    {
        Game.Start();
        GamePlay g = GamePlay.Instance;
        // The current level is the lowest uncleared id, even when higher ones are cleared:
        // clearing 1–9 and 11–30 gives 10, then clearing 10 gives 31 in scene 2.
        Assert.Equal((1, 1, false), (g.GetCurrentLevelId(), g.GetCurrentSceneId(), g.IsAllClear()));
        Game.ClearLevels(1, 9);
        Game.ClearLevels(11, 30);
        Assert.Equal((10, 1), (g.GetCurrentLevelId(), g.GetCurrentSceneId()));
        Game.ClearLevels(10, 10);
        Assert.Equal((31, 2), (g.GetCurrentLevelId(), g.GetCurrentSceneId()));
        Game.ClearLevels(31, 95);
        Assert.Equal((96, 4, false), (g.GetCurrentLevelId(), g.GetCurrentSceneId(), g.IsAllClear()));
        Game.ClearLevels(96, 96);
        // After level 96 the current id becomes 97 while the scene stays 4, and only then does
        // IsAllClear report true.
        Assert.Equal((97, 4, true), (g.GetCurrentLevelId(), g.GetCurrentSceneId(), g.IsAllClear()));
        Assert.Equal(("10", 4), (g.GetLevel(96).fileId, g.GetLevel(96).stepMax));
        // Only 96 levels exist, so asking for 97 throws.
        Assert.Throws<KeyNotFoundException>(() => g.GetLevel(97));
        Assert.Empty(Host.Errors);
    }
}

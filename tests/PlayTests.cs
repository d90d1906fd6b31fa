/*
 * Plays levels through the game's UI by tapping tiles in the main window's grid, then checks tile
 * colour codes, the two-digit level number on the background, cleared-level state and which pass
 * dialog appears. Each test starts the game through OpenLevel1 or Game.Start and waits between
 * taps so that timed transitions finish before anything is asserted. Every test ends by asserting
 * that the host recorded no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Grid children are named by their index, so a tile is found by path from the cloned main
    /// window.
    /// </summary>
    static GameObject Tile(int index) { return Host.Find("GameMainWindow(Clone)/scrollView/_grid/" + index); }
    static int Color(int index) { return Tile(index).GetComponent<GameItem>().mColor; }
    /// <summary>
    /// Two labels are joined: level 1 reads "01", and after returning to level select the text is
    /// "".
    /// </summary>
    static string Number() { return BackGroundManager.Instance.labelNum1.text + BackGroundManager.Instance.labelNum2.text; }
    /// <summary>
    /// SingleOrDefault gives null when no tip is shown and throws if more than one tile shows one,
    /// so tests keep at most one tip active.
    /// </summary>
    static GameItem Tipped() { return Game.Window<GameMainWindow>().GetComponentsInChildren<GameItem>().SingleOrDefault(t => t.spTip.activeSelf); }

    /// <summary>
    /// Tapping the first item on the first level-select page opens level 1; the one-unit waits let
    /// each window open before the next tap.
    /// </summary>
    static void OpenLevel1()
    {
        Game.Start();
        Game.Tap("btnStart", 1);
        Game.Tap("_grid/0/pos1/item(Clone)", 1);
    }

    [Fact]
    public void TapFlipsTileAndArrowNeighboursThenPasses()
    {
        OpenLevel1();
        Assert.Equal("01", Number());
        Assert.Equal(9, Game.Window<GameMainWindow>().GetComponentsInChildren<GameItem>().Length);
        // Level 1 starts as nine tiles with the middle row at colour 4; tapping tile 4, which is
        // level 1's only step, turns that row to 10.
        Assert.Equal(new[] { 10, 10, 10, 4, 4, 4, 10, 10, 10 }, Enumerable.Range(0, 9).Select(Color));
        Game.Tap("_grid/0");
        // Tapping corner tile 0 changes only that tile's colour and sprite, and neighbour tile 1
        // keeps colour 10.
        Assert.Equal((GameItem.reverseColor2, "tile-1"), (Color(0), Tile(0).GetComponent<GameItem>().sprite.spriteName));
        Assert.Equal(10, Color(1));
        Game.Tap("_grid/0");
        Assert.Null(Game.Window<LevelPassWindow>());
        Game.Tap("_grid/4", 0.1f);
        Assert.Equal(new[] { 10, 10, 10 }, new[] { 3, 4, 5 }.Select(Color));
        // The level counts as cleared right after the solving tap, but the pass window appears
        // only after a further 0.5 wait.
        Assert.True(UserData.isLevelClear(1));
        Assert.Null(Game.Window<LevelPassWindow>());
        Host.Wait(0.5f);
        Assert.NotNull(Game.Window<LevelPassWindow>());
        // While the pass window is open, grid taps leave tile 0 unchanged.
        Game.Tap("_grid/0");
        Assert.Equal(10, Color(0));
        Game.Tap("btnRestart", 1);
        Assert.Equal(1, GameMainWindow.lastLevelNum);
        Assert.Equal(new[] { 4, 4, 4 }, new[] { 3, 4, 5 }.Select(Color));
        Assert.Equal("01", Number());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EveryLevelIsSolvedByItsSteps()
    {
        Game.Start();
        // Assuming not-cleared before every step means only the last stored step may clear each of
        // the 96 levels.
        for (int n = 1; n <= 96; n++)
        {
            GameMainWindow.ShowLevel(n);
            Host.Wait(0.4f);
            foreach (int step in GamePlay.Instance.GetLevel(n).steps)
            {
                Assert.False(UserData.isLevelClear(n));
                Game.Tap("_grid/" + step, 0.1f);
            }
            Host.Wait(0.5f);
            Assert.Equal(n.ToString("00"), Number());
            Assert.True(UserData.isLevelClear(n), "level " + n);
            // Levels 24, 48, 72 and 96 end with the scene pass window; every other level ends with
            // the level pass window.
            Assert.Equal(n % 24 == 0, Game.Window<ScenePassWindow>() != null);
            Assert.Equal(n % 24 != 0, Game.Window<LevelPassWindow>() != null);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HintSpendsCoinsOrOpensShop()
    {
        OpenLevel1();
        // The balance reads 0 after one tip, so the tip takes exactly tipCost from the coins added
        // here.
        UserData.changeUserCoin(Constance.tipCost);
        Game.Tap("btnTip");
        Assert.Equal(0, UserData.getUserCoin());
        Assert.Equal("4", Tipped().name);
        // The tip is hidden by hand so the next Tipped check can see that no tip is active.
        Tipped().spTip.SetActive(false);
        // With no coins left, the tip button opens the shop and shows no tip; watching the ad
        // shows the tip on tile 4.
        Game.Tap("btnTip");
        Assert.NotNull(Game.Window<ShopWindow>());
        Assert.Null(Tipped());
        Game.Tap("btnAd");
        Assert.Equal("4", Tipped().name);
        Host.Back();
        Host.Wait(0.5f);
        GameMainWindow.ShowLevel(4);
        Host.Wait(0.5f);
        // After these three taps, level 4 is still unsolved and the hint points at tile 5.
        foreach (int i in new[] { 5, 0, 8 }) Game.Tap("_grid/" + i);
        Assert.Null(Game.Window<LevelPassWindow>());
        Game.Window<GameMainWindow>().ShowTip();
        Assert.Equal("5", Tipped().name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BackButtonAndKeyReturnToLevelSelect()
    {
        OpenLevel1();
        Game.Tap("btnBack", 1);
        Assert.Null(Game.Window<GameMainWindow>());
        Assert.NotNull(Game.Window<LevelSelectWindow>());
        // Leaving the level empties the level-number labels.
        Assert.Equal("", Number());
        Game.Tap("_grid/0/pos1/item(Clone)", 1);
        Assert.Equal("01", Number());
        Host.Back();
        Host.Wait(1);
        Assert.Null(Game.Window<GameMainWindow>());
        Assert.NotNull(Game.Window<LevelSelectWindow>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PassDialogsReplayContinueAndWorldCleared()
    {
        OpenLevel1();
        Game.Tap("_grid/4", 1);
        AudioSource music = Game.Music;
        // The music plays at half volume while the pass dialog is open, and continuing restores
        // full volume and moves to level 2.
        Assert.Equal(0.5f, music.volume);
        Game.Tap("btnGoon", 1);
        Assert.Equal((2, 1f), (GameMainWindow.lastLevelNum, music.volume));
        Assert.Equal("02", Number());
        GameMainWindow.ShowLevel(1);
        Host.Wait(0.5f);
        Game.Tap("_grid/4", 1);
        // Closing a replayed level's pass dialog with the back key leaves lastLevelNum at 2.
        Host.Back();
        Host.Wait(1);
        Assert.Equal(2, GameMainWindow.lastLevelNum);
        Assert.Null(Game.Window<LevelPassWindow>());
        // Clearing levels 1 to 23 and then solving 24 finishes the first world: the dialog names
        // Ocean, and continuing shows scene select with blur on and no lock on world 2.
        Game.ClearLevels(1, 23);
        GameMainWindow.ShowLevel(24);
        Host.Wait(0.5f);
        foreach (int step in GamePlay.Instance.GetLevel(24).steps) Game.Tap("_grid/" + step, 0.1f);
        Host.Wait(1);
        Assert.Contains("Ocean", Game.Text("ScenePassWindow(Clone)/labelTip"));
        Game.Tap("btnGoon", 1);
        Assert.NotNull(Game.Window<SceneSelectWindow>());
        Assert.True(BackGroundManager.Instance.blur.enabled);
        Assert.False(Host.Find("world2/spLock") != null);
        Assert.Empty(Host.Errors);
    }
}

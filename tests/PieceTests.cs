/*
 * UI tests of single pieces: the tutorial mask and its four cover strips, the background number
 * labels, art animations and blur, the blur snapshot texture, page dots, press feedback, tile
 * shadow copies, a delayed animator, a window holding the back key, and log level filtering.
 * Helpers turn a widget into a Rect centred on its local position and read page dots as 1 or 0.
 * Each test ends by checking that the host logged no errors.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PieceTests
{
    /// <summary>
    /// The widget's local position is its centre. A widget at (0, -3) sized 176 by 186 gives
    /// Rect(-88, -96, 176, 186), the first hole below.
    /// </summary>
    static Rect R(string name)
    {
        var w = Host.Find(name).GetComponent<UIWidget>();
        Vector3 p = w.transform.localPosition;
        return new Rect(p.x - w.width / 2f, p.y - w.height / 2f, w.width, w.height);
    }

    /// <summary>
    /// One entry per child of spPa, in child order: 1 where that child's focusPageSprite is active,
    /// otherwise 0.
    /// </summary>
    static int[] Dots()
    {
        return Host.Find("spPa").transform.Cast<Transform>().Select(t => t.Find("focusPageSprite").gameObject.activeSelf ? 1 : 0).ToArray();
    }

    /// <summary>
    /// On a 640 by 1136 screen the edges are at x ±320 and y ±568. The left and right strips span
    /// the full height beside the hole, and the top and bottom strips span only the hole's width.
    /// For hole 0 (xMin -88, yMax 90, yMin -96): left is Rect(-320, -568, 232, 1136), top is 478
    /// high and bottom is 472 high.
    /// </summary>
    [Fact]
    public void TutorialMaskSteps()
    {
        Game.Start();
        Rect[] holes = { new Rect(-88, -96, 176, 186), new Rect(-94, -4, 94, 96), new Rect(-142, -52, 290, 192), new Rect(-38, -42, 76, 80), new Rect(-136, 56, 90, 84) };
        string[] tips = { "Tap a tile to flip it", "Arrows flip the tiles they point to", "Make every tile white", "Tap here for a hint", "Free coins here" };
        TutorialMaskWindow w = TutorialMaskWindow.Show(0);
        int next = 0;
        for (int i = 0; i < 5; i++)
        {
            // Each step reuses the window that the first Show returned.
            Assert.Same(w, TutorialMaskWindow.Show(i));
            Host.Wait(0.3f);
            Rect h = holes[i];
            Assert.Equal(h, R("maskTex"));
            Assert.Equal(new Rect(-320, -568, h.xMin + 320, 1136), R("left"));
            Assert.Equal(new Rect(h.xMax, -568, 320 - h.xMax, 1136), R("right"));
            Assert.Equal(new Rect(h.xMin, h.yMax, h.width, 568 - h.yMax), R("top"));
            Assert.Equal(new Rect(h.xMin, -568, h.width, h.yMin + 568), R("bottom"));
            Assert.Equal(tips[i], Game.Text("labelTip"));
            // Each step adds exactly one to next over its three taps, except step 1, where the
            // first maskTex tap finds nothing and next does not change. After step i, next is
            // therefore 1 for i 0 and 1, and i afterwards.
            TutorialMaskWindow.SetNext(() => next++);
            Assert.Equal(i != 1, Host.Tap("maskTex"));
            Host.Tap("left");
            Host.Wait(0.5f);
            Host.Tap("maskTex");
            Host.Wait(0.5f);
            Assert.Equal(i < 1 ? 1 : i, next);
        }
        // Five Show calls must leave a single window.
        Assert.Single(Object.FindObjectsOfType<TutorialMaskWindow>());
        TutorialMaskWindow.Close();
        Host.Step();
        Assert.Null(Host.Find("TutorialMaskWindow(Clone)"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// On a 1080 by 1920 screen the left strip must reach both the top and bottom of UIRoot's
    /// active height. The failure message reports the strip's range.
    /// </summary>
    [Fact]
    public void TutorialMaskCoversTallScreen()
    {
        Game.Start(1080, 1920);
        TutorialMaskWindow.Show(0);
        Host.Wait(0.3f);
        int h = Game.Window<UIRoot>().activeHeight;
        Rect left = R("left");
        Assert.True(left.yMin <= -h / 2f && left.yMax >= h / 2f, left.yMin + ".." + left.yMax + " for height " + h);
        Assert.Empty(Host.Errors);
    }

    static void Blur(BackGroundManager bg, bool on, int it, float spread)
    {
        Assert.Equal((on, it, spread), (bg.blur.enabled, bg.blur.iterations, bg.blur.blurSpread));
    }

    static void Num(BackGroundManager bg, string a, string b, float alpha)
    {
        Assert.Equal((a, b), (bg.labelNum1.text, bg.labelNum2.text));
        // Alpha is compared to three decimal places.
        Assert.Equal(alpha, bg.labelNum1.alpha, 3);
        Assert.Equal(alpha, bg.labelNum2.alpha, 3);
    }

    /// <summary>
    /// The menu blurs with 5 iterations and spread 0.2. The tapped art plays change, then random
    /// only between 7.5 s and 10.5 s after the tap. Paging to the next world shows front2 and
    /// deactivates front1. Level select turns blur off. Level 1 shows 0 and 1 at alpha 0.4, and
    /// btnGoon moves the labels to 0 and 2. Going back clears them at alpha 0, and the back key
    /// restores the menu blur.
    /// </summary>
    [Fact]
    public void BackgroundNumberArtAndBlur()
    {
        Game.Start();
        BackGroundManager bg = BackGroundManager.Instance;
        Blur(bg, true, 5, 0.2f);
        Animator front = Host.Find("front1").GetComponent<Animator>();
        Game.Tap("clickAnim");
        Assert.Equal(new[] { "change" }, front.played);
        Host.Wait(7.5f);
        Assert.Equal(new[] { "change" }, front.played);
        Host.Wait(3);
        Assert.Equal(new[] { "change", "random" }, front.played);
        Game.Tap("btnNext");
        Game.Tap("clickAnim");
        Assert.Equal(new[] { "change" }, Host.Find("front2").GetComponent<Animator>().played);
        Assert.False(front.gameObject.activeSelf);
        Game.Tap("btnPre");
        Game.Tap("btnStart");
        Blur(bg, false, 0, 0);
        Game.Tap("0/pos1/item(Clone)", 1);
        Num(bg, "0", "1", 0.4f);
        Game.Tap("_grid/4", 1);
        Game.Tap("btnGoon", 1);
        Num(bg, "0", "2", 0.4f);
        Game.Tap("btnBack", 1);
        Num(bg, "", "", 0);
        Host.Back();
        Host.Wait(1);
        Blur(bg, true, 5, 0.2f);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The snapshot object starts inactive after one camera render, and its render texture is not
    /// released. Get activates it and renders once more into the same texture, and afterwards the
    /// camera has no target texture.
    /// </summary>
    [Fact]
    public void BlurSnapshotHiddenThenGet()
    {
        Game.Start();
        BlurTextureMaker m = Game.Window<uiRoot>().GetComponentInChildren<BlurTextureMaker>(true);
        UITexture tex = m.GetComponent<UITexture>();
        RenderTexture rt = Assert.IsType<RenderTexture>(tex.mainTexture);
        Assert.Equal((false, 1, false), (m.gameObject.activeSelf, m.camera.renderCount, rt.released));
        m.Get();
        Host.Step();
        Assert.Equal((true, 2, false), (m.gameObject.activeInHierarchy, m.camera.renderCount, rt.released));
        Assert.Same(rt, tex.mainTexture);
        Assert.Null(m.camera.targetTexture);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The menu shows four world dots, with btnPre absent on the first world and btnNext absent on
    /// the last. Level select has two pages. After levels 1 to 12 are cleared and SetLevels runs,
    /// the second page is shown, and paging back brings btnNext back.
    /// </summary>
    [Fact]
    public void PageDotsFollowWorldsAndPages()
    {
        Game.Start();
        Assert.Equal(new[] { 1, 0, 0, 0 }, Dots());
        Assert.Null(Host.Find("btnPre"));
        for (int i = 0; i < 3; i++) Game.Tap("btnNext");
        Assert.Equal(new[] { 0, 0, 0, 1 }, Dots());
        Assert.Null(Host.Find("btnNext"));
        for (int i = 0; i < 3; i++) Game.Tap("btnPre");
        Game.Tap("btnStart", 1);
        Assert.Equal(new[] { 1, 0 }, Dots());
        Game.Tap("btnNext");
        Assert.Equal(new[] { 0, 1 }, Dots());
        Assert.Null(Host.Find("btnNext"));
        Host.Back();
        Host.Wait(1);
        Game.Tap("btnStart", 1);
        Assert.Equal(new[] { 1, 0 }, Dots());
        Game.ClearLevels(1, 12);
        Game.Window<LevelSelectWindow>().SetLevels();
        Host.Wait(0.5f);
        Assert.Equal(new[] { 0, 1 }, Dots());
        Game.Tap("btnPre");
        Assert.Equal(new[] { 1, 0 }, Dots());
        Assert.NotNull(Host.Find("btnNext"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Holding the start button turns its sprite and label black and scales it to 0.95. Releasing
    /// restores the earlier colours and a scale of 1.
    /// </summary>
    [Fact]
    public void PressDarkensReleaseRestores()
    {
        Game.Start();
        GameObject b = Host.Find("btnStart");
        var label = Host.Find("btnStart/label").GetComponent<UILabel>();
        var sp = b.GetComponent<UISprite>();
        var before = (label.color, sp.color);
        Host.Press(b);
        Host.Wait(0.2f);
        Assert.Equal((Color.black, Color.black), (label.color, sp.color));
        Assert.Equal(new Vector3(0.95f, 0.95f, 0.95f), b.transform.localScale);
        Host.Release(b);
        Host.Wait(0.2f);
        Assert.Equal(before, (label.color, sp.color));
        Assert.Equal(Vector3.one, b.transform.localScale);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Checks the shadow copy under a sprite. It sits 8 units lower, one depth below the sprite and
    /// uses the Shadow atlas. Its own shadow component is disabled and every sprite in it has
    /// colour c. The copy occurs exactly once and holds no nested copy.
    /// </summary>
    static void Shadow(string path, Color c)
    {
        Transform sprite = Host.Find(path).transform, shadow = sprite.Find("sprite(Clone)");
        UISprite s = shadow.GetComponent<UISprite>();
        Assert.Equal((new Vector3(0, -8, 0), sprite.GetComponent<UISprite>().depth - 1, "Shadow", false),
            (shadow.localPosition, s.depth, s.atlas.name, shadow.GetComponent<AddShadowEffectFunction>().enabled));
        Assert.All(shadow.GetComponentsInChildren<UISprite>(), x => Assert.Equal(c, x.color));
        Assert.Single(sprite.Cast<Transform>(), t => t.name == "sprite(Clone)");
        Assert.Null(shadow.Find("sprite(Clone)"));
    }

    /// <summary>
    /// Pressing a level shows tile shadows in the menu grid using scene colour 1. In level 1, tile
    /// 4's shadow is mid grey. Calling Set again must not add a second copy.
    /// </summary>
    [Fact]
    public void TileShadowCopy()
    {
        Game.Start();
        Game.Tap("btnStart", 1);
        Host.Press("0/pos1/item(Clone)");
        Host.Wait(1);
        Shadow("spsv/scrollView/_grid/0/spriteXie/sprite", GameConstance.sceneColors[1]);
        Host.Release("0/pos1/item(Clone)");
        Host.Wait(0.5f);
        Game.Tap("0/pos1/item(Clone)", 1);
        Shadow("_grid/4/spriteXie/sprite", new Color(0.5f, 0.5f, 0.5f));
        Host.Find("_grid/4/spriteXie/sprite").GetComponent<AddShadowEffectFunction>().Set();
        Host.Wait(0.1f);
        Shadow("_grid/4/spriteXie/sprite", new Color(0.5f, 0.5f, 0.5f));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// front2's animator is still off 0.3 s after paging and on 1 s later.
    /// </summary>
    [Fact]
    public void AnimatorOffUntilDelay()
    {
        Game.Start();
        Game.Tap("btnNext", 0.3f);
        Animator a = Host.Find("front2").GetComponent<Animator>();
        Assert.False(a.enabled);
        Host.Wait(1);
        Assert.True(a.enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NewWindowHoldsBackKey()
    {
        Game.Start();
        // Reads the private static list of back-key handlers by reflection to count its entries.
        IList back = (IList)typeof(BackKeyManager).GetField("backEvents", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        NewWindow.Show();
        Host.Wait(0.5f);
        int n = back.Count;
        Host.Back();
        Host.Wait(0.5f);
        Assert.NotNull(Host.Find("NewWindow(Clone)"));
        Assert.False(Host.QuitRequested);
        NewWindow.Close();
        Host.Step();
        Assert.Null(Host.Find("NewWindow(Clone)"));
        // Closing the window must remove two entries from the handler list.
        Assert.Equal(n - 2, back.Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LogsFilterAndSdkError()
    {
        Game.Start();
        Logs.Level saved = Logs.m_Level;
        try
        {
            // For levels 1 to 5, Info appears only at level 1, Log up to 2, Warning up to 3, and
            // Error with its SDK line up to 4. Debug never appears while debug is disabled. At
            // level 3, for example, only the warning and error lines appear.
            for (int n = 1; n <= 5; n++)
            {
                Logs.m_Level = (Logs.Level)n;
                Host.Log.Clear();
                Logs.Info("i"); Logs.Log("l"); Logs.Warning("w"); Logs.Error("e", null); Logs.Debug("d");
                // Each expected line is checked for an exact match in the log, including the
                // prefixes and the ", null" for the error's second argument.
                Assert.Equal(new[] { n <= 1, n <= 2, n <= 3, n <= 4, n <= 4, false },
                    new[] { "i", "l", "~~## Warning ##~~w", "~~## ERROR ##~~e, null", "SdkLogError logerror e, null", "d" }.Select(Host.Log.Contains));
            }
            Logs.m_enableDebug = true;
            Logs.Debug("d", 2);
            Assert.Contains("d, 2", Host.Log);
        }
        finally
        {
            // The static log settings are restored even when an assertion fails, so later tests
            // see the previous level with debug off.
            Logs.m_Level = saved;
            Logs.m_enableDebug = false;
        }
        Assert.Empty(Host.Errors);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one level: a tap flips the tile and its arrow neighbours; no black tile left passes the
/// level. Holds the hint button, the back button and the gift panel.
/// </summary>
public class GameMainWindow : UIWindow
{
    static GameMainWindow Instance;
    public static int lastLevelNum;

    public GameObject btnBack;
    public GameObject btnTip;
    public UIScrollViewTool scrollView;
    public PresentModel modelPresent;

    // Direction N steps by (dirX[N], dirY[N]); grid y grows downward, so 1 is up and 5 is down.
    static readonly int[] dirX = { 0, 0, 1, 1, 1, 0, -1, -1, -1 };
    static readonly int[] dirY = { 0, -1, -1, 0, 1, 1, 1, 0, -1 };

    GameLevel level;
    Dictionary<(int, int), GameItem> tilesByPos = new Dictionary<(int, int), GameItem>();
    Dictionary<int, GameItem> tilesByIndex = new Dictionary<int, GameItem>();
    Dictionary<int, int> taps = new Dictionary<int, int>();
    bool isPassed;
    int passHandleId = -1;

    //static
    public static GameMainWindow Show()
    {
        return ShowLevel(lastLevelNum);
    }

    public static GameMainWindow ShowLevel(int levelNum)
    {
        bool wasShown = Instance != null;
        lastLevelNum = levelNum;
        // Instance is set after showWindow: showing closes the old level window, whose Close
        // closes Instance and clears it.
        GameMainWindow wnd = uiRoot.root.createInstance<GameMainWindow>("GameMainWindow");
        uiRoot.root.showWindow<GameMainWindow>(wnd);
        Instance = wnd;
        if (wasShown)
        {
            BackGroundManager.Instance.ChangeNumber(levelNum);
        }
        else
        {
            BackGroundManager.Instance.ShowNumber(levelNum);
        }
        return Instance;
    }

    public static void Close()
    {
        uiRoot.root.closeWindow<GameMainWindow>(Instance);
        Instance = null;
    }

    //override
    public override void OnShow()
    {
        uiTools.setOnClick(btnBack, Back);
        uiTools.setOnClick(btnTip, ClickTip);

        SetupLevel();
        modelPresent.OnShow();
        BackKeyManager.registerBackEvent(Back);

        EnterAnim(() =>
        {
            modelPresent.CheckPresent();
        }, 0.3f);
    }

    public override void OnClose()
    {
        BackKeyManager.unregisterBackEvent();
        if (passHandleId >= 0)
        {
            AppMain.RemoveInvokeFunc(passHandleId);
        }
        modelPresent.OnClose();
    }

    void Back()
    {
        CloseWindow2(() =>
        {
            BackGroundManager.Instance.HideNumber();
            LevelSelectWindow.ShowScene(LevelSelectWindow.lastSceneId);
        }, 0.2f);
    }

    public void SetupLevel()
    {
        level = GamePlay.Instance.GetLevel(lastLevelNum);
        Dictionary<int, GameLevelItem> levelitems = level.GetItems();

        scrollView.SetGridLimit(level.itemCol);

        List<int> itemIds = new List<int>(levelitems.Keys);
        UIScrollViewTool.Init(scrollView, itemIds, (int index, GameObject itemHandle) =>
        {
            GameItem item = itemHandle.GetComponent<GameItem>();
            item.init(levelitems[index]);
            // Disabled cells are destroyed by init and take no part in play.
            if (!item.levelitem.mEnable)
            {
                return;
            }
            tilesByPos[(item.levelitem.mX, item.levelitem.mY)] = item;
            tilesByIndex[index] = item;
            uiTools.setOnClick(itemHandle, () =>
            {
                ClickItem(item);
            });
        });
    }

    void ClickItem(GameItem item)
    {
        if (isPassed)
        {
            return;
        }
        GameLevelItem li = item.levelitem;
        taps[li.mIndex] = taps.TryGetValue(li.mIndex, out int n) ? n + 1 : 1;

        item.SetUpReverse(Vector2.zero);
        foreach (int d in li.mDirections)
        {
            GameItem next;
            if (tilesByPos.TryGetValue((li.mX + dirX[d], li.mY + dirY[d]), out next))
            {
                next.SetUpReverse(new Vector2(dirX[d], dirY[d]));
            }
        }

        CheckPass();
    }

    void CheckPass()
    {
        foreach (GameItem item in tilesByIndex.Values)
        {
            if (item.mColor == GameItem.reverseColor2)
            {
                return;
            }
        }
        isPassed = true;
        UserData.setLevelClear(lastLevelNum);

        bool lastOfScene = false;
        foreach (Vector2 range in GameConstance.sceneLevels.Values)
        {
            if ((int)range.y == lastLevelNum)
            {
                lastOfScene = true;
            }
        }
        // The pass dialog waits for the flip animation to end.
        passHandleId = AppMain.AddInvokeFunc(0.4f, () =>
        {
            passHandleId = -1;
            if (lastOfScene)
            {
                ScenePassWindow.Show();
            }
            else
            {
                LevelPassWindow.Show();
            }
        });
    }

    void ClickTip()
    {
        if (UserData.getUserCoin() >= Constance.tipCost)
        {
            UserData.changeUserCoin(-Constance.tipCost);
            ShowTip();
        }
        else
        {
            ShopWindow.Show(ShowTip);
        }
    }

    public void ShowTip()
    {
        // A tile still to tap has an odd count of solution steps plus player taps on it.
        List<int> order = new List<int>(level.steps);
        order.AddRange(taps.Keys);
        foreach (int index in order)
        {
            int count = level.steps.FindAll(s => s == index).Count;
            if (taps.ContainsKey(index))
            {
                count += taps[index];
            }
            if (count % 2 == 1 && tilesByIndex.ContainsKey(index))
            {
                tilesByIndex[index].SetTip();
                return;
            }
        }
    }
}

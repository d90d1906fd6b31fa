/*
 * Runs the app from one MonoBehaviour. Start restores the last scene id from player prefs (1 if
 * none), hooks the purchase result handler and opens the scene selector. Update ticks a static
 * list of frame-based timers and passes the Escape key to the back-key stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMain : MonoBehaviour
{
    class InvokeFunc
    {
        public int id, times;
        public float interval, left;
        public uiTools.Callback cb;
    }

    static List<InvokeFunc> invokeFuncs = new List<InvokeFunc>();
    /// <summary>
    /// Never reset, not even in Awake, so ids from AddInvokeFuncRepeat stay distinct for the whole
    /// run.
    /// </summary>
    static int lastId = 0;

    void Awake()
    {
        invokeFuncs.Clear();
        BackKeyManager.clearBackEvents();
    }

    void Start()
    {
        LevelSelectWindow.lastSceneId = CodePlayerPrefs.GetInt("lastSceneId", 1);
        PaymentWrap.SetResultHandler(OnPayResult);
        BackGroundManager.Instance.SetScene(LevelSelectWindow.lastSceneId);
        BackGroundManager.Instance.InBlur();
        SceneSelectWindow.Show();
    }

    void Update()
    {
        // Timers added by a callback start counting next frame; removed ones are skipped.
        foreach (var f in invokeFuncs.ToArray())
        {
            if (!invokeFuncs.Contains(f))
            {
                continue;
            }
            f.left -= Time.deltaTime;
            if (f.left > 0)
            {
                continue;
            }
            // Adding the interval keeps the cadence: with interval 0.5, a long frame that leaves
            // left at -0.1 gives 0.4.
            f.left += f.interval;
            // A times of 0 or less never counts down to zero here, so that timer repeats until
            // removed. A count that reaches zero removes the timer before its callback runs.
            if (f.times > 0 && --f.times == 0)
            {
                invokeFuncs.Remove(f);
            }
            f.cb();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackKeyManager.runBackEvent();
        }
    }

    static void OnPayResult(string iapId, bool paid)
    {
        PurchaseItem item = PurchaseItem.GetMetaByIapId(iapId);
        if (!paid || item == null)
        {
            Logs.Log("pay not done", iapId);
            return;
        }
        if (item.id == 5)
        {
            UserData.setUserIsRemoveAD(true);
        }
        else
        {
            UserData.changeUserCoin(item.getCoins);
        }
    }

    public static int AddInvokeFunc(float delay, uiTools.Callback cb)
    {
        return AddInvokeFuncRepeat(delay, cb, 1);
    }

    public static int AddInvokeFuncRepeat(float interval, uiTools.Callback cb, int times)
    {
        InvokeFunc f = new InvokeFunc { id = ++lastId, times = times, interval = interval, left = interval, cb = cb };
        invokeFuncs.Add(f);
        return f.id;
    }

    public static void RemoveInvokeFunc(int id)
    {
        invokeFuncs.RemoveAll(f => f.id == id);
    }
}

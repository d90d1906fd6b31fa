/*
 * Keeps the stack of main windows and sizes the UI root for the device. Awake registers this
 * component as the static root and picks the UIRoot reference size and camera size from the aspect
 * ratio. Main windows go through showWindow, which closes the current top, raises panelDepth and
 * pushes onto or rewinds the windows list. Child windows attach to the top window's childList, and
 * static windows stay outside both. closeWindow is the matching teardown: it runs callbacks,
 * undoes the depth and back-key registration for non-static windows, and destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class uiRoot : MonoBehaviour
{
    public static uiRoot root = null;

    /// <summary>
    /// Back stack of main windows; showWindow's rewind keeps at most one entry per runtime type,
    /// and the last entry is the current window.
    /// </summary>
    List<UIWindow> windows = new List<UIWindow>();

    /// <summary>
    /// Raised for each main or child window shown and lowered when a non-static one closes, so new
    /// panels draw above older ones.
    /// </summary>
    int panelDepth = 0;



    /// <summary>
    /// Read only for portrait screens: true fits a 640-wide reference, false a 1136-high one. At
    /// play time an aspect below 0.5624 sets it to true, and the field stays true.
    /// </summary>
    public bool manualWidth = true;

    void Awake()
    {
        uiRoot.root = this;
        if (Screen.width > 0 && Screen.height > 0)
        {
            // Aspect is width over height. For example, 1024x768 gives 1.333, so the landscape
            // branch first sets width 853, then overwrites it with 960 and fits both axes.
            // 1280x640 gives 2.0, which keeps a 1280x640 reference fitted by height only.
            float nowaspect = (float)Math.Max(Screen.width, 1) / Math.Max(Screen.height, 1);
            if (nowaspect <= 0.0f)
            {
                return;
            }
            UIRoot thisUIRoot = GetComponent<UIRoot>();
            if (nowaspect > 1.0f)
            {
                thisUIRoot.manualHeight = 640;
                thisUIRoot.manualWidth = (int)(nowaspect * 640.0f);
                if (nowaspect < 1.5f)
                {
                    thisUIRoot.fitHeight = true;
                    thisUIRoot.fitWidth = true;
                    thisUIRoot.manualWidth = 960;
                }
                else if (nowaspect > 1.78f)
                {
                    thisUIRoot.fitHeight = true;
                    thisUIRoot.fitWidth = false;
                }
                else
                {
                    thisUIRoot.fitHeight = true;
                    thisUIRoot.fitWidth = false;
                }

                // Half of the active height, which getScreenHeight rounds up to a multiple of 4,
                // so the camera's view spans the UI height.
                Camera.main.orthographicSize = uiTools.getScreenHeight() / 2.0f;
            }
            else
            {
                //这里是为了满足7讯等手机系统自带的虚拟按键(而这个虚拟按键和谐很坑爹，不能控制他对UI的比例影响)导致的屏幕可利用高度不够
                if (nowaspect < 0.5624f && Application.isPlaying)
                {
                    manualWidth = true;
                }

                if (manualWidth)
                {
                    thisUIRoot.manualWidth = 640;
                    // For example, 720x1440 gives aspect 0.5, which also forces manualWidth at
                    // play time. The result is a 640x1280 reference and an orthographic size of
                    // 640.
                    thisUIRoot.manualHeight = (int)(640.0f / nowaspect);
                    thisUIRoot.fitHeight = false;
                    thisUIRoot.fitWidth = true;

                    Camera.main.orthographicSize = (640.0f / nowaspect) / 2.0f;
                }
                else
                {
                    thisUIRoot.manualWidth = (int)(nowaspect * 1136.0f);
                    thisUIRoot.manualHeight = 1136;
                    thisUIRoot.fitHeight = true;
                    thisUIRoot.fitWidth = false;

                    Camera.main.orthographicSize = uiTools.getScreenHeight() / 2.0f;
                }
            }
            //编辑器模式下会出现修改保存后根节点scale变样情况，强制设置
            transform.localScale = Vector3.one;
        }
    }

    void Update()
    {
    }


    public T showWindow<T>(string prefabName) where T : UIWindow
    {
        T instance = createInstance<T>(prefabName);
        showWindow(instance);
        return instance;
    }

    public T showWindow<T>(T Instance) where T : UIWindow
    {
        // The outgoing top window and all its children close before the new one is placed.
        if (windows.Count > 0)
        {
            windows[windows.Count - 1].closewindow();
        }

        panelDepth++;
        // Panels with depth 100 or more keep their prefab depth; lower ones take the running
        // counter.
        if (Instance.GetComponent<UIPanel>().depth < 100)
            Instance.GetComponent<UIPanel>().depth = panelDepth;
        bool isHas = false;

        // Searching from the top for a window of the same runtime type turns a repeat into a
        // rewind. With [A, B, C], showing a new B drops C and replaces B, giving [A, B'].
        // Otherwise the instance is appended.
        for (int i = windows.Count - 1; i >= 0; i--)
        {
            if (windows[i].GetType().Equals(Instance.GetType()))
            {
                for (int k = windows.Count - 1; k > i; k--)
                {
                    windows.RemoveAt(k);
                }

                isHas = true;
                windows[i] = Instance;
                break;
            }
        }


        if (isHas == false)
        {
            windows.Add(Instance);
        }

        // Each shown window registers one back-key entry, and closeWindow unregisters one for each
        // non-static window.
        BackKeyManager.registerBackEvent(uiTools.NullCallback);
        Instance.OnShow();

        return Instance;
    }

    public T showChildWindow<T>(string prefabName) where T : UIWindow
    {
        T instance = createInstance<T>(prefabName);
        showChildWindow(instance);
        return instance;
    }

    public T showChildWindow<T>(T Instance) where T : UIWindow
    {
        panelDepth++;
        if (Instance.GetComponent<UIPanel>().depth < 100)
            Instance.GetComponent<UIPanel>().depth = panelDepth;
        BackKeyManager.registerBackEvent(uiTools.NullCallback);
        Instance.isChild = true;
        // A child is tied to the current top main window, so that window's closewindow also closes
        // it. With no main window the child is tracked nowhere, and it never enters windows.
        if (windows.Count > 0)
        {
            UIWindow window = windows[windows.Count - 1];
            {
                window.childList.Add(Instance);
            }
        }

        Instance.OnShow();
        return Instance;
    }

    public T showStaticWindow<T>(string prefabName) where T : UIWindow
    {
        T instance = createInstance<T>(prefabName);
        showStaticWindow(instance);
        return instance;
    }

    public T showStaticWindow<T>(T Instance) where T : UIWindow
    {
        // Static windows touch neither panelDepth nor the back-key registry, and closeWindow skips
        // undoing them.
        Instance.isStatic = true;
        Instance.OnShow();

        return Instance;
    }

    public T createInstance<T>(string prefabName) where T : UIWindow
    {
        // Prefabs load from the Resources path "UI/" plus the name and are parented under this
        // root at its origin; wndName records that name.
        GameObject go = (GameObject)Resources.Load("UI/" + prefabName);
        GameObject uiobj = UnityEngine.Object.Instantiate(go, this.transform);
        T ret = uiobj.GetComponent<T>();
        ret.wndName = prefabName;
        uiobj.transform.localPosition = Vector3.zero;
        return ret;
    }

    public void backToLastWindow()
    {
        // With one window or none, there is nothing behind the current one.
        if(windows.Count <= 1)
        {
            return;
        }
        // Invokes a static parameterless Show on the previous window's type; windows itself is
        // left unchanged here.
        windows[windows.Count - 2].GetType().GetMethod("Show").Invoke(null,null);
    }

    public void TraceBackList()
    {
        foreach (UIWindow wind in windows)
        {
            Logs.Log(wind.GetType().Name);
        }
    }

    public void closeWindow<T>(T wind) where T : UIWindow
    {
        if (wind == null) return;
        // Callbacks run before OnClose, and the list is cleared so they fire only once.
        if (wind.closeCallbacks.Count > 0)
        {
            foreach (uiTools.Callback cb in wind.closeCallbacks)
            {
                cb();
            }
            wind.closeCallbacks.Clear();
        }
        wind.OnClose();
        if (wind.isStatic == false)
        {
            BackKeyManager.unregisterBackEvent();
            panelDepth--;
        }
        UnityEngine.Object.Destroy(wind.gameObject);
    }

    public UIWindow getCurrentMainWindow()
    {
        // With an empty stack the index is -1 and the list indexer throws.
        return windows[windows.Count-1];
    }



}

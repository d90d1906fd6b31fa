/*
 * Base class for windows that uiRoot shows and closes. uiRoot sets isChild, isStatic and wndName
 * and fills childList when it shows a window, and it reads closeCallbacks when it destroys one.
 * Closing walks childList depth-first, so children close before their parent, then reaches the
 * runtime type's Close method by reflection. The animation helpers attach the callback to a timed
 * tween and broadcast a message so that components in the hierarchy can animate alongside.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIWindow : MonoBehaviour
{
    /// <summary>
    /// Set by uiRoot.showChildWindow; it decides whether BackOrClose closes this window itself or
    /// asks the root to step back.
    /// </summary>
    [HideInInspector]
    public bool isChild = false;
    [HideInInspector]
    public bool isStatic = false;
    [HideInInspector]
    public List<UIWindow> childList = new List<UIWindow>();
    [HideInInspector]
    public string wndName = string.Empty;


	/// <summary>
	/// uiRoot.closeWindow runs each of these once, before OnClose, and then clears the list.
	/// </summary>
	public List<uiTools.Callback> closeCallbacks = new List<uiTools.Callback>();

    public virtual void OnShow()
    {

    }

    public virtual void OnClose()
    {

    }


    /// <summary>
    /// 关闭界面
    /// </summary>
    public void BackOrClose()
    {
        if (this.isChild == true)
        {
            this.closewindow();
        }
        else
        {
            uiRoot.root.backToLastWindow();
        }
    }

    /// <summary>
    /// Children are closed recursively first, so a nested chain unwinds from the deepest window;
    /// null entries are skipped.
    /// </summary>
    public void closewindow()
    {
        foreach (UIWindow window in childList)
        {
            if (window != null)
            {
                window.closewindow();
            }
        }
        // Emptied so a later call does not close the same children again.
        childList.Clear();
        GetType().GetMethod("Close").Invoke(this, null);//这是为了让所有的类型的窗口调用自己的Close方法，会确保它调用的是子类调用父类
    }



    public void AddOnCloseFunc(uiTools.Callback callback)
    {
        closeCallbacks.Add(callback);
    }

    /// <summary>
    /// The callback is attached to the tween's OnComplete for animTime. The broadcast lets any
    /// component under this object run its own enter animation, and DontRequireReceiver keeps the
    /// call silent when nothing handles it. The other three helpers follow the same pattern with
    /// their own message names.
    /// </summary>
    protected virtual void EnterAnim(uiTools.Callback callback = null, float animTime = 0.3f)
	{
		TweenNull.Add(this.gameObject, animTime).OnComplete += delegate
		{
			if (callback != null)
			{
				callback();
			}
		};
		this.gameObject.BroadcastMessage("OnEnterAnim", SendMessageOptions.DontRequireReceiver);
	}

    protected virtual void EnterAnim2(uiTools.Callback callback = null, float animTime = 0.3f)
	{
		TweenNull.Add(this.gameObject, animTime).OnComplete += delegate
		{
			if (callback != null)
			{
				callback();
			}
		};
		this.gameObject.BroadcastMessage("OnEnterAnim2", SendMessageOptions.DontRequireReceiver);
	}

    public virtual void CloseWindow(uiTools.Callback callback = null, float animTime = 0.2f)
	{
		TweenNull.Add(this.gameObject, animTime).OnComplete += delegate
		{
			if (callback != null)
			{
				callback();
			}
		};
		this.gameObject.BroadcastMessage("OnCloseAnim", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void CloseWindow2(uiTools.Callback callback = null, float animTime = 0.2f)
    {
        TweenNull.Add(this.gameObject, animTime).OnComplete += delegate
        {
            if (callback != null)
            {
                callback();
            }
        };
        this.gameObject.BroadcastMessage("OnCloseAnim2", SendMessageOptions.DontRequireReceiver);
    }

}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// having some ui tools methods
/// </summary>
public class uiTools
{
    public delegate void BoolCallback(bool b);
    public delegate void Callback();
    public delegate void DictionaryCallback(Dictionary<object, object> dic);
    public delegate void FloatCallback(float f);
    public delegate void GameObjectCallback(GameObject g);
    public delegate void IntBoolCallback(int i, bool b);
    public delegate void IntCallback(int i);
    public delegate void ParamCallback(params object[] pars);
    public delegate void StringCallback(String str);
    /// <summary>
    /// setting local x of Transform
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    public static void setLocalPositionX(Transform trans, float dx)
    {
        Vector3 pos = trans.localPosition;
        pos.x = dx;
        trans.localPosition = pos;
    }

    /// <summary>
    /// setting local x of gameobject
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    public static void setLocalPositionX(GameObject trans, float dx)
    {
        setLocalPositionX(trans.transform, dx);
    }

   

    /// <summary>
    /// setting local y of Transform
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dy">y value</param>
    public static void setLocalPositionY(Transform trans, float dy)
    {
        Vector3 pos = trans.localPosition;
        pos.y = dy;
        trans.localPosition = pos;
    }

    /// <summary>
    /// setting local y of gameobject
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dy">y value</param>
    public static void setLocalPositionY(GameObject trans, float dy)
    {
        setLocalPositionY(trans.transform, dy);
    }

    /// <summary>
    /// setting local x,y of Transform
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    /// <param name="dy">y value</param>
    public static void setLocalPositionXY(Transform trans, float dx, float dy)
    {
        Vector3 pos = trans.localPosition;
        pos.x = dx;
        pos.y = dy;
        trans.localPosition = pos;
    }

    /// <summary>
    /// setting local x,y of gameobject
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    /// <param name="dy">y value</param>
    public static void setLocalPositionXY(GameObject trans, float dx, float dy)
    {
        setLocalPositionXY(trans.transform, dx, dy);
    }


    /// <summary>
    /// change local x of Transform
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    public static void changeLocalPositionX(Transform trans, float dx)
    {
        Vector3 pos = trans.localPosition;
        pos.x += dx;
        trans.localPosition = pos;
    }

    /// <summary>
    /// change local x of gameobject
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    public static void changeLocalPositionX(GameObject trans, float dx)
    {
        changeLocalPositionX(trans.transform, dx);
    }

 

    /// <summary>
    /// change local y of Transform
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dy">y value</param>
    public static void changeLocalPositionY(Transform trans, float dy)
    {
        Vector3 pos = trans.localPosition;
        pos.y += dy;
        trans.localPosition = pos;
    }

    /// <summary>
    /// change local y of gameobject
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dy">y value</param>
    public static void changeLocalPositionY(GameObject trans, float dy)
    {
        changeLocalPositionY(trans.transform, dy);
    }

    /// <summary>
    /// change local x,y of Transform
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    /// <param name="dy">y value</param>
    public static void changeLocalPositionXY(Transform trans, float dx, float dy)
    {
        Vector3 pos = trans.localPosition;
        pos.x += dx;
        pos.y += dy;
        trans.localPosition = pos;
    }

    /// <summary>
    /// change local x,y of gameobject
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dx">x value</param>
    /// <param name="dy">y value</param>
    public static void changeLocalPositionXY(GameObject trans, float dx, float dy)
    {
        changeLocalPositionXY(trans.transform, dx, dy);
    }


    /// <summary>
    /// setting local z rotation of Transform
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dz">z value(degree)</param>
    public static void setLocalRotationZ(Transform trans, float dz)
    {
        // The rotation is rebuilt from Euler angles, so x and y come back normalised to 0..360.
        // They can differ from the inspector values while describing the same rotation.
        Vector3 describe = trans.localRotation.eulerAngles;
        describe.z = dz;
        trans.localRotation = Quaternion.Euler(describe);
    }

    /// <summary>
    /// setting local z rotation of gameobject
    /// </summary>
    /// <param name="trans">transform</param>
    /// <param name="dz">z value(degree)</param>
    public static void setLocalRotationZ(GameObject trans, float dz)
    {
        setLocalRotationZ(trans.transform, dz);
    }

  
    /// <summary>
    /// get the event listener of an object
    /// </summary>
    /// <param name="ob">target gameobject</param>
    /// <returns>the event listener</returns>
    public static UIEventListener getEventListener(GameObject ob)
    {
        // Returns null for a null object. Otherwise it makes sure a listener exists.
        if (ob == null)
        {
            return null;
        }

        UIEventListener el = ob.GetComponent<UIEventListener>();
        if (el == null)
            el = ob.AddComponent<UIEventListener>();

        //2D部分
        if (ob.GetComponent<Collider2D>() == null)
        {
            BoxCollider2D boxCollider = ob.GetComponent<BoxCollider2D>();
            UIWidget widget = ob.GetComponent<UIWidget>();
            if (boxCollider == null && widget != null)
            {
                boxCollider = ob.AddComponent<BoxCollider2D>();
                widget.autoResizeBoxCollider = true;
                widget.ResizeCollider();
            }
        }
  
        

        return el;
    }

  

    /// <summary>
    /// set the onclick listener of gameobject
    /// </summary>
    /// <param name="obj">target event listener</param>
    /// <param name="cbk">the callback delegate</param>
    public static void setOnClick(GameObject obj, Callback cbk)
    {
        // With a UIButton, the callback goes on the button's onClick list. Otherwise it goes on
        // the event listener. Each call adds another handler, so calling twice makes cbk run twice
        // per tap.
        if (obj.GetComponent<UIButton>() != null)
        {
            obj.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                if (cbk != null)
                {
                    cbk();
                }
            }));
        }
        else
        {
            getEventListener(obj).onClick += delegate(GameObject a)
            {
                if (cbk != null)
                {
                    cbk();
                }
            };
        }
        
    }

    /// <summary>
    /// set the onclick listener of gameobject
    /// </summary>
    /// <param name="obj">target event listener</param>
    /// <param name="cbk">the callback delegate</param>
    public static void setOnClick(UIButton obj, Callback cbk)
    {
        if (obj != null)
        {
            obj.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                if (cbk != null)
                {
                    cbk();
                }
            }));
        }
        else
        {
            setOnClick(obj.gameObject, cbk);
        }

    }


    /// <summary>
    /// clear the onclick listener of gameobject
    /// </summary>
    /// <param name="obj">target event listener</param>
    public static void clearOnClick(GameObject obj)
    {
        if (obj.GetComponent<UIButton>() != null)
        {
            obj.GetComponent<UIButton>().onClick.Clear();
        }
        else
        {
            // Sets an empty delegate instead of null, dropping every click handler added through
            // setOnClick.
            UIEventListener.VoidDelegate nullcbk = delegate { };
            getEventListener(obj).onClick = nullcbk;
        }
        
    }

    /// <summary>
    /// clear the onclick listener of gameobject
    /// </summary>
    /// <param name="obj">target event listener</param>
    public static void clearOnClick(UIButton obj)
    {
        if (obj.GetComponent<UIButton>() != null)
        {
            obj.GetComponent<UIButton>().onClick.Clear();
        }
        else
        {
            uiTools.clearOnClick(obj.gameObject);
        }

    }

    /// <summary>
    /// set the onPress listener of gameobject
    /// </summary>
    /// <param name="obj">target event listener</param>
    /// <param name="cbk">the callback delegate</param>
    public static void setOnPress(GameObject obj, BoolCallback cbk)
    {
    
            // tof is true when the press goes down and false on release. Handlers accumulate until
            // clearOnPress.
            getEventListener(obj).onPress += delegate(GameObject go, bool tof)
            {
                if (cbk != null)
                {
                    cbk(tof);
                }
            };
    
    }


    /// <summary>
    /// clear the onPress listener of gameobject
    /// </summary>
    /// <param name="obj">target event listener</param>
    public static void clearOnPress(GameObject obj)
    {
        UIEventListener.BoolDelegate nullcbk = delegate { };
        getEventListener(obj).onPress = nullcbk;
    }

    /// <summary>
    /// reset and update anchors of a widget
    /// </summary>
    /// <param name="obj">target widget</param>
    public static void ResetAndUpdateAnchors(GameObject obj)
    {
        UIWidget widget = obj.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.ResetAndUpdateAnchors();
            // After the reset, anchors are detached unless the widget updates them every frame.
            // The widget then keeps its computed rect and no longer follows its targets.
            if (widget.updateAnchors != UIRect.AnchorUpdate.OnUpdate)
            {
                widget.leftAnchor.target = null;
                widget.rightAnchor.target = null;
                widget.topAnchor.target = null;
                widget.bottomAnchor.target = null;
            }
        }
    }

    /// <summary>
    /// reset and update anchors of all childrens of a widget
    /// </summary>
    /// <param name="obj">parent widget</param>
    public static void ResetAndUpdateAnchorsInChildren(GameObject obj)
    {
        // Includes obj's own widget, but only active objects are returned.
        UIWidget[] Widgets = obj.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in Widgets)
        {
            if (widget != null)
            {
                widget.ResetAndUpdateAnchors();
                if (widget.updateAnchors != UIRect.AnchorUpdate.OnUpdate)
                {
                    widget.leftAnchor.target = null;
                    widget.rightAnchor.target = null;
                    widget.topAnchor.target = null;
                    widget.bottomAnchor.target = null;
                }
            }
        }
    }

    public static float getScreenWidth()
    {
        float fRatio = (float)Screen.width / Screen.height;
        // Width derived from height and screen ratio, rounded up to a multiple of 4. With a height
        // of 640 and a 1136x640 screen, 640 × 1.775 = 1136.
        return Mathf.Ceil(getScreenHeight() * fRatio / 4.0f) * 4.0f;
    }

    public static float getScreenHeight()
    {
        // Requires uiRoot.root to be set by its Awake first.
        return Mathf.Ceil(uiRoot.root.GetComponent<UIRoot>().activeHeight / 4f) * 4.0f;
    }

    static void nc()
    {
        
    }

    /// <summary>
    /// Shared no-op, used as the registered back event and as a default callback.
    /// </summary>
    public static Callback NullCallback = new Callback(nc);
}

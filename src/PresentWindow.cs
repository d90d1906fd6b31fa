/*
 * Shows the gift result dialog as a child window. Show(true) reveals the spOk panel and
 * Show(false) the spWait panel; the choice is stored on the instance before showing so OnShow can
 * read it. Every button and the back key close the dialog. btnCancel also plays a rewarded video
 * tagged "present" and adds presentGetTip coins through its completion callback. A "present_get"
 * event is logged on each opening.
 */
using System.Collections.Generic;
using UnityEngine;

public class PresentWindow : UIWindow
{
    bool isok;
    //init member
    static PresentWindow Instance;

    public GameObject spBg;
    public GameObject spWait;
    public UIButton btnWaitOk;
    public GameObject spOk;
    public UIButton btnOk;
    public UIButton btnCancel;

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
    void Update ()
    {
		
	}

    //static
    public static PresentWindow Show(bool isok)
    {
        Instance = uiRoot.root.createInstance<PresentWindow>("PresentWindow");
        Instance.isok = isok;
        uiRoot.root.showChildWindow<PresentWindow>(Instance);
        return Instance;
    }
    public void Close()
    {
        // Closes this instance rather than the static one, so each handler closes its own dialog.
        uiRoot.root.closeWindow<PresentWindow>(this);
        Instance = null;
    }

    //override
    public override void OnShow()
    {

        btnWaitOk.onClick.Add(new EventDelegate(() =>
        {
            Close();
        }));
        btnOk.onClick.Add(new EventDelegate(() =>
        {
            Close();
        }));
        btnCancel.onClick.Add(new EventDelegate(() =>
        {
            Close();
            // show ad;
            ADWrap.ShowVideo(() =>
            {
                UserData.changeUserCoin(Constance.presentGetTip);
                Close();
            }, "present");
        }));


        spOk.SetActive(isok);
        spWait.SetActive(!isok);

        SDKUtilsWrap.SdkLogEvent("present_get", new Dictionary<string, string>());

        BackKeyManager.registerBackEvent(() =>
        {
            Close();
        });

        EnterAnim(null, 0.3f);
    }
    public override void OnClose()
    {
        BackKeyManager.unregisterBackEvent();
    }    
}

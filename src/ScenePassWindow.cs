/*
 * Shows the scene-cleared popup as a child window, filling the localised "sceneCleared" text with
 * the name of LevelSelectWindow.lastSceneId. The continue button and the back key both play the
 * 0.2-second close animation. After it they close this popup, open scene selection and restore the
 * background blur. While the popup is open the background music is halved and the embedded
 * PresentModel runs, raising the gift popup after the entrance animation.
 */
using UnityEngine;

public class ScenePassWindow : UIWindow
{
    static ScenePassWindow Instance;

    public GameObject btnGoon;
    public UILabel labelTip;
    public PresentModel modelPresent;

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update()
    {
        
    }

    //static
    public static ScenePassWindow Show()
    {
        Instance = uiRoot.root.showChildWindow<ScenePassWindow>("ScenePassWindow");        
        return Instance;
    }
    public static void Close()
    {
        uiRoot.root.closeWindow<ScenePassWindow>(Instance);
        Instance = null;
    }
    //override
    public override void OnShow()
    {
        // The key is "SceneName" plus the id, as in LevelSelectWindow, so scene 2 reads
        // "SceneName2".
        string sceneName = GameLocalizationWrap.Get("SceneName" + LevelSelectWindow.lastSceneId);
        labelTip.text = string.Format(GameLocalizationWrap.Get("sceneCleared"), sceneName);
        uiTools.setOnClick(btnGoon, () =>
        {
            CloseWindow(() =>
            {
                // Unlike LevelPassWindow, the next window opens only inside the close callback,
                // once this one is closed.
                Close();
                SceneSelectWindow.Show();
                BackGroundManager.Instance.InBlur();
            }, 0.2f);            
        });

        BackKeyManager.registerBackEvent(() =>
        {
            CloseWindow(() =>
            {
                Close();
                SceneSelectWindow.Show();
                BackGroundManager.Instance.InBlur();
            }, 0.2f);
        });

        soundManager.ChangeBGMHalf();
        modelPresent.OnShow();
        EnterAnim(() =>
        {
            modelPresent.CheckPresent();
        }, 0.3f);
    }
    public override void OnClose()
    {
        BackKeyManager.unregisterBackEvent();
        soundManager.ChangeBGMNoHalf();
        modelPresent.OnClose();
    }
}

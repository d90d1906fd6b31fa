/*
 * Shows the end-of-level popup as a child window. Restart replays GameMainWindow.lastLevelNum,
 * while continue and the back key both load lastLevelNum + 1. Each action starts the 0.2-second
 * close animation and asks for the level straight away, so the level is requested before Close
 * runs. While the popup is open, the background music is halved and the embedded PresentModel
 * runs; OnClose undoes both.
 */
using UnityEngine;

public class LevelPassWindow : UIWindow
{
    static LevelPassWindow Instance;

    public GameObject btnRestart;
    public GameObject btnGoon;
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
    public static LevelPassWindow Show()
    {
        // Close acts on whichever window was stored here last.
        Instance = uiRoot.root.showChildWindow<LevelPassWindow>("LevelPassWindow");        
        return Instance;
    }
    public static void Close()
    {
        uiRoot.root.closeWindow<LevelPassWindow>(Instance);
        Instance = null;
    }
    //override
    public override void OnShow()
    {
        uiTools.setOnClick(btnRestart, () =>
        {
            CloseWindow(() =>
            {
                Close();
            }, 0.2f);
            GameMainWindow.ShowLevel(GameMainWindow.lastLevelNum);
        });
        uiTools.setOnClick(btnGoon, () =>
        {
            CloseWindow(() =>
            {
                Close();
            }, 0.2f);
            // Continue and the back key share this target, so with lastLevelNum 5 both open level
            // 6.
            GameMainWindow.ShowLevel(GameMainWindow.lastLevelNum+1);
            
        });
        BackKeyManager.registerBackEvent(() =>
        {
            CloseWindow(() =>
            {
                Close();
            }, 0.2f);
            GameMainWindow.ShowLevel(GameMainWindow.lastLevelNum + 1);
        });
        soundManager.ChangeBGMHalf();

        modelPresent.OnShow();
        // The gift check runs only after the 0.3-second entrance animation has completed.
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

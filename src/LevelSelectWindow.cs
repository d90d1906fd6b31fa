/*
 * Shows the levels of one scene as swipeable pages of 12 buttons, and lets a long press preview a
 * level's item grid. ShowScene records the scene in lastSceneId, which also persists it. OnShow
 * then colours the window, fills the pages and starts the gift model. Unlocked levels open on
 * click. A press held for 0.6 seconds schedules ShowPreview, and releasing either cancels the
 * pending timer or hides the preview. isPreviewShowed swallows the click that follows a preview
 * release, and isShow keeps HidePreview from running twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectWindow : UIWindow
{
    static LevelSelectWindow Instance;
    /// <summary>
    /// SetLevels looks up anchors "pos1" to "pos12" on each page, one per slot, so each page
    /// template needs that many.
    /// </summary>
    int levelsPerPage = 12;
    public GameObject btnBack;
    public UILabel labelLevelName;
    public PresentModel modelPresent;

    [HideInInspector]
    public int sceneId;

    public UIScrollViewTool scrollview;

    public List<UISprite> addColorSps;

    public GameObject spsv;
    public UIScrollViewTool scrollView;

    bool isShow;
    /// <summary>
    /// Set when the preview fade-in finishes and cleared a moment after release, so the click
    /// raised by that release is ignored.
    /// </summary>
    bool isPreviewShowed;
    /// <summary>
    /// Id of the pending 0.6-second press timer, or -1 when none is pending. The release handler
    /// uses it to choose between cancelling the timer and hiding an open preview.
    /// </summary>
    int previewHandleId = -1;

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update()
    {
        
    }

    //static
    public static LevelSelectWindow Show()
    {        
        return ShowScene(lastSceneId);
    }

    static int _lastSceneId;
    /// <summary>
    /// Every assignment also writes the value under the "lastSceneId" key, while the getter reads
    /// only the static field.
    /// </summary>
    public static int lastSceneId
    {
        set
        {
            _lastSceneId = value;
            CodePlayerPrefs.SetInt("lastSceneId", _lastSceneId);
        }
        get
        {
            return _lastSceneId;
        }
    }

    /// <summary>
    /// sceneId is set on the new instance before showWindow, so the scene is in place when the
    /// window appears.
    /// </summary>
    public static LevelSelectWindow ShowScene(int sceneId)
    {
        Instance = uiRoot.root.createInstance<LevelSelectWindow>("LevelSelectWindow");
        lastSceneId = sceneId;
        Instance.sceneId = sceneId;
        uiRoot.root.showWindow<LevelSelectWindow>(Instance);
        return Instance;
    }
    public static void Close()
    {
        uiRoot.root.closeWindow<LevelSelectWindow>(Instance);
        Instance = null;
    }

    //override
    public override void OnShow()
    {
        uiTools.setOnClick(btnBack, () =>
        {
            CloseWindow2(() =>
            {
                uiRoot.root.backToLastWindow();
                BackGroundManager.Instance.InBlur();
            }, 0.2f);
        });


        PreSetColor();

        labelLevelName.text = GameLocalizationWrap.Get("SceneName" + sceneId.ToString());
        SetLevels();
        modelPresent.OnShow();
        BackKeyManager.registerBackEvent(() =>
        {
            CloseWindow2(() =>
            {
                uiRoot.root.backToLastWindow();
                BackGroundManager.Instance.InBlur();
            }, 0.2f);
        });

        EnterAnim(() =>
        {
            modelPresent.CheckPresent();
        }, 0.3f);
    }
    public override void OnClose()
    {
        BackKeyManager.unregisterBackEvent();
        // Removes a press timer still counting down, so it cannot open a preview after the window
        // has closed.
        if (previewHandleId >= 0)
        {
            AppMain.RemoveInvokeFunc(previewHandleId);
        }
        modelPresent.OnClose();
    }

    /// <summary>
    /// Builds one page per 12 levels of the scene and clones the page's item template into each
    /// slot. It marks levels past the player's current level as locked and the current level as
    /// highlighted, then scrolls to the page that holds the current level.
    /// </summary>
    public void SetLevels()
    {
        // x holds the scene's first level and y its last, both inclusive.
        int levelStart = (int)(GameConstance.sceneLevels[sceneId].x);
        int levelEnd = (int)(GameConstance.sceneLevels[sceneId].y);
        // With levels 1 to 30 there are 30 levels, and 30 / 12 = 2.5 rounds up to 3 pages, the
        // last of which holds 6 levels.
        int pages = (int)Mathf.Ceil((float)(levelEnd - levelStart + 1) / levelsPerPage);

        List<int> pageIds = new List<int>();
        for (int i = 0; i < pages; i++)
        {
            pageIds.Add(i);
        }

        // Levels above this id count as locked, and this id itself is the furthest playable level.
        int levelCurrent = GamePlay.Instance.GetCurrentLevelId();
        List<GameObject> pageGos = new List<GameObject>();
        int currentPageId = 0;
        // The CenterOn call below indexes pageGos by page id, which relies on this callback
        // running for pages 0, 1, 2 in order.
        scrollview.Init(pageIds, (int id, GameObject itemHandle) =>
        {
            pageGos.Add(itemHandle);

            GameObject itemTemplate = ControllerTable.GetObject(itemHandle, "item");

            for (int p = 0; p < levelsPerPage; p++)
            {
                // Slot p on page id holds level levelStart + p + 12 × id. With levelStart 1, slot
                // 3 on page 2 is level 28. The loop stops at the first number past levelEnd,
                // leaving later slots empty.
                int levelNum = levelStart + p + levelsPerPage * id;
                if (levelNum > levelEnd)
                {
                    break;
                }

                Transform pos = ControllerTable.GetObject(itemHandle, "pos" + (p + 1).ToString()).transform;

                GameObject item = GameObject.Instantiate<GameObject>(itemTemplate, pos);
                item.SetActive(true);
                // Centres the clone on its slot anchor.
                uiTools.setLocalPositionXY(item, 0, 0);
                UILabel labelLevel = ControllerTable.GetObject(item, "labelLevel").GetComponent<UILabel>();

                GameObject spLock = ControllerTable.GetObject(item, "spLock");
                GameObject spCurrent = ControllerTable.GetObject(item, "spCurrent");

                spLock.SetActive(levelNum > levelCurrent);
                spCurrent.SetActive(levelNum == levelCurrent);

                labelLevel.text = levelNum.ToString();

                // A press starts a 0.6-second timer that shows the preview only for an unlocked
                // level. A release cancels the timer if it has not fired. Once the timer has fired
                // and reset the id to -1, a release hides the preview instead.
                uiTools.setOnPress(item, (press)=>
                {
                    if (press)
                    {
                        previewHandleId = AppMain.AddInvokeFunc(0.6f, () =>
                        {
                            previewHandleId = -1;
                            if (levelNum > levelCurrent)
                            {
                                return;
                            }
                            ShowPreview(levelNum);
                        });
                    }
                    else
                    {
                        if (previewHandleId >= 0)
                        {
                            AppMain.RemoveInvokeFunc(previewHandleId);
                        }
                        else
                        {
                            HidePreview();
                        }

                        if (isPreviewShowed)
                        {
                            // The flag is cleared after a tiny delay rather than at once, so the
                            // click raised by this same release still sees it and does not open
                            // the level.
                            AppMain.AddInvokeFunc(0.001f, ()=>
                            {
                                isPreviewShowed = false;
                            });
                        }

                    }
                    
                });
                
                uiTools.setOnClick(item, () =>
                {
                    // A click that ends a preview does nothing, and locked levels never open.
                    if (isPreviewShowed)
                    {
                        return;
                    }
                    if (levelNum > levelCurrent)
                    {
                        return;
                    }
                    CloseWindow(() =>
                    {
                        GameMainWindow.ShowLevel(levelNum);
                    }
                    , 0.2f);
                });
                if (levelNum == levelCurrent)
                {
                    currentPageId = id;
                }
              
            }
            
         });
        
        // Page 0 is where the view starts, so centring runs only when the current level sits on a
        // later page.
        if (currentPageId != 0) {
            float springStrength = scrollview.getCenterOnChild().springStrength;
            // The spring is raised to 20 for a quick jump, and the saved strength is restored once
            // centring finishes.
            scrollview.getCenterOnChild().springStrength = 20f ;
            scrollview.getCenterOnChild().Recenter();
            scrollview.getCenterOnChild().CenterOn(pageGos[currentPageId].transform);
            scrollview.getCenterOnChild().onFinished += () => {
                scrollview.getCenterOnChild().springStrength = springStrength;
            };
        }

    }
    /// <summary>
    /// Tints the shadow effect on the preview grid's item template, and every sprite in
    /// addColorSps, with the scene's colour from GameConstance.sceneColors.
    /// </summary>
    public void PreSetColor()
    {
        scrollView._item.GetComponent<GameItem>().sprite.GetComponent<AddShadowEffectFunction>().effectColor = GameConstance.sceneColors[lastSceneId];
        foreach (var item in addColorSps)
        {
            item.color = GameConstance.sceneColors[sceneId];
        }
    }

    //Preview
    public void ShowPreview(int levelNum)
    {
        // Fills the preview grid for the level. Over 0.2 seconds the title slides to x -30 while
        // fading out, and spsv slides from 30 to 0 while fading in. isPreviewShowed turns true
        // only when that fade-in completes.
        SetupLevels(levelNum);
        TweenX.Add(labelLevelName.gameObject, 0.2f, -30);
        TweenA.Add(labelLevelName.gameObject, 0.2f, 0f);

        TweenX.Add(spsv, 0.2f, 0).From(30);

        TweenA.Add(spsv, 0.2f, 1f).From(0f).Then(()=>
            {
                isPreviewShowed = true;
            });

        // isShow is set at once, unlike isPreviewShowed, so a release during the fade-in can still
        // hide the preview.
        isShow = true;
    }

    public void HidePreview()
    {
        // Reverses ShowPreview's tweens, and only when a preview was shown.
        if (!isShow)
        {
            return;
        }
        isShow = false;
        TweenX.Add(labelLevelName.gameObject, 0.2f, 0).From(30);
        TweenA.Add(labelLevelName.gameObject, 0.2f, 1f).From(0f);

        TweenX.Add(spsv, 0.2f, -30);
        TweenA.Add(spsv, 0.2f, 0f);

    }

    public void SetupLevels(int levelNum)
    {
        GameLevel level = GamePlay.Instance.GetLevel(levelNum);

        Dictionary<int, GameLevelItem> levelitems = level.GetItems();

        // The grid takes the level's column count, and each cell is initialised from the level
        // item stored under the key the scroll tool passes as index.
        scrollView.SetGridLimit(level.itemCol);

        List<int> itemIds = new List<int>();
        foreach (var key in levelitems.Keys)
        {
            itemIds.Add(key);
        }
        UIScrollViewTool.Init(scrollView, itemIds, (int index, GameObject itemHandle) =>
        {
            GameItem item = itemHandle.GetComponent<GameItem>();
            item.init(levelitems[index]);
        });
    }

}

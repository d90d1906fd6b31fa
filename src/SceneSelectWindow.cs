/*
 * Drives the scene-selection carousel. OnShow fills in each scene card's lock state and
 * cleared-level count, wires the clicks, jumps to the last chosen scene and plays the entry
 * animation. Every frame, Update asks the scroll view which card is centered. When that card
 * differs from currentId, ChangeCurrentItem fades the old highlight out, fades the new one in and
 * swaps the title. It also informs the background and LevelSelectWindow. The anim flag blocks
 * selection changes and starts while an animation runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneSelectWindow : UIWindow {
	private static SceneSelectWindow Instance;

	//----------

	public List<GameObject> scenes = new List<GameObject>();
	
	//----------

	public UIScrollViewTool scrollview;
	public UILabel labelScene;

	public GameObject btnMenu;
	public GameObject btnStart;

	public PresentModel modelPresent;

	public GameObject _model;

	/// <summary>
	/// The 1-based id of the highlighted scene, matching scenes[currentId - 1]. It starts at 0,
	/// which CancelCurrentItem and SetCurrentItem treat as nothing selected.
	/// </summary>
	private int currentId;

	/// <summary>
	/// True during the 0.45-second entry animation; clicks and selection changes are ignored until
	/// it clears.
	/// </summary>
	private bool anim;

	void Start(){}

	void Update(){
		ScrollViewItem item = scrollview.currentCenterItem();
		// currentId changes only when ChangeCurrentItem passes its anim check, so a change skipped
		// during the entry animation is picked up on the first frame after it.
		if(item != null && item.ItemId != currentId){
			ChangeCurrentItem(item.ItemId);
		}
	}

	//----------

	public static SceneSelectWindow Show(){
		Instance = uiRoot.root.showWindow<SceneSelectWindow>("SceneSelectWindow");
		return Instance;
	}
	
	public static void Close(){
		uiRoot.root.closeWindow<SceneSelectWindow>(Instance);
		Instance = null;
	}

	/// <summary>
	/// Makes only the first highlight use the fill sweep.
	/// </summary>
	private bool isfirst = true;

	public override void OnShow(){
		List<ScrollViewItem> scrollViewItems = new List<ScrollViewItem>();
		//创建地图选择项
		for(int i = 0; i < scenes.Count; ++i){
			GameObject scene = scenes[i];
			int sceneId = i + 1;
			
			GameObject tex = ControllerTable.GetObject(scene, "tex");
			GameObject spLock = ControllerTable.GetObject(scene, "spLock");
			GameObject labelAll = ControllerTable.GetObject(scene, "labelAll");
			GameObject labelCur = ControllerTable.GetObject(scene, "labelCur");
			
			//关卡是否开启
			bool sopen = true;
			// A scene opens once the last level of the previous scene is cleared; for sceneId 3
			// that is level sceneLevels[2].y. Scene 1 is always open.
			if(sceneId > 1){
				Vector2 preSceneLevel = GameConstance.sceneLevels[sceneId - 1];
				sopen = UserData.isLevelClear((int)preSceneLevel.y);
			}
			
			spLock.SetActive(!sopen);
			if(!sopen){
				tex.GetComponent<UITexture>().color = new Color(0.5f, 0.5f, 0.5f);
			}
			
			// x holds the first level and y the last, inclusive, so a range of 21 to 40 shows
			// "/20".
			Vector2 range = GameConstance.sceneLevels[sceneId];
			int minLevel = (int)range.x;
			int maxLevel = (int)range.y;
			
			labelAll.GetComponent<UILabel>().text = "/" + (maxLevel - minLevel + 1);
			int num = 0;
			for(int k = minLevel; k <= maxLevel; k++)
			{
				if(UserData.isLevelClear(k))
				{
					num++;
				}
			}
			
			labelCur.GetComponent<UILabel>().text = num.ToString();
			// Both counters turn yellow once every level of the scene is cleared.
			if(num >= (maxLevel - minLevel + 1))
			{
				labelAll.GetComponent<UILabel>().color = new Color(0.957f, 1f, 0.2f);
				labelCur.GetComponent<UILabel>().color = new Color(0.957f, 1f, 0.2f);
			}
			
			//--------------------------------------
			uiTools.setOnClick(scene, delegate(){
				if(anim) return;
				if(!sopen) return;
				// A click starts the scene only when its card is already the centered one.
				if(sceneId == currentId){
					AnimCloseWindow(sceneId, delegate(){
						LevelSelectWindow.ShowScene(sceneId);
					});
				}
			});
			
			scrollViewItems.Add(scene.GetComponent<ScrollViewItem>());
		}
		scrollview.SetmItems(scrollViewItems);

		int stepIndex = LevelSelectWindow.lastSceneId; //函数插值仍耗费一定时间，故直接定位到最后选关
		float springStrength = scrollview.getCenterOnChild().springStrength;
		// For scene 1 nothing moves. Otherwise the spring is stiffened to 20 for a quick jump, and
		// its old strength is restored when centering finishes.
		if(stepIndex != 1){
            scrollview.getCenterOnChild().springStrength = 20f;
			scrollview.getCenterOnChild().Recenter();
			scrollview.getCenterOnChild().CenterOn(scenes[stepIndex-1].transform);
			scrollview.getCenterOnChild().onFinished +=  () => {
                scrollview.getCenterOnChild().springStrength = springStrength;
            };
		}

		uiTools.setOnClick(btnMenu, delegate(){
			SettingWindow.ShowWithoutTop();
		});
		uiTools.setOnClick(btnStart, delegate(){
			if(anim) return;
			bool sopen = true;
			// Applies the cards' unlock rule to the centered scene.
			if(currentId > 1){
				Vector2 preSceneLevel = GameConstance.sceneLevels[currentId - 1];
				sopen = UserData.isLevelClear((int)preSceneLevel.y);
			}
			if(!sopen) return;
			AnimCloseWindow(currentId, delegate(){
				LevelSelectWindow.ShowScene(currentId);
			});
		});
		
		modelPresent.OnShow();
		BackKeyManager.AddQuitGame();

		scrollview._grid.CallStart(); //强制排序
		scrollview.getCenterOnChild().CallStart(); //强制重选小孩
		// Stays true until the entry animation completes; completion then hides _model and runs
		// the present check.
		anim = true;
		EnterAnim(() => {
			anim = false;
			_model.SetActive(false);
			modelPresent.CheckPresent();
		}, 0.45f);
	}
	
	public override void OnClose(){
		BackKeyManager.unregisterBackEvent();
		modelPresent.OnClose();
	}
	
	public void AnimCloseWindow(int sceneId, uiTools.Callback cb){
		BackGroundManager.Instance.OutBlur();
		CloseWindow(cb, 0.2f);
	}

	/// <summary>
	/// Also stores the choice in LevelSelectWindow.lastSceneId, which the next OnShow reads to
	/// reopen on this scene.
	/// </summary>
	private void ChangeCurrentItem(int itemId){
		if(anim){
			return;
		}
		CancelCurrentItem(currentId);
		currentId = itemId;
		SetCurrentItem(currentId);
		LevelSelectWindow.lastSceneId = currentId;
		BackGroundManager.Instance.SetScene(currentId);
	}

	private void CancelCurrentItem(int itemId){
		if(itemId <= 0){
			return;
		}
		GameObject scene = scenes[itemId-1];
		GameObject spSelect = ControllerTable.GetObject(scene, "spSelect");
		GameObject labelAll = ControllerTable.GetObject(scene, "labelAll");
		GameObject labelCur = ControllerTable.GetObject(scene, "labelCur");
		
		TweenA.Add(spSelect, 0.2f, 0).OnComplete += delegate(Uween target) {
			spSelect.SetActive(false);
		};
		TweenA.Add(labelAll, 0.2f, 0).OnComplete += delegate(Uween target) {
			labelAll.SetActive(false);
		};
		TweenA.Add(labelCur, 0.2f, 0).OnComplete += delegate(Uween target) {
			labelCur.SetActive(false);
		};
	}

	private void SetCurrentItem(int itemId){
		if(itemId <= 0){
			return;
		}
		GameObject scene = scenes[itemId-1];
		GameObject spSelect = ControllerTable.GetObject(scene, "spSelect");
		GameObject labelAll = ControllerTable.GetObject(scene, "labelAll");
		GameObject labelCur = ControllerTable.GetObject(scene, "labelCur");
		
		spSelect.SetActive(true);

		// The first highlight sweeps its fill from 0 with alpha set to 1; later highlights fade
		// alpha from 0 to 1 instead.
		if (isfirst) {
			TweenFillAmount.Add(spSelect, 0.3f, 1f).From(0);
			spSelect.GetComponent<UIWidget> ().alpha = 1;
		} else {
			TweenA.Add(spSelect, 0.2f, 1).From(0);
		}

		labelAll.SetActive(true);
		TweenA.Add(labelAll, 0.2f, 1).From(0);
		labelCur.SetActive(true);
		TweenA.Add(labelCur, 0.2f, 1).From(0);
		
		// The title fades out over 0.15 s, switches to the localized "SceneName" + itemId text,
		// and then fades back in over 0.15 s.
		Quadratic.EaseInQuad(TweenA.Add(labelScene.gameObject, 0.15f, 0)).OnComplete += delegate {
			labelScene.text = GameLocalizationWrap.Get("SceneName"+itemId);
			Quadratic.EaseOutQuad(TweenA.Add(labelScene.gameObject, 0.15f, 1));
		};  

		isfirst = false;
	}

	/// <summary>
	/// Refreshes the title for the current scene; with currentId still 0 it asks for "SceneName0".
	/// </summary>
	public void OnLocalize(){
		labelScene.text = GameLocalizationWrap.Get("SceneName"+currentId);
	}

}

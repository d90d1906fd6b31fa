/*
 * Draws a tutorial overlay with a see-through hole around one target. Four collider strips cover
 * the rest of the screen. Each step comes from a table keyed by mask. Show either opens the window
 * or moves an open one to a new step, and UpdateMask redraws the hole and strips and rebinds their
 * clicks. When a step allows it, a click calls CallNext, which runs the callback stored by
 * SetNext.
 */
using UnityEngine;
using System.Collections.Generic; 

public class TutorialMaskWindow : UIWindow {
	private static TutorialMaskWindow Instance;

	//----------

	[HideInInspector]
	public int mask;
	
	public UITexture maskTex;
	public List<UIWidget> maskColliders;
	public UILabel labelTip;

	private Dictionary<int, TutorialMeta> _metas;
	/// <summary>
	/// Builds the step table for mask ids 0 to 4. Each rect is the hole, measured around the screen
	/// center, and clickNext says whether clicks on the overlay advance the step.
	/// </summary>
	public TutorialMaskWindow(){
		if(_metas == null){
			_metas = new Dictionary<int, TutorialMeta>();
			
			//指引角色2
			TutorialMeta meta = new TutorialMeta();
			meta.id = 0;
			meta.maskRect = new Rect(-88, -96, 176, 186);
			meta.clickNext = true;
			_metas.Add(0, meta);
			
			//指引角色按钮
			meta = new TutorialMeta();
			meta.id = 1;
			meta.maskRect = new Rect(-94, -4, 94, 96);
			meta.clickNext = false;
			_metas.Add(1, meta);
			
			//指引地形
			meta = new TutorialMeta();
			meta.id = 2;
			meta.maskRect = new Rect(-142, -52, 290, 192);
			meta.clickNext = true;
			_metas.Add(2, meta);
			
			//指引暂停
			meta = new TutorialMeta();
			meta.id = 3;
			meta.maskRect = new Rect(-38, -42, 76, 80);
			meta.clickNext = true;
			_metas.Add(3, meta);

			meta = new TutorialMeta();
			meta.id = 4;
			meta.maskRect = new Rect(-136, 56, 90, 84);
			meta.clickNext = true;
			_metas.Add(4, meta);
		}
	}
	
	void Start(){}
	
	void Update(){}
	
	//----------
	
	public static TutorialMaskWindow Show(int mask){
		// An open mask switches step in place instead of opening a second window.
		if(Instance != null){
			Instance.mask = mask;
			Instance.UpdateMask();
			return Instance;
		}
		Instance = uiRoot.root.createInstance<TutorialMaskWindow>("TutorialMaskWindow");
		Instance.mask = mask;
		uiRoot.root.showChildWindow<TutorialMaskWindow>(Instance);
		return Instance;
	}

	public static void Close(){
		uiRoot.root.closeWindow<TutorialMaskWindow>(Instance);
		Instance = null;
	}
	
	//----------
	
	public override void OnShow(){
		UpdateMask();
		EnterAnim(null, 0.3f);
	}
	
	public override void OnClose(){}

	public void UpdateMask(){
		// mask must be one of the keys 0 to 4, or the lookup throws KeyNotFoundException.
		TutorialMeta meta = _metas[mask];
		Rect rect = meta.maskRect;
		
		maskTex.SetRect(rect.x, rect.y, rect.width, rect.height);
		maskColliders[3].ResizeCollider();
		// When clickNext is false, the hole's collider is off, so this window does not catch
		// clicks inside the hole.
		maskTex.GetComponent<BoxCollider2D>().enabled = meta.clickNext;
		uiTools.clearOnClick(maskTex.gameObject);
		if(meta.clickNext){
			uiTools.setOnClick(maskTex.gameObject, delegate(){
				CallNext();
			});
		}
		
		// The strips tile the screen around the hole, with the origin at the center. Strip 0 is
		// left of it, 1 right, 2 above and 3 below, and the last two are only as wide as the hole.
		// For mask 3 on a 1000-wide screen, strip 0 runs from -500 to -38.
		Rect side = new Rect(){
			xMin = -uiTools.getScreenWidth()/2f, yMin = -uiTools.getScreenHeight()/2f,
			xMax = rect.xMin, yMax = uiTools.getScreenHeight()/2f};
		maskColliders[0].SetRect(side.x, side.y, side.width, side.height);
		maskColliders[0].ResizeCollider();
		
		side = new Rect(){
			xMin = rect.xMax, yMin = -uiTools.getScreenHeight()/2f,
			xMax = uiTools.getScreenWidth()/2f, yMax = uiTools.getScreenHeight()/2f};
		maskColliders[1].SetRect(side.x, side.y, side.width, side.height);
		maskColliders[1].ResizeCollider();
		
		side = new Rect(){
			xMin = rect.xMin, yMin = rect.yMax,
			xMax = rect.xMax, yMax = uiTools.getScreenHeight()/2f};
		maskColliders[2].SetRect(side.x, side.y, side.width, side.height);
		maskColliders[2].ResizeCollider();
		
		side = new Rect(){
			xMin = rect.xMin, yMin = -uiTools.getScreenHeight()/2f,
			xMax = rect.xMax, yMax = rect.yMin};
		maskColliders[3].SetRect(side.x, side.y, side.width, side.height);
		maskColliders[3].ResizeCollider();
		
		// Strips get CallNext only when clickNext is set; otherwise they have no handler.
		foreach (UIWidget w in maskColliders) {
			uiTools.clearOnClick(w.gameObject);
			if(meta.clickNext){
				uiTools.setOnClick(w.gameObject, delegate(){
					CallNext();
				});
			}
		}
		labelTip.text = GameLocalizationWrap.Get("TutorialTip"+mask);
		TweenA.Add(labelTip.gameObject, 0.2f, 1).From(0);
	}
	
	uiTools.Callback nextCallback;
	public static void SetNext(uiTools.Callback cb){
		// With no window open, the callback is dropped.
		if(Instance != null){
			Instance._SetNext(cb);
		}
	}
	
	private void _SetNext(uiTools.Callback cb){
		nextCallback = cb;
	} 
	
	private void CallNext(){
		FluentSyntax.Then(TweenA.Add(labelTip.gameObject, 0.2f, 0), delegate {
			TweenA.Add(labelTip.gameObject, 0.2f, 1);
			// Cleared right after it runs, so one SetNext fires once; a SetNext made inside the
			// callback is also cleared here.
			if(nextCallback != null){
				nextCallback();
				nextCallback = null;
			}
		});
	}
}

public class TutorialMeta {
	public int id;
	public Rect maskRect = new Rect();
	public bool clickNext;
}

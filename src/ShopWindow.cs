/*
 * Shows the coin shop as a child window, with or without its top bar. OnShow fills each item
 * button from purchase data and starts a payment on click. The ad button plays a video and then
 * runs the caller's adCallback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWindow : UIWindow {
	private static ShopWindow Instance;

	//----------

	public GameObject btnBack;
	public GameObject btnAd;

	public List<GameObject> btnItems;

	[HideInInspector]
	public uiTools.Callback adCallback;

	//----------

	public GameObject spTop1;
	public GameObject spTop2;

	//----------
	
	void Start(){}

	void Update(){}

	//----------

	public static ShopWindow ShowWithoutTop(uiTools.Callback adCallback){
		Instance = uiRoot.root.createInstance<ShopWindow>("ShopWindow");
		// Kept on the instance and run from the ad video's callback, only when it is not null.
		Instance.adCallback = adCallback;
		uiRoot.root.showChildWindow<ShopWindow>(Instance);
		Instance.HideTop();
		return Instance;
	}

	public static ShopWindow Show(uiTools.Callback adCallback){
		Instance = uiRoot.root.createInstance<ShopWindow>("ShopWindow");
		Instance.adCallback = adCallback;
		uiRoot.root.showChildWindow<ShopWindow>(Instance);
		return Instance;
	}

	public static void Close(){
		uiRoot.root.closeWindow<ShopWindow>(Instance);
		Instance = null;
	}
	
	//----------

	public override void OnShow(){
		uiTools.setOnClick(btnBack, delegate(){
			CloseWindow(() => Close(), 0.2f);
		});
		BackKeyManager.registerBackEvent(delegate(){
			CloseWindow(() => Close(), 0.2f);
		});
		uiTools.setOnClick(btnAd, delegate(){
			ADWrap.ShowVideo(delegate(){
				if(adCallback != null){
					adCallback();
				}
			},"shop");
		});

		// Buttons map to purchase items in list order, so the first button is item 1. meta is
		// declared inside the loop, so each click handler keeps its own item.
		int item = 1;
		foreach(GameObject btnItem in btnItems)
		{
			PurchaseItem meta = PurchaseItem.GetMeta(item);
			UILabel labelCost = ControllerTable.GetObject(btnItem, "cost").GetComponent<UILabel>();
			UILabel labelNum = ControllerTable.GetObject(btnItem, "num").GetComponent<UILabel>();
			// Shows the symbol followed by the price; "$" and 0.99 give "$0.99".
			labelCost.text = meta.PriceSymbol()+meta.Price();
			labelNum.text = meta.getCoins+"";
			uiTools.setOnClick(btnItem, delegate(){
				PaymentWrap.CallPay(meta.IapId(), meta.GetItemType());
			});
			item++;
		}
		
		EnterAnim(null, 0.3f);
	}
	
	public override void OnClose(){
		BackKeyManager.unregisterBackEvent();
	}

	public void HideTop()
	{
		spTop1.SetActive(false);
		spTop2.SetActive(false);
	}
}

/*
 * Shows the credits text from the localization table. The back button and the device back key both
 * close it through CloseWindow, and OnClose pops the back handler that OnShow pushed.
 */
using UnityEngine;

public class CreditsWindow : UIWindow {
	private static CreditsWindow Instance;

	//----------

	public GameObject btnBack;
	public UILabel labelText;

	//----------

	public static CreditsWindow Show(){
		Instance = uiRoot.root.showChildWindow<CreditsWindow>("CreditsWindow");
		return Instance;
	}

	public static void Close(){
		uiRoot.root.closeWindow<CreditsWindow>(Instance);
		Instance = null;
	}

	//----------

	public override void OnShow(){
		labelText.text = GameLocalizationWrap.Get("CreditsText");
		uiTools.setOnClick(btnBack, delegate(){
			CloseWindow(() => Close(), 0.2f);
		});
		BackKeyManager.registerBackEvent(delegate(){
			CloseWindow(() => Close(), 0.2f);
		});
		EnterAnim(null, 0.3f);
	}

	public override void OnClose(){
		BackKeyManager.unregisterBackEvent();
	}
}

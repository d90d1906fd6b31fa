/*
 * Opens and closes one NewWindow instance through the UI root, keeps it in a static field, and
 * plays a 0.3-second entry animation while a back-key handler is registered.
 */
using UnityEngine;

public class NewWindow : UIWindow {
	private static NewWindow Instance;

	//----------

	void Start(){}
	
	void Update(){}
	
	//----------
	
	public static NewWindow Show(){
		Instance = uiRoot.root.showWindow<NewWindow>("NewWindow");
		return Instance;
	}
	
	public static void Close(){
		uiRoot.root.closeWindow<NewWindow>(Instance);
		Instance = null;
	}
	
	//----------
	
	public override void OnShow(){
		BackKeyManager.registerBackEvent(delegate() {

		});
		EnterAnim(null, 0.3f);
	}

	public override void OnClose()
	{
		BackKeyManager.unregisterBackEvent();
	}
}

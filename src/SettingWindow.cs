/*
 * Runs the settings panel. It offers two ways to open: one keeps the top bar and one hides it.
 * OnShow binds every button: back, language, store rating, more games, remove-ads purchase,
 * restore, credits, and the sound and music toggles. Each toggle flips its switch in soundManager,
 * redraws its on/off sprites and logs an event. Close clears the static Instance after the window
 * is closed.
 */
using UnityEngine;

public class SettingWindow : UIWindow {
	private static SettingWindow Instance;
	
	//----------
	
	public GameObject btnBack;
	public GameObject btnLanguage;
	public GameObject btnComment;
	public GameObject btnMoregame;
	public GameObject btnRemoveAds;
	public GameObject btnRemoveAdsPurchased;
	public GameObject btnRestore;
	public GameObject btnCredits;
	
	public GameObject btnMusic;
	public GameObject spMusicOn;
	public GameObject spMusicOff;
	public GameObject btnSound;
	public GameObject spSoundOn;
	public GameObject spSoundOff;
	
	//-------------------------
	
	public GameObject spButtons;
	
	public GameObject spTop1;
	public GameObject spTop2;
	
	//-------------------------
	
	void Start(){}
	
	void Update(){}
	
	//----------
	
	public static SettingWindow ShowWithoutTop(){
		Instance = uiRoot.root.createInstance<SettingWindow>("SettingWindow");
		uiRoot.root.showChildWindow<SettingWindow>(Instance);
		Instance.HideTop();
		return Instance;
	}
	
	public static SettingWindow Show(){
		Instance = uiRoot.root.showChildWindow<SettingWindow>("SettingWindow");
		return Instance;
	}
	
	public static void Close(){
		uiRoot.root.closeWindow<SettingWindow>(Instance);
		Instance = null;
	}
	
	//----------
	
	public override void OnShow(){
		uiTools.setOnClick(btnBack, delegate(){
			// The back button and the back key take the same path: a 0.2-second close animation,
			// then the static Close.
			CloseWindow(() => Close(), 0.2f);
		});
		BackKeyManager.registerBackEvent(delegate(){
			CloseWindow(() => Close(), 0.2f);
		});
		uiTools.setOnClick(btnLanguage, delegate(){
			// The button panel fades out over 0.1 s before the language window opens, and fades
			// back in when that window closes.
			FluentSyntax.Then(TweenA.Add(spButtons, 0.1f, 0), delegate(Uween target) {
				LanguageWindow lw = LanguageWindow.Show();
				lw.AddOnCloseFunc(delegate(){
					TweenA.Add(spButtons, 0.1f, 1);
				});
			});
		});
		uiTools.setOnClick(btnComment, delegate(){
			SDKUtilsWrap.launchMarket();
		});
		uiTools.setOnClick(btnMoregame, delegate(){
			VelratroGameListWindow.Show();
		});
		// The purchased badge shows only once ads are removed. In that state the button does
		// nothing; otherwise it buys purchase item 5.
		btnRemoveAdsPurchased.SetActive(false);
		if(UserData.getUserIsRemoveAD())
		{
			btnRemoveAdsPurchased.SetActive(true);
		}
		uiTools.setOnClick(btnRemoveAds, delegate(){
			if(UserData.getUserIsRemoveAD())
			{
				return;
			}
			PurchaseItem item  = PurchaseItem.GetMeta(5);
			PaymentWrap.CallPay(item.IapId(), item.GetItemType());
		});
		uiTools.setOnClick(btnRestore, delegate(){
			PaymentWrap.CallRestore();
		});
		
		uiTools.setOnClick(btnCredits, delegate () {
			CreditsWindow.Show();
		});
		
		VelratroGames.clearCheckPsw();
		
		UpdateSoundSwitch();
		uiTools.setOnClick(btnSound, delegate(){
			soundManager.ChangeSESwitch();
			UpdateSoundSwitch();
			// Each toggle reports its own code to the check reset above: 2 for sound and 1 for
			// music.
			VelratroGames.CheckBtnPsw(2);
			// The event names the state after toggling, so switching sound on logs "sound_open".
			if(soundManager.GetSESwitch()){
				SDKUtilsWrap.SdkLogEvent("sound_open",Constance.emptyDic);
			}else{
				SDKUtilsWrap.SdkLogEvent("sound_close",Constance.emptyDic);
			}
		});
		
		UpdateBGMSwitch();
		uiTools.setOnClick(btnMusic, delegate(){
			soundManager.ChangeBGMSwitch();
			UpdateBGMSwitch();
			VelratroGames.CheckBtnPsw(1);
			if(soundManager.GetBGMSwitch()){
				SDKUtilsWrap.SdkLogEvent("music_open",Constance.emptyDic);
			}else{
				SDKUtilsWrap.SdkLogEvent("music_close",Constance.emptyDic);
			}
		});
		EnterAnim(null, 0.3f);
	}
	
	public override void OnClose(){
		BackKeyManager.unregisterBackEvent();
	}
	
	//--------------------
	public void UpdateSoundSwitch(){
		spSoundOn.gameObject.SetActive(soundManager.GetSESwitch());
		spSoundOff.gameObject.SetActive(!soundManager.GetSESwitch());
	}
	
	public void UpdateBGMSwitch(){
		spMusicOn.gameObject.SetActive(soundManager.GetBGMSwitch());
		spMusicOff.gameObject.SetActive(!soundManager.GetBGMSwitch());
	}
	
	public void HideTop()
	{
		spTop1.SetActive(false);
		spTop2.SetActive(false);
	}
}

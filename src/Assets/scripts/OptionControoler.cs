/*
 * Options screen whose settings are stored in PlayerPrefs. Start reads most of the stored values
 * into their labels. Each button handler steps or toggles its stored value, writes it back and
 * refreshes its label. Handlers also apply side effects such as vSync or the screen sleep timeout
 * where a setting needs them. All handlers except the play-speed ones play the click sound first.
 */
using UnityEngine;

public class OptionControoler : MonoBehaviour {
	public UILabel autoItemSellButton;
	public UILabel dontBossFlorrMoveButton;
	public UILabel appSleepModeLavel;
	public UILabel[] playSpeedButtonText;
	public UIButton[] playSpeedButton;
	public Color[] buttonColor;
	public Color[] buttonTextColor;
	public UILabel rezarectNumLabel;
	public SoundController soundController;
	public UILabel lightSpecButton;
	
	void Start () {
		// A stored 1 shows ON. A stored 0, or a missing key, shows OFF.
		if (PlayerPrefs.GetInt ("DontBossFloorMove") == 1) {
			dontBossFlorrMoveButton.text = "ON";
		}else {
			dontBossFlorrMoveButton.text = "OFF";
		}
		if (PlayerPrefs.GetInt ("AppSleepMode") == 1) {
			appSleepModeLavel.text = "ON";
		} else {
			appSleepModeLavel.text = "OFF";
		}
		rezarectNumLabel.text = (PlayerPrefs.GetInt ("RezarectCount")).ToString ();
		
		
		// AutoSellFlg runs from 0, meaning no automatic conversion, up to 4, meaning conversion of
		// everything up to S.RARE. Any value outside that range leaves the label text unchanged.
		int autoFlg = PlayerPrefs.GetInt ("AutoSellFlg");	
		if (GlobalParam.langage == (int)Langage.JP) {
			switch (autoFlg) {
			case 0:
				autoItemSellButton.text = "自動ソウル変換しない";
				break;
			case 1:
				autoItemSellButton.text = "COMMONのみ";
				break;
			case 2:
				autoItemSellButton.text = "UNCOMMONまで";
				break;
			case 3:
				autoItemSellButton.text = "RAREまで";
				break;
			case 4:
				autoItemSellButton.text = "S.RAREまで";
				break;

			}
		} else {
			switch (autoFlg) {
			case 0:
				autoItemSellButton.text = "Not automatic convert";
				break;
				case 1:
				autoItemSellButton.text = "To COMMON";
				break;
			case 2:
				autoItemSellButton.text = "To UNCOMMON";
				break;
			case 3:
				autoItemSellButton.text = "To RARE";
				break;
			case 4:
				autoItemSellButton.text = "To S.RARE";
				break;
			}
		}
		
		// LowSpecFlg 0 is off and 1 is medium load reduction. Any other value is shown as maximum.
		if(PlayerPrefs.GetInt("LowSpecFlg")==0){
			lightSpecButton.text="OFF";
			
		}else if(PlayerPrefs.GetInt("LowSpecFlg")==1){
			if (GlobalParam.langage == (int)Langage.JP) {
				lightSpecButton.text = "負荷軽減:中";
			} else {
				lightSpecButton.text = "Middle";
			}
		}else{
			if (GlobalParam.langage == (int)Langage.JP) {
				lightSpecButton.text = "負荷軽減:最大";
			} else {
				lightSpecButton.text = "Low";
			}
		}	
			
		
		
	}
	
	
	public void LowSpecButton(){
		soundController.SoundPlay (0);
		// Steps 0 to 1 to 2 and back to 0. Any value other than 0 or 1 returns to 0.
		if(PlayerPrefs.GetInt("LowSpecFlg")==0){
			PlayerPrefs.SetInt("LowSpecFlg",1);
			if(GlobalParam.langage==(int)Langage.JP){
				lightSpecButton.text = "負荷軽減:中";
			}else{
				lightSpecButton.text = "Middle";
			}
		}else if(PlayerPrefs.GetInt("LowSpecFlg")==1){
			PlayerPrefs.SetInt("LowSpecFlg",2);
			if(GlobalParam.langage==(int)Langage.JP){
				lightSpecButton.text = "負荷軽減:最大";
			}else{
				lightSpecButton.text = "Low";
			}
		}else{
			PlayerPrefs.SetInt("LowSpecFlg",0);
			lightSpecButton.text="OFF";
		}
		
		// At level 0, vSync waits for one vertical blank per frame. Both reduced levels turn vSync
		// off, and only the maximum level also sets lowEffectFlg.
		if(PlayerPrefs.GetInt("LowSpecFlg")==0){
			QualitySettings.vSyncCount=1;
			PlayerPrefs.SetInt("lowEffectFlg",0);
		}else if(PlayerPrefs.GetInt("LowSpecFlg")==1){
			QualitySettings.vSyncCount=0;
			PlayerPrefs.SetInt("lowEffectFlg",0);
		}else{
			QualitySettings.vSyncCount=0;
			PlayerPrefs.SetInt("lowEffectFlg",1);
		}
	}
	public void DontbossFlorrMoveButton(){
		soundController.SoundPlay (0);
		if (PlayerPrefs.GetInt ("DontBossFloorMove") == 1) {
		
			PlayerPrefs.SetInt ("DontBossFloorMove", 0);
			dontBossFlorrMoveButton.text = "OFF";
		
		}else {
			PlayerPrefs.SetInt ("DontBossFloorMove", 1);
			dontBossFlorrMoveButton.text = "ON";
		}
	}
	
	public void AutoSellButton(){
		soundController.SoundPlay (0);
		int autoFlg = PlayerPrefs.GetInt ("AutoSellFlg");	
		
		// Wraps from 4 back to 0; otherwise the value goes up by one.
		if (autoFlg == 4) {
			autoFlg = 0;
			PlayerPrefs.SetInt ("AutoSellFlg", autoFlg);
			
		} else {
			
			autoFlg++;
			PlayerPrefs.SetInt ("AutoSellFlg", autoFlg);		
		}
		
		if (GlobalParam.langage == (int)Langage.JP) {
			switch (autoFlg) {
			case 0:
				autoItemSellButton.text = "自動ソウル変換しない";
				break;
			case 1:
				autoItemSellButton.text = "COMMONのみ";
				break;
			case 2:
				autoItemSellButton.text = "UNCOMMONまで";
				break;
			case 3:
				autoItemSellButton.text = "RAREまで";
				break;
			case 4:
				autoItemSellButton.text = "S.RAREまで";
				break;
			
			}
		} else {
			switch (autoFlg) {
			case 0:
				autoItemSellButton.text = "Not automatic convert.";
				break;
			case 1:
				autoItemSellButton.text = "To COMMON";
				break;
			case 2:
				autoItemSellButton.text = "To UNCOMMON";
				break;
			case 3:
				autoItemSellButton.text = "To RARE";
				break;
			case 4:
				autoItemSellButton.text = "To S.RARE";
				break;
			}
		}
	}
	
	public void RexarectCountup(){
		soundController.SoundPlay (0);
		// Raising the count has no upper limit here.
		PlayerPrefs.SetInt("RezarectCount",PlayerPrefs.GetInt ("RezarectCount")+1);
		rezarectNumLabel.text = (PlayerPrefs.GetInt ("RezarectCount")).ToString ();
	}
	public void RexarectCountDown(){
		soundController.SoundPlay (0);
		// Lowering the count stops at 0.
		int Count = PlayerPrefs.GetInt ("RezarectCount") - 1;
		if (Count < 0) {
			Count = 0;
		}
		
		PlayerPrefs.SetInt ("RezarectCount", Count);
		rezarectNumLabel.text = (PlayerPrefs.GetInt ("RezarectCount")).ToString ();
	}
	
	public void PlaySpeedButton1(){
		// The chosen speed button takes the first color of each pair and the other button takes
		// the second. Save writes the preferences out at once.
		PlayerPrefs.SetInt ("PlaySpeedType", 0);
		playSpeedButton [0].defaultColor = buttonColor [0];
		playSpeedButtonText [0].color = buttonTextColor [0];
		playSpeedButton [1].defaultColor = buttonColor [1];
		playSpeedButtonText [1].color = buttonTextColor [1];
		PlayerPrefs.Save ();
	}
	public void PlaySpeedButton2(){
		PlayerPrefs.SetInt ("PlaySpeedType", 1);
		playSpeedButton [0].defaultColor = buttonColor [1];
		playSpeedButtonText [0].color = buttonTextColor[1];
		playSpeedButton [1].defaultColor = buttonColor [0];
		playSpeedButtonText [1].color = buttonTextColor [0];	
		PlayerPrefs.Save ();
	}
	public void AppSleepModeButton(){
		soundController.SoundPlay (0);
		// A stored 1 means ON and lets the system's sleep timeout apply. Switching to OFF keeps
		// the screen awake.
		if (PlayerPrefs.GetInt ("AppSleepMode") == 1) {
			PlayerPrefs.SetInt ("AppSleepMode", 0);
			appSleepModeLavel.text = "OFF";
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
		} else {
			PlayerPrefs.SetInt ("AppSleepMode", 1);
			appSleepModeLavel.text = "ON";
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}

/*
 * A yes/no confirmation dialog. InstanceJugeButton stores an event number and two parameters, then
 * sets the button labels and a Japanese or English prompt; for events 0 and 4 it may answer No by
 * itself. YesButton and NoButton each switch on the same stored event number to act. Because
 * neither handler changes NoHideJugeFlg from false, each one hides the dialog when it finishes.
 * Scene changes start a fade effect and load the scene through a 2-second Invoke, so the fade
 * plays before the load.
 */
using UnityEngine;

public class JugeButtonController : MonoBehaviour {

	public UILabel yesButtonLabel;
	public UILabel noButtonLabel;

	public UILabel messegeTextLabel;

	public SoundController soundControoler;
	public TweenPosition[] button;

	/// <summary>
	/// Event number from the last InstanceJugeButton call. Both button handlers switch on it, so
	/// InstanceJugeButton must run before either handler.
	/// </summary>
	int nowEvent;

	public UILabel textWindow;

	public int unitID;

	/// <summary>
	/// Its meaning depends on the event. It is a unit index for events 1, 8 and 11, a heaven unit
	/// index for event 3, and an item index for events 9 and 10.
	/// </summary>
	int param1;
	int param2;

	public int materialID;

	/// <summary>
	/// Set when a rewarded ad starts. GetGoldFlgOff clears it 4 seconds later, so a repeated Yes
	/// within that time does not request a second ad.
	/// </summary>
	bool goldGetFlg;

	public GameObject adMob;

	public GameObject adButton;

	public DansionSelectController dansinSelectControoler;

	public ShopControoler shopControoler;

	/// <summary>
	/// Each handler resets this to false before its switch. While it stays false, the handler
	/// deactivates the dialog after the switch.
	/// </summary>
	bool NoHideJugeFlg;

	public InheritanceControoler inheritanceControoler;

	public BlackSmisControoler blackSmisControoler;

	public ArratWindow arrartWindow;

	public UnityAdsExample unityAdsExample;

	public GameObject unitWindow;

	public GameObject teamWindow;

	public GameObject materialWindow;

	public GameObject itemMaterialWindow;

	public GameObject changeWorldButton;

	public GameObject[] bluLightObj;
	public GameObject playerSprite;
	public GameObject blackEff;

	public ADController aDController;

	public GameObject pointer;

	public MainControoler mainControoler;

	public void InstanceJugeButton(int eventNum,int _param1,int _param2){

		string messeage=string.Empty;

		param1=_param1;
		param2=_param2;
		soundControoler.SoundPlay(21);
		nowEvent=eventNum;
		// Outside the Battle scene, both button tweens restart from their start, so the buttons
		// slide in every time the dialog opens.
		if(Application.loadedLevelName!="Battle"){
			button[0].ResetToBeginning();
			button[1].ResetToBeginning();
			button[0].Play();
			button[1].Play();
		}



		switch(nowEvent) {
		case 0:

			if(GlobalParam.langage==(int)Langage.JP){
				yesButtonLabel.text = "村へ戻る";
				// The No label depends on the next mission row. If there is no next row, or column
				// 3 of that row is -1, it reads "Go forward"; otherwise it reads the boss
				// challenge text. For example, with MissionID 4 and row 5 column 3 equal to -1,
				// the label is "Go forward".
				if(GlobalParam.MissionID+1>=MissionData.MissionDatas.GetLength(0)){
					noButtonLabel.text = "先へ進む";
				}else{
					if(MissionData.MissionDatas[GlobalParam.MissionID+1,3]==-1){
						noButtonLabel.text = "先へ進む";
					}else{
						noButtonLabel.text = "ボスに\n挑む";
					}
					
				}
			}else{
				yesButtonLabel.text = "Return to the village";
				if(GlobalParam.MissionID+1>=MissionData.MissionDatas.GetLength(0)){
					noButtonLabel.text = "Go forward";
				}else{
					if(MissionData.MissionDatas[GlobalParam.MissionID+1,3]==-1){
						noButtonLabel.text = "Go forward";
					}else{
						noButtonLabel.text = "Challenge the boss";
					}
					
				}
			}

			// With AutoFloorFlg set to 1 and bloodNum at least RezarectCount, NoButton runs after
			// 0.7 s and the dialog is hidden at once.
			if(PlayerPrefs.GetInt("AutoFloorFlg")==1){
				if(GlobalParam.MissionID+1>=MissionData.MissionDatas.GetLength(0)){
					if(GlobalParam.bloodNum>=PlayerPrefs.GetInt("RezarectCount")){
						Invoke("NoButton",0.7f);
						gameObject.SetActive(false);
					}
				}else{
					// The next floor is entered automatically if it is not a boss row (column 3 is
					// -1), or if DontBossFloorMove is not 1.
					if(MissionData.MissionDatas[GlobalParam.MissionID+1,3]==-1 || PlayerPrefs.GetInt("DontBossFloorMove")!=1){
						if(GlobalParam.bloodNum>=PlayerPrefs.GetInt("RezarectCount")){
							Invoke("NoButton",0.7f);
							gameObject.SetActive(false);
						}
					}
				}
			}

			break;
		case 1:
			yesButtonLabel.text = "Yes";
			noButtonLabel.text = "No";

			string unitName=PlayerPrefs.GetString("unitName"+param1);

			if(GlobalParam.langage==(int)Langage.JP){
				messeage="セフィ:"+"\n"
					+unitName+"様をヴァルハラに送りますか？";
			}else{
				messeage="Sefi:"+"\n"
					+"Will you send "+unitName+" to Valhalla?";
			}
			
			ShowText(messeage);
			break;
		case 2:
			if(GlobalParam.langage==(int)Langage.JP){
				messeage = "今広告を見ると10分間、"+"\n"+"敵からの[ffcc00]宝箱ドロップ率と獲得ソウルが3倍[-]になります"+"\n"+"\n広告を見てみますか？";
			}else{
				messeage="Watch an ad to increase chest drop rate from enemies and souls obtained by [ffcc00]3x[-] for 10 minutes"+"\n"+"\n"+"Watch ad?";

			}
			ShowText(messeage);
			break;
		case 3:
			yesButtonLabel.text = "Yes";
			noButtonLabel.text = "No";
			if(GlobalParam.langage==(int)Langage.JP){
				messeage="セフィ:"+"\n"
					+PlayerPrefs.GetString("HevenUnitName"+param1)+"様"+"を除隊させ、"+inheritanceControoler.lastName+"様"+"を入隊させますか？";
			}else{
				messeage="Sefi:"+"\n"
					+"Discharge "+PlayerPrefs.GetString("HevenUnitName"+param1)+" and enlist "+inheritanceControoler.lastName+"?";
			}
			ShowText(messeage);
			break;
		case 4:

			if(GlobalParam.langage==(int)Langage.JP){
				yesButtonLabel.text = "先へ進む";
				noButtonLabel.text = "村へ戻る";
			}else{
				yesButtonLabel.text = "Go forward";
				noButtonLabel.text = "Return to the village";
			}


			// Event 4 answers No by itself only when all four conditions hold: auto floor is on,
			// ClearDansion is at least MissionID+1, a next row exists, and the current and next
			// rows share the same column 6 value. For example, MissionID 2 with ClearDansion 3 and
			// both column 6 values equal to 1 triggers NoButton after 0.7 s.
			if(PlayerPrefs.GetInt("AutoFloorFlg")==1 &&
				PlayerPrefs.GetInt("ClearDansion")>=GlobalParam.MissionID+1 &&
				GlobalParam.MissionID+1<MissionData.MissionDatas.GetLength(0) &&
				MissionData.MissionDatas[GlobalParam.MissionID,6]==MissionData.MissionDatas[GlobalParam.MissionID+1,6]){

				Invoke("NoButton",0.7f);
				gameObject.SetActive(false);
			}
			break;
		case 5:

			yesButtonLabel.text = "Yes";
			noButtonLabel.text = "No";

			break;
		case 6:

			yesButtonLabel.text = "Yes";
			noButtonLabel.text = "No";

			// The world change button is hidden while the prompt is open. NoButton cases 6 and 7
			// show it again.
			changeWorldButton.SetActive(false);

			if(GlobalParam.langage==(int)Langage.JP){
				messeage="セフィ:"+"\n"
					+"人間界へ戻りますか？";
			}else{
				messeage="Sefi:"+"\n"
					+"Do you want to return to human realm？";
			}
			ShowText(messeage);


			break;
		case 7:
			
			yesButtonLabel.text = "Yes";
			noButtonLabel.text = "No";

			changeWorldButton.SetActive(false);

			if(GlobalParam.langage==(int)Langage.JP){
				// The prompt shows the battle as ClearHevenDansion+1, while YesButton starts at
				// StartMissionID = ClearHevenDansion. For example, a stored 2 is shown as "Battle
				// 3" and starts mission 2.
				messeage="セフィ:"+"\n"
					+"ラグナロク"+" 第"+(PlayerPrefs.GetInt("ClearHevenDansion")+1)+"戦"+"に挑みますか？";
			}else{
				messeage="Sefi:"+"\n"
					+"Try Battle "+(PlayerPrefs.GetInt("ClearHevenDansion")+1)+" of Ragnarok?";
			}
			ShowText(messeage);
			
			
			break;
		case 8:

			yesButtonLabel.text="Yes";
			noButtonLabel.text="No";

			string releasedName=PlayerPrefs.GetString("unitName"+param1);

			if(GlobalParam.langage==(int)Langage.JP){
				messeage="セフィ:"+"\n"
					+"ヴァルキュリア様！"+"\n"
						+releasedName+"様を解放してしまうのですか？"+"\n"
						+"[ff0000]※解放するとそのユニットとユニットが装備している装備が消滅します[-]";
			}else{
				messeage="Sefi:"+"\n"
					+"Valkyrie!"+"\n"
						+"Will you release "+releasedName+"?"+"\n"
						+"[ff0000]*Releasing causes the unit and its equipment to disappear[-]";
			}

			ShowText(messeage);

			break;

		// The order of case labels has no effect here. The default case only catches event numbers
		// other than 0 to 11.
		default:

			yesButtonLabel.text = "YES";
			noButtonLabel.text = "NO";
			break;
		case 9:

			if(GlobalParam.langage==(int)Langage.JP){
				// This case writes textWindow directly instead of calling ShowText, so the
				// typewriter is not restarted and the pointer is not hidden. The button labels
				// keep whatever the previous event set.
				textWindow.text="セフィ:"+"\n"+ "[55ff66]"+ItemData.ItemNameJp[param1]+"[-]に[55ff66]"
					+ItemData.MaterialNameJp[materialID]+"[-]を合成しますか？";

			}else{
				textWindow.text = "Sefi:"+"\n"+"Enchant [55ff66]"+ItemData.ItemNameEn[param1] + "[-] with [55ff66]"+ItemData.MaterialNameEn[materialID]+"[-]?";
			}


			break;

		case 10:

			soundControoler.SoundPlay(0);

			if(GlobalParam.langage==(int)Langage.JP){
				messeage="セフィ:"+"\n"
					+"この指輪に付与している効果を全てリセットしますか？"+"\n"
						+"[ff0000]※使用した魔法石は戻りません[-]";
			}else{
				messeage="Sefi:"+"\n"
					+"Reset all effects on this ring?"+"\n"
						+"[ff0000]*Spent magic stones do not return[-]";
			}
			ShowText(messeage);
			break;

		case 11:

			soundControoler.SoundPlay(0);
			
			string unitName1=PlayerPrefs.GetString("unitName"+param1);

			if(GlobalParam.langage==(int)Langage.JP){
				messeage="セフィ:"+"\n"
					+unitName1+"に進化の秘薬を使用しますか？"+"\n"+"[ffcc00]※進化の秘薬を使用するとCPが1増加します[-]";
			}else{
				messeage="Sefi:"+"\n"
					+"Do you want to use a Secret Potion of Evolution on "+unitName1+"?"+"\n"+"[ffcc00]*Using a Secret Potion of Evolution will increase CP by 1[-].";
			}
			ShowText(messeage);
			
			break;
		}
	}

	public void YesButton(){

		soundControoler.SoundPlay(9);

		NoHideJugeFlg=false;

		// The confirm sound has already played; the action taken depends on the stored event.
		switch(nowEvent) {
		case 0:

			GlobalParam.nextStep=GlobalParam.STEP.GAMEEND;

			break;

		case 1:
			DoGoToHeven();

			// DoGoToHeven only schedules the Inheritance load 2 seconds later, so deleatIndex is
			// set before that scene starts.
			GlobalParam.deleatIndex=param1;

			break;
		case 2:

			if(!goldGetFlg){
				unityAdsExample.ShowRewardedAd();

				goldGetFlg=true;

				Invoke("GetGoldFlgOff",4f);

			}
			break;
		case 3:
			inheritanceControoler.DeleatHevenUnit(param1);
			break;
		case 4:

			GlobalParam.nextStep=GlobalParam.STEP.GAMERESTART;

			break;
		case 5 :
			inheritanceControoler.YesButton();
			break;
		case 6:

			ChangeToWorld();

			break;
		case 7:
			GlobalParam.StartMissionID=PlayerPrefs.GetInt("ClearHevenDansion");
			GoToAltimateDungeon();
			break;
		case 8:

			
			string unitName=PlayerPrefs.GetString("unitName"+param1);

			if(GlobalParam.langage==(int)Langage.JP){
				textWindow.text="セフィ:"+"\n"
					+unitName+"様を解放しました";
			}else{
				textWindow.text = "Sefi:"+"\n"+unitName +" was released.";
			}

			// Releasing a unit clears its three equipment slots to -1, zeroes its level, EXP
			// (stored as a string) and LP, and deletes its name and data keys. The unit is then
			// removed from the screen and the team. The team window reopens 2 seconds later
			// through EndUnitRefresh.
			PlayerPrefs.SetInt("UnitItem"+param1+"_0",-1);
			PlayerPrefs.SetInt("UnitItem"+param1+"_1",-1);
			PlayerPrefs.SetInt("UnitItem"+param1+"_2",-1);
			PlayerPrefs.SetInt("unitLevel"+param1,0);
			PlayerPrefs.SetString("unitEXP"+param1,"0");
			PlayerPrefs.SetInt("unitLP"+param1,0);
			PlayerPrefs.DeleteKey("unitName"+param1);
			PlayerPrefs.DeleteKey("UnitData"+param1);
			mainControoler.HideCharaSprite(param1);


			teamWindow.GetComponent<TeamWindow>().UnitCancel(param1);

			Invoke("EndUnitRefresh",2f);

			break;

		case 9:

			blackSmisControoler.DoMage();

			break;
		case 10:

			// Deleting the ring's material key clears every applied effect. ShowNormalText
			// restores the normal text and window flags 2 seconds later.
			PlayerPrefs.DeleteKey("ItemMaterialData"+param1);
			mainControoler.ShowText(2);
			soundControoler.SoundPlay(14);

			Invoke("ShowNormalText",2f);

			break;
		case 11:

			blackSmisControoler.blackSmisEffWindow.SetActive(true);
			blackSmisControoler.blackSmisEffWindow.GetComponent<TweenAlpha>().PlayForward();


			// One SPItem1 is spent and the unit's LP rises by one; for example, 3 and 5 become 2
			// and 6. HideFlashEff closes the flash after 2 seconds.
			PlayerPrefs.SetInt("SPItem1",PlayerPrefs.GetInt("SPItem1")-1);
			PlayerPrefs.SetInt("unitLP"+param1,PlayerPrefs.GetInt("unitLP"+param1)+1);

			Invoke("HideFlashEff",2f);

			break;
		}

		// Hiding comes after the switch so every case's work is done before the dialog
		// deactivates.
		if(NoHideJugeFlg==false){
			gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Ends the evolution flash and reopens the unit window. ReInstanceWindow rebuilds it so it
	/// shows the LP just written.
	/// </summary>
	void HideFlashEff(){
		blackSmisControoler.blackSmisEffWindow.SetActive(false);
		unitWindow.SetActive(true);

		unitWindow.GetComponent<UnitDetealWindow>().ReInstanceWindow();
	}

	/// <summary>
	/// Returns to the normal text and clears the window-open and home-button flags that were held
	/// during the reset.
	/// </summary>
	void ShowNormalText(){
		mainControoler.ShowText(0);
		GlobalParam.WindowOpenFlg=false;
		GlobalParam.NotHomeButtonFlg=false;

	}

	public void NoButton(){
		// Event 0 skips the cancel sound here and plays the confirm sound in its own case instead.
		if(nowEvent!=0){
			soundControoler.SoundPlay(3);
		}

		NoHideJugeFlg=false;
		switch(nowEvent) {
		case 0:
			GlobalParam.nextStep=GlobalParam.STEP.GAMERESTART;
			soundControoler.SoundPlay(9);

			break;
		case 1:

			teamWindow.SetActive(true);

			break;
		case 2:

			GlobalParam.NotHomeButtonFlg=false;

			adButton.SetActive(false);

			// Saves the current local time as a string under AdButtonTime. DateTime.ToString uses
			// the current culture's format.
			System.DateTime d=System.DateTime.Now;
			PlayerPrefs.SetString("AdButtonTime",d.ToString());
			mainControoler.ShowText(0);

			break;
		case 3:

			unitWindow.SetActive(true);
			

			break;
		case 4:

			// The event 4 auto-advance in InstanceJugeButton also arrives here, so a No from
			// either source sets GAMECLEAR.
			GlobalParam.nextStep=GlobalParam.STEP.GAMECLEAR;
			

			break;
		case 5:

			inheritanceControoler.NoButton();

			break;
		case 6:
			
			mainControoler.ShowText(0);

			changeWorldButton.SetActive(true);

			GlobalParam.NotHomeButtonFlg=false;

			break;
		case 7:
			
			mainControoler.ShowText(0);
			
			changeWorldButton.SetActive(true);
			
			GlobalParam.NotHomeButtonFlg=false;
			
			break;
		case 8:

			teamWindow.SetActive(true);
			break;
		case 9:

			materialWindow.SetActive(true);

			break;
		case 10:

			itemMaterialWindow.SetActive(true);
			GlobalParam.WindowOpenFlg=false;

			break;
		case 11:

			unitWindow.SetActive(true);
			GlobalParam.WindowOpenFlg=false;

			break;
		}

		if(NoHideJugeFlg==false){
			gameObject.SetActive(false);
		}

	}
	/// <summary>
	/// Starts the fade now; the Inheritance scene loads 2 seconds later through SeanChangeToHeven.
	/// </summary>
	void DoGoToHeven(){

		GoToHevenEff();

		Invoke("SeanChangeToHeven",2f);
	}

	public void ChangeToWorld(){
		
		// Flips HevenPartyFlg on each call before the Main scene reloads, so two calls in a row
		// return the flag to its starting value.
		if(!GlobalParam.HevenPartyFlg){
			GlobalParam.HevenPartyFlg=true;
		}else{
			GlobalParam.HevenPartyFlg=false;
		}
		
		
		GoToHevenEff();

		soundControoler.CallBGMStop();
		
		Invoke("SeanChangeToWorld",2f);
	}

	void GoToHevenEff(){
		bluLightObj[0].SetActive(true);
		bluLightObj[1].SetActive(true);
		
		// Expects at least two TweenScale components on playerSprite. It disables the first and
		// plays the second in reverse.
		var scaleTween=playerSprite.GetComponents<TweenScale>();
		scaleTween[0].enabled=false;
		scaleTween[1].enabled=true;

		scaleTween[1].PlayReverse();

		blackEff.SetActive(true);

		// ResetToBeginning after PlayReverse puts the tween at the start of the reverse direction,
		// so the fade runs from its beginning each time.
		blackEff.GetComponent<TweenAlpha>().PlayReverse();
		blackEff.GetComponent<TweenAlpha>().ResetToBeginning();
		blackEff.GetComponent<TweenAlpha>().enabled=true;
	}

	void SeanChangeToWorld(){
		GlobalParam.NotHomeButtonFlg=false;
		Application.LoadLevel("Main");
	}

	void SeanChangeToHeven(){
		
		GlobalParam.NotHomeButtonFlg=false;
		// Sets the flag to true rather than toggling it, unlike ChangeToWorld.
		GlobalParam.HevenPartyFlg=true;
		

		Application.LoadLevel("Inheritance");

		// LoadLevel completes at the end of the frame, so this call still runs in the current
		// scene.
		aDController.HideAd();


	}

	void GoToAltimateDungeon(){
		blackEff.SetActive(true);
		
		blackEff.GetComponent<TweenAlpha>().PlayReverse();
		blackEff.GetComponent<TweenAlpha>().ResetToBeginning();
		blackEff.GetComponent<TweenAlpha>().enabled=true;
		
		Invoke("SeanChangeToAltimateDungeon",2f);
		
	}
	void SeanChangeToAltimateDungeon(){
		GlobalParam.NotHomeButtonFlg=false;
		
		Application.LoadLevel("Battle");
		
	}

	void EndUnitRefresh(){
		teamWindow.SetActive(true);
	}

	public int GetBlackSmisNeedGold(){
		int needGold=0;


		return needGold;
	}

	void GetGoldFlgOff(){
		goldGetFlg=false;
	}
	
	/// <summary>
	/// Finishes any running typewriter reveal, re-enables the effect, swaps in the new text and
	/// restarts the reveal from its first character. It also hides the pointer object.
	/// </summary>
	void ShowText(string str){
		textWindow.gameObject.GetComponent<TypewriterEffect>().Finish();
		textWindow.gameObject.GetComponentInChildren<TypewriterEffect>().enabled=true;
		
		textWindow.text=str;
		
		
		textWindow.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();
		
		pointer.SetActive(false);
	}

}

/*
 * Debug panel whose button handlers edit shared GlobalParam values and persist them under
 * PlayerPrefs keys. Start copies the saved exp value and max count into GlobalParam and fills the
 * labels, so later edits begin from saved values. The speed label is taken from the saved flag,
 * and the reset handlers delete keys before reloading the "Main" scene.
 */
using UnityEngine;

public class DebugPloblam : MonoBehaviour {

	bool LevelUpEnableFlg;

	public UILabel debugEXPParLabel;

	public UILabel maxHaveTorejyarLabel;

	public UILabel speedDebugButtonLabel;

	void Start () {

		if(PlayerPrefs.HasKey("DEbugEXPPar")){
			GlobalParam.debugExpPar = PlayerPrefs.GetInt("DEbugEXPPar");
			for(int i = 0;i < GlobalParam.maxPartyNum;i++){
			}

		}
		debugEXPParLabel.text = GlobalParam.debugExpPar.ToString();
		if(PlayerPrefs.HasKey("maxHaveTorejyar")){
			GlobalParam.maxHaveTorejyar = PlayerPrefs.GetInt("maxHaveTorejyar");
		}
		maxHaveTorejyarLabel.text = GlobalParam.maxHaveTorejyar.ToString();

		// GetInt returns 0 for a missing key, so a first run shows "x2".
		if(PlayerPrefs.GetInt("debugFastBattleFlg") == 0){
			speedDebugButtonLabel.text = "x2";
		}else{
			speedDebugButtonLabel.text = "x15";
		}
	}
	
	public void DetaReset(){
		// Every saved key is erased, then "Main" is reloaded.
		PlayerPrefs.DeleteAll();
		Application.LoadLevel("Main");
	}

	public void GoldPlus(){
		GlobalParam.haveGold += 1000000;
	}

	public void RunePowerPlus(){
		GlobalParam.haveRunePowerPoint += 100;
	}

	public void DebufExpParAdd(){
		GlobalParam.debugExpPar ++;
		debugEXPParLabel.text = GlobalParam.debugExpPar.ToString();
		for(int i = 0;i < GlobalParam.maxPartyNum;i++){
			// Every party slot gets the current value as its level and LP reset to 0; for example,
			// a value of 5 writes 5 to unitLevel0 through unitLevel(maxPartyNum-1).
			PlayerPrefs.SetInt("unitLevel"+ i, GlobalParam.debugExpPar);
			PlayerPrefs.SetInt("unitLP"+ i, 0);
		}
		PlayerPrefs.SetInt("DEbugEXPPar", GlobalParam.debugExpPar);
	}

	public void DebufExpParDecrience(){
		// Unlike the max count below, this value has no lower bound and can go negative.
		GlobalParam.debugExpPar --;
		debugEXPParLabel.text = GlobalParam.debugExpPar.ToString();
		for(int i = 0;i < GlobalParam.maxPartyNum;i++){
			PlayerPrefs.SetInt("unitLevel"+ i, GlobalParam.debugExpPar);
			PlayerPrefs.SetInt("unitLP"+ i, 0);
		}
		PlayerPrefs.SetInt("DEbugEXPPar", GlobalParam.debugExpPar);
	}

	public void DebuMaxTorejyarAdd(){
		GlobalParam.maxHaveTorejyar += 5;
		maxHaveTorejyarLabel.text = GlobalParam.maxHaveTorejyar.ToString();
		PlayerPrefs.SetInt("maxHaveTorejyar", GlobalParam.maxHaveTorejyar);
	}
	
	public void DebuMaxTorejyarDecrience(){
		GlobalParam.maxHaveTorejyar -= 5;
		// Clamps at zero; for example, 3 minus 5 gives -2, which is stored as 0.
		if(GlobalParam.maxHaveTorejyar < 0){
			GlobalParam.maxHaveTorejyar = 0;
		}
		maxHaveTorejyarLabel.text = GlobalParam.maxHaveTorejyar.ToString();
		PlayerPrefs.SetInt("maxHaveTorejyar", GlobalParam.maxHaveTorejyar);
	}

	public void TorejyarReset(){
		// Only this one key is removed; other saved values stay.
		PlayerPrefs.DeleteKey("ExpAddTime");
		Application.LoadLevel("Main");
	}

	public void SpeedChangeButton(){

		// A stored 1 flips to 0, and any other value, including a missing key, flips to 1.
		if(PlayerPrefs.GetInt("debugFastBattleFlg") == 1){
			PlayerPrefs.SetInt("debugFastBattleFlg", 0);
			speedDebugButtonLabel.text = "x2";
		}else{
			PlayerPrefs.SetInt("debugFastBattleFlg", 1);
			speedDebugButtonLabel.text = "x15";
		}
	}
}

/*
 * Shows one unit's sprite on a plate and opens that unit's summon window when clicked.
 * InstancePlate must run first, because it stores the unit ID that UnitDetealWindowOpen later
 * passes on.
 */
using UnityEngine;


public class UnitSprite : MonoBehaviour {

	public UISprite unitSprite;
	public UILabel levelText;
	public UIAtlas charaAtlas;
	public Color[] blackColor;
	public GetEinferiaWindowControoler getEinferiaWindowControoler;
	public GameObject newMark;



	private int unitID;

	public void	InstancePlate(int _unitID){

		unitID = _unitID;

		bool GetFlg = false;
		float ratio = 2.0f;


		string stanbaiName = "player_" + UnitData.UnitDatas [unitID, 14];
		// The atlas size is doubled, then scaled by column 15 as a percentage: a 40x60 sprite with
		// a value of 50 becomes 80x120 and then 40x60.
		int height = (int)(charaAtlas.GetSprite (stanbaiName).height * ratio);
		int width = (int)(charaAtlas.GetSprite (stanbaiName).width * ratio);
		height = (int)((float)height * UnitData.UnitDatas[unitID, 15] / 100.0f);
		width = (int)((float)width * UnitData.UnitDatas [unitID, 15] / 100.0f);


		unitSprite.height = height;
		unitSprite.width = width;
		unitSprite.spriteName = stanbaiName;

		levelText.text = string.Empty;


		// A missing key reads as 0, so the unit counts as not obtained.
		if (PlayerPrefs.GetInt ("GetUnitFlg" + unitID) == 1) {
			GetFlg = true;
		}

		if (GetFlg) {
			GetComponent<UIButton> ().enabled = true;
		}else {
			unitSprite.color = blackColor [0];
			if(GlobalParam.langage == (int)Langage.JP){
				levelText.text = "未発見";

			}else {
				levelText.text = "Undiscovered";
			}

			levelText.color = blackColor[1];
			GetComponent<UIButton> ().enabled = false;
		}
	}

	public void UnitDetealWindowOpen(){
		// This does nothing while another window is open.
		if(GlobalParam.WindowOpenFlg == false) {
			GlobalParam.HightSummonUnitID = unitID;
			getEinferiaWindowControoler.dansionSelectController.ShowHighSummonWindow(getEinferiaWindowControoler.areaNum,unitID);
		}
	}
}

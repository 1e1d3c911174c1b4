/*
 * Shows the chosen dungeon's name, floor count and the saved normal party, and starts the battle
 * when the start button is pressed. StartButton sets the mission ids and fades to black. Two
 * seconds later ChangeSean saves the map position, clears the map flags and loads the Battle
 * scene. The class also asks about a high summon and passes a yes answer to the map controller.
 */
using UnityEngine;

//地図で選んだダンジョンと高位召喚の窓
public class DansionSelectController : MonoBehaviour {

	public MainControoler mainControoler;
	public MapControoler mapControoler;
	public UILabel dansionNameText;
	public UILabel dansionText;
	public UILabel[] memberText;
	public GameObject blackEff;
	public GameObject highSummonWindow;
	public UILabel highSummonText;

	int dansionNum;
	bool startFlg;

	//ダンジョンの内容と出撃するパーティ
	public void generateUnitPlate(int dansion){
		dansionNum = dansion;
		if (GlobalParam.langage == (int)Langage.JP) {
			dansionNameText.text = MissionData.DansionNameJp[dansion];
			// Column 1 of the dungeon row is its floor count. Column 0 is its starting mission id.
			dansionText.text = "地下" + MissionData.DansionDatas[dansion, 1] + "階";
		} else {
			dansionNameText.text = MissionData.DansionNameEn[dansion];
			dansionText.text = MissionData.DansionDatas[dansion, 1] + " floors";
		}
		int[] member = GetState.GetMissionMember(false);
		for (int i = 0; i < memberText.Length; i++) {
			memberText[i].text = string.Empty;
			if (i < member.Length && member[i] != -1) {
				// Saved levels start at 0, so the shown level is one higher. Unit 0 shows the
				// party average.
				int level = member[i] == 0 ? GetState.GetVarkyLevel() : PlayerPrefs.GetInt("unitLevel" + member[i]);
				memberText[i].text = PlayerPrefs.GetString("unitName" + member[i]) + " Lv." + (level + 1);
				if (member[i] != 0) {
					// Only units other than 0 show their CP.
					memberText[i].text += " CP:" + PlayerPrefs.GetInt("unitLP" + member[i]);
				}
			}
		}
	}

	//出撃
	public void StartButton(){
		// startFlg stays true, so presses during the fade do nothing until the scene changes.
		if (!startFlg) {
			startFlg = true;
			mainControoler.soundControoler.SoundPlay(9);
			mainControoler.soundControoler.CallBGMStop();
			GlobalParam.HevenPartyFlg = false;
			GlobalParam.StartMissionID = MissionData.DansionDatas[dansionNum, 0];
			GlobalParam.MissionID = GlobalParam.StartMissionID % MissionData.MissionDatas.GetLength(0);	//狂気の塔は表の先
			blackEff.SetActive(true);
			blackEff.GetComponent<TweenAlpha>().PlayReverse();
			Invoke("ChangeSean", 2f);
		}
	}

	void ChangeSean(){
		// The map position is kept in PlayerPrefs so it survives the scene change.
		PlayerPrefs.SetFloat("MapPosX", mapControoler.map.transform.position.x);
		PlayerPrefs.SetFloat("MapPosY", mapControoler.map.transform.position.y);
		GlobalParam.NotHomeButtonFlg = false;
		GlobalParam.mapWindowFlg = false;
		Application.LoadLevel("Battle");
	}

	//選んだ戦士を高位召喚するか聞く (費用は1.3倍)
	public void ShowHighSummonWindow(int areaNum, int unitID){
		GlobalParam.WindowOpenFlg = true;
		highSummonWindow.SetActive(true);
		// For example, an area cost of 200 gives 260. The cast drops any fraction.
		int cost = (int)(MissionData.SummonAreaData[areaNum, 0] * 1.3f);
		if (GlobalParam.langage == (int)Langage.JP) {
			highSummonText.text = UnitData.JobNameJp[unitID] + "を" + cost + "ソウルで召喚しますか？";
		} else {
			highSummonText.text = "Summon a " + UnitData.JobNameEn[unitID] + " for " + cost + " souls?";
		}
	}

	public void HighSummonYes(){
		highSummonWindow.SetActive(false);
		mapControoler.StartHighSummon();
	}

	public void HighSummonNo(){
		highSummonWindow.SetActive(false);
		// No resets the pending unit to -1 and clears the window flag. Yes leaves both for the map
		// controller.
		GlobalParam.HightSummonUnitID = -1;
		GlobalParam.WindowOpenFlg = false;
	}
}

/*
 * Fills the labels for one unit from PlayerPrefs and GetState, choosing between the normal and the
 * Heven key sets. Unit 0 takes its level from GetVarkyLevel, shows CP as "-" and is never Heven.
 * OpenChangeItemWindow switches between this window and the item list: the first call opens the
 * list, the second saves the chosen item. After each change, ReInstanceWindow redraws with the
 * stored mode and index.
 */
using UnityEngine;

//戦士の詳細: 能力、装備、スキル
public class UnitDetealWindow : MonoBehaviour {

	public UILabel nameText;
	public UILabel jobText;
	public UILabel levelText;
	public UILabel cpText;
	public UILabel[] statsuText;	//攻撃 防御 HP 攻撃間隔
	public UILabel[] itemText;		//装備 3つ
	public UILabel[] skillText;		//必殺技とスキル 3つ
	public SoundController soundControoler;
	public GameObject stackWindow;	//装備の変更と秘薬 (パーティから開いたときだけ)
	public GameObject itemWindow;
	public ItemWindowControoler itemWindowControoler;
	public JugeButtonController jugeButtonController;

	int mode;
	int unitIndex;
	bool heven;

	//mode 0:召喚した戦士 1:パーティ 2:加える戦士 3:ヴァルハラの戦士 4:ヴァルハラへ送る戦士
	public void InstanceDetealPlate(int _mode, int _unitIndex, bool newFlg, int listIndex){
		mode = _mode;
		unitIndex = _unitIndex;
		// Mode 3 is always Heven, and modes 1 and 2 are Heven only while HevenPartyFlg is set.
		heven = unitIndex != 0 && (mode == 3 || (GlobalParam.HevenPartyFlg && (mode == 1 || mode == 2)));
		string key = heven ? "HevenUnit" : "unit";
		int level = unitIndex == 0 ? GetState.GetVarkyLevel() : PlayerPrefs.GetInt(key + "Level" + unitIndex);
		int[] statsu = GetState.GetUnitStatsu(level, unitIndex, unitIndex, heven);

		nameText.text = PlayerPrefs.GetString(heven ? "HevenUnitName" + unitIndex : "unitName" + unitIndex);
		jobText.text = GlobalParam.langage == (int)Langage.JP ? UnitData.JobNameJp[statsu[8]] : UnitData.JobNameEn[statsu[8]];
		// The level is stored from 0, so a stored 0 shows as "Lv.1".
		levelText.text = "Lv." + (level + 1);
		cpText.text = (unitIndex == 0 || heven) ? "CP:-" : "CP:" + PlayerPrefs.GetInt("unitLP" + unitIndex) + "/" + statsu[5];
		statsuText[0].text = statsu[0].ToString();
		statsuText[1].text = statsu[1].ToString();
		statsuText[2].text = statsu[2].ToString();
		// The interval is in hundredths of a second: 150 shows as "1.50".
		statsuText[3].text = (statsu[3] * 0.01f).ToString("f2") + (GlobalParam.langage == (int)Langage.JP ? "秒" : " sec.");

		for (int pos = 0; pos < 3; pos++) {
			// A missing key gives -1, an empty slot, which shows "-".
			int itemIndex = PlayerPrefs.GetInt((heven ? "HevenUnitItem" : "UnitItem") + unitIndex + "_" + pos, -1);
			itemText[pos].text = "-";
			if (itemIndex != -1) {
				int[] itemData = heven ? GetState.HevenItemIndexData(unitIndex, pos) : GetState.ItemIndexData(itemIndex);
				itemText[pos].text = GlobalParam.langage == (int)Langage.JP ? ItemData.ItemNameJp[itemData[0]] : ItemData.ItemNameEn[itemData[0]];
			}
		}

		// Skill IDs come from statsu 6, 9, 10 and 11; the loop runs over skillText.Length entries,
		// and an ID of -1 shows "-".
		int[] skills = new int[]{ statsu[6], statsu[9], statsu[10], statsu[11] };
		for (int i = 0; i < skillText.Length; i++) {
			skillText[i].text = "-";
			if (skills[i] != -1) {
				string skillName = GlobalParam.langage == (int)Langage.JP ? SkillData.SkillNameJp[skills[i]] : SkillData.SkillNameEn[skills[i]];
				string skillTextStr = GlobalParam.langage == (int)Langage.JP ? SkillDetealWindow.SkillTextShowJP(skills[i], unitIndex) : SkillDetealWindow.SkillTextShowEn(skills[i], unitIndex);
				skillText[i].text = skillName + "\n" + skillTextStr;
			}
		}
		stackWindow.SetActive(mode == 1 && !heven);
	}

	public void ReInstanceWindow(){
		GlobalParam.WindowOpenFlg = false;	//秘薬や装備の窓から戻った
		InstanceDetealPlate(mode, unitIndex, false, -1);
	}

	//詳細から: その枠の装備一覧を開く。一覧から: 選んだアイテムを装備する
	public void OpenChangeItemWindow(int itemIndex, int pos){
		soundControoler.SoundPlay(0);
		// Called while the list is hidden, it opens the list for slot pos and hides this window.
		// Called again from the list, it saves itemIndex into the normal "UnitItem" key and
		// returns here.
		if (!itemWindow.activeSelf) {
			itemWindow.SetActive(true);
			itemWindowControoler.CallItemWindow(pos, true, pos, unitIndex);
			gameObject.SetActive(false);
		} else {
			PlayerPrefs.SetInt("UnitItem" + unitIndex + "_" + pos, itemIndex);
			itemWindow.SetActive(false);
			gameObject.SetActive(true);
			ReInstanceWindow();
		}
		// WindowOpenFlg is cleared 0.1 s later in both branches.
		Invoke("WindowOpenFlgOff", 0.1f);
	}

	//装備を外す
	public void OutQuiteItem(int pos, int _unitIndex){
		soundControoler.SoundPlay(3);
		// -1 marks the slot as empty.
		PlayerPrefs.SetInt("UnitItem" + _unitIndex + "_" + pos, -1);
		itemWindow.SetActive(false);
		gameObject.SetActive(true);
		ReInstanceWindow();
	}

	//進化の秘薬
	public void SPItemButton(){
		// Needs at least one SPItem1 and no other window open; setting the flag blocks a second
		// press.
		if (PlayerPrefs.GetInt("SPItem1") > 0 && !GlobalParam.WindowOpenFlg) {
			GlobalParam.WindowOpenFlg = true;
			gameObject.SetActive(false);
			jugeButtonController.gameObject.SetActive(true);
			jugeButtonController.InstanceJugeButton(11, unitIndex, -1);
		}
	}

	void WindowOpenFlgOff(){
		GlobalParam.WindowOpenFlg = false;
	}
}

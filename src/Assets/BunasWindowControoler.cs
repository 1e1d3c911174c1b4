/*
 * Lists each rune ability with its saved level and either MAX or the rune cost of the next level.
 * LevelUpButton checks the level cap and the balance, saves the new balance and level to
 * PlayerPrefs, reloads the player stats and redraws the list.
 */
using UnityEngine;

//ルーンでヴァルキュリアの能力を上げる
public class BunasWindowControoler : MonoBehaviour {

	public UILabel[] abirtyLabel;
	public UILabel runeLabel;
	public UILabel text;
	public SoundController soundControoler;

	public void ShowWindow(){
		runeLabel.text = GlobalParam.haveRunePowerPoint.ToString();
		for (int i = 0; i < abirtyLabel.Length; i++) {
			int level = PlayerPrefs.GetInt("RunePowerLevel" + i);
			string name = GlobalParam.langage == (int)Langage.JP ? FamilyItemData.FamilyItemNameJp[i] : FamilyItemData.FamilyItemNameEn[i];
			if (level >= FamilyItemData.FamilyItemDatas[i, 3]) {
				abirtyLabel[i].text = name + " Lv." + level + " MAX";
			} else {
				abirtyLabel[i].text = name + " Lv." + level + (GlobalParam.langage == (int)Langage.JP ? " ルーン:" : " Rune:") + NeedRune(i);
			}
		}
	}

	int NeedRune(int abirtyID){
		// The cost grows with each level: column 0 times the next level. For example, a base of 5
		// at level 2 costs 15.
		return FamilyItemData.FamilyItemDatas[abirtyID, 0] * (PlayerPrefs.GetInt("RunePowerLevel" + abirtyID) + 1);
	}

	//ルーンを使って能力を1つ上げる
	public void LevelUpButton(int abirtyID){
		int level = PlayerPrefs.GetInt("RunePowerLevel" + abirtyID);
		int needRune = NeedRune(abirtyID);
		// The cap in column 3 and the balance must both allow it. Otherwise only an error sound
		// and message are shown and nothing is saved.
		if (level < FamilyItemData.FamilyItemDatas[abirtyID, 3] && GlobalParam.haveRunePowerPoint >= needRune) {
			soundControoler.SoundPlay(14);
			GlobalParam.haveRunePowerPoint -= needRune;
			PlayerPrefs.SetInt("HaveRunepower", GlobalParam.haveRunePowerPoint);
			PlayerPrefs.SetInt("RunePowerLevel" + abirtyID, level + 1);
			// Reloads GlobalParam, because addGoldBunas depends on the level of rune ability 3.
			GetState.GetPlayerStatsu();
			text.text = GlobalParam.langage == (int)Langage.JP ? "セフィ:\n能力が上がりました！" : "Sefi:\nYour ability has grown!";
		} else {
			soundControoler.SoundPlay(3);
			text.text = GlobalParam.langage == (int)Langage.JP ? "セフィ:\nルーンが足りません" : "Sefi:\nYou do not have enough runes.";
		}
		ShowWindow();
	}
}

/*
 * Fills a label with a rune ability's name, its saved level and its description in the current
 * language, looked up by ability id. Close clears the window flag and hides it.
 */
using UnityEngine;

//ルーンの能力の説明
public class BunasItemUnlockWindow : MonoBehaviour {

	public UILabel text;

	public void InstancePlate(int abirtyID){
		int level = PlayerPrefs.GetInt("RunePowerLevel" + abirtyID);
		if (GlobalParam.langage == (int)Langage.JP) {
			text.text = FamilyItemData.FamilyItemNameJp[abirtyID] + " Lv." + level + "\n" + FamilyItemData.FamilyItemTextJp[abirtyID];
		} else {
			text.text = FamilyItemData.FamilyItemNameEn[abirtyID] + " Lv." + level + "\n" + FamilyItemData.FamilyItemTextEn[abirtyID];
		}
	}

	public void Close(){
		GlobalParam.WindowOpenFlg = false;
		gameObject.SetActive(false);
	}
}

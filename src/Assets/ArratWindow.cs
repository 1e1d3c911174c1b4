/*
 * Shows a short notice in Japanese or English for message id 0, 1, 13 or 15. Closing clears the
 * shared window flags and hides the window, and it returns to the map when the map window flag is
 * set.
 */
using UnityEngine;

//お知らせの窓
public class ArratWindow : MonoBehaviour {

	public UILabel text;
	public MapControoler mapControoler;

	/// <summary>
	/// Ids other than 0, 1, 13 and 15 keep the label's previous text, but the window-open flag is
	/// still set.
	/// </summary>
	public void ShowText(int id){
		GlobalParam.WindowOpenFlg = true;
		switch (id) {
		case 0:
			text.text = GlobalParam.langage == (int)Langage.JP ? "パーティに空きがありません\n戦士を解放してから来てください" : "Your party is full.\nRelease a warrior first.";
			break;
		case 1:
			text.text = GlobalParam.langage == (int)Langage.JP ? "ソウルが足りません" : "You do not have enough souls.";
			break;
		case 13:
			text.text = GlobalParam.langage == (int)Langage.JP ? "アイテムか魔石が持てる数の上限です\n売るか献上してから来てください" : "You cannot carry more items or magic stones.\nSell or give some first.";
			break;
		case 15:
			text.text = GlobalParam.langage == (int)Langage.JP ? "今のヴァルキュリア様では\nオーディン様には挑めません" : "You are not yet ready\nto challenge Odin.";
			break;
		}
	}

	public void Close(){
		GlobalParam.NotHomeButtonFlg = false;
		GlobalParam.WindowOpenFlg = false;
		gameObject.SetActive(false);
		if (GlobalParam.mapWindowFlg) {
			mapControoler.CloseSummonObjWindow();	//召喚の窓を閉じたときのように地図へ戻る
		}
	}
}

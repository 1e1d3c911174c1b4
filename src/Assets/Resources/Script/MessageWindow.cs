/*
 * Sets the label to one of two fixed notices, in Japanese or English according to
 * GlobalParam.langage. Type 0 reports lost souls and chests and type 1 reports the Ragnarok delay;
 * any other type leaves the text unchanged.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {

	public UILabel text;

	void ShowMessage(int type){

		switch(type){
		case 0:
			if(GlobalParam.langage==(int)Langage.JP){
				text.text="探索で獲得したソウルと宝箱を全て失った…";
			}else{
				text.text = "Lose all souls and chests gained on journey…";
			}
			break;
		case 1:
			if(GlobalParam.langage==(int)Langage.JP){
				text.text="ラグナロクが開始される時間が５日伸びました\n新たなユニットが使用できるようになりました";
			}else{
				text.text = "The start of Ragnarok has been put off by 5 days\nA new unit can now be used";
			}
			break;
		}






	}
}

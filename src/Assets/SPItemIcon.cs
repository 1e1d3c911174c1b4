/*
 * On tap, unless another window is open, plays sound 0 and asks the result screen to show the
 * potion plate.
 */
using UnityEngine;

//結果画面の進化の秘薬のアイコン
public class SPItemIcon : MonoBehaviour {

	public ResultController resultControoler;
	public SoundController soundController;

	public void ShowPlate(){
		if (!GlobalParam.WindowOpenFlg) {
			soundController.SoundPlay(0);
			resultControoler.ShowSPItemPlate();
		}
	}
}

/*
 * Opens yes/no prompt 2 for the home ad button only while GlobalParam.NotHomeButtonFlg is clear,
 * and sets that flag first. It also hides the banner, and shows the game-over ad button only while
 * the rewarded placement is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

//広告の表示 (バナーとゲームオーバーの広告ボタン)
public class ADController : MonoBehaviour {

	public GameObject gameOverAdButton;
	public JugeButtonController jugeButtonController;

	//ホームの広告ボタン: 広告を見るか聞く
	public void OpenAdWindow(){
		if (!GlobalParam.NotHomeButtonFlg) {
			GlobalParam.NotHomeButtonFlg = true;
			jugeButtonController.gameObject.SetActive(true);
			jugeButtonController.InstanceJugeButton(2, -1, -1);
		}
	}

	public void HideAd(){
		Advertisement.Banner.Hide();
	}

	public void CheckGameOverAdButton(){
		gameOverAdButton.SetActive(Advertisement.IsReady(UnityAdsExample.rewardedPlacement));
	}
}

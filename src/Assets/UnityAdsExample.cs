/*
 * Shows the rewarded ad when one is ready and returns to the home text afterwards. A fully watched
 * ad sets both bonus multipliers to 3, and a 600-second timer, restarted on each reward, sets them
 * back to 1.
 */
using UnityEngine;
using UnityEngine.Advertisements;

//リワード広告: 見終わると10分間、宝箱ドロップ率と獲得ソウルが3倍
public class UnityAdsExample : MonoBehaviour {

	public const string rewardedPlacement = "rewardedVideo";
	public MainControoler mainControoler;

	public void ShowRewardedAd(){
		if (Advertisement.IsReady(rewardedPlacement)) {
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show(rewardedPlacement, options);
		} else {
			Debug.Log("rewarded ad is not ready");
			BackToHome();
		}
	}

	/// <summary>
	/// Skipped and failed results give no bonus but still return to the home text.
	/// </summary>
	void HandleShowResult(ShowResult result){
		if (result == ShowResult.Finished) {
			GlobalParam.goldBustBunas = 3;
			GlobalParam.addDropParBunas = 3;
			CancelInvoke("EndBunas");	//前の広告の10分は新しい10分に替わる
			Invoke("EndBunas", 600f);
		}
		BackToHome();
	}

	//いいえのときと同じくホームに戻す
	void BackToHome(){
		GlobalParam.NotHomeButtonFlg = false;
		mainControoler.ShowText(0);
	}

	void EndBunas(){
		GlobalParam.goldBustBunas = 1;
		GlobalParam.addDropParBunas = 1;
	}
}

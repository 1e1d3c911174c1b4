using UnityEngine;
using UnityEngine.Advertisements;

//広告の表示 (バナーとゲームオーバーの広告ボタン)
public class ADController : MonoBehaviour {

	public GameObject gameOverAdButton;

	public void HideAd(){
		Advertisement.Banner.Hide();
	}

	public void CheckGameOverAdButton(){
		gameOverAdButton.SetActive(Advertisement.IsReady(UnityAdsExample.rewardedPlacement));
	}
}

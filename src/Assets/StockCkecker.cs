/*
 * Tracks offline collection from a tick timestamp saved under "ExpAddTime". StockHour turns the
 * elapsed time into hours capped at 6; CheckShowBage shows the badge after one hour.
 * ShowGetSomething converts the hours into souls, scaled by the count of cleared dungeons, plus
 * one chest per full hour. It then banks the souls, resets the timestamp and fills the grid with
 * chest objects. Each spawned chest gets this object as stockChecker, and the Show*Plate methods
 * open the matching detail plate.
 */
using UnityEngine;
using System;

//セフィの宝箱: 留守の間にソウルと宝箱を集めておく (約6時間でいっぱい)
public class StockCkecker : MonoBehaviour {

	public GameObject maxBuge;
	public GameObject torejyarBox;
	public GameObject grid;
	public UILabel soulLabel;
	public UILabel text;
	public SoundController soundControoler;
	public GameObject itemPlate;
	public GameObject skillPlate;
	public GameObject materialPlate;

	const float maxHour = 6f;
	const int soulPerHour = 30;

	//集め始めてからの時間 (最大6時間)
	float StockHour(){
		// The first call starts the clock now, so a fresh save reads 0 hours.
		if (!PlayerPrefs.HasKey("ExpAddTime")) {
			PlayerPrefs.SetString("ExpAddTime", DateTime.Now.Ticks.ToString());
		}
		TimeSpan span = DateTime.Now - new DateTime(long.Parse(PlayerPrefs.GetString("ExpAddTime")));
		// A negative span (clock set back) gives 0, and 9 real hours give 6.
		return Mathf.Clamp01((float)span.TotalHours / maxHour) * maxHour;
	}

	public void CheckShowBage(){
		maxBuge.SetActive(StockHour() >= 1f);
	}

	//集めた物を渡す
	public void ShowGetSomething(){
		float hour = StockHour();
		int clear = Math.Max(PlayerPrefs.GetInt("ClearDansion"), 0);
		// For example, 2.5 hours with ClearDansion 3 give 2.5*30*4 = 300 souls and 2 chests. A
		// missing key reads as 0, a multiplier of 1.
		long soul = (long)(hour * soulPerHour * (clear + 1));
		int boxNum = (int)hour;
		soulLabel.text = soul.ToString();
		// Here the timestamp is left alone, so collection keeps running.
		if (soul == 0 && boxNum == 0) {
			text.text = GlobalParam.langage == (int)Langage.JP ? "セフィ:\nまだ何も集まっていません" : "Sefi:\nNothing has been collected yet.";
			return;
		}
		text.text = GlobalParam.langage == (int)Langage.JP ? "セフィ:\nソウルと宝箱を集めておきました！" : "Sefi:\nHere are the souls and chests I collected!";
		GlobalParam.haveGold += soul;
		PlayerPrefs.SetString("HaveGold", GlobalParam.haveGold.ToString());
		// Resetting the timestamp drops any part hour left over.
		PlayerPrefs.SetString("ExpAddTime", DateTime.Now.Ticks.ToString());
		maxBuge.SetActive(false);

		// A gold chest always comes first. Each stock chest then has a 1 in 10 chance of rarity 2;
		// otherwise it is 0 or 1 with even odds.
		GameObject gold = InstanceBox(2);
		gold.GetComponent<TorejyarBox>().InstanceGoldTrejyrBox(false);
		for (int i = 0; i < boxNum; i++) {
			int rearty = UnityEngine.Random.Range(0, 10) == 0 ? 2 : UnityEngine.Random.Range(0, 2);
			GameObject box = InstanceBox(rearty);
			box.GetComponent<UISprite>().spriteName = "TorejyarBox-" + rearty;
			box.GetComponent<TorejyarBox>().InstanceTrejyrBox(false, false);
		}
		grid.GetComponent<UIGrid>().enabled = true;
	}

	GameObject InstanceBox(int rearty){
		GameObject clone = Instantiate(torejyarBox) as GameObject;
		clone.transform.parent = grid.transform;
		clone.transform.localScale = new Vector3(1, 1, 1);
		TorejyarBox box = clone.GetComponent<TorejyarBox>();
		box.dropRearity = rearty;
		box.notDestroyFlg = true;
		box.stockChecker = this;
		box.soundControoler = soundControoler;
		int mission = Math.Max(PlayerPrefs.GetInt("ClearDansion"), 0);
		// The mission index is clamped to the last table row, so a clear count past the table
		// still reads column 7.
		box.areaNum = MissionData.MissionDatas[Math.Min(mission, MissionData.MissionDatas.GetLength(0) - 1), 7];
		box.StartMissionID = mission;
		return clone;
	}

	public void ShowItemPlate(int itemIndex){
		itemPlate.SetActive(true);
		itemPlate.GetComponent<ItemPlate>().InstancePlate(itemIndex, false, 1, -1, 0);
		GlobalParam.WindowOpenFlg = true;
	}

	public void ShowSkillPlate(int skillIndex){
		skillPlate.SetActive(true);
		skillPlate.GetComponent<ItemPlate>().InstancePlate(skillIndex, false, 1, -1, 0);
		GlobalParam.WindowOpenFlg = true;
	}

	public void ShowMateriallate(int materialIndex){
		materialPlate.SetActive(true);
		materialPlate.GetComponent<MaterialPlate>().InstancePlate(materialIndex, -1, -1);
		GlobalParam.WindowOpenFlg = true;
	}
}

/*
 * Builds save data the way the game does, before a test starts a scene.
 */
using UnityEngine;

// テスト用のセーブ: ゲームが作るとおりに
public static class Saves {
	// 新しいセーブで、オープニングとチュートリアルは済み
	public static void NewGame() {
		// Marks the opening, balance flags 3 and 4 and tutorials 0 to 18 as done, so Main opens
		// without detours.
		GetState.GameDataInstance();
		PlayerPrefs.SetString("OpningEvenEndFlg", "trus");
		PlayerPrefs.SetInt("BalamceFlg3", 1);
		PlayerPrefs.SetInt("BalamceFlg4", 1);
		for (int i = 0; i <= 18; i++) {
			PlayerPrefs.SetInt("TrainingTyutorealFlg" + i, 1);
		}
	}

	// 戦闘: パーティに戦士3人 (レベル level)、ミッション mission から
	public static Play Battle(int mission, int level) {
		NewGame();
		for (int i = 0; i < 3; i++) {
			int index = Warrior(5 + i * 2);
			PlayerPrefs.SetInt("unitLevel" + index, level);
			PlayerPrefs.SetInt("unitLP" + index, 10);
		}
		// Mission and language are set after the save is built so the Battle scene reads them when
		// it starts.
		GlobalParam.MissionID = mission;
		GlobalParam.StartMissionID = mission;
		GlobalParam.langage = 1;
		return new Play("Battle");
	}

	// 戦士を1人作ってパーティに入れる (召喚と同じ)
	public static int Warrior(int unitBaseID) {
		// Empties the three item slots, names the unit, and puts it in the first party slot
		// holding -1, so the party needs a free slot.
		int index = UnitDataGenerate.UnitGenerate(unitBaseID, 1, -1)[0];
		for (int pos = 0; pos < 3; pos++) {
			PlayerPrefs.SetInt("UnitItem" + index + "_" + pos, -1);
		}
		PlayerPrefs.SetString("unitName" + index, "Warrior" + index);
		int[] member = GetState.GetMissionMember(false);
		member[System.Array.IndexOf(member, -1)] = index;
		GetState.SetAdventureMenber(member, false);
		return index;
	}
}

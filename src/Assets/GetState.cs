/*
 * Reads and writes the save data in PlayerPrefs and turns it into unit stats, party lists and
 * inventory lists. Records are comma-joined integer strings stored under a key plus an index, with
 * separate Heven-prefixed keys for the heaven party. ToText and ToData convert between the two
 * forms. GetUnitStatsu combines saved unit data, equipped items, their magic stone slots and level
 * abilities into a 13-value stat array. Given a party row, it also writes the ability totals into
 * GlobalParam's per-row arrays. The static lists are refilled by their Get methods.
 */
using UnityEngine;
using System.Collections.Generic;

//セーブデータ(PlayerPrefs)の読み書き
public class GetState : MonoBehaviour {

	public static List<UnitDataList> unitDataList = new List<UnitDataList>();
	public static List<ItemDataList> haveItemDataList = new List<ItemDataList>();
	public static List<SkillDataList> HaveMaterialDataList = new List<SkillDataList>();

	/// <summary>
	/// GetItemData and GetMaterialData scan indices 0 to 999 only.
	/// </summary>
	const int maxSaveIndex = 1000;	//アイテムと魔石の保存番号の上限
	const long startSoul = 1000;	//はじめのソウル
	/// <summary>
	/// For example, 3 heaven clears add 30%, which raises the level multiplier by 0.3.
	/// </summary>
	const float varkyPowerPerClear = 10f;	//ラグナロク1勝ごとのヴァルキュリアの強化 (%)

	//新しいデータを作る
	public static void GameDataInstance(){
		//ヴァルキュリア
		int[] varkyData = new int[20];
		// Fields 0 to 5 of unit 0 come from the even columns 0, 2, ..., 10 of row 0 in UnitDatas.
		for (int i = 0; i < 6; i++) {
			varkyData[i] = UnitData.UnitDatas[0, i * 2];
		}
		varkyData[6] = UnitData.UltimateSkillDBData[0, 0];
		varkyData[7] = UnitData.UnitDatas[0, 13];
		varkyData[8] = 0;
		for (int i = 10; i < 13; i++) {
			varkyData[i] = -1;
		}
		// The normal record is saved first and then copied to the heaven key, so both parties
		// start with the same data.
		SetUnitData(varkyData, 0);
		PlayerPrefs.SetString("HevenUnitData0", PlayerPrefs.GetString("UnitData0"));

		string varkyName = GlobalParam.langage == (int)Langage.JP ? "ヴァルキュリア" : "Valkyrie";
		PlayerPrefs.SetString("unitName0", varkyName);
		PlayerPrefs.SetString("HevenUnitName0", varkyName);
		PlayerPrefs.SetInt("unitLevel0", 0);
		PlayerPrefs.SetInt("HevenUnitLevel0", 0);
		PlayerPrefs.SetString("unitEXP0", "0");
		for (int i = 0; i < 3; i++) {
			PlayerPrefs.SetInt("UnitItem0_" + i, -1);
			PlayerPrefs.SetInt("HevenUnitItem0_" + i, -1);
		}

		//パーティ
		int[] member = new int[GlobalParam.maxPartyNum];
		for (int i = 0; i < member.Length; i++) {
			member[i] = -1;
		}
		// A new game's party is unit 0 in slot 0. The other slots are empty.
		member[0] = 0;
		SetAdventureMenber(member, false);

		//所持品と進行
		PlayerPrefs.SetString("HaveGold", startSoul.ToString());
		PlayerPrefs.SetInt("HaveRunepower", 0);
		PlayerPrefs.SetInt("HaveLikePoint", 10);
		PlayerPrefs.SetInt("OpenDansion", 1);
		PlayerPrefs.SetInt("SummonDungeon", 1);
		PlayerPrefs.SetInt("NextEventID", 0);

		GlobalParam.storyMissonID = 0;
		GlobalParam.HevenPartyFlg = false;
		GetPlayerStatsu();
	}

	//セーブデータからプレイヤーの状態を読む
	public static void GetPlayerStatsu(){
		long gold = 0;
		long.TryParse(PlayerPrefs.GetString("HaveGold"), out gold);
		GlobalParam.haveGold = gold;
		GlobalParam.haveRunePowerPoint = PlayerPrefs.GetInt("HaveRunepower");
		GlobalParam.lowEffectFlg = PlayerPrefs.GetInt("lowEffectFlg") == 1;
		// For example, a new game with no rune levels gets 10.
		GlobalParam.addGoldBunas = PlayerPrefs.GetInt("HaveLikePoint") + PlayerPrefs.GetInt("RunePowerLevel3") * FamilyItemData.FamilyItemDatas[3, 2];
	}

	//ユニット
	public static int[] GetUnitData(int index, bool heven){
		if (heven) {
			return ToData(PlayerPrefs.GetString("HevenUnitData" + index));
		}
		return ToData(PlayerPrefs.GetString("UnitData" + index));
	}

	//新しいユニットを保存する。CPは最大から
	public static void SetUnitData(int[] unitData, int index){
		PlayerPrefs.SetString("UnitData" + index, ToText(unitData));
		PlayerPrefs.SetInt("unitLP" + index, unitData[5]);
	}

	public static void GetUnitList(){
		unitDataList.Clear();
		string key = GlobalParam.HevenPartyFlg ? "HevenUnitData" : "UnitData";
		string levelKey = GlobalParam.HevenPartyFlg ? "HevenUnitLevel" : "unitLevel";
		// Only indices 0 to the party size minus 1 are checked for saved units.
		int max = GlobalParam.HevenPartyFlg ? GlobalParam.maxHevenPartyNum : GlobalParam.maxPartyNum;
		for (int i = 0; i < max; i++) {
			if (PlayerPrefs.HasKey(key + i)) {
				// A bunasIndex of -1 keeps GlobalParam's bonus arrays untouched.
				int[] statsu = GetUnitStatsu(PlayerPrefs.GetInt(levelKey + i), i, -1, GlobalParam.HevenPartyFlg);
				unitDataList.Add(new UnitDataList(i, statsu[2], statsu[0]));
			}
		}
	}

	//レベルと装備から能力を出す
	//[0]攻撃 [1]防御 [2]HP [3]攻撃間隔 [4]TP [5]最大CP [6]必殺技 [7]得意武器 [8]ベースID [9-11]スキル [12]遠距離
	//bunasIndex: 装備とアビリティのボーナスを書き込む GlobalParam の番号
	public static int[] GetUnitStatsu(int level, int unitIndex, int bunasIndex, bool heven){
		if (unitIndex == 0) {
			// Unit 0 always uses the normal keys.
			heven = false;
		}
		int[] unitData = GetUnitData(unitIndex, heven);
		int[] statsu = new int[13];
		int[] par = new int[4];	//攻撃 防御 HP 速度 %
		int[] bunas = new int[16];	//アビリティの合計
		int[] weapon = null;

		//装備
		for (int pos = 0; pos < 3; pos++) {
			int[] itemData = null;
			int itemIndex = PlayerPrefs.GetInt((heven ? "HevenUnitItem" : "UnitItem") + unitIndex + "_" + pos, -1);
			if (itemIndex != -1) {
				itemData = heven ? HevenItemIndexData(unitIndex, pos) : ItemIndexData(itemIndex);
			}
			// Records shorter than 16 are skipped so the fixed offsets below stay in range.
			if (itemData == null || itemData.Length < 16) {
				continue;
			}
			for (int i = 0; i < 4; i++) {
				// Fields 1 to 4 add percentages to attack, defense, HP and wait. Fields 6 to 11
				// are three ability pairs.
				par[i] += itemData[i + 1];
			}
			for (int i = 0; i < 3; i++) {
				AddAbirty(bunas, itemData[6 + i * 2], itemData[7 + i * 2]);
			}
			int[] materialData = heven ? ToData(PlayerPrefs.GetString("HevenItemMaterialData" + unitIndex + "_" + pos)) : ItemMaterialIndexData(itemIndex);
			// Pairs start after the slot count at index 0. Empty slots have type -1, which
			// AddAbirty ignores.
			for (int i = 1; i + 1 < materialData.Length; i += 2) {
				AddAbirty(bunas, materialData[i], materialData[i + 1]);
			}
			// Only slot 0 can count as the favoured weapon, and only when item column 16 matches
			// unitData[7].
			if (pos == 0 && ItemData.ItemDatas[itemData[0], 16] == unitData[7]) {
				weapon = itemData;
				if (unitData[7] == 3 || unitData[7] == 4) {
					statsu[12] = 1;	//得意な弓と杖は遠距離攻撃
				}
			}
		}

		//得意武器は効果値が1.25倍 (+得意武器ボーナス)
		if (weapon != null) {
			for (int i = 0; i < 4; i++) {
				// For example, a weapon with +20 attack % and no TOKUI_BONUS adds 20 × 25 / 100 =
				// 5 more. Integer division drops fractions.
				par[i] += weapon[i + 1] * (25 + bunas[(int)AbirtyType.TOKUI_BONUS]) / 100;
			}
		}

		//レベルで覚えるアビリティ
		for (int n = 0; n < 3; n++) {
			// unitData 13 to 15 hold the levels at which abilities are learned. A value of 0 or
			// less means that ability is never learned.
			if (unitData[13 + n] > 0 && level >= unitData[13 + n]) {
				AddAbirty(bunas, UnitAbirtyData.AbirtyDatas[unitData[8], n * 3], UnitAbirtyData.AbirtyDatas[unitData[8], n * 3 + 1]);
			}
		}

		par[0] += bunas[(int)AbirtyType.ATK] + bunas[(int)AbirtyType.ATKBONUS];
		par[1] += bunas[(int)AbirtyType.DEF] + bunas[(int)AbirtyType.DEFBONUS];
		par[2] += bunas[(int)AbirtyType.HP] + bunas[(int)AbirtyType.HPBONUS];
		// ATKSPEED lowers par[3], which shortens the wait below.
		par[3] -= bunas[(int)AbirtyType.ATKSPEED];

		// For example, level 5 gives 1.5.
		float levelPar = 1f + level * 0.1f;
		if (unitIndex == 0) {
			//ラグナロクで勝つたびにオーディンが強化する
			int clear = System.Math.Min(PlayerPrefs.GetInt("ClearHevenDansion"), MissionData.HevenMissionDatas.GetLength(0));
			// The clear count is capped at the number of heaven mission rows. For example, 2
			// clears and no VarktyPower add 0.2.
			levelPar += (PlayerPrefs.GetFloat("VarktyPower") + clear * varkyPowerPerClear) / 100f;
		}
		for (int i = 0; i < 3; i++) {
			// For example, base attack 100 at level 5 with par 20 gives 100 × 1.5 × 120 / 100 =
			// 180.
			statsu[i] = (int)(unitData[i] * levelPar * (100 + par[i]) / 100f);
		}
		statsu[3] = unitData[4] * (100 + par[3]) / 100;
		// The wait never drops below 30. A base of 100 with par -80 gives 20, which is raised to
		// 30.
		if (statsu[3] < 30) {
			statsu[3] = 30;
		}
		statsu[4] = unitData[3];
		statsu[5] = unitData[5];
		statsu[6] = unitData[6];
		statsu[7] = unitData[7];
		statsu[8] = unitData[8];
		statsu[9] = unitData[10];
		statsu[10] = unitData[11];
		statsu[11] = unitData[12];

		// Written only for a valid row. addExpBunas covers party rows only, so it has its own
		// bound check.
		if (bunasIndex >= 0 && bunasIndex < GlobalParam.skillPowerBunas.Length) {
			GlobalParam.skillPowerBunas[bunasIndex] = bunas[(int)AbirtyType.SKILLPOWER];
			GlobalParam.coolDownTimeBunas[bunasIndex] = bunas[(int)AbirtyType.CT];
			GlobalParam.addRecoverBunas[bunasIndex] = bunas[(int)AbirtyType.HOBSE_RECOVERY];
			GlobalParam.criticalParBunas[bunasIndex] = bunas[(int)AbirtyType.CRITICAL];
			GlobalParam.stateDownRegist[bunasIndex] = bunas[(int)AbirtyType.NonSTATUSDOWN];
			GlobalParam.otherStateRegist[bunasIndex] = bunas[(int)AbirtyType.NonSTATUSABNORMAL];
			if (bunasIndex < GlobalParam.addExpBunas.Length) {
				GlobalParam.addExpBunas[bunasIndex] = bunas[(int)AbirtyType.EXP];
			}
		}
		return statsu;
	}

	static void AddAbirty(int[] bunas, int type, int value){
		// Types outside 0 to 15, including -1, are ignored.
		if (type >= 0 && type < bunas.Length) {
			bunas[type] += value;
		}
	}

	//戦力の合計
	public static long GetTotalParam(int atk, int agi, int hp, int def){
		// A lower agi scores higher, and agi of 0 or less counts as 1. For example, atk 100, def
		// 50, hp 1000 and agi 100 give 400 + 150 + 1000 + 300 = 1850.
		return (long)atk * 4 + (long)def * 3 + hp + 30000 / System.Math.Max(agi, 1);
	}

	//ヴァルキュリアのレベルはパーティの戦士の平均
	public static int GetVarkyLevel(){
		int[] member = GetMissionMember(false);
		int total = 0;
		int count = 0;
		for (int i = 0; i < member.Length; i++) {
			// Only indices above 0 count, so unit 0 never averages itself in. Integer division
			// means levels 3 and 4 give 3.
			if (member[i] > 0) {
				total += PlayerPrefs.GetInt("unitLevel" + member[i]);
				count++;
			}
		}
		return count == 0 ? 0 : total / count;
	}

	//パーティ (-1 は空き)
	public static int[] GetMissionMember(bool heven){
		if (heven) {
			int[] hevenMember = new int[GlobalParam.maxHevenPartyNum];
			for (int i = 0; i < hevenMember.Length; i++) {
				hevenMember[i] = -1;
				// Heaven slot i always holds unit i. HevenMissionMember defaults to i, so a saved
				// unit counts unless that key is -1.
				if (PlayerPrefs.HasKey("HevenUnitData" + i) && PlayerPrefs.GetInt("HevenMissionMember" + i, i) != -1) {
					hevenMember[i] = i;
				}
			}
			return hevenMember;
		}
		int[] member = new int[GlobalParam.maxPartyNum];
		for (int i = 0; i < member.Length; i++) {
			// Slots with no saved key read as -1, which means empty.
			member[i] = PlayerPrefs.GetInt("MissionMember" + i, -1);
		}
		return member;
	}

	public static void SetAdventureMenber(int[] member, bool heven){
		for (int i = 0; i < member.Length; i++) {
			if (heven) {
				// Heaven keys store the slot number itself, or -1, instead of the member value.
				PlayerPrefs.SetInt("HevenMissionMember" + i, member[i] == -1 ? -1 : i);
			} else {
				PlayerPrefs.SetInt("MissionMember" + i, member[i]);
			}
		}
	}

	public static int GetHevenPartyMemberNum(){
		int num = 0;
		for (int i = 0; i < GlobalParam.maxHevenPartyNum; i++) {
			if (PlayerPrefs.HasKey("HevenUnitData" + i)) {
				num++;
			}
		}
		return num;
	}

	//アイテム
	//tab: -1 全部、0 武器、1 防具、2 指輪。materialFlg のときは魔石の枠がある物だけ
	public static void GetItemData(int tab, bool materialFlg){
		haveItemDataList.Clear();
		for (int i = 0; i < maxSaveIndex; i++) {
			if (!PlayerPrefs.HasKey("ItemData" + i)) {
				continue;
			}
			int[] itemData = ItemIndexData(i);
			// The kind for the tab filter comes from item table column 17.
			int kind = ItemData.ItemDatas[itemData[0], 17];
			if ((tab == -1 || kind == tab) && (!materialFlg || itemData[5] > 0)) {
				haveItemDataList.Add(new ItemDataList(i, itemData[0], ItemData.ItemDatas[itemData[0], 16], itemData[12], itemData[15], itemData[13]));
			}
		}
	}

	public static int[] ItemIndexData(int index){
		return ToData(PlayerPrefs.GetString("ItemData" + index));
	}

	public static int[] HevenItemIndexData(int unitIndex, int pos){
		return ToData(PlayerPrefs.GetString("HevenItemData" + unitIndex + "_" + pos));
	}

	//魔石の枠: [0]空いている枠の数、その後に (能力, 値) の組
	public static int[] ItemMaterialIndexData(int index){
		if (PlayerPrefs.HasKey("ItemMaterialData" + index)) {
			return ToData(PlayerPrefs.GetString("ItemMaterialData" + index));
		}
		int[] itemData = ItemIndexData(index);
		// A new item's slots get their count from field 5, with every type set to -1. For example,
		// 2 slots give [2, -1, 0, -1, 0].
		int slot = itemData.Length > 5 ? itemData[5] : 0;
		int[] materialData = new int[1 + slot * 2];
		materialData[0] = slot;
		for (int i = 1; i < materialData.Length; i += 2) {
			materialData[i] = -1;
		}
		return materialData;
	}

	public static int SetItemData(int itemID){
		return ItemDataGenerate.ItemGenerate(itemID, 1, GlobalParam.StartMissionID);
	}

	//アイテムを保存する。index が -1 なら空いている番号に
	public static int SetGetItemData(int[] itemData, int index){
		if (index == -1) {
			// FreeIndex returns the lowest unused index, so freed numbers get used again.
			index = FreeIndex("ItemData");
		}
		PlayerPrefs.SetString("ItemData" + index, ToText(itemData));
		PlayerPrefs.SetInt("HaveItem" + itemData[0], 1);
		return index;
	}

	//装備しているか
	public static bool CheckItemQuite(int itemIndex, int tab){
		// Only normal-party units are checked. A tab of -1 matches any slot, and any other tab
		// matches only that slot.
		for (int unit = 0; unit < GlobalParam.maxPartyNum; unit++) {
			for (int pos = 0; pos < 3; pos++) {
				if ((tab == -1 || tab == pos) && PlayerPrefs.HasKey("UnitData" + unit) && PlayerPrefs.GetInt("UnitItem" + unit + "_" + pos, -1) == itemIndex) {
					return true;
				}
			}
		}
		return false;
	}

	//魔石
	public static void GetMaterialData(){
		HaveMaterialDataList.Clear();
		for (int i = 0; i < maxSaveIndex; i++) {
			if (PlayerPrefs.HasKey("Material" + i)) {
				int[] materialData = MaterialIndexData(i);
				HaveMaterialDataList.Add(new SkillDataList(i, materialData[0], materialData[2], materialData[3]));
			}
		}
	}

	public static int[] MaterialIndexData(int index){
		return ToData(PlayerPrefs.GetString("Material" + index));
	}

	public static int SetMaterilalData(int[] materialData){
		int index = FreeIndex("Material");
		PlayerPrefs.SetString("Material" + index, ToText(materialData));
		return index;
	}

	//敵1体のソウル
	public static long GetDefaltGetSoul(int startMissionID){
		// For example, mission 5 gives 30, and rank 1 then gives 30 × 3 / 2 = 45.
		return 10 + startMissionID * 4;
	}

	public static long GetDefaltGetSoul(int startMissionID, int rank){
		return GetDefaltGetSoul(startMissionID) * (2 + rank) / 2;
	}

	static int FreeIndex(string key){
		int index = 0;
		// Scans upward from 0 until it finds a key that is not present.
		while (PlayerPrefs.HasKey(key + index)) {
			index++;
		}
		return index;
	}

	//記録は数字をカンマでつないだ文字列
	static string ToText(int[] data){
		return string.Join(",", data);
	}

	static int[] ToData(string text){
		// A null or empty string gives an empty array. int.Parse throws on any part that is not a
		// number.
		if (string.IsNullOrEmpty(text)) {
			return new int[0];
		}
		string[] parts = text.Split(',');
		int[] data = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++) {
			data[i] = int.Parse(parts[i]);
		}
		return data;
	}
}

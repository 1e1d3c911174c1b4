/*
 * Covers summoning a warrior, rerolling, sending a warrior to Valhalla and the Ragnarok outcome,
 * mostly through the CallInheritance, Inheritance and Main scenes. Every test starts from an
 * emptied state and a new save, with langage set to 1, under which the asserted text is English.
 * Gold and trust values are read back from PlayerPrefs as well as GlobalParam, to show the scenes
 * saved them.
 */
using UnityEngine;
using Xunit;

public class InheritanceTests {
	public InheritanceTests() {
		Fresh.State();
		Saves.NewGame();
		GlobalParam.langage = 1;
	}

	/// <summary>
	/// Sets summon area 0, clears any chosen high-summon unit and reloads player stats, then plays
	/// the summon scene up to the offered warrior.
	/// </summary>
	static Play Summon() {
		GlobalParam.CallEinferiaArea = 0;
		GlobalParam.HightSummonUnitID = -1;
		GetState.GetPlayerStatsu();
		return new Play("CallInheritance").Do("wait 6", "tap", "wait 3");
	}

	[Fact]
	public void SummonedWarriorIsRenamedAndJoinsTheParty() {
		Play play = Summon();
		Assert.Contains("Text: Sefi: / What about this one?", play.Screen());
		Assert.Contains("cpText: CP:", play.Screen());
		// Field 8 of the unit data is its base id, used for the job name and for the GetUnitFlg
		// key.
		int unitBase = GetState.GetUnitData(1, false)[8];
		Assert.Contains("jobText: " + UnitData.JobNameEn[unitBase], play.Screen());
		string name = PlayerPrefs.GetString("unitName1");
		// An empty name entry must keep the old name; a typed one replaces it.
		play.Do("press InheritanceControoler.InputName", "type");
		Assert.Equal(name, PlayerPrefs.GetString("unitName1"));
		play.Do("press InheritanceControoler.InputName", "type Brynja");
		Assert.Contains("nameText: Brynja", play.Screen());
		// Choosing the warrior returns to Main and puts unit 1 in the second party slot, behind
		// unit 0.
		play.Do("press InheritanceControoler.UnitSelectButton", "wait 3", "tap", "wait 3");
		Assert.Contains("scene CallInheritance\nscene Main", play.Log());
		Assert.Equal(new[] { 0, 1, -1, -1 }, GetState.GetMissionMember(false));
		Assert.Equal("Brynja", PlayerPrefs.GetString("unitName1"));
		Assert.Equal(1, PlayerPrefs.GetInt("GetUnitFlg" + unitBase));
	}

	[Fact]
	public void RerollIsFreeTenTimesThenCostsSouls() {
		Play play = Summon();
		// Ten rerolls are free, so gold stays at 1000 and the label then shows the price of the
		// eleventh.
		for (int i = 0; i < 10; i++) {
			play.Do("press InheritanceControoler.ReroadUnit", "wait 2");
		}
		Assert.Equal(1000, GlobalParam.haveGold);
		Assert.Contains("ReloadButtonLabel: Consumed souls:62", play.Screen());
		play.Do("press InheritanceControoler.ReroadUnit", "wait 2");
		Assert.Equal(938, GlobalParam.haveGold);
		Assert.Equal("938", PlayerPrefs.GetString("HaveGold"));

		GlobalParam.haveGold = 10;
		// Neither press may spend the 10 gold, and the log must report the button as disabled.
		play.Do("press InheritanceControoler.ReroadUnit", "wait 2", "press InheritanceControoler.ReroadUnit");
		Assert.Equal(10, GlobalParam.haveGold);
		Assert.Contains("is disabled", play.Log());
	}

	[Fact]
	public void OdinRatesTheWarriorSentToValhalla() {
		int warrior = Saves.Warrior(5);
		PlayerPrefs.SetInt("unitLP" + warrior, 0);
		PlayerPrefs.SetInt("unitLevel" + warrior, 60);	//オーディンの信頼が上がる強さ
		PlayerPrefs.SetInt("HaveLikePoint", 0);
		PlayerPrefs.SetString("BestScore", "99999999");
		int ring = ItemDataGenerate.ItemGenerate(15, 2, 0);
		PlayerPrefs.SetInt("UnitItem" + warrior + "_2", ring);
		PlayerPrefs.SetString("ItemMaterialData" + ring, "0,0,50");	//攻撃 +50% の魔石
		// attack and record are taken before the warrior is sent, to compare with its Valhalla
		// copy afterwards.
		int attack = GetState.GetUnitStatsu(60, warrior, -1, false)[0];
		string record = PlayerPrefs.GetString("UnitData" + warrior);
		GlobalParam.deleatIndex = warrior;
		GlobalParam.HevenPartyFlg = true;
		GetState.GetPlayerStatsu();
		Play play = new Play("Inheritance").Do("wait 2");
		// Taps every 1.5 s, at most 30 times, until the trust counter shows, then waits for it to
		// finish counting.
		for (int i = 0; i < 30 && !play.Shows("TrustCount"); i++) {
			play.Taps(1, 1.5f);
		}
		play.Do("wait 2");
		Assert.Contains("TrustCount: 9", play.Screen());	//0 から数え上げる
		play.Taps(10, 1.5f);
		Assert.Contains("scene Inheritance\nscene Main", play.Log());
		// The send must add gold and runes, raise trust to 9, keep BestScore and move the unit
		// record unchanged into HevenUnitData1.
		Assert.True(long.Parse(PlayerPrefs.GetString("HaveGold")) >= 1500);
		Assert.True(PlayerPrefs.GetInt("HaveRunepower") > 0);
		Assert.Equal(9, PlayerPrefs.GetInt("HaveLikePoint"));
		Assert.Equal("99999999", PlayerPrefs.GetString("BestScore"));
		Assert.Equal(record, PlayerPrefs.GetString("HevenUnitData1"));
		// 魔石は送った指輪と共にヴァルハラへ。空いた番号の新しい指輪は別物
		Assert.False(PlayerPrefs.HasKey("ItemMaterialData" + ring));
		// A ring made now reuses the freed index, and the material data written to it must not
		// change Valhalla unit 1's attack from its value before the send.
		Assert.Equal(ring, ItemDataGenerate.ItemGenerate(15, 2, 0));
		PlayerPrefs.SetString("ItemMaterialData" + ring, "0,1,50");
		Assert.Equal(attack, GetState.GetUnitStatsu(60, 1, -1, true)[0]);
		Assert.False(PlayerPrefs.HasKey("UnitData" + warrior));
		// The Valhalla party now holds unit 1 after unit 0; the ordinary party is back to only
		// unit 0.
		Assert.Equal(new[] { 0, 1, -1, -1 }, GetState.GetMissionMember(true));
		Assert.Equal(new[] { 0, -1, -1, -1 }, GetState.GetMissionMember(false));
	}

	[Fact]
	public void RagnarokVictoryRewardsAndDefeatCostsTrust() {
		PlayerPrefs.SetInt("ClearHevenDansionFlg", 1);
		PlayerPrefs.SetInt("ClearHevenDansion", 1);
		// power is taken under ClearHevenDansion 1 so the value under 2 can be compared later.
		int power = GetState.GetUnitStatsu(0, 0, -1, false)[0];
		Play play = new Play("Main").Do("wait 2").Taps(6, 1.5f);
		// Six taps at 1.5 s reach the rune reward of the won case.
		Assert.Contains("Obtained 100 runes!", play.Screen());
		play.Do("press InheritanceControoler.OKButton").Taps(6, 1.5f);
		Assert.Contains("scene Main\nscene Inheritance\nscene Main", play.Log());
		Assert.Equal(100, PlayerPrefs.GetInt("HaveRunepower"));
		// The win gives 100 runes, 14 trust and three materials, and clears the flag to 0.
		Assert.Equal(14, PlayerPrefs.GetInt("HaveLikePoint"));
		Assert.Equal(0, PlayerPrefs.GetInt("ClearHevenDansionFlg"));
		GetState.GetMaterialData();
		Assert.Equal(3, GetState.HaveMaterialDataList.Count);
		PlayerPrefs.SetInt("ClearHevenDansion", 2);
		Assert.True(GetState.GetUnitStatsu(0, 0, -1, false)[0] > power);

		Fresh.State();
		Saves.NewGame();
		// With the flag at -1, eight taps pass through Inheritance back to Main, and trust must
		// end at 8.
		PlayerPrefs.SetInt("ClearHevenDansionFlg", -1);
		play = new Play("Main").Do("wait 2").Taps(8, 1.5f).Do("wait 3");
		Assert.Contains("scene Main\nscene Inheritance\nscene Main", play.Log());
		Assert.Equal(8, PlayerPrefs.GetInt("HaveLikePoint"));
		Assert.Equal(0, PlayerPrefs.GetInt("ClearHevenDansionFlg"));
	}
}

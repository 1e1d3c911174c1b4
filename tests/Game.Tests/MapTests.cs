/*
 * Opens the map from Main and checks the listed places, the reveal of a new dungeon, starting a
 * dungeon and both summon paths. Each test begins with an emptied state and a new save of 1000
 * gold, and fees are checked against GlobalParam.haveGold afterwards.
 */
using UnityEngine;
using Xunit;

public class MapTests {
	public MapTests() {
		Fresh.State();
		Saves.NewGame();
	}

	[Fact]
	public void MapShowsTheOpenPlacesAndRevealsANewDungeonOnce() {
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenMapWindow", "wait 0.5");
		Assert.Contains("Dungeon0: Forest of Beginnings", play.Screen());
		Assert.Contains("SummonArea0: Hill of Spirits", play.Screen());
		Assert.False(play.Shows("Dungeon1"));

		// Raised clear and open counts with NewDungeonNum 1 make Dungeon1 appear only after its
		// reveal plays, within 8 s, and NewDungeonNum drops to 0 so the reveal runs once.
		PlayerPrefs.SetInt("ClearDansion", 2);
		PlayerPrefs.SetInt("OpenDansion", 2);
		PlayerPrefs.SetInt("NewDungeonNum", 1);
		play.Do("press MainControoler.CloseMapWindow", "press MainControoler.OpenMapWindow", "wait 0.5");
		Assert.False(play.Shows("Dungeon1"));
		play.Do("wait 8");
		Assert.Contains("Dungeon1: Goblin Cave", play.Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("NewDungeonNum"));
	}

	[Fact]
	public void DungeonStartsItsMissionInBattle() {
		// TapMapObj 0 -1 opens dungeon 0; starting it sets MissionID 0 in the ordinary world.
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenMapWindow", "wait 0.5", "press MapControoler.TapMapObj 0 -1");
		Assert.Contains("DansionName: Forest of Beginnings", play.Screen());
		Assert.Contains("Member0: Valkyrie Lv.1", play.Screen());
		play.Do("press DansionSelectController.StartButton", "wait 2.5");
		Assert.Contains("scene Battle", play.Log());
		Assert.Equal(0, GlobalParam.MissionID);
		Assert.False(GlobalParam.HevenPartyFlg);
	}

	[Fact]
	public void SummonIsPaidOrRefused() {
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenMapWindow", "wait 0.5", "press MapControoler.TapSummonObj 0 -1");
		Assert.Contains("Fee: 500", play.Screen());
		// Paying 500 leaves 500 of the 1000, records summon area 0 and opens CallInheritance.
		play.Do("press MapControoler.SummonStartButton", "wait 2.5");
		Assert.Equal(500, GlobalParam.haveGold);
		Assert.Equal(0, GlobalParam.CallEinferiaArea);
		Assert.Contains("scene CallInheritance", play.Log());

		Fresh.State();
		Saves.NewGame();
		// With 100 gold the same steps show the refusal, stay in Main and keep all 100.
		PlayerPrefs.SetString("HaveGold", "100");
		play = new Play("Main").Do("wait 1", "press MainControoler.OpenMapWindow", "wait 0.5", "press MapControoler.TapSummonObj 0 -1", "press MapControoler.SummonStartButton", "wait 2.5");
		Assert.Contains("You do not have enough souls.", play.Screen());
		Assert.DoesNotContain("scene CallInheritance", play.Log());
		Assert.Equal(100, GlobalParam.haveGold);
	}

	[Fact]
	public void AreaListLeadsToAHighSummonOfTheChosenWarrior() {
		// Base 3 is marked as found, so exactly eight entries stay Undiscovered.
		PlayerPrefs.SetInt("GetUnitFlg3", 1);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenMapWindow", "wait 0.5", "press MapControoler.TapSummonObj 0 -1", "press MapControoler.OpenGetEinferiaWindow");
		Assert.Equal(8, play.Screen().Split("Undiscovered").Length - 1);
		play.Do("press GetEinferiaWindowControoler.ItemDetealWindowOpen 3");
		Assert.Contains("unitName: 村の戦斧士", play.Screen());
		// UnitSprite[0] offers no high summon; UnitSprite[2] offers base 3 for 650, leaving 350 of
		// 1000.
		play.Do("press GetEinferiaWindowControoler.UnitTextWindowClose", "press UnitSprite[0].UnitDetealWindowOpen");
		Assert.False(play.Shows("HighSummonText"));
		play.Do("press UnitSprite[2].UnitDetealWindowOpen");
		Assert.Contains("HighSummonText: Summon a Village Axeman for 650 souls?", play.Screen());
		play.Do("press DansionSelectController.HighSummonYes", "wait 2.5");
		Assert.Contains("scene CallInheritance", play.Log());
		Assert.Equal(3, GlobalParam.HightSummonUnitID);
		Assert.Equal(350, GlobalParam.haveGold);
	}
}

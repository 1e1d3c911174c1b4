/*
 * Boots Main under different saves and drives its windows: start routing, world title and
 * language, tutorial, options, help, world change, the debug panel and the ad offer. Each test
 * starts from an emptied state, and most then build a new save with Saves.NewGame. Results are
 * read from the screen lines, the scene log and the PlayerPrefs the windows write.
 */
using System;
using UnityEngine;
using Xunit;

public class MainTests {
	public MainTests() {
		Fresh.State();
	}

	[Fact]
	public void BootRoutesByTheSave() {
		// With no save at all, Main goes to the opening and leaves a save that already has unit 0.
		Play play = new Play("Main").Do("wait 0.1");
		Assert.Contains("scene OpningEvent", play.Log());
		Assert.True(PlayerPrefs.HasKey("UnitData0"));

		Fresh.State();
		Saves.NewGame();
		// A pending NextEventID routes to Event and becomes storyMissonID; below, a raised
		// ClearHevenDansionFlg routes to Inheritance instead.
		PlayerPrefs.SetInt("NextEventID", 3);
		Assert.Contains("scene Event", new Play("Main").Do("wait 0.1").Log());
		Assert.Equal(3, GlobalParam.storyMissonID);

		Fresh.State();
		Saves.NewGame();
		PlayerPrefs.SetInt("ClearHevenDansionFlg", 1);
		Assert.Contains("scene Inheritance", new Play("Main").Do("wait 0.1").Log());

		Fresh.State();
		Saves.NewGame();
		PlayerPrefs.DeleteKey("BalamceFlg3");	//その調整の前のセーブ
		// VarktyPower 31 is set so an unchanged value shows that loading this older save opens no
		// scene and leaves the value as it was.
		PlayerPrefs.SetFloat("VarktyPower", 31f);
		play = new Play("Main").Do("wait 0.1");
		Assert.DoesNotContain("scene Event", play.Log());
		Assert.DoesNotContain("scene Inheritance", play.Log());
		Assert.Equal(31f, PlayerPrefs.GetFloat("VarktyPower"));
	}

	[Fact]
	public void HomeScreenShowsTheWorldAndSefiInTheMachinesLanguage() {
		Saves.NewGame();
		Play play = new Play("Main").Do("wait 1");
		Assert.Contains("WorldTitle: Forgotten Village", play.Screen());
		Assert.Contains("SefiText: Sefi:", play.Screen());
		// The first run must end with langage 1 and English text.
		Assert.Equal(1, GlobalParam.langage);

		// LANG is restored in finally so the Japanese setting cannot reach later tests in the same
		// process.
		string lang = Environment.GetEnvironmentVariable("LANG");
		try {
			Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
			Fresh.State();
			GlobalParam.langage = 0;	//日本語の機械で始めたときのように
			Saves.NewGame();
			// HevenPartyFlg turns the title to Valhalla's, here in Japanese.
			GlobalParam.HevenPartyFlg = true;
			play = new Play("Main").Do("wait 1");
			Assert.Contains("WorldTitle: ヴァルハラ", play.Screen());
			Assert.Contains("SefiText: セフィ:", play.Screen());
		} finally {
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void TutorialShowsLineByLineAndIsNotShownAgain() {
		Saves.NewGame();
		// With tutorial flag 13 cleared, the rune window shows its tutorial once; once it ends the
		// flag is saved as 1, and reopening shows only the window.
		PlayerPrefs.SetInt("TrainingTyutorealFlg13", 0);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenBunasItemWindow", "wait 3");
		Assert.Contains("TyutorealText: Sefi: / Valkyrie!", play.Screen());
		play.Do("tap", "tap");
		Assert.Contains("Here you can use runes", play.Screen());
		play.Taps(3, 5f);
		Assert.False(play.Shows("TyutorealText"));
		Assert.Equal(1, PlayerPrefs.GetInt("TrainingTyutorealFlg13"));
		play.Do("press MainControoler.OpenBunasItemWindow", "wait 1");
		Assert.False(play.Shows("TyutorealText"));
		Assert.True(play.Shows("runeLabel"));
	}

	[Fact]
	public void SettingIsSavedAndReadWhereTheGameUsesIt() {
		Saves.NewGame();
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenOptionWindow");
		Assert.Contains("lightSpecButton: OFF", play.Screen());
		// Two presses are needed before lowEffectFlg reads 1; GetPlayerStatsu runs after each
		// change so GlobalParam.lowEffectFlg is reloaded from the save.
		play.Do("press OptionControoler.LowSpecButton", "press OptionControoler.LowSpecButton");
		Assert.Equal(1, PlayerPrefs.GetInt("lowEffectFlg"));
		Assert.DoesNotContain("lightSpecButton: OFF", play.Screen());
		GetState.GetPlayerStatsu();
		Assert.True(GlobalParam.lowEffectFlg);
		play.Do("press OptionControoler.LowSpecButton");
		GetState.GetPlayerStatsu();
		Assert.False(GlobalParam.lowEffectFlg);
	}

	[Fact]
	public void HelpPagesGoForwardAndBack() {
		Saves.NewGame();
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenHelpWindow");
		Assert.Contains("Topic18: About a Potions of Evolution", play.Screen());
		// Topic 0's pages step forward and back, and closing the list hides its text.
		play.Do("press HelpControoler.ShowTextList 0");
		Assert.Contains("Text:  You have a front and back line.", play.Screen());
		play.Do("press HelpControoler.NextButton");
		Assert.Contains("The front line is often targeted", play.Screen());
		play.Do("press HelpControoler.BackButton");
		Assert.Contains("You have a front and back line.", play.Screen());
		play.Do("press HelpControoler.CloseHelpList");
		Assert.False(play.Shows("Text:  You have"));
	}

	[Fact]
	public void WorldChangeLeadsToValhallaAndRagnarokToBattle() {
		Saves.NewGame();
		// Changing world reloads Main, so the log has two Main lines, and it sets HevenPartyFlg.
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenChengeWorld", "press JugeButtonController.YesButton", "wait 3");
		Assert.Contains("scene Main\nscene Main", play.Log());
		Assert.True(GlobalParam.HevenPartyFlg);
		Assert.Contains("WorldTitle: Valhalla", play.Screen());
		// From Valhalla the dungeon button starts Battle with StartMissionID 0.
		play.Do("wait 3", "press MainControoler.HevenDungeonButton", "press JugeButtonController.YesButton", "wait 3");
		Assert.Contains("scene Battle", play.Log());
		Assert.Equal(0, GlobalParam.StartMissionID);
	}

	[Fact]
	public void DebugPanelOnlyInDebugModeAndItsButtonsChangeTheSave() {
		Saves.NewGame();
		Assert.False(new Play("Main").Do("wait 1").Shows("maxHaveTorejyarLabel"));

		Fresh.State();
		Saves.NewGame();
		GlobalParam.debugModeFlg = true;
		// The box is made full so that TorejyarReset can be seen emptying it; one rune level after
		// RunePowerPlus must leave 90 runes.
		PlayerPrefs.SetString("ExpAddTime", System.DateTime.Now.AddHours(-3).Ticks.ToString());
		Play play = new Play("Main").Do("wait 1");
		Assert.True(Play.Find<StockCkecker>().maxBuge.activeInHierarchy);
		Assert.Contains("maxHaveTorejyarLabel: 30", play.Screen());
		play.Do("press DebugPloblam.DebuMaxTorejyarAdd");
		Assert.Equal(35, PlayerPrefs.GetInt("maxHaveTorejyar"));
		play.Do("press DebugPloblam.RunePowerPlus", "press MainControoler.OpenBunasItemWindow", "press BunasWindowControoler.LevelUpButton 0");
		Assert.Equal(1, PlayerPrefs.GetInt("RunePowerLevel0"));
		Assert.Equal(90, PlayerPrefs.GetInt("HaveRunepower"));
		play.Do("press MainControoler.CloseBunasItemWindow", "press DebugPloblam.TorejyarReset", "wait 1");
		Assert.False(Play.Find<StockCkecker>().maxBuge.activeInHierarchy);
		// DetaReset wipes the save, so Main goes to the opening again.
		play.Do("press DebugPloblam.DetaReset", "wait 0.1");
		Assert.Contains("scene OpningEvent", play.Log());
	}

	[Fact]
	public void RewardedAdOfferGivesNothingHere() {
		Saves.NewGame();
		Play play = new Play("Main").Do("wait 1", "press ADController.OpenAdWindow", "wait 5");
		Assert.Contains("JugeText: Watch an ad", play.Screen());
		// Accepting the ad leaves both bonuses at 1 and NotHomeButtonFlg false; declining still
		// saves AdButtonTime.
		play.Do("press JugeButtonController.YesButton", "wait 5");
		Assert.Equal(1, GlobalParam.goldBustBunas);
		Assert.Equal(1, GlobalParam.addDropParBunas);
		Assert.False(GlobalParam.NotHomeButtonFlg);
		play.Do("press ADController.OpenAdWindow", "press JugeButtonController.NoButton");
		Assert.True(PlayerPrefs.HasKey("AdButtonTime"));
	}
}

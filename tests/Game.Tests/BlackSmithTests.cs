/*
 * Tests the smithy, the collection box and the rune window through the Main scene, checking both
 * the screen lines and the PlayerPrefs keys those windows write. The constructor gives every test
 * an emptied state and a new save. Items and materials are made with ItemDataGenerate before the
 * scene starts, so the windows list them when opened.
 */
using System;
using UnityEngine;
using Xunit;

public class BlackSmithTests {
	public BlackSmithTests() {
		Fresh.State();
		Saves.NewGame();
	}

	[Fact]
	public void StoneFillsARingSlotAndAResetClearsIt() {
		PlayerPrefs.SetInt("ClearHevenDansion", 1);
		int ring = ItemDataGenerate.ItemGenerate(16, 3, 0);
		int stone = ItemDataGenerate.MaterialGenerate(0, 2);
		// The stone's second value is the ATK percent the screen must show; the ring's sixth value
		// is its slot count, which one craft lowers by one.
		int value = GetState.MaterialIndexData(stone)[1];
		int slots = GetState.ItemIndexData(ring)[5];
		// The first ItemPlate and MaterialPlate pressed are expected to be the ring and the stone
		// made above.
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenBlackSmisWindow", "press MainControoler.OpenMageMaterialWindow",
			"press ItemPlate.ChoiceButton", "press MaterialPlate.DisideButton", "press JugeButtonController.YesButton", "wait 3");
		// Field 0 of the ring's material data is the count of free slots left; the used stone's
		// key is deleted.
		Assert.Equal(slots - 1, GetState.ItemMaterialIndexData(ring)[0]);
		Assert.Contains("ATK " + value + "%UP", play.Screen());
		Assert.False(PlayerPrefs.HasKey("Material" + stone));
		Assert.Contains("Magic stone crafting compete!", play.Screen());

		// The reset reopens the smithy, picks the ring and confirms; it deletes the ring's
		// material data key, and the free slot count reads back as the full count.
		play.Do("press MainControoler.CloseBlackSmisResetWindow", "press MainControoler.OpenBlackSmisWindow", "press MainControoler.OpenBlackSmisResetWindow",
			"press ItemPlate.ChoiceButton", "press JugeButtonController.YesButton", "wait 1");
		Assert.False(PlayerPrefs.HasKey("ItemMaterialData" + ring));
		Assert.Equal(slots, GetState.ItemMaterialIndexData(ring)[0]);
	}

	[Fact]
	public void FullRingCannotBeChosen() {
		PlayerPrefs.SetInt("ClearHevenDansion", 1);
		int ring = ItemDataGenerate.ItemGenerate(16, 3, 0);
		// Field 0 is 0, which by the convention checked above means no free slot left.
		PlayerPrefs.SetString("ItemMaterialData" + ring, "0,0,5,1,5");
		ItemDataGenerate.MaterialGenerate(0, 2);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenBlackSmisWindow", "press MainControoler.OpenMageMaterialWindow", "press ItemPlate.ChoiceButton");
		// With no free slot the stone must not be offered once the ring is chosen.
		Assert.False(play.Shows("Stone of Attack"));
	}

	[Fact]
	public void SefisBoxHandsOverWhatTimeCollected() {
		// ExpAddTime is set three hours back, so the box is full when Main loads, as maxBuge
		// shows.
		PlayerPrefs.SetString("ExpAddTime", DateTime.Now.AddHours(-3).Ticks.ToString());
		long gold = GlobalParam.haveGold;
		Play play = new Play("Main").Do("wait 1");
		Assert.True(Play.Find<StockCkecker>().maxBuge.activeInHierarchy);
		play.Do("press MainControoler.OpenStackWindow", "wait 3");
		Assert.Contains("Here are the souls and chests I collected!", play.Screen());
		// The three hours must pay 90 gold into both haveGold and the HaveGold save string, plus
		// three items and materials in total.
		Assert.Equal(gold + 90, GlobalParam.haveGold);
		Assert.Equal((gold + 90).ToString(), PlayerPrefs.GetString("HaveGold"));
		// Both lists are refilled from the save before they are counted.
		GetState.GetItemData(-1, false);
		GetState.GetMaterialData();
		Assert.Equal(3, GetState.haveItemDataList.Count + GetState.HaveMaterialDataList.Count);

		// Opening the box again right away must show the empty message and pay nothing more.
		play.Do("press MainControoler.CloseStackWindow", "press MainControoler.OpenStackWindow", "wait 3");
		Assert.Contains("Nothing has been collected yet.", play.Screen());
		Assert.Equal(gold + 90, GlobalParam.haveGold);
	}

	[Fact]
	public void RuneAbilityIsRaisedForItsRunesAndRefusedWithoutThem() {
		// 15 runes pay for the first level at cost 10 and leave 5; the next level costs 20, so the
		// second press is refused and changes nothing.
		PlayerPrefs.SetInt("HaveRunepower", 15);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenBunasItemWindow");
		Assert.Contains("Rune of Wisdom Lv.0 Rune:10", play.Screen());
		play.Do("press BunasWindowControoler.LevelUpButton 1");
		Assert.Equal(1, PlayerPrefs.GetInt("RunePowerLevel1"));
		Assert.Equal(5, PlayerPrefs.GetInt("HaveRunepower"));
		Assert.Contains("Rune of Wisdom Lv.1 Rune:20", play.Screen());
		play.Do("press BunasWindowControoler.LevelUpButton 1");
		Assert.Equal(1, PlayerPrefs.GetInt("RunePowerLevel1"));
		Assert.Equal(5, PlayerPrefs.GetInt("HaveRunepower"));
		Assert.Contains("You do not have enough runes.", play.Screen());
	}
}

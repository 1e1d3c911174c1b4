/*
 * Drives the main scene through scripted presses to check the sell and tribute item windows
 * against the saved game. Each test creates items or materials directly, opens a window through
 * Play, then checks PlayerPrefs keys, the in-memory gold and the rendered screen text. Plates
 * gathers the item plates that are currently active, so tests can count or order what a window
 * lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests {
	/// <summary>
	/// xUnit builds a new instance for every test, so each one starts from Fresh.State and a new
	/// save.
	/// </summary>
	public ShopTests() {
		Fresh.State();
		Saves.NewGame();
	}

	/// <summary>
	/// Only active objects count, so plates of a closed window drop out. The order follows
	/// EngineLoop.Objects, which the sorting test compares against.
	/// </summary>
	static ItemPlate[] Plates() {
		return EngineLoop.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<ItemPlate>()).Where(p => p != null).ToArray();
	}

	[Fact]
	public void SellingAnItemAddsItsPriceToTheSouls() {
		int item = ItemDataGenerate.ItemGenerate(0, 2, 0);
		// The second item is put in unit 0's first slot. The sell list then shows one plate even
		// though two items exist.
		int equipped = ItemDataGenerate.ItemGenerate(2, 1, 0);
		PlayerPrefs.SetInt("UnitItem0_0", equipped);
		// Gold is saved as a string. The starting value is read before selling so the expected
		// totals can be built from it.
		long gold = long.Parse(PlayerPrefs.GetString("HaveGold"));
		// Field 14 is the value the button label shows and the amount added to gold on sale.
		int price = GetState.ItemIndexData(item)[14];
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenSellItemWindow");
		Assert.Single(Plates());
		Assert.Contains("ButtonLabel: " + price + " / Soul", play.Screen());
		play.Do("press ItemPlate.ChoiceButton");
		Assert.Equal((gold + price).ToString(), PlayerPrefs.GetString("HaveGold"));
		// Both the saved string and GlobalParam.haveGold must move by the same amount.
		Assert.Equal(gold + price, GlobalParam.haveGold);
		// A sold item loses its ItemData key and its plate.
		Assert.False(PlayerPrefs.HasKey("ItemData" + item));
		Assert.Empty(Plates());

		int stone = ItemDataGenerate.MaterialGenerate(1, 2);
		int stonePrice = GetState.MaterialIndexData(stone)[4];
		// The window is reopened so the new material is listed. Tab 3 is where materials appear.
		play.Do("press MainControoler.CloseItemWindow", "press MainControoler.OpenSellItemWindow", "press ItemWindowControoler.ChangeTab3");
		Assert.Contains("itemNameLabel: Stone of Defense", play.Screen());
		play.Do("press ItemWindowControoler.SortButton");
		Assert.Contains("sortText: Rarity: / Low", play.Screen());
		play.Do("press ItemWindowControoler.ChangeTab0");
		// Tab 0 holds items, so the stone is not listed there.
		Assert.DoesNotContain("Stone of Defense", play.Screen());
		play.Do("press ItemWindowControoler.ChangeTab3", "press MaterialPlate.DisideButton");
		Assert.False(PlayerPrefs.HasKey("Material" + stone));
		// Material field 4 adds to the gold already raised by the item sale.
		Assert.Equal(gold + price + stonePrice, GlobalParam.haveGold);
	}

	[Fact]
	public void LockedItemCannotBeSold() {
		int item = ItemDataGenerate.ItemGenerate(0, 2, 0);
		// Once protected, the plate's button reads No convert and pressing it changes nothing.
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenSellItemWindow", "press ItemPlate.ProtectionButton");
		Assert.Contains("ButtonLabel: No convert", play.Screen());
		play.Do("press ItemPlate.ChoiceButton");
		Assert.True(PlayerPrefs.HasKey("ItemData" + item));
		Assert.Contains("is disabled", play.Log());
	}

	[Fact]
	public void SortingCyclesItsOrders() {
		// Items are made with second arguments 1, 4 and 2. Field 12 reads 4, 2, 1 by default and
		// 1, 2, 4 after one press.
		ItemDataGenerate.ItemGenerate(0, 1, 0);
		ItemDataGenerate.ItemGenerate(2, 4, 0);
		ItemDataGenerate.ItemGenerate(4, 2, 0);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenSellItemWindow");
		Assert.Equal(new[] { 4, 2, 1 }, Plates().Select(p => GetState.ItemIndexData(p.itemDataIndex)[12]));
		play.Do("press ItemWindowControoler.SortButton");
		Assert.Contains("sortText: Rarity: / Low", play.Screen());
		Assert.Equal(new[] { 1, 2, 4 }, Plates().Select(p => GetState.ItemIndexData(p.itemDataIndex)[12]));
		// Five presses in total give an order rising by column 16 of the item's base entry in
		// ItemData, looked up through field 0.
		play.Do("press ItemWindowControoler.SortButton", "press ItemWindowControoler.SortButton", "press ItemWindowControoler.SortButton", "press ItemWindowControoler.SortButton");
		Assert.Equal(new[] { 0, 1, 2 }, Plates().Select(p => ItemData.ItemDatas[GetState.ItemIndexData(p.itemDataIndex)[0], 16]));
	}

	[Fact]
	public void OnlySRareAndBetterCanBeGivenToOdin() {
		// Plate 0 is the rare item and plate 1 the common one. The label assertion is made before
		// any press.
		int common = ItemDataGenerate.ItemGenerate(0, 2, 0);
		int rare = ItemDataGenerate.ItemGenerate(2, 3, 0);
		int trust = PlayerPrefs.GetInt("HaveLikePoint");
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenGiftItemWindow");
		Assert.Contains("ButtonLabel: No tribute", play.Screen());
		play.Do("press ItemPlate[1].ChoiceButton");
		Assert.True(PlayerPrefs.HasKey("ItemData" + common));
		play.Do("press ItemPlate[0].ChoiceButton");
		Assert.False(PlayerPrefs.HasKey("ItemData" + rare));
		int gained = PlayerPrefs.GetInt("HaveLikePoint") - trust;
		Assert.True(gained > 0);
		// The summary appears only after the window closes and time passes. It must name the exact
		// trust gained.
		play.Do("press ItemWindowControoler.CloseButton", "wait 5");
		Assert.Contains("Gave Odin  / 1 item(s) and gained " + gained + " trust!", play.Screen());
	}
}

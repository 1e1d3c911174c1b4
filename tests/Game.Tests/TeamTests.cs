/*
 * Exercises the team window in the main scene: reordering rows, removing and restoring members,
 * releasing or sending warriors to Valhalla, changing equipment and using a special item. Warriors
 * are created with Saves.Warrior, and the tests check PlayerPrefs keys, GetState.GetMissionMember
 * results and screen text. Plate finds the active UnitPlate with a given listIndex and reads it
 * fresh each time, so positions reflect the latest layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TeamTests {
	public TeamTests() {
		Fresh.State();
		Saves.NewGame();
	}

	/// <summary>
	/// First throws if no active plate has that listIndex, so the team window must already be open.
	/// </summary>
	static UnitPlate Plate(int listIndex) {
		return EngineLoop.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UnitPlate>())
			.First(p => p != null && p.listIndex == listIndex);
	}

	[Fact]
	public void PartyRowsAndMembersAreEditedAndSaved() {
		int first = Saves.Warrior(5);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenTeamWindow");
		Assert.Contains("nameText: Warrior1", play.Screen());
		Assert.Contains("LPLabel: " + PlayerPrefs.GetInt("unitLP" + first) + "/", play.Screen());
		// The x position is taken before the row change, so the move can be shown by comparison.
		float x = Plate(1).transform.position.x;
		play.Do("press UnitPlate[1].PosChangeButton");
		Assert.Equal(1, PlayerPrefs.GetInt("TeamPositon1"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnitPos" + first));
		Assert.NotEqual(x, Plate(1).transform.position.x);

		// ヴァルハラの戦士は外して、一覧から戻せる
		PlayerPrefs.SetString("HevenUnitData1", PlayerPrefs.GetString("UnitData1"));
		PlayerPrefs.SetString("HevenUnitName1", "Hero");
		// A new Play starts the scene again so the copied data and the flag are read at startup.
		GlobalParam.HevenPartyFlg = true;
		play = new Play("Main").Do("wait 1", "press MainControoler.OpenTeamWindow");
		Assert.Contains("nameText: Hero", play.Screen());
		play.Do("press UnitPlate[1].DesideButton");
		// Passing true reads the Valhalla party. Its four slots use -1 for empty, so removing Hero
		// leaves only slot 0.
		Assert.Equal(new[] { 0, -1, -1, -1 }, GetState.GetMissionMember(true));
		Assert.DoesNotContain("nameText: Hero", play.Screen());
		// Choosing from the list puts the warrior back into slot 1.
		play.Do("press TeamWindow.OpenUnitList", "press UnitPlate.DesideButton");
		Assert.Equal(new[] { 0, 1, -1, -1 }, GetState.GetMissionMember(true));
		Assert.Contains("nameText: Hero", play.Screen());
	}

	[Fact]
	public void ReleasedWarriorIsGoneFromSaveAndParty() {
		int index = Saves.Warrior(5);
		int back = Saves.Warrior(7);
		// The second warrior is set to row 1, which makes charaSprite[2] visible before the
		// release.
		PlayerPrefs.SetInt("TeamPositon2", 1);
		Play play = new Play("Main").Do("wait 1");
		MainControoler main = Play.Find<MainControoler>();
		Assert.True(main.charaSprite[2].gameObject.activeSelf);
		play.Do("press MainControoler.OpenTeamWindow", "press UnitPlate[1].DesideButton", "press JugeButtonController.YesButton");
		Assert.False(PlayerPrefs.HasKey("UnitData" + index));
		Assert.False(PlayerPrefs.HasKey("unitName" + index));
		// After the first warrior is released, the one behind moves up to slot 1.
		Assert.Equal(new[] { 0, back, -1, -1 }, GetState.GetMissionMember(false));
		Assert.False(main.charaSprite[2].gameObject.activeSelf);

		// 後ろの戦士は列ごと詰める
		Assert.Equal(1, PlayerPrefs.GetInt("TeamPositon1"));
		Assert.Equal(0, PlayerPrefs.GetInt("TeamPositon2"));
	}

	[Fact]
	public void ValhallaIsOfferedOnlyAtCpZero() {
		int index = Saves.Warrior(5);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenTeamWindow");
		Assert.Contains("Button1Label: Release", play.Screen());
		// With CP at zero, the window must be closed and reopened before its button labels change.
		PlayerPrefs.SetInt("unitLP" + index, 0);
		play.Do("press MainControoler.CloseTeamWindow", "press MainControoler.OpenTeamWindow");
		Assert.Contains("Button1Label: Send to Valhalla", play.Screen());
		play.Do("press UnitPlate[1].DesideButton", "press JugeButtonController.YesButton", "wait 2.5");
		Assert.Contains("scene Inheritance", play.Log());
		Assert.Equal(index, GlobalParam.deleatIndex);
		// Sending to Valhalla records deleatIndex and loads Inheritance, but the warrior's save
		// data is kept.
		Assert.True(PlayerPrefs.HasKey("UnitData" + index));
	}

	[Fact]
	public void EquippingRaisesStatsAndRemovingLowersThem() {
		int index = Saves.Warrior(5);
		int other = Saves.Warrior(7);
		int sword = ItemDataGenerate.ItemGenerate(1, 2, 0);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenTeamWindow", "press UnitPlate[1].OpenDetealWindow");
		// The Statsu0 line looks like "Statsu0: 123". Substring(9) skips those nine leading
		// characters to leave the number.
		string bare = play.Screen().Split('\n').First(l => l.StartsWith("Statsu0"));
		play.Do("press UnitDetealWindow.OpenChangeItemWindow -1 0", "wait 0.5");
		Assert.Contains("itemNameLabel: Bastard Sword", play.Screen());
		play.Do("press ItemPlate.ChoiceButton", "wait 0.5");
		Assert.Equal(sword, PlayerPrefs.GetInt("UnitItem" + index + "_0"));
		Assert.Contains("Item0: Bastard Sword", play.Screen());
		string armed = play.Screen().Split('\n').First(l => l.StartsWith("Statsu0"));
		Assert.True(int.Parse(armed.Substring(9)) > int.Parse(bare.Substring(9)));

		// Choosing the item already equipped removes it: the slot goes back to -1 and the stats
		// line matches the bare one.
		play.Do("press UnitDetealWindow.OpenChangeItemWindow -1 0", "wait 0.5", "press ItemPlate.ChoiceButton", "wait 0.5");
		Assert.Equal(-1, PlayerPrefs.GetInt("UnitItem" + index + "_0"));
		Assert.Contains(bare, play.Screen());

		// 他の戦士が装備しているアイテムは出ない
		PlayerPrefs.SetInt("UnitItem" + index + "_0", sword);
		// The sword is put back on the first warrior before the second warrior's list is opened.
		play.Do("press MainControoler.CloseUnitDetealWindowOpen", "press MainControoler.OpenTeamWindow", "press UnitPlate[2].OpenDetealWindow", "press UnitDetealWindow.OpenChangeItemWindow -1 0", "wait 0.5");
		Assert.DoesNotContain("Bastard Sword", play.Screen());
	}

	[Fact]
	public void PotionOfEvolutionAddsOneCp() {
		int index = Saves.Warrior(5);
		int cp = PlayerPrefs.GetInt("unitLP" + index);
		// One potion is stocked. Confirming uses it, leaving the count at 0.
		PlayerPrefs.SetInt("SPItem1", 1);
		Play play = new Play("Main").Do("wait 1", "press MainControoler.OpenTeamWindow", "press UnitPlate[1].OpenDetealWindow", "press UnitDetealWindow.SPItemButton", "press JugeButtonController.YesButton", "wait 2.5");
		Assert.Equal(cp + 1, PlayerPrefs.GetInt("unitLP" + index));
		Assert.Equal(0, PlayerPrefs.GetInt("SPItem1"));
		Assert.Contains("cpText: CP:" + (cp + 1), play.Screen());
		play.Do("press MainControoler.CloseUnitDetealWindowOpen");
		// Closing the detail window hides the CP text.
		Assert.False(play.Shows("cpText"));
	}
}

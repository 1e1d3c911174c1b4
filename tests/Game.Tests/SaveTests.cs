/*
 * Calls the save layer directly, without a scene: a new save loaded into GlobalParam, a generated
 * warrior with and without equipment, and the filter of an item tab.
 */
using UnityEngine;
using Xunit;

public class SaveTests {
	public SaveTests() {
		Fresh.State();
	}

	[Fact]
	public void NewSaveIsLoadedIntoGlobalParam() {
		GetState.GameDataInstance();
		// haveGold is zeroed first so the match proves GetPlayerStatsu reloaded it from HaveGold.
		GlobalParam.haveGold = 0;
		GetState.GetPlayerStatsu();
		Assert.Equal(long.Parse(PlayerPrefs.GetString("HaveGold")), GlobalParam.haveGold);
		Assert.True(GlobalParam.haveGold > 0);
		Assert.Equal(new[] { 0, -1, -1, -1 }, GetState.GetMissionMember(false));
		Assert.Equal(0, GetState.GetUnitData(0, false)[8]);
		Assert.Equal(1, GetState.GetHevenPartyMemberNum());
		PlayerPrefs.SetInt("lowEffectFlg", 1);
		GetState.GetPlayerStatsu();
		Assert.True(GlobalParam.lowEffectFlg);
	}

	[Fact]
	public void WarriorIsStoredAndAnEquippedItemRaisesItsStats() {
		GetState.GameDataInstance();
		int[] made = UnitDataGenerate.UnitGenerate(5, 1, -1);
		Assert.Equal(1, made[0]);
		int[] unit = GetState.GetUnitData(1, false);
		Assert.Equal(5, unit[8]);
		Assert.Equal(unit[5], PlayerPrefs.GetInt("unitLP1"));
		// All three slots are emptied so bare stats equal the unit record: stat 0 matches record
		// field 0, and stat 3 matches record field 4.
		for (int pos = 0; pos < 3; pos++) {
			PlayerPrefs.SetInt("UnitItem1_" + pos, -1);
		}
		int[] bare = GetState.GetUnitStatsu(0, 1, 1, false);
		Assert.Equal(unit[0], bare[0]);
		Assert.Equal(unit[4], bare[3]);

		// An item in slot 0 must raise stat 0, keep stat 2 and leave base id 5; level 10 must
		// raise stat 0 further.
		int item = ItemDataGenerate.ItemGenerate(1, 2, 0);
		PlayerPrefs.SetInt("UnitItem1_0", item);
		int[] armed = GetState.GetUnitStatsu(0, 1, 1, false);
		Assert.True(armed[0] > bare[0]);
		Assert.Equal(bare[2], armed[2]);
		Assert.Equal(5, armed[8]);

		Assert.True(GetState.GetUnitStatsu(10, 1, 1, false)[0] > armed[0]);
	}

	[Fact]
	public void EquippedItemIsLeftOutOfItsTab() {
		GetState.GameDataInstance();
		UnitDataGenerate.UnitGenerate(5, 1, -1);
		int equipped = ItemDataGenerate.ItemGenerate(0, 1, 0);
		int spare = ItemDataGenerate.ItemGenerate(2, 1, 0);
		int ring = ItemDataGenerate.ItemGenerate(15, 1, 0);
		PlayerPrefs.SetInt("UnitItem1_0", equipped);
		// Tab 0 lists the equipped and spare items but not the ring; CheckItemQuite is true for
		// the item equipped in slot 0 and false for the spare and for slot 2.
		GetState.GetItemData(0, false);
		Assert.Equal(2, GetState.haveItemDataList.Count);
		Assert.DoesNotContain(GetState.haveItemDataList, i => i.itemIndex == ring);
		Assert.True(GetState.CheckItemQuite(equipped, 0));
		Assert.False(GetState.CheckItemQuite(spare, 0));
		Assert.False(GetState.CheckItemQuite(equipped, 2));
	}
}

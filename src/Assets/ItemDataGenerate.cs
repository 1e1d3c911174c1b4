/*
 * Rolls a new item or material from the static tables in ItemData and MissionData, packs the
 * result into a flat int array and passes it to GetState for storage, returning whatever GetState
 * gives back. ItemGenerate fills four stat slots, a scaled value and a level. It reads the base
 * tables, or the RaoundData2 table once StartMissionID passes a full lap of missions. It then asks
 * CheckAbirity, which uses CheckAddAbrty to skip duplicates, for up to three abilities. Both
 * generators increment a counter in PlayerPrefs, so each call also writes saved state.
 */
using UnityEngine;

public class ItemDataGenerate : MonoBehaviour
{
	public static int ItemGenerate(int itemBaseID, int rearty, int StartMissionID)
	{
		// Record layout: [0] table column 0, [1..4] the four rolled stats, [5] slot count, [6..11]
		// three ability ID/power pairs, [12] rarity, [13] acquisition counter, [14] rarity-scaled
		// value, [15] level. Slot [5] is written only when ItemDatas column 17 is 2 and otherwise
		// stays 0.
		int[] itemData = new int[16];
		// lap counts full passes through the missions and missionIndex wraps the ID back into the
		// table; with 30 for both sizes, ID 65 gives lap 2 and row 5.
		int lap = StartMissionID / GlobalParam.maxMissonNum;
		int missionIndex = StartMissionID % MissionData.MissionDatas.GetLength(0);
		for (int i = 0; i < 4; i++)
		{
			if (lap > 0)
			{
				// Each lap after the first adds the last row's level once, so lap 2 on a row of
				// level 12 with a last row of 40 gives 12 + 40 = 52.
				int lapLevel = MissionData.MissionDatas[missionIndex, 6] + (lap - 1) * MissionData.MissionDatas[MissionData.MissionDatas.GetLength(0) - 1, 6];
				int lapBase = ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2];
				// Integer division: growth columns scale by lapLevel/100 for the base and
				// lapLevel/600 for the spread, truncating each time.
				lapBase += ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 8] * lapLevel / 100;
				// The spread forms a rarity band from spread×(r−1) to spread×r; rarity 2 with
				// spread 5 rolls 5..9, since Random.Range's int maximum is exclusive.
				int lapMin = ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] * (rearty - 1);
				lapMin += ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 9] * lapLevel / 600;
				int lapMax = ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] * rearty;
				lapMax += ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 9] * lapLevel / 600;
				// The fourth stat is optional: a zero base gives 0, otherwise a random offset
				// toward the spread's sign is added, ignoring rarity.
				if (i == 3)
				{
					if (ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2] != 0)
					{
						int lapBonus = 0;
						lapBonus = ((ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] >= 0) ? Random.Range(0, ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1]) : Random.Range(ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1], 0));
						itemData[i + 1] = lapBase + lapBonus;
					}
					else
					{
						itemData[i + 1] = 0;
					}
				}
				else if (ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] < 0)
				{
					// A negative spread ignores rarity and subtracts between 1 and its magnitude
					// from the base.
					int lapRandom = Random.Range(ItemData.RaoundData2[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1], 0);
					itemData[i + 1] = lapBase + lapRandom;
				}
				else
				{
					int lapRange = Random.Range(lapMin, lapMax);
					itemData[i + 1] = lapBase + lapRange;
				}
				itemData[14] = 260;
				// Rarity multiplies by 1 + r²/2, truncated; at rarity 2 the 260 becomes 260 + 520
				// = 780.
				itemData[14] += (int)((float)itemData[14] * (float)rearty * (float)rearty / 2f);
				if (ItemData.ItemDatas[itemBaseID, 17] == 2)
				{
					// When column 17 is 2, the level uses the full lap count plus one; other items
					// store only the lap number.
					itemData[15] = MissionData.MissionDatas[missionIndex, 6] + lap * MissionData.MissionDatas[MissionData.MissionDatas.GetLength(0) - 1, 6] + 1;
				}
				else
				{
					itemData[15] = lap;
				}
				// Skips the first-lap path below, so later laps never read the ItemDatas stat
				// columns.
				continue;
			}
			// First-lap path: stat i takes its base and spread from ItemDatas columns 2i+1 and
			// 2i+2.
			int baseValue = ItemData.ItemDatas[itemBaseID, i * 2 + 1];
			int minRange = ItemData.ItemDatas[itemBaseID, i * 2 + 2] * (rearty - 1);
			int maxRange = ItemData.ItemDatas[itemBaseID, i * 2 + 2] * rearty;
			int missionLevel = 0;
			if (ItemData.ItemDatas[itemBaseID, 17] == 2)
			{
				// Only items with column 17 equal to 2 get mission-level growth; for the rest
				// missionLevel stays 0, so the RaoundData terms add nothing.
				missionLevel = MissionData.MissionDatas[missionIndex, 6] + lap * MissionData.MissionDatas[MissionData.MissionDatas.GetLength(0) - 1, 6];
			}
			if (i <= 2)
			{
				baseValue += ItemData.RaoundData[ItemData.ItemDatas[itemBaseID, 18], i * 2] * missionLevel;
				if (ItemData.ItemDatas[itemBaseID, 17] == 2)
				{
					// Spread growth is scaled by missionLevel/100 in float and truncated, while
					// the base grows by the full per-level amount.
					minRange += (int)((float)ItemData.RaoundData[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] * (float)missionLevel / 100f);
					maxRange += (int)((float)ItemData.RaoundData[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] * (float)missionLevel / 100f);
				}
				else
				{
					minRange += ItemData.RaoundData[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] * missionLevel;
					maxRange += ItemData.RaoundData[ItemData.ItemDatas[itemBaseID, 18], i * 2 + 1] * missionLevel;
				}
			}
			if (i == 3)
			{
				if (ItemData.ItemDatas[itemBaseID, i * 2 + 1] != 0)
				{
					int bonus = 0;
					bonus = ((ItemData.ItemDatas[itemBaseID, i * 2 + 2] >= 0) ? Random.Range(0, ItemData.ItemDatas[itemBaseID, i * 2 + 2]) : Random.Range(ItemData.ItemDatas[itemBaseID, i * 2 + 2], 0));
					itemData[i + 1] = baseValue + bonus;
				}
				else
				{
					itemData[i + 1] = 0;
				}
			}
			else if (ItemData.ItemDatas[itemBaseID, i * 2 + 2] < 0)
			{
				int randomValue = Random.Range(ItemData.ItemDatas[itemBaseID, i * 2 + 2], 0);
				itemData[i + 1] = baseValue + randomValue;
			}
			else
			{
				int rangeValue = Random.Range(minRange, maxRange);
				itemData[i + 1] = baseValue + rangeValue;
			}
			// Same rarity scaling as above, applied to column 15 plus per-level growth; 100 at
			// rarity 3 becomes 100 + 450 = 550.
			itemData[14] = ItemData.ItemDatas[itemBaseID, 15] + ItemData.RaoundData[ItemData.ItemDatas[itemBaseID, 18], 6] * missionLevel;
			itemData[14] += (int)((float)itemData[14] * (float)rearty * (float)rearty / 2f);
			itemData[15] = missionLevel;
		}
		// Abilities fill pairs 6/7, 8/9 and 10/11; an empty slot writes -1 for both ID and power.
		int[,] abirtyList = CheckAbirity(itemBaseID, rearty);
		for (int j = 0; j < 3; j++)
		{
			if (abirtyList[j, 0] != -1)
			{
				itemData[j * 2 + 6] = abirtyList[j, 0];
				itemData[j * 2 + 7] = abirtyList[j, 1];
			}
			else
			{
				itemData[j * 2 + 6] = -1;
				itemData[j * 2 + 7] = -1;
			}
		}
		if (ItemData.ItemDatas[itemBaseID, 17] == 2)
		{
			// Slots start at 0 below rarity 3, 1 at rarity 3 and 2 from rarity 4, then a random 0
			// or 1 is added.
			int slotBase = 0;
			if (rearty == 3)
			{
				slotBase = 1;
			}
			else if (rearty >= 4)
			{
				slotBase = 2;
			}
			itemData[5] = slotBase + Random.Range(0, 2);
		}
		itemData[0] = ItemData.ItemDatas[itemBaseID, 0];
		itemData[12] = rearty;
		// The counter is read before it is incremented, so the first item gets 0 while the key is
		// absent.
		itemData[13] = PlayerPrefs.GetInt("GetItemCount");
		PlayerPrefs.SetInt("GetItemCount", PlayerPrefs.GetInt("GetItemCount") + 1);
		int result = GetState.SetGetItemData(itemData, -1);
		return result;
	}

	/// <summary>
	/// Makes up to three draws and returns a 3×2 table of ability ID and power, with -1 IDs marking
	/// empty rows and unfilled powers left at 0. At most rarity − 1 draws are kept, and rarity 1
	/// stops after the first draw.
	/// </summary>
	private static int[,] CheckAbirity(int itemBaseID, int rearty)
	{
		int[,] abirtyList = new int[3, 2];
		for (int i = 0; i < abirtyList.GetLength(0); i++)
		{
			abirtyList[i, 0] = -1;
		}
		int count = 0;
		int maxCount = rearty - 1;
		if (rearty <= 0)
		{
			return abirtyList;
		}
		for (int j = 0; j < 3; j++)
		{
			// AbirtyData rows are four columns each: ID, power minimum, power maximum and a roll
			// threshold. Items with column 17 equal to 1 draw from the first 7 rows, others from
			// 13.
			int abirtyIndex = Random.Range(0, 13);
			if (ItemData.ItemDatas[itemBaseID, 17] == 1)
			{
				abirtyIndex = Random.Range(0, 7);
			}
			// A draw that hits an unused row (ID -1) or an ID already taken is spent, not retried.
			if (ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], abirtyIndex * 4] == -1 || !CheckAddAbrty(itemBaseID, abirtyList, abirtyIndex))
			{
				continue;
			}
			// Higher rarity shrinks the roll range so the threshold passes more often, and each
			// kept ability widens it by 2r². Rarity 2 with none kept gives 100 − 4×6 = 76; rarity
			// 3 gives 100 − 9×7 = 37. At 0 the roll is 0, so any positive threshold passes.
			int chanceRange = 100 - rearty * rearty * (4 + rearty - count * 2);
			if (chanceRange < 0)
			{
				chanceRange = 0;
			}
			int roll = Random.Range(0, chanceRange);
			if (roll < ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], abirtyIndex * 4 + 3])
			{
				abirtyList[count, 0] = ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], abirtyIndex * 4];
				abirtyList[count, 1] = Random.Range(ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], abirtyIndex * 4 + 1], ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], abirtyIndex * 4 + 2]);
				// The power roll starts at r², so higher rarity makes the 0.4 and 0.6 cuts rarer;
				// from rarity 5 (start 25) the 0.4 cut cannot happen.
				int powerRoll = Random.Range(rearty * rearty, 100);
				if (powerRoll <= 20)
				{
					abirtyList[count, 1] = (int)((float)abirtyList[count, 1] * 0.4f);
				}
				else if (powerRoll <= 65)
				{
					abirtyList[count, 1] = (int)((float)abirtyList[count, 1] * 0.6f);
				}
				// Truncation after a cut can reach 0, so power is floored at 1.
				if (abirtyList[count, 1] < 1)
				{
					abirtyList[count, 1] = 1;
				}
				count++;
			}
			if (count >= maxCount)
			{
				break;
			}
		}
		return abirtyList;
	}

	/// <summary>
	/// Returns false when the candidate row's ID already sits in any of the three result rows;
	/// empty rows hold -1, a value the caller filters out beforehand.
	/// </summary>
	private static bool CheckAddAbrty(int itemBaseID, int[,] abirtyData, int i)
	{
		bool result = true;
		if (ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], i * 4] == abirtyData[0, 0] || ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], i * 4] == abirtyData[1, 0] || ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID, 13], i * 4] == abirtyData[2, 0])
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Rolls an amount from the rarity's min/max column pair, max exclusive. Stores base ID,
	/// amount, rarity, counter and a value that grows with StartMissionID and rarity, then returns
	/// GetState's result.
	/// </summary>
	public static int MaterialGenerate(int materialBaseID, int rearty)
	{
		int[] materialData = new int[5];
		int minValue = ItemData.MaterialDatas[materialBaseID, rearty * 2];
		int maxValue = ItemData.MaterialDatas[materialBaseID, rearty * 2 + 1];
		int value = Random.Range(minValue, maxValue);
		materialData[0] = materialBaseID;
		materialData[1] = value;
		materialData[2] = rearty;
		materialData[3] = PlayerPrefs.GetInt("GetMaterialCount");
		// StartMissionID 2 at rarity 1 gives (25 + 36) × 2 = 122 with HevenPartyFlg set, and 3 × 3
		// × 2 = 18 otherwise.
		if (GlobalParam.HevenPartyFlg)
		{
			materialData[4] = (25 + GlobalParam.StartMissionID * 18) * (rearty + 1);
		}
		else
		{
			materialData[4] = (GlobalParam.StartMissionID + 1) * 3 * (rearty + 1);
		}
		PlayerPrefs.SetInt("GetMaterialCount", PlayerPrefs.GetInt("GetMaterialCount") + 1);
		int result = GetState.SetMaterilalData(materialData);
		return result;
	}
}

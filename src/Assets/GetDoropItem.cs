/*
 * Decides treasure-box contents: an item rarity drawn from the box's weight row, an item ID from
 * those allowed in the area, or any material ID with equal chance.
 */
using UnityEngine;
using System.Collections.Generic;

//宝箱の中身を決める
public class GetDoropItem : MonoBehaviour {

	//宝箱のレア度(0-2)ごとの、アイテムのレア度 0-4 の重み
	static int[,] reartyPar = new int[,]{
		{55,35,10,0,0},
		{10,40,35,15,0},
		{0,15,40,35,10}
	};

	/// <summary>
	/// A cumulative draw: for box 1 with rnd 47, the running total passes 10 and stops at 50,
	/// giving rarity 1. Each row sums to 100, so the final return 0 is never reached.
	/// </summary>
	public static int GetItemRearty(int boxRearty){
		int rnd = Random.Range(0, 100);
		int par = 0;
		for (int i = 0; i < reartyPar.GetLength(1); i++) {
			par += reartyPar[boxRearty, i];
			if (rnd < par) {
				return i;
			}
		}
		return 0;
	}

	//その地域で出るアイテム (ユニークは一番良い宝箱だけ)
	public static int GetDropItemID(int boxRearty, int areaNum){
		List<int> itemList = new List<int>();
		for (int i = 0; i < ItemData.ItemDatas.GetLength(0); i++) {
			// If no item qualifies, the list is empty and the index below throws.
			if (ItemData.ItemDatas[i, 12] <= areaNum && (ItemData.ItemDatas[i, 14] != 1 || boxRearty >= 2)) {
				itemList.Add(i);
			}
		}
		return itemList[Random.Range(0, itemList.Count)];
	}

	public static int GetDropMaterialID(){
		return Random.Range(0, ItemData.MaterialDatas.GetLength(0));
	}
}

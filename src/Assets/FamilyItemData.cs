/*
 * Static tables for the four runes. FamilyItemDatas gives each rune's cost, base value, gain per
 * level and maximum level, and four parallel arrays give its names and descriptions in Japanese
 * and English.
 */
using UnityEngine;

public class FamilyItemData : MonoBehaviour {

	//ルーンの能力 ("RunePowerLevel"+行)
	public static int[,] FamilyItemDatas = new int[,]{
//cost,base,perLevel,maxLevel
		{10,0,1,20},	//0:新しい戦士の初期レベル
		{10,0,5,20},	//1:獲得経験値 %
		{20,1,1,5},		//2:復活の翼の数
		{10,0,5,20}		//3:獲得ソウル %
	};

	/// <summary>
	/// Entry i of each name and text array belongs to row i of FamilyItemDatas.
	/// </summary>
	public static string[] FamilyItemNameJp = new string[]{
		"戦士の目覚め", "知恵のルーン", "復活の翼", "ソウルのルーン"
	};
	public static string[] FamilyItemNameEn = new string[]{
		"Warrior's Awakening", "Rune of Wisdom", "Wings of Revival", "Rune of Souls"
	};
	public static string[] FamilyItemTextJp = new string[]{
		"新しい戦士のレベルが上がる", "獲得経験値が増える", "戦闘で使える復活の翼が増える", "獲得ソウルが増える"
	};
	public static string[] FamilyItemTextEn = new string[]{
		"New warriors start at a higher level", "More experience from battles", "More Wings of Revival in battle", "More souls from battles"
	};
}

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
}

/*
 * Runs the shop's actions: selling one item or material, selling everything at once, opening the
 * buy window, and gifting an item to raise a saved like-point value. Each single sale or gift
 * deletes the entry's PlayerPrefs keys, removes it from the matching GetState list by index,
 * refreshes the shop window through itemWindowControoler and plays a sound. allSellGold is a
 * running total that single sales subtract from and the sell-all action pays out and resets.
 */
using UnityEngine;

public class ShopControoler : MonoBehaviour {

	public GameObject itemWindow;
	public ItemWindowControoler itemWindowControoler;
	public SoundController soundControoler;

	public void ItemSell(int sellGold,int itemIndex,int posIndex,int itemDataListIndex){

		//お金にSell値を代入

		GlobalParam.haveGold+=sellGold;
		PlayerPrefs.SetString ("HaveGold",GlobalParam.haveGold.ToString());
		// Single sales take their value off the pending sell-all total.
		GlobalParam.allSellGold-=sellGold;


		//アイテムデータの削除
		PlayerPrefs.DeleteKey ("ItemData" + itemIndex);
		PlayerPrefs.DeleteKey ("ItemMaterialData" + itemIndex);
		GlobalParam.itemHaveNum--;


		//Listの中身のアイテムデータ削除
		GetState.haveItemDataList.RemoveAt (itemDataListIndex);

		itemWindowControoler.CallShopItemWindow (-1, true, 2,true,false);


		soundControoler.SoundPlay (6);
	}

	public void AllSellButtonYes(int tabNum){


		//お金にSell値を代入

		GlobalParam.haveGold+=GlobalParam.allSellGold;
		PlayerPrefs.SetString ("HaveGold",GlobalParam.haveGold.ToString());
		GlobalParam.allSellGold=0;




		// Only entries whose ProtectionItem flag is not 1 have their HaveItem count set to 0; the
		// list entries themselves stay.
		for (var i = 0; i < GetState.haveItemDataList.Count; i++) {
			if (PlayerPrefs.GetInt("ProtectionItem" + GetState.haveItemDataList[i].ID) != 1){
				if(PlayerPrefs.GetInt ("HaveItem" + GetState.haveItemDataList [i].ID)>0){
					PlayerPrefs.SetInt ("HaveItem" + GetState.haveItemDataList [i].ID,0);
				}
			}
		}
		PlayerPrefs.Save();
		soundControoler.SoundPlay (6);
	}

	public void OpenBuyItemWindow(){
		// The window opens only while WindowOpenCount is 0, and raising the count stops it from
		// opening again.
		if (GlobalParam.WindowOpenCount == 0) {
			GlobalParam.WindowOpenCount++;
			itemWindow.SetActive (true);
		}
	}

	public void MaterialSell(int sellGold,int materialIndex,int posIndex,int materialDataListIndex){
		//お金にSell値を代入

		GlobalParam.haveGold+=sellGold;
		PlayerPrefs.SetString ("HaveGold",GlobalParam.haveGold.ToString());
		GlobalParam.allSellGold-=sellGold;


		//アイテムデータの削除
		PlayerPrefs.DeleteKey ("Material" + materialIndex);
		GlobalParam.materialHaveNum--;


		//Listの中身のアイテムデータ削除
		GetState.HaveMaterialDataList.RemoveAt (materialDataListIndex);

		itemWindowControoler.CallShopItemWindow (3, true, 2,true,false);

		soundControoler.SoundPlay (6);
	}

	public void ItemGift(int rearty,int itemIndex,int posIndex,int itemDataListIndex){

		//現在の好感度を取得
		int haveLikePoint=PlayerPrefs.GetInt ("HaveLikePoint");

		// Rarity 5 is weighted as 8 in the formula below.
		if (rearty == 5) {
			rearty = 8;
		}

		//獲得ポイントの設定
		int getPoint=rearty*2*(10000-haveLikePoint*haveLikePoint*4)/10000;

		// With integer division, rarity 4 at 30 like points gives 4*2*(10000-3600)/10000 = 5; at
		// 50 points it gives 0 and the floor raises it to 2. Only rarities 3, 4 and 8 get a floor,
		// so other rarities can yield 0 or less once like points pass 50.
		if(rearty==3){
			if(getPoint<1){
				getPoint=1;
			}
		}else if(rearty==4){
			if(getPoint<2){
				getPoint=2;
			}
		}else if(rearty==8){
			if(getPoint<5){
				getPoint=5;
			}
		}

		Debug.Log ("getPoint " + getPoint);

		//ギフトポイントの加算
		GlobalParam.giftPoints+=getPoint;

		//ギフト回数加算
		GlobalParam.giftCount++;

		//好感度に計算
		haveLikePoint+=getPoint;

		//ifで100以上にならないように
		if (haveLikePoint > 100) {
			// The saved like-point value is kept within 0 to 100.
			haveLikePoint=100;
		} else if (haveLikePoint < 0) {
			haveLikePoint = 0;
		}

		//好感度セーブ
		PlayerPrefs.SetInt ("HaveLikePoint",haveLikePoint);




		//アイテムデータの削除
		PlayerPrefs.DeleteKey ("ItemData" + itemIndex);
		PlayerPrefs.DeleteKey ("ItemMaterialData" + itemIndex);
		GlobalParam.itemHaveNum--;


		//Listの中身のアイテムデータ削除
		GetState.haveItemDataList.RemoveAt (itemDataListIndex);

		itemWindowControoler.CallShopItemWindow (-1, true, 2,true,true);


		soundControoler.SoundPlay (5);
	}
}

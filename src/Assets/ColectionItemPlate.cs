/*
 * Sets up one collection plate from ItemData.ItemDatas. A PlayerPrefs ownership key decides
 * whether the button is enabled and which colors the glow and frame get, and column 4 also sets
 * how far the glow is enlarged. A click opens the bonus window or the item detail window, but only
 * when GlobalParam.WindowOpenFlg says no window is open.
 */
using UnityEngine;

public class ColectionItemPlate : MonoBehaviour {

	public GetEinferiaWindowControoler getEinferiaWindowControoler;
	public UISprite itemIcon;
	public Color enablecolor;
	public Color backenablecolor;
	public Color secletWeaponColor;

	public Color[] ReartyColor;
	public Color[] backReartyColor;

	public UISprite shaine;
	public UISprite flame;

	public SoundController soundController;

	public GameObject BunasItemDetealWindow;
	public bool abrtyFlg;
	public int abirtyID;
	int itemID;

	public void InstancePlate(int ID){

		itemID = ID;

		float Bairitu =0;

		itemIcon.spriteName = "items_" + ItemData.ItemDatas[itemID,10];


		if(PlayerPrefs.HasKey("HaveItem"+ itemID)){
			GetComponent<UIButton>().enabled = true;
			// Column 4 indexes both color arrays, so each array must be longer than the largest
			// column-4 value.
			shaine.color = ReartyColor[ItemData.ItemDatas[itemID,4]];
			flame.color = backReartyColor[ItemData.ItemDatas[itemID,4]];
		}else{
			itemIcon.color = secletWeaponColor;
			GetComponent<UIButton>().enabled = false;
			shaine.color = ReartyColor[0];
			flame.color = backenablecolor;
		}
		// Any value other than 1 to 4 leaves Bairitu at 0, which shrinks the glow to zero size.
		switch(ItemData.ItemDatas[itemID,4]){
		case 1:
			Bairitu = 1.4f;
			break;
		case 2:
			Bairitu = 1.55f;
			break;
		case 3:
			Bairitu = 1.7f;
			break;
		case 4:
			Bairitu = 1.9f;
			break;
		}
		// The glow scales from its current size, so a height of 100 with value 3 becomes 170, and
		// a second call to InstancePlate scales it again.
		shaine.height = (int)(shaine.height * Bairitu);
		shaine.width = (int)(shaine.width*Bairitu);
	}


	public void ItemDetealWindow(){
		if(!GlobalParam.WindowOpenFlg){
			soundController.SoundPlay(0);
			if(abrtyFlg){
				BunasItemDetealWindow.SetActive(true);
				BunasItemDetealWindow.GetComponent<BunasItemUnlockWindow>().InstancePlate(abirtyID);
				GlobalParam.WindowOpenFlg = true;
			}else{
				getEinferiaWindowControoler.ItemDetealWindowOpen(itemID);
			}
		}
	}
}

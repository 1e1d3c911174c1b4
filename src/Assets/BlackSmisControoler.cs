/*
 * Runs ring enhancement. Choosing a ring opens the gem list, choosing a gem stores both save
 * indices and asks for confirmation, and DoMage writes the gem into the ring. Because the indices
 * sit in fields between MageYesNoWindow and DoMage, DoMage must follow a MageYesNoWindow call. A
 * ring's data array holds the number of free slots first, followed by one pair of gem values per
 * slot.
 */
using UnityEngine;

//鍛冶屋: 指輪に魔石を合成する
public class BlackSmisControoler : MonoBehaviour {

	public GameObject blackSmisEffWindow;
	public GameObject materialItemWindow;
	public GameObject materialWindow;
	public MaterialWindowControoler materialWindowControoler;
	public JugeButtonController jugeButtonController;
	public MainControoler mainControoler;
	public SoundController soundControoler;

	int itemIndex;
	int materialIndex;

	//指輪を選んだら魔石の一覧を出す
	public void OpenChoisItemWindow(int _itemIndex, int itemRearty, int itemID){
		if (GetState.ItemMaterialIndexData(_itemIndex)[0] <= 0) {
			return;	//空いている枠が無い
		}
		soundControoler.SoundPlay(0);
		materialItemWindow.SetActive(false);
		materialWindow.SetActive(true);
		materialWindowControoler.CallMaterialListWindow(_itemIndex, false, itemRearty, itemID, false);
	}

	public void MageYesNoWindow(int _itemIndex, int _materialIndex, int itemRearty, int itemID, int materialID, int materialRearty){
		itemIndex = _itemIndex;
		materialIndex = _materialIndex;
		materialWindow.SetActive(false);
		jugeButtonController.gameObject.SetActive(true);
		jugeButtonController.materialID = materialID;
		jugeButtonController.InstanceJugeButton(9, itemID, -1);
	}

	//空いている枠に魔石の効果を入れる
	public void DoMage(){
		int[] itemMaterialData = GetState.ItemMaterialIndexData(itemIndex);
		int[] materialData = GetState.MaterialIndexData(materialIndex);
		// Slots fill from the front. For example, an array of length 7 has 3 slots: with 3 free
		// the gem goes to slot 0 (elements 1 and 2), and with 1 free it goes to slot 2 (elements 5
		// and 6).
		int slot = (itemMaterialData.Length - 1) / 2 - itemMaterialData[0];
		itemMaterialData[1 + slot * 2] = materialData[0];
		itemMaterialData[2 + slot * 2] = materialData[1];
		itemMaterialData[0]--;
		// The ring is saved back as comma-joined text, and the used gem's save key and count are
		// removed.
		PlayerPrefs.SetString("ItemMaterialData" + itemIndex, string.Join(",", itemMaterialData));
		PlayerPrefs.DeleteKey("Material" + materialIndex);
		GlobalParam.materialHaveNum--;

		soundControoler.SoundPlay(14);
		mainControoler.ShowText(1);
		materialItemWindow.SetActive(true);
		materialItemWindow.GetComponent<MaterialItemWindowControoler>().CallItemWindow(false, -1, 0, 0);
	}

	//指輪の効果を全て消すか聞く
	public void MaterialReset(int _itemIndex, bool useFlg){
		if (useFlg) {
			materialItemWindow.SetActive(false);
			jugeButtonController.gameObject.SetActive(true);
			jugeButtonController.InstanceJugeButton(10, _itemIndex, -1);
		} else {
			Invoke("WindowOpenFlgOff", 0.1f);
		}
	}

	void WindowOpenFlgOff(){
		GlobalParam.WindowOpenFlg = false;
	}
}

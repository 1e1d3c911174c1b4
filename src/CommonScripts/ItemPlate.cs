/*
 * Runs one reusable row in an NGUI item list. InstancePlate loads an item's integer record from
 * GetState and fills in the name, rarity frame, icon, stat labels, ability text, material slots
 * and a button whose label depends on the plate's mode. ChoiceButton then sends a press to the
 * unit, shop or blacksmith controller for that same mode. The UpdateFanction coroutine checks
 * every upDateTime seconds whether the plate went undrawn and has passed a vertical bound; if so,
 * it jumps skipCount rows and reloads from GetState.haveItemDataList. Protection state is kept in
 * PlayerPrefs under "ProtectionItem"+index, read while filling and toggled by ProtectionButton.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemPlate : MonoBehaviour {

	public UILabel itemNameLabel;

	//アイテム名
	public int itemDataIndex;

	//アイテムタイプ
	public bool getFlg;

	//NewMark
	public GameObject newMark;

	//アイテムテキストのグループ
	public UILabel[]	itemTextLabel;
	public GameObject[] textObj;
	public GameObject BigText;

	//アイテムタイプをインデックスで取得
	public UILabel	typeLabel;

	//アイテムアイコンのフレームItem_Flame
	public UISprite itemIconFlame;
	public Color[]	FlameColor;

	//アイテムアイコン
	public UISprite itemIcon;

	public UILabel	HaveNum;
	public UILabel	descaveryLavel;
	public UnitDetealWindow unitDetealWindow;

	//Button	
	public GameObject buttonObj;
	public UILabel buttonLabel;

	//アイテムレアリティ	
	public UILabel raretyLabel;
	public Color[] rarertyColor;
	/// <summary>
	/// Button colour captured on the first InstancePlate call; modes that re-enable the button put
	/// it back to this colour.
	/// </summary>
	Color defaltButtonColor;

	//回収不可になっているものの色
	public Color noSaleColor;
	//ロードしたときのtype値
	int type;

	//ロードしたときのitemPos
	int itemPos;

	public Color[] textColor;

	//増減ごとの色
	public Color[] stateColor;

	//武器屋で使用する変数
	public GameObject	itemRockMark;

	public UISprite shaine;
	/// <summary>
	/// Original frame height, read only on the first InstancePlate call, so rarity scaling always
	/// starts from it and never compounds across reloads.
	/// </summary>
	int defoltSize;
	bool instanceFlg;
	int unitIndex;

	/// <summary>
	/// Seconds between recycling checks in UpdateFanction.
	/// </summary>
	private float upDateTime = 0.02f;
	[SerializeField]
	private float plateMargin = 0.355f;

	/// <summary>
	/// Number of row positions a plate jumps when it is recycled.
	/// </summary>
	private int skipCount = 7;
	//どのアイテムリストの要素を記憶するか。
	public int	itemListIndex;
	//どの配置にどのアイテムリストを詰め込むか。
	public int	posIndex;

	public bool	corectionFlg;

	public Color	blackColor;

	/// <summary>
	/// Item record from GetState; indices used here are 0 item id into ItemData tables, 1-4 stats,
	/// 5 material slot count, 6-11 ability type/value pairs, 12 rarity, 14 sale price and 15 level
	/// count.
	/// </summary>
	int[] itemDatas;
	public BlackSmisControoler	blackSmisControoler;
	public GameObject[] materialObj;
	Vector3 defaltGridPos;

	public GameObject startPlate;
	public ItemWindowControoler itemWindowControoler;
	public MaterialItemWindowControoler materialItemWindowControoler;

	private bool plateInstancFlg;
	private Transform _transForm;
	/// <summary>
	/// Set by OnWillRenderObject and cleared on each coroutine tick, so false means the plate was
	/// not drawn during the last interval.
	/// </summary>
	private bool _isRendered;

	public int materialIndex;
	public int	materialID;


	public ShopControoler shopControoler;

	public Color noProtectColor;
	public Color ProtectColor;

	/// <summary>
	/// Slot count, saved material record and a "free slot exists" flag, all written by
	/// ShowMaterial; ShowBunasText and ChoiceButton mode 6 read them.
	/// </summary>
	int materialNum;
	int[]	itemMaterialData;
	bool useMaterialFlg;

	/// <summary>
	/// Unity calls this once per camera that renders the object; only the MainCamera-tagged camera
	/// counts, so other cameras do not mark the plate as visible.
	/// </summary>
	void OnWillRenderObject() {
		//NGUIのUICamera（tag:MainCamera）に対してのみ
		if ( Camera.current.tag == "MainCamera" ) {
			_isRendered = true;
		}
	}

	IEnumerator UpdateFanction() {
		//無限ループ
		while(true) {
			//カメラから外れた位置にある場合falseになる

				//カメラから外れたことを感知

				if ( !_isRendered ) {
				// Above y 1.6 the plate has scrolled off the top, so it moves down skipCount rows;
				// below -1.76 it has gone off the bottom and moves up.
				if(gameObject.transform.position.y >= 1.6f){
					// Row 0 shows the equipped item rather than a list entry, so the list index
					// moves one step less than the row. Example with skipCount 7: row 0 at list 0
					// becomes row 7 at list 6, so row p shows list entry p-1.
					if(posIndex == 0 && PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + itemPos) != -1 && type != 2&& type != 5 && type != 6&& type != 9){
						if(itemListIndex + skipCount -1 < GetState.haveItemDataList.Count){
							itemListIndex += skipCount -1;
							posIndex += skipCount;
							// Row position from its index, e.g. posIndex 7 with margin 0.355 lands
							// 2.485 below startPlate.
							gameObject.transform.position = new Vector3(startPlate.transform.position.x,startPlate.transform.position.y - plateMargin * posIndex,startPlate.transform.position.z);
							itemDataIndex = GetState.haveItemDataList[itemListIndex].itemIndex;
							InstancePlate(itemDataIndex,false,type,itemPos,unitIndex);
						}
					}else{
						if(itemListIndex + skipCount < GetState.haveItemDataList.Count){
							itemListIndex += skipCount;
							posIndex += skipCount;
							gameObject.transform.position = new Vector3(startPlate.transform.position.x,startPlate.transform.position.y - plateMargin * posIndex,startPlate.transform.position.z);
							itemDataIndex = GetState.haveItemDataList[itemListIndex].itemIndex;
							InstancePlate(itemDataIndex,false,type,itemPos,unitIndex);
						}
					}


				}else{
					// The jump happens only while the list has room; otherwise the plate stays
					// where it is.
					if(gameObject.transform.position.y < -1.76f){
						if(itemListIndex -skipCount >= 0 ){
							itemListIndex -= skipCount;
							posIndex -= skipCount;
							gameObject.transform.position = new Vector3(startPlate.transform.position.x,startPlate.transform.position.y - plateMargin * posIndex,startPlate.transform.position.z);
							itemDataIndex = GetState.haveItemDataList[itemListIndex].itemIndex;
							InstancePlate(itemDataIndex,false,type,itemPos,unitIndex);
						}else if(itemListIndex -skipCount == -1 && posIndex == skipCount){
							posIndex = posIndex -skipCount;
							itemListIndex = 0;
							gameObject.transform.position = new Vector3(startPlate.transform.position.x,startPlate.transform.position.y - plateMargin * posIndex,startPlate.transform.position.z);
							InstancePlate(itemDataIndex,false,type,itemPos,unitIndex);
						}


					}

				}

			}

			// Reset after each check so that visibility must be reported again by the next
			// interval.
			_isRendered = false;

			yield return new WaitForSeconds( upDateTime );
		}

	}
	#region コルーチンを呼ぶ関数
	private void StartCorutin(){
		StartCoroutine("UpdateFanction");
	}
	#endregion

	//ここからプレートのコード
	public void InstancePlate(int _itemDataIndex,bool newFlg,int _type,int _itemPos,int _unitIndex){

		// The null-coalescing assignment caches the transform only on the first call.
		_transForm = _transForm ?? this.gameObject.transform;

		itemDataIndex = _itemDataIndex;

		type = _type;
		itemPos = _itemPos;
		unitIndex = _unitIndex;
		// The first call records default sizes, colours and the grid position; later calls restore
		// the BigText grid to that position before new text is added.
		if(instanceFlg == false){
			instanceFlg = true;

			defoltSize = shaine.height;;
			defaltButtonColor = buttonObj.GetComponent<UIButton>().defaultColor;
			defaltGridPos = textObj[4].GetComponentInChildren<UIGrid>().transform.position;
		}else{
			BigText.GetComponentInChildren<UIGrid>().transform.position = defaltGridPos;
			BigText.GetComponentInChildren<UIGrid>().enabled = true;
		}


		// Modes 7 and 8 read the item in the equipment slot; mode 7 with a nonzero unit uses
		// HevenItemIndexData instead.
		if(type ==7 || type == 8){
			if(unitIndex == 0||type == 8){
				itemDatas = GetState.ItemIndexData(PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + itemPos));
			}else{
				Debug.Log(""+unitIndex+" + "+itemPos);
				itemDatas = GetState.HevenItemIndexData(unitIndex,itemPos);
			}

		}else{

			// For list modes tied to a slot, row 0 turns into mode 3 (remove) when the slot holds
			// an item, replacing itemDataIndex with that item; every other row becomes mode 0
			// (equip).
			if(type != 5 && type != 6){
				if(itemPos != -1){
					if(posIndex == 0){
						if( PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + itemPos) != -1){
							type =3;
							itemDataIndex = PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + itemPos);
						}else{
							type = 0;
						}
					}else{
						type = 0;
					}

				}
			}else if(GetState.CheckItemQuite(itemDataIndex,2)){
				newMark.SetActive(true);
			}else{
				newMark.SetActive(false);
			}

			itemDatas = GetState.ItemIndexData(itemDataIndex);
		}
		float magnification = 0;
		if(itemRockMark != null){
			if(PlayerPrefs.GetInt("ProtectionItem"+ itemDataIndex) == 1){
				itemRockMark.GetComponent<UIButton>().defaultColor = ProtectColor;
			}else{
				itemRockMark.GetComponent<UIButton>().defaultColor = noProtectColor;
			}
		}
		// Frame scale by rarity, e.g. default height 100 at rarity 2 gives 165 for both sides;
		// values above 5 use 2.3.
		switch(itemDatas[12]){
		case 0:
			magnification = 1f;
			break;
		case 1:
			magnification = 1.5f;
			break;
		case 2:
			magnification = 1.65f;
			break;
		case 3:
			magnification = 1.8f;
			break;
		case 4:
			magnification = 2f;
			break;
		case 5:
			magnification = 2.1f;
			break;
		default:
			magnification = 2.3f;
			break;
		}


		// FlameColor is indexed directly by rarity, so it needs an entry for every rarity value
		// that can occur.
		shaine.color =  FlameColor[itemDatas[12]];

		shaine.height = (int)(defoltSize*magnification);
		shaine.width = (int)(defoltSize*magnification);
		//英語と日本語
		if(GlobalParam.langage == (int)Langage.JP){
			itemNameLabel.text = ItemData.ItemNameJp[itemDatas[0]];
		}else{
			itemNameLabel.text = ItemData.ItemNameEn[itemDatas[0]];
		}

		//アイテムの鍛えた回数
		if(itemDatas[15] > 0){
			itemNameLabel.text += " Lv."+(itemDatas[15] + 1);
		}

		//アイテム名のLabel
		itemNameLabel.color = ProtectColor;
			//アイテムレアリティ
		ShowRearty();
		//アイテムのアイコン
		int spriteIndex = ItemData.ItemDatas[itemDatas[0],0];
		itemIcon.spriteName = "items_" + spriteIndex;
		itemIcon.color = ProtectColor;

		//ItemDatas[itemDatas[0],17]アイテムタイプ
		if(ItemData.ItemDatas[itemDatas[0],17] == 2){
			// Only items whose ItemData column 17 equals 2 show material slots; ShowMaterial runs
			// before ShowBunasText because the latter reads the material record it loads.
			ShowMaterial(itemDatas[5]);		
		}
		// Label i shows stat i+1; a zero stat shows "-" in noProtectColor instead of a signed
		// percentage.
		for (int i = 0; i < itemTextLabel.Length; i++) {
			if(itemDatas[i+1] != 0){
				SetItemNum(i+1);
			}else{
				itemTextLabel[i].text = "-";
				itemTextLabel[i].color = noProtectColor;
			}
		}
		//ITEM.Type
		BigText.GetComponentInChildren<UILabel>().text = string.Empty;
		// The ability label was emptied just before this call because ShowAbrtyText appends lines
		// to it.
		ShowItemType();

		//アイテムのスキルテキスト
		ShowBunasText();
		//アイテム
		switch(type){
		case 0:
			if(GlobalParam.langage == (int)Langage.JP){
				buttonLabel.text ="装備";
			}else{
				buttonLabel.text = "Equip";
			}
			break;
		case 1:
			buttonLabel.text = "CLOSE";
			break;
		case 2:
			//アイテム売却時に値段情報を取得
			int salePrice = itemDatas[14];
			if(GlobalParam.langage == (int)Langage.JP){
				// [ffcc00]...[-] is NGUI colour markup around the price.
				buttonLabel.text = "[ffcc00]"+salePrice+"[-]\nソウル";
			}else{
				buttonLabel.text = "[ffcc00]"+salePrice+"[-]\nSoul";
			}
			//売却不可アイテムは買い取りに出せないようにする。
			if(PlayerPrefs.GetInt("ProtectionItem"+ itemDataIndex) == 1){
				buttonObj.GetComponent<UIButton>().enabled = false;
				buttonObj.GetComponent<UIButton>().defaultColor = noSaleColor;
				if(GlobalParam.langage == (int)Langage.JP){
					buttonObj.GetComponentInChildren<UILabel>().text = "変換不可";
				}else{
					buttonObj.GetComponentInChildren<UILabel>().text = "No convert";
				}

			}else{
				buttonObj.GetComponent<UIButton>().enabled = true;
				buttonObj.GetComponent<UIButton>().defaultColor = defaltButtonColor;
			}
			break;
		case 3:
			if(GlobalParam.langage == (int)Langage.JP){
				buttonLabel.text ="外す";
			}else{
				buttonLabel.text = "Remove";
			}
			break;
		case 5:
			if(GlobalParam.langage == (int)Langage.JP){
				buttonLabel.text ="選択";
			}else{
				buttonLabel.text = "Choose";
			}
			// itemDatas[5] is the material slot count, so an item with no slots cannot be chosen.
			if(itemDatas[5] == 0){
				buttonObj.GetComponent<UIButton>().enabled = false;
				buttonObj.GetComponent<UISprite>().color = noSaleColor;
			}else{
				buttonObj.GetComponent<UIButton>().enabled = true;
				buttonObj.GetComponent<UISprite>().color = defaltButtonColor;
			}
			break;
		case 6:
				if(GlobalParam.langage == (int)Langage.JP){
					buttonLabel.text ="選択";
				}else{
					buttonLabel.text = "Choose";
				}
				buttonObj.GetComponent<UIButton>().enabled = true;
				buttonObj.GetComponent<UISprite>().color = defaltButtonColor;
			break;
		case 7:
			buttonLabel.text = "Close";
			break;
		case 8:
			buttonLabel.text = "Close";
			break;
		case 9:
			if(GlobalParam.langage == (int)Langage.JP){
				buttonLabel.text ="献上する";
			}else{
				buttonLabel.text = "Make tribute";
			}
			//売却不可アイテムは買い取りに出せないようにする。
			if(PlayerPrefs.GetInt("ProtectionItem"+ itemDataIndex) == 1 || itemDatas[12] < 3){
				// Tribute needs an unprotected item with rarity 3 or higher; ProtectionButton
				// checks the same rule.
				buttonObj.GetComponent<UIButton>().enabled = false;
				buttonObj.GetComponent<UIButton>().defaultColor = noSaleColor;
				if(GlobalParam.langage == (int)Langage.JP){
					buttonObj.GetComponentInChildren<UILabel>().text = "献上不可";
				}else{
					buttonObj.GetComponentInChildren<UILabel>().text = "No tribute";
				}
			}else{
				buttonObj.GetComponent<UIButton>().enabled = true;
				buttonObj.GetComponent<UIButton>().defaultColor = defaltButtonColor;
			}
			break;
		// Includes mode 4, which has no label here.
		default:
			buttonObj.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Runs the action for the mode set by the last InstancePlate call. GlobalParam.WindowOpenFlg
	/// stops modes 0 and 6 from opening a second window, and the close modes clear it.
	/// </summary>
	public void ChoiceButton(){
		switch(type){
		case 0:
			if(!GlobalParam.WindowOpenFlg){
				unitDetealWindow.OpenChangeItemWindow(itemDataIndex,itemPos);
				GlobalParam.WindowOpenFlg = true;
			}

			//アイテム交換ステート
			break;
		case 1:
			this.gameObject.SetActive(false);
			GlobalParam.WindowOpenFlg = false;
			//装備を閉じる
			break;
		case 2:
			shopControoler.ItemSell(itemDatas[14],itemDataIndex,posIndex,itemListIndex);
			//アイテム売却
			break;
		case 3:
			// Removal is blocked while another window is open, but this branch does not set the
			// flag itself.
			if(!GlobalParam.WindowOpenFlg){
				unitDetealWindow.OutQuiteItem(itemPos,unitIndex);
			}

			//アイテムを外す
			break;
		case 5:
			blackSmisControoler.OpenChoisItemWindow(itemDataIndex,itemDatas[12],itemDatas[0]);
			break;
		case 6:
			if(!GlobalParam.WindowOpenFlg){
				blackSmisControoler.MaterialReset(itemDataIndex,useMaterialFlg);
				GlobalParam.WindowOpenFlg = true;
			}
			break;
		case 7:
			this.gameObject.SetActive(false);
			GlobalParam.WindowOpenFlg = false;
			break;
		case 8:
			this.gameObject.SetActive(false);
			GlobalParam.WindowOpenFlg = false;
			break;
		case 9:
			shopControoler.ItemGift(itemDatas[12],itemDataIndex,posIndex,itemListIndex);
			break;
		}
	}

	/// <summary>
	/// Adds up to three built-in abilities, then one per material slot; a type of -1 marks an empty
	/// pair, and the "None" text appears only if nothing was added.
	/// </summary>
	void ShowBunasText(){

		bool notAbilityTextFlg = false;


		// Pairs sit at itemDatas (6,7), (8,9) and (10,11).
		for (int i = 0; i < 3; i++) {
			if(itemDatas[(i * 2)+6] != -1){
				notAbilityTextFlg = ShowAbrtyText(i,itemDatas[(i * 2)+6],itemDatas[(i * 2)+7]);
			}
		}

		//素材ごとのスキル増加量を計算する
		if(PlayerPrefs.HasKey("ItemMaterialData"+itemDataIndex)){
			// Material pairs start after the count stored at index 0: (1,2), (3,4) and so on, up
			// to materialNum pairs.
			for (int i = 0; i < materialNum; i++) {
				if(itemMaterialData[(i * 2)+1] != -1){
					notAbilityTextFlg = ShowAbrtyText(i,itemMaterialData[(i * 2)+1],itemMaterialData[(i * 2)+2]);
				}
			}
		}


		if(!notAbilityTextFlg){
			//未取得の場合	
			if(GlobalParam.langage == (int)Langage.JP){
				BigText.GetComponentInChildren<UILabel>().text ="特殊効果:なし";
			}else{
				BigText.GetComponentInChildren<UILabel>().text ="Special effects: None";
			}
		}
	}
	/// <summary>
	/// Inside this method, type means the ability type parameter, not the plate's mode field.
	/// Always returns true, so any call marks that text was added.
	/// </summary>
	bool ShowAbrtyText(int i,int type,int koukaNum){
		bool abilityTextFlg = true;
		//Label性能   
		BigText.GetComponentInChildren<UILabel>().text += SkillDetealWindow.AbirtyText(type,koukaNum);

		BigText.GetComponentInChildren<UILabel>().text += "\n";

		return abilityTextFlg;
	}

	/// <summary>
	/// num is a stat index from 1 to 4, shown in label num-1.
	/// </summary>
	void SetItemNum(int num){

		switch(num){
		// Stat 4 reverses the colour sense: a negative value such as -10 shows "-10%" in
		// stateColor[0], the colour other stats use when positive (e.g. 5 shows "+5%").
		case 4:
			if(itemDatas[num] < 0){
				itemTextLabel[num - 1].text = itemDatas[num].ToString()+"%";
				itemTextLabel[num - 1].color = stateColor[0];
			}else{
				itemTextLabel[num - 1].text = "+" + itemDatas[num].ToString()+"%";
				itemTextLabel[num - 1].color = stateColor[1];
			}
			break;
		default:
			if(itemDatas[num] > 0){
				itemTextLabel[num - 1].text = "+" + itemDatas[num].ToString()+"%";
				itemTextLabel[num - 1].color = stateColor[0];
			}else{
				itemTextLabel[num - 1].text = itemDatas[num].ToString() +"%";
				itemTextLabel[num - 1].color = stateColor[1];
			}
			break;
		}
	}
	/// <summary>
	/// Item kind comes from ItemData column 16 for the item's id.
	/// </summary>
	void ShowItemType(){
		typeLabel.color = ProtectColor;
		if(GlobalParam.langage == (int)Langage.JP){
			typeLabel.text =ItemData.ItemKindNameJp[ItemData.ItemDatas[itemDatas[0],16]];
		}else{
			typeLabel.text = ItemData.ItemKindNameEn[ItemData.ItemDatas[itemDatas[0],16]];
		}
	}

	/// <summary>
	/// Rarities outside 0-5 leave the label's text and colour unchanged.
	/// </summary>
	void ShowRearty(){
		switch(itemDatas[12]){
		case 0:
			raretyLabel.text = "COMMON";
			raretyLabel.color = rarertyColor[0];
			break;
		case 1:
			raretyLabel.text = "UNCOMMON";
			raretyLabel.color = rarertyColor[1];
			break;
		case 2:
			raretyLabel.text = "RARE";
			raretyLabel.color = rarertyColor[2];
			break;
		case 3:
			raretyLabel.text = "S.RARE";
			raretyLabel.color = rarertyColor[3];
			break;
		case 4:
			raretyLabel.text = "LEGEND";
			raretyLabel.color = rarertyColor[4];
			break;
		case 5:
			raretyLabel.text = "UNIQUE";
			raretyLabel.color = rarertyColor[5];
			break;
		}
	}

	public void ProtectionButton(){
		if(PlayerPrefs.GetInt("ProtectionItem"+ itemDataIndex) == 1){
			// After the key is deleted, GetInt returns its default 0, which the checks below treat
			// as unprotected.
			PlayerPrefs.DeleteKey("ProtectionItem"+ itemDataIndex);
			itemRockMark.GetComponent<UIButton>().defaultColor = noProtectColor;
		}else{
			PlayerPrefs.SetInt("ProtectionItem" + itemDataIndex,1);
			itemRockMark.GetComponent<UIButton>().defaultColor = ProtectColor;
		}

		//アイテムの保護を行った際に
		if(type == 2){
			if(itemPos == -1){
				if(PlayerPrefs.GetInt("ProtectionItem"+ itemDataIndex) == 0){
					if(GlobalParam.langage == (int)Langage.JP){
						buttonLabel.text = "[ffcc00]"+itemDatas[14]+"[-]\nソウル";
					}else{
						buttonLabel.text = "[ffcc00]"+itemDatas[14]+"[-]\nSoul";
					}
					buttonObj.GetComponent<UIButton>().enabled = true;
					buttonObj.GetComponent<UIButton>().defaultColor = defaltButtonColor;
				}else{
					buttonObj.GetComponent<UIButton>().enabled = false;
					if(GlobalParam.langage == (int)Langage.JP){
						buttonObj.GetComponentInChildren<UILabel>().text = "変換不可";
					}else{
						buttonObj.GetComponentInChildren<UILabel>().text = "No convert";
					}
					buttonObj.GetComponent<UIButton>().defaultColor = noSaleColor;
				}
			}

		}else if(type == 9){
			if(itemPos == -1){
				if(PlayerPrefs.GetInt("ProtectionItem"+ itemDataIndex) == 0){
					// Unprotecting re-enables tribute only when rarity is above 2; otherwise the
					// button keeps its disabled state.
					if(itemDatas[12] > 2){
						if(GlobalParam.langage == (int)Langage.JP){
							buttonLabel.text = "献上する";
						}else{
							buttonLabel.text = "Make tribute";
						}
						buttonObj.GetComponent<UIButton>().enabled = true;
						buttonObj.GetComponent<UIButton>().defaultColor = defaltButtonColor;
					}
				}else{

					buttonObj.GetComponent<UIButton>().enabled = false;
					if(GlobalParam.langage == (int)Langage.JP){
						buttonObj.GetComponentInChildren<UILabel>().text = "献上不可";
					}else{
						buttonObj.GetComponentInChildren<UILabel>().text = "No tribute";
					}
					buttonObj.GetComponent<UIButton>().defaultColor = noSaleColor;
				}
			}
		}
	}

	/// <summary>
	/// Shows materialNum slot sprites and hides the rest, skipping null entries. Slots before the
	/// saved count use "Star_slot", and slots from that count on use "Star" and set useMaterialFlg.
	/// Example: 3 slots with saved count 1 give Star_slot, Star, Star.
	/// </summary>
	void ShowMaterial(int _materialNum){

		useMaterialFlg = false;
		materialNum = _materialNum;
		// With no saved record, the count equals materialNum, so every shown slot gets "Star_slot"
		// and useMaterialFlg stays false.
		int materialSKipCount = materialNum;
		if(PlayerPrefs.HasKey("ItemMaterialData"+itemDataIndex)){
			itemMaterialData = GetState.ItemMaterialIndexData(itemDataIndex);
			materialSKipCount = itemMaterialData[0];
			Debug.Log(itemMaterialData[0]);
		}
		Debug.Log("_materialNum "+_materialNum + " + "+materialSKipCount);
		for (int i = 0; i < materialObj.Length; i++) {
			if(materialObj[i] != null){
				if(i < materialNum ){
					materialObj[i].SetActive(true);

					if(materialSKipCount <= i){
						materialObj[i].GetComponent<UISprite>().spriteName = "Star";
						useMaterialFlg = true;
					}else{
						materialObj[i].GetComponent<UISprite>().spriteName = "Star_slot";
					}
				}else{
					materialObj[i].SetActive(false);
				}
			}
		}
	}



	/// <summary>
	/// Each nonzero stat replaces the BigText text rather than appending to it, so only the last
	/// nonzero stat among slots 1-4 remains; stat 4 uses the same reversed colour rule as
	/// SetItemNum.
	/// </summary>
	void SetBigText(){
		for (int i = 0; i < itemTextLabel.Length; i++) {
			int j = i + 1;
			if(itemDatas[j] != 0){

				switch(j){
				case 1:

					if(itemDatas[j] > 0){
						BigText.GetComponentInChildren<UILabel>().text = "攻撃力 "+"[fff700]"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[0];
					}else{
						BigText.GetComponentInChildren<UILabel>().text ="ATK "+"[fff700]+"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[1];
					}
					break;
				case 2:
					if(itemDatas[j] > 0){
						BigText.GetComponentInChildren<UILabel>().text = "防御力 "+"[fff700]"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[0];
					}else{
						BigText.GetComponentInChildren<UILabel>().text = "DEF "+"[fff700]"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[1];
					}
					break;
				case 3:
					if(itemDatas[j] > 0){
						BigText.GetComponentInChildren<UILabel>().text = "HP "+"[fff700]"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[0];
					}else{
						BigText.GetComponentInChildren<UILabel>().text = "HP "+"[fff700]"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[1];
					}
					break;
				case 4:
					if(itemDatas[j] < 0){

					BigText.GetComponentInChildren<UILabel>().text = "攻撃速度 "+"[fff700]"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[0];
					}else{
					BigText.GetComponentInChildren<UILabel>().text = "ATK Speed "+"[fff700]"+itemDatas[j].ToString()+"%[-]UP\n";
						BigText.GetComponentInChildren<UILabel>().color = stateColor[1];
					}
					break;
				}
			}
			
		}
	}
}

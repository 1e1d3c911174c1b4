/*
 * Shows the player's items as plates in a grid so one can be picked as a material. CallItemWindow
 * and CallItemResetWindow set plateType to 5 or 6, store the material index and ID, remove old
 * plates, sort GetState.haveItemDataList and build up to seven plates from the top of the sorted
 * list. SortButton steps the sort mode through 0 to 3 and rebuilds the plates the same way. Each
 * plate gets a reference back to this controller and to the blacksmith controller.
 */
using UnityEngine;

public class MaterialItemWindowControoler : MonoBehaviour {

	public GameObject generatePlate;
	public GameObject gridObj;
	public UnitDetealWindow unitDetealWindowControoler;
	public GameObject startPlate;
	public GameObject yesNoWindow;
	public float margin = 0.4415f;
	/// <summary>
	/// Grid position captured the first time plates are built; each rebuild moves the grid back to
	/// it, so any scroll offset is dropped.
	/// </summary>
	private Vector3 defaltVec;
	
	public bool instanceFlg = false;
	private bool shopFlg = false;
	private int type =0;
	private int itemPos = 0;

	public UILabel haveNumLabel;
	public Color itemOverColor;
	public SoundController soundControoler;
	public BlackSmisControoler bloackSmisControoler;
	
	public int materilalIndex;
	private int materilalID;

	private int plateType = 0;

	public int nowMaterialListIndex = 0;

	public int tabType = 0;

	public GameObject sortButton;
	private bool DataBuidFlg = false;

	private int unitID;
	private int unitIndex;

	public Color noOverColor;
	private int sortNum = 0;
	public UILabel sortText;

	public GameObject arratWindow;

	//アイテムウィンドウ表示時にdefaultのアイテムボタンがあったところのポジション
	public void GetDefaltPos(){
		defaltVec = gridObj.transform.position;
	}

	//プレート生成 仲間、アイテム共通
	private void generateUnitPlate(){
		
		int posIndex = 0;
		
		if(!instanceFlg){
			
			GetDefaltPos();
			instanceFlg = true;
		}
		
		gridObj.transform.position = defaltVec;
		gridObj.GetComponent<UIGrid>().enabled = true;
		
		for(int i = 0;i < GetState.haveItemDataList.Count;i++){
		
			Debug.Log(" ---------- "+GetState.haveItemDataList.Count+" + "+GetState.haveItemDataList[i].itemIndex);
			InstancePlate(posIndex, i);		
			posIndex++;
			if(posIndex > 6){
				break;
			}
		}

		gridObj.transform.position = defaltVec;

		haveNumLabel.text = GlobalParam.itemHaveNum+" / "+GlobalParam.maxHaveItemNumShow;

		// The count label takes itemOverColor once the held count reaches the shown maximum.
		if(GlobalParam.itemHaveNum >= GlobalParam.maxHaveItemNumShow){
			haveNumLabel.color = itemOverColor;
		}else{
			haveNumLabel.color = noOverColor;
		}
		
	}
	
	//プレートごとの設定
	public void InstancePlate(int posIndex, int itemListIndex){
		
		GameObject plate = null;
		
		plate = Instantiate(generatePlate) as GameObject;
		plate.transform.parent = gridObj.transform;
		plate.transform.localScale = new Vector3(1f,1f,1f);
		
		// Each plate sits posIndex * margin below the start plate, e.g. posIndex 3 with margin
		// 0.4415 is 1.3245 lower.
		Vector3 panelPos = new Vector3(startPlate.transform.position.x, 
		                                 startPlate.transform.position.y - (posIndex * margin),
		                                 startPlate.transform.position.z);

		plate.transform.position = panelPos;
		
		plate.GetComponent<ItemPlate>().posIndex = posIndex;
		plate.GetComponent<ItemPlate>().startPlate = startPlate;
		plate.GetComponent<ItemPlate>().materialItemWindowControoler = this;
		// The plate's InstancePlate runs before blackSmisControoler, itemListIndex and materialID
		// are set on it, so it sees their earlier values.
		plate.GetComponent<ItemPlate>().InstancePlate(GetState.haveItemDataList[itemListIndex].itemIndex, false, plateType, -1, unitIndex);
		plate.GetComponent<ItemPlate>().blackSmisControoler = bloackSmisControoler;
		plate.GetComponent<ItemPlate>().itemListIndex = itemListIndex;
		plate.GetComponent<ItemPlate>().materialID = materilalID;
		// After a build this holds the list index of the last plate created.
		nowMaterialListIndex = itemListIndex;
		// StartCorutin is sent last, after every field on the plate is set.
		plate.SendMessage("StartCorutin");
	}
	
	public void CallItemWindow(bool _shopFlg, int _itemPos, int _materialIndex, int _materialID){
		shopFlg = _shopFlg;
		itemPos = _itemPos;
		type = 0;
		plateType = 5;
		materilalIndex = _materialIndex;
		materilalID = _materialID;
		tabType = 0;
		DellListPlate();
		DoItemSort();
		generateUnitPlate();
	}	
	
	public void CallItemResetWindow(bool _shopFlg, int _itemPos, int _materialIndex, int _materialID){
		shopFlg = _shopFlg;
		itemPos = _itemPos;
		type = 0;
		plateType = 6;
		materilalIndex = _materialIndex;
		materilalID = _materialID;
		tabType = 0;
		DellListPlate();
		DoItemSort();
		generateUnitPlate();
	}

	public void SortButton(){
		DellListPlate();
		sortNum++;
		// Cycles 0, 1, 2, 3 and back to 0.
		if(sortNum > 3){
			sortNum = 0;
		}
		
		DoItemSort();
		generateUnitPlate();
		soundControoler.SoundPlay(0);
	}
	
	private void DoItemSort(){
		// Item data is fetched once per rebuild: every caller runs DellListPlate first, which
		// clears DataBuidFlg, so the list is reloaded before each sort.
		if(!DataBuidFlg){
			GetState.GetItemData(2, true);
			DataBuidFlg = true;
		}
		switch(sortNum){
		case 0:
			if(GlobalParam.langage == (int)Langage.JP){
				sortText.text = "レアリティ:\n高い";
			}else{
				sortText.text = "Rarity:\nHigh";
			}
			GetState.haveItemDataList.Sort(ItemDataList.CompareReartyDesc);
			break;
		case 1:
			if(GlobalParam.langage == (int)Langage.JP){
				sortText.text = "レアリティ:\n低い";
			}else{
				sortText.text = "Rarity:\nLow";
			}
			GetState.haveItemDataList.Sort(ItemDataList.CompareReartyAsc);
			break;
		case 2:
			if(GlobalParam.langage == (int)Langage.JP){
				sortText.text = "ランク:\n高い";
			}else{
				sortText.text = "Rank:\nHigh";
			}
			GetState.haveItemDataList.Sort(ItemDataList.CompareRankDesc);
			break;
		case 3:
			if(GlobalParam.langage == (int)Langage.JP){
				sortText.text = "ランク:\n低い";
			}else{
				sortText.text = "Rank:\nLow";
			}
			GetState.haveItemDataList.Sort(ItemDataList.CompareRankAsc);
			break;
		case 4:
			if(GlobalParam.langage == (int)Langage.JP){
				sortText.text = "入手順";
			}else{
				sortText.text = "Order obtained";
			}
			GetState.haveItemDataList.Sort(ItemDataList.CompareGetTimeDesc);
			break;
		case 5:
			if(GlobalParam.langage == (int)Langage.JP){
				sortText.text = "種類別";
			}else{
				sortText.text = "Type";
			}
			GetState.haveItemDataList.Sort(ItemDataList.CompareKindAsc);
			break;
		}
	}
	
	private void DellListPlate(){
		DataBuidFlg = false;
		ItemPlate[] plates = gridObj.GetComponentsInChildren<ItemPlate>();
		foreach(ItemPlate plate in plates){
			// The plate named "StartItemPlate" is kept so later plates can be placed relative to
			// it.
			if(plate.gameObject.name != "StartItemPlate"){
				Destroy(plate.gameObject);
			}
		}
		SkillListPlate[] plates1 = gridObj.GetComponentsInChildren<SkillListPlate>();
		foreach(SkillListPlate plate in plates1){
			if(plate.gameObject.name != "StartItemPlate"){
				Destroy(plate.gameObject);
			}
		}
	}
}

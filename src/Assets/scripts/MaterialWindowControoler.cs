/*
 * Builds the scrolling material list used both by the blacksmith, under gridObj, and by the shop,
 * under gridObj2, as shopFlg chooses. CallMaterialListWindow stores the item being worked on,
 * clears the old plates, and optionally reloads and sorts GetState.HaveMaterialDataList. It then
 * creates the first six plates. As each plate scrolls up, it asks InstancePlate for the plate six
 * slots below it, and nowMaterialListIndex records the last list entry placed so that chain knows
 * what comes next. The sort button cycles through four orders and rebuilds the list.
 */
using UnityEngine;


public class MaterialWindowControoler : MonoBehaviour {
	public GameObject generatePlate;
	public GameObject gridObj;
	public GameObject gridObj2;
	
	public GameObject unitDetealWindow;
	//プレファブ生成の基準にする位置
	public GameObject startPlate;
	public GameObject shopStartPlate;
	public GameObject noSkillLabel;
	
	public SoundController soundController;
	
	
	private Vector3 defaltVec;
	private bool instanceFlg;
	private bool showMode;
	private int index;
	private bool shopFlg;
	
	public UILabel haveSkillNum;
	public Color overColor;

	public BlackSmisControoler bloackSmisControoler;

	public int tabType;

	public GameObject sortButton;
	private int itemID;
	private int itemRearty;
	public ShopControoler shopControoler;
	public int nowMaterialListIndex;
	private int itemDataIndex;
	public float margin=0.56f;
	private int sortNum;
	public UILabel sortText;
	public UILabel shopSortText;
	public GameObject itemMaterialWindow;
	public ArratWindow arrartWindow;

	
	public void GetDefaltPos(){
		defaltVec = gridObj.transform.position;
	}

	void generateMaterialPlate () {

		int skillPos=0;
		int materialListPos=0;
		GlobalParam.allSellGold = 0;

		// In the blacksmith view, the grid's first recorded position is restored on every rebuild,
		// so a scrolled list starts again at the top. The shop grid is left where it is.
		if(shopFlg==false){
			if (!instanceFlg) {
				defaltVec=gridObj.transform.position;
				instanceFlg=true;
			}else {
				gridObj.transform.position=defaltVec;
			}
		}

		
				
		// With skillPos at 0, the loop stops once six plates exist: after i is 5, materialListPos
		// is 6, which is greater than 5. A shorter list yields one plate per entry.
		for (int i = 0; i < GetState.HaveMaterialDataList.Count; i++) {
			InstancePlate(materialListPos,i);
			materialListPos++;
			
			if(materialListPos > 5-skillPos){
				break;
			}
		}
		
		
		if(shopFlg==false){
			// The empty-list label is shown only when no plate was created.
			if(materialListPos==0 && skillPos==0){
				
				noSkillLabel.SetActive(true);
			}else{
				noSkillLabel.SetActive(false);
			}
		
		}
		
		haveSkillNum.text=GlobalParam.materialHaveNum+ " / " + GlobalParam.maxHaveMaterialNumShow;
		// The count turns overColor once the owned number reaches the shown maximum.
		if(GlobalParam.materialHaveNum >= GlobalParam.maxHaveMaterialNumShow){
			haveSkillNum.color=overColor;
		}else{
			haveSkillNum.color=Color.white;
		}

		
	}
	public void InstancePlate(int posIndex,int materialListIndex){
		
		GameObject newCard = null;
		newCard = (GameObject)Instantiate (generatePlate);

		if (shopFlg) {
			newCard.transform.parent = gridObj2.transform;
		} else {
			newCard.transform.parent = gridObj.transform;
		}
		// Parenting keeps the world transform, so the local scale is reset to 1 to match the grid.
		newCard.transform.localScale = new Vector3 (1, 1, 1);
		
		// Plates stack downward from the template by margin per slot. For example, slot 3 with a
		// margin of 0.56 sits 1.68 below the template.
		Vector3 startVec=new Vector3(startPlate.transform.position.x,startPlate.transform.position.y-posIndex*margin,startPlate.transform.position.z);

		if(shopFlg)
		{
			startVec=new Vector3(shopStartPlate.transform.position.x,shopStartPlate.transform.position.y-posIndex*margin,shopStartPlate.transform.position.z);
			newCard.GetComponent<MaterialPlate>().startPlate=shopStartPlate;
		}else{
			newCard.GetComponent<MaterialPlate>().startPlate=startPlate;
		}

		newCard.transform.position = startVec;
		// sellFlg must be set before the plate's InstancePlate runs, because that method reads it
		// to choose the sell or equip text. The controller references are only read later, on
		// button presses and in the plate's coroutine.
		newCard.GetComponent<MaterialPlate>().sellFlg=shopFlg;
		newCard.GetComponent<MaterialPlate>().materialDataListIndex=materialListIndex;
		newCard.GetComponent<MaterialPlate>().posIndex = posIndex;
		newCard.GetComponent<MaterialPlate>().InstancePlate(GetState.HaveMaterialDataList[materialListIndex].skillIndex,0,index);
		newCard.GetComponent<MaterialPlate>().materialWindowControoler=this;
		newCard.GetComponent<MaterialPlate>().blackSmisControoler=bloackSmisControoler;
		newCard.GetComponent<MaterialPlate>().itemDataIndex=itemDataIndex;
		newCard.GetComponent<MaterialPlate>().itemID=itemID;
		newCard.GetComponent<MaterialPlate>().itemRearty=itemRearty;
		newCard.GetComponent<MaterialPlate>().shopControoler=shopControoler;
		
		// Starts the plate's delayed polling, which spawns further plates while the list scrolls.
		newCard.SendMessage("StartCorutin");
		
		nowMaterialListIndex=materialListIndex;
	}
	public void CallMaterialListWindow(int _itemDataIndex,bool _shopFlg,int _itemRearty,int _itemID,bool noSortFlg){		
		itemDataIndex=_itemDataIndex;
		itemID=_itemID;
		
		itemRearty=_itemRearty;
		
		shopFlg=_shopFlg;
		
		DellListPlate ();
		
		// With noSortFlg true, the list is neither reloaded nor resorted and keeps its current
		// order.
		if(noSortFlg==false){
			GetState.GetMaterialData();
			DoSkillSort();
		}
		
		generateMaterialPlate();
	
	}

	public void SortButton(){
		// Cycles 0, 1, 2, 3 and back to 0. The list is sorted before the old plates are removed
		// and the new ones are built.
		sortNum++;
		if(sortNum >3){
			sortNum=0;
		}
		DoSkillSort();
		DellListPlate ();

		generateMaterialPlate ();
		soundController.SoundPlay (0);
	}

	void DoSkillSort(){
		// Sorting and the sort label only change when at most one window is counted as open. Each
		// case reloads the material data before sorting it and writes its label to the shop or
		// blacksmith text.
		if (GlobalParam.WindowOpenCount <=1) {
			switch (sortNum) {
			case 0:

				if(shopFlg==false){
					if (GlobalParam.langage == (int)Langage.JP) {
						sortText.text = "レアリティ:\n高い";
					} else {
						sortText.text = "Rarity:\nHigh";
					}
				} else {
					if (GlobalParam.langage == (int)Langage.JP) {
						shopSortText.text = "レアリティ:\n高い";
					} else {
						shopSortText.text = "Rarity:\nHigh";
					}
				}	
					GetState.GetMaterialData ();
					GetState.HaveMaterialDataList.Sort (delegate(SkillDataList a, SkillDataList b) {
						return SkillDataList.CompareReartyDesc (a, b);
					});
				break;		
				
			case 1:

				if (shopFlg == false) {
					if (GlobalParam.langage == (int)Langage.JP) {
						sortText.text = "レアリティ:\n低い";
					} else {
						sortText.text = "Rarity:\nLow";
					}
				} else {
					if (GlobalParam.langage == (int)Langage.JP) {
						shopSortText.text = "レアリティ:\n低い";
					} else {
						shopSortText.text = "Rarity:\nLow";
					}
				}
				GetState.GetMaterialData ();
				GetState.HaveMaterialDataList.Sort (delegate(SkillDataList a, SkillDataList b) {
					return SkillDataList.CompareRertyAsc (a, b);
				});	
			
				break;		
				
			case 2:
				
				if (shopFlg == false) {
					if (GlobalParam.langage == (int)Langage.JP) {
						sortText.text = "入手順";
					} else {
						sortText.text = "Order obtained";
					}
				} else {
					if (GlobalParam.langage == (int)Langage.JP) {
						shopSortText.text = "入手順";
					} else {
						shopSortText.text = "Order obtained";
					}
				}
				GetState.GetMaterialData ();
				GetState.HaveMaterialDataList.Sort (delegate(SkillDataList a, SkillDataList b) {
					return SkillDataList.CompareGetTimeDesc (a, b);
				});	
				
				break;	
				
			case 3:
				
				if (shopFlg == false) {
					if (GlobalParam.langage == (int)Langage.JP) {
						sortText.text = "種類別";
					} else {
						sortText.text = "Type";
					}
				} else {
					if (GlobalParam.langage == (int)Langage.JP) {
						shopSortText.text = "種類別";
					} else {
						shopSortText.text = "Type";
					}
				}
				GetState.GetMaterialData ();
				GetState.HaveMaterialDataList.Sort (delegate(SkillDataList a, SkillDataList b) {
					return SkillDataList.CompareIDAsc (a, b);
				});	
				break;
			}
		}
	}
	/// <summary>
	/// Destroys every plate under the active grid except the template plate, which is named
	/// StartPlate in the blacksmith grid and StartItemPlate in the shop grid.
	/// </summary>
	void DellListPlate(){
		if(shopFlg){
			MaterialPlate[] cards = gridObj2.GetComponentsInChildren<MaterialPlate>();
			foreach( MaterialPlate card in cards ){
				if(card.gameObject.name!="StartItemPlate"){
					Destroy( card.gameObject );
					
					
				}
			}
			
		}else{
			MaterialPlate[] cards = gridObj.GetComponentsInChildren<MaterialPlate>();
			foreach( MaterialPlate card in cards ){
				if(card.gameObject.name!="StartPlate"){
					Destroy( card.gameObject );
					
					
				}
			}
			
		}
	}

	public void CloseSkillList(){
		GlobalParam.WindowOpenFlg=false;
		this.gameObject.SetActive (false);
		// Closing the list brings back itemMaterialWindow.
		itemMaterialWindow.SetActive(true);
	}
	public void SkillReflesh(){
		unitDetealWindow.SetActive(true);
	}

	public void ShowArrart(){
		GlobalParam.WindowOpenFlg=true;
		arrartWindow.gameObject.SetActive(true);
		arrartWindow.ShowText(1);
	}
}

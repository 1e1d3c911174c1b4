/*
 * Shows the player's items as a scrolling list of plates under a grid object, either for one
 * unit's equipment slot (CallItemWindow, type 0) or for the shop and gift view
 * (CallShopItemWindow, type 2). Every tab switch or sort click follows the same order: clear the
 * old plates (DellListPlate), load and sort GetState.haveItemDataList (DoItemSort), build at most
 * seven plates (generateUnitPlate or generateShopItemPlate through InstancePlate), then update the
 * held-count label and the tab colours. The fields type, tabType, sortNum, DataBuidFlg, SellFlg
 * and giftFlg carry the current mode between these calls. Tab 3 hands the listing to
 * materialWindowControoler.
 */
using UnityEngine;

public class ItemWindowControoler : MonoBehaviour
{
		public GameObject generatePlate;
		public GameObject generatePlate2;

		public GameObject gridObj;
		public UnitDetealWindow unitDetealWindowControoler;
		public GameObject startPlate;
		public GameObject yesNoWindow;

		/// <summary>
		/// World-space vertical gap between plates, so the plate at posIndex 3 sits 3 * 0.4415 =
		/// 1.3245 below startPlate.
		/// </summary>
		public float margin = 0.4415f;

		/// <summary>
		/// The grid's position from the first build, written back before each rebuild so the list
		/// starts at its top again.
		/// </summary>
		private Vector3 defaltVec;
		public bool instanceFlg;
		/// <summary>
		/// Set to 0 by CallItemWindow and to 2 by CallShopItemWindow, and read to pick the plate
		/// builder and the close behaviour.
		/// </summary>
		private int type;
		private int itemPos;
		public UILabel haveNumLabel;
		public Color itemOverColor;
		public SkillListWindowControoler skillListWondowControoler;
		public SoundController soundControoler;
		public int tabType;
		public GameObject sortButton;

		/// <summary>
		/// False forces the next DoItemSort or generateShopItemPlate to reload item data for the
		/// current tabType; each ChangeTab resets it.
		/// </summary>
		private bool DataBuidFlg;
		public ShopControoler shopControoler;

		public UIButton[] tab;
		public UIButton[] tabSprite;
		public UIButton[] shopTabSprite;
		public UILabel[] tabText;
		public UILabel[] shopTabText;
		public Color[] color;
		public GameObject[] tabObj;

		/// <summary>
		/// When true, the next shop rebuild keeps the current grid position; generateShopItemPlate
		/// clears it after one use.
		/// </summary>
		private bool SellFlg;
		private bool giftFlg;
		private int unitID;
		private int unitIndex;
		public MaterialWindowControoler materialWindowControoler;
		/// <summary>
		/// Index of the current sort order, 0 to 5, kept across tab changes.
		/// </summary>
		private int sortNum;
		public UILabel sortText;
		public GameObject arratWindow;
		public MainControoler  mainControoler;

		public void GetDefaltPos ()
		{
				defaltVec = gridObj.transform.position;
		}

		void generateUnitPlate (int tabNum)
		{
				// insPos counts list plates placed; num becomes 1 when a plate for the unit's
				// stored item takes row 0.
				int insPos = 0;
				int num = 0;
				if (!instanceFlg) {
						GetDefaltPos ();
						instanceFlg = true;
				}

				gridObj.transform.position = defaltVec;
				gridObj.GetComponent<UIGrid> ().enabled = true;

				// The PlayerPrefs key combines unit index and tab, and -1 there means no stored
				// item, so no extra plate is made.
				if (PlayerPrefs.GetInt ("UnitItem" + unitIndex + "_" + tabType) != -1) {

						GameObject cloneObj;
						if (tabType == 2) {
								cloneObj = Instantiate (generatePlate2)as GameObject;
										
						} else {
								cloneObj = Instantiate (generatePlate)as GameObject;

						}
						cloneObj.transform.parent = gridObj.transform;
						cloneObj.transform.localScale = new Vector3 (1, 1, 1);

						Vector3 vec = new Vector3 (startPlate.transform.position.x, startPlate.transform.position.y - insPos * margin, startPlate.transform.position.z);
						cloneObj.transform.position = vec;

						cloneObj.GetComponent<ItemPlate> ().itemListIndex = 0;
						cloneObj.GetComponent<ItemPlate> ().posIndex = 0;
						cloneObj.GetComponent<ItemPlate> ().startPlate = startPlate;						

						cloneObj.GetComponent<ItemPlate> ().InstancePlate (PlayerPrefs.GetInt ("UnitItem" + unitIndex + "_" + tabType), false, 0, tabType, unitIndex);
						cloneObj.GetComponent<ItemPlate> ().unitDetealWindow = unitDetealWindowControoler;
						cloneObj.GetComponent<ItemPlate> ().itemWindowControoler = this;

						cloneObj.SendMessage ("StartCorutin");

						num = 1;
				}



				// Items rejected by CheckItemQuite for this tab take no row. With num = 1 the loop
				// stops once insPos reaches 6, and with num = 0 once it reaches 7, so either way
				// there are at most seven plates in rows 0 to 6.
				for (int i =0; i< GetState.haveItemDataList.Count; i++) {
						if (!GetState.CheckItemQuite (GetState.haveItemDataList [i].itemIndex, tabType)) {
								InstancePlate (insPos + num, i);
								insPos ++;
						}
						if (insPos > 6 - num) {
								break;
						}
				
				}

				gridObj.transform.position = defaltVec;
				TabViwe (tabType);

		}

		private void generateShopItemPlate ()
		{
				int insPos = 0;
				// Loads the list only if DoItemSort has not already loaded it since the last tab
				// change.
				if (!DataBuidFlg) {
						GetState.GetItemData (tabType, false);
						DataBuidFlg = true;
				}

				if (!instanceFlg) {
						defaltVec = gridObj.transform.position;
						instanceFlg = true;
				}
				if (!SellFlg) {
						gridObj.transform.position = defaltVec;
						gridObj.GetComponent<UIGrid> ().enabled = true;
				}
				SellFlg = false;
				for (int i =0; i< GetState.haveItemDataList.Count; i++) {
						if (!GetState.CheckItemQuite (GetState.haveItemDataList [i].itemIndex, tabType)) {
								InstancePlate (insPos, i);
								insPos ++;
						}
						// Stops after the seventh plate (rows 0 to 6), the same cap as the unit
						// list.
						if (insPos > 6) {
								break;
						}
			
				}
				sortButton.SetActive (true);
				// Gift mode shows the three-tab strip from tabObj[0], so it is coloured with
				// TabViwe; the shop uses the four-tab strip.
				if (giftFlg) {
						TabViwe (tabType);
				} else {
						ShopTabViwe (tabType);
				}
		}

		public void InstancePlate (int posIndex, int itemListIndex)
		{
				GameObject clone;
				// Tab 2 uses a different plate prefab. The posIndex sets the plate's row below
				// startPlate.
				if (tabType == 2) {
						clone = Instantiate (generatePlate2)as GameObject;
						
				} else {
						clone = Instantiate (generatePlate)as GameObject;
				}
				clone.transform.parent = gridObj.transform;
				clone.transform.localScale = new Vector3 (1, 1, 1);

				Vector3 vec = new Vector3 (startPlate.transform.position.x, startPlate.transform.position.y - posIndex * margin, startPlate.transform.position.z);
				clone.transform.position = vec;
				clone.GetComponent<ItemPlate> ().posIndex = posIndex;
				clone.GetComponent<ItemPlate> ().startPlate = startPlate;

				// In shop mode the plate gets tab -1, and in gift mode it also gets 9 instead of
				// type.
				if (type == 2) {
						if (giftFlg) {
								clone.GetComponent<ItemPlate> ().InstancePlate (GetState.haveItemDataList [itemListIndex].itemIndex, false, 9, -1, unitIndex);
						} else {
								clone.GetComponent<ItemPlate> ().InstancePlate (GetState.haveItemDataList [itemListIndex].itemIndex, false, type, -1, unitIndex);
						}
				} else {
						clone.GetComponent<ItemPlate> ().InstancePlate (GetState.haveItemDataList [itemListIndex].itemIndex, false, type, tabType, unitIndex);
				}
				clone.GetComponent<ItemPlate> ().unitDetealWindow = unitDetealWindowControoler;
				clone.GetComponent<ItemPlate> ().shopControoler = shopControoler;
				clone.GetComponent<ItemPlate> ().itemWindowControoler = this;
				clone.GetComponent<ItemPlate> ().itemListIndex = itemListIndex;
				// Unity's SendMessage logs an error by default if no component on the clone has
				// StartCorutin.
				clone.SendMessage ("StartCorutin");

		}

		/// <summary>
		/// Colour pairs are color[0]/color[2] for the selected tab and color[1]/color[3] for the
		/// others, so color needs at least four entries and tabSprite/tabText at least three.
		/// </summary>
		void TabViwe (int tabNum)
		{
				for (int i =0; i < 3; i++) {
						if (i == tabNum) {
								tabSprite [i].defaultColor = color [0];
								tabText [i].color = color [2];
						} else {
								tabSprite [i].defaultColor = color [1];
								tabText [i].color = color [3];

						}
				}				
		}

		private void ShopTabViwe (int tabNum)
		{
				// Same scheme over four shop tabs, so shopTabSprite and shopTabText need at least
				// four entries.
				for (int i =0; i < 4; i++) {
						if (i == tabNum) {
								shopTabSprite [i].defaultColor = color [0];
								shopTabText [i].color = color [2];
						} else {
								shopTabSprite [i].defaultColor = color [1];
								shopTabText [i].color = color [3];
						
						}
				}				
		}

		public void CallShopItemWindow (int tabNum, bool noSortFlg, int _type, bool _SellFlg, bool _giftFlg)
		{
				type = 2;
				SellFlg = _SellFlg;


				giftFlg = _giftFlg;
				// With sorting allowed, the right tab strip is shown and the chosen ChangeTab
				// reloads, sorts and rebuilds. Otherwise the current list is rebuilt in its
				// existing order.
				if (!noSortFlg) {
						if (giftFlg) {
								tabObj [1].SetActive (false);
								tabObj [0].SetActive (true);		
						} else {
								tabObj [0].SetActive (false);
								tabObj [1].SetActive (true);
						}


						// tabNum -1 keeps the previous tabType, so reopening returns to the last
						// tab.
						if (tabNum >= 0) {
								tabType = tabNum;
						}

						switch (tabType) {
						case 0:	
								ChangeTab0 ();
								break;
						case 1:	
								ChangeTab1 ();
								break;
						case 2:	
								ChangeTab2 ();
								break;
						
						case 3:	
								ChangeTab3 ();
								break;
						}
				} else {
						if (tabType == 3) {
								// Tab 3 passes noSortFlg on so the material list also keeps its
								// order.
								materialWindowControoler.CallMaterialListWindow (0, true, 0, 0, noSortFlg);
								haveNumLabel.text = GlobalParam.materialHaveNum + " / " + GlobalParam.maxHaveMaterialNumShow;
								if (GlobalParam.materialHaveNum >= GlobalParam.maxHaveMaterialNumShow) {
										haveNumLabel.color = itemOverColor;
								} else {
										haveNumLabel.color = color [2];
								}
						} else {
								// DataBuidFlg is not reset here, so generateShopItemPlate reuses
								// the already loaded list, and SellFlg set above keeps the scroll
								// position.
								DellListPlate ();
								generateShopItemPlate ();
	
						}
				}

				// Refreshes the item count again when the caller kept the previous tab.
				if (tabNum == -1 && tabType != 3) {
						haveNumLabel.text = GlobalParam.itemHaveNum + " / " + GlobalParam.maxHaveItemNumShow;
						if (GlobalParam.itemHaveNum >= GlobalParam.maxHaveItemNumShow) {
								haveNumLabel.color = itemOverColor;
						} else {
								haveNumLabel.color = color [2];
						}

				}
		}

		public void CallItemWindow (int tabNum, bool mode, int _itemPos, int _unitIndex)
		{
				// The tab number, not _itemPos, is what gets stored in itemPos. Only tabs 0 to 2
				// trigger a build, so any other value leaves the list as it was.
				itemPos = tabNum;
				type = 0;
				unitIndex = _unitIndex;
				tabObj [1].SetActive (false);
				tabObj [0].SetActive (true);
				switch (tabNum) {
				case 0:	
						ChangeTab0 ();
						break;
				case 1:	
						ChangeTab1 ();
						break;	
				case 2:	
						ChangeTab2 ();
						break;
				}

				
		}

		public void ChangeTab0 ()
		{
				// Ignored while GlobalParam.WindowOpenFlg is set.
				if (!GlobalParam.WindowOpenFlg) {		
						tabType = 0;
						DataBuidFlg = false;
						DellListPlate ();
						DoItemSort ();
						if (type == 0) {
								generateUnitPlate (0);
						} else {
								generateShopItemPlate ();
						}
						// The label reads "held / max" and turns itemOverColor once the count
						// reaches the maximum, e.g. 100 / 100.
						haveNumLabel.text = GlobalParam.itemHaveNum + " / " + GlobalParam.maxHaveItemNumShow;
						if (GlobalParam.itemHaveNum >= GlobalParam.maxHaveItemNumShow) {
								haveNumLabel.color = itemOverColor;
						} else {
								haveNumLabel.color = color [2];
						}
						soundControoler.SoundPlay (0);
				}
		}

		public void ChangeTab1 ()
		{
				if (!GlobalParam.WindowOpenFlg) {
						tabType = 1;
						DataBuidFlg = false;
						DellListPlate ();
						DoItemSort ();

						if (type == 0) {
								generateUnitPlate (1);
						} else {
								generateShopItemPlate ();
						}
						haveNumLabel.text = GlobalParam.itemHaveNum + " / " + GlobalParam.maxHaveItemNumShow;
						if (GlobalParam.itemHaveNum >= GlobalParam.maxHaveItemNumShow) {
								haveNumLabel.color = itemOverColor;
						} else {
								haveNumLabel.color = color [2];
						}
						soundControoler.SoundPlay (0);
				}
		}

		public void ChangeTab2 ()
		{
				if (!GlobalParam.WindowOpenFlg) {		
						tabType = 2;
						DataBuidFlg = false;
						DellListPlate ();
						DoItemSort ();

						if (type == 0) {
								generateUnitPlate (1);
						} else {
								generateShopItemPlate ();
						}
						haveNumLabel.text = GlobalParam.itemHaveNum + " / " + GlobalParam.maxHaveItemNumShow;
						if (GlobalParam.itemHaveNum >= GlobalParam.maxHaveItemNumShow) {
								haveNumLabel.color = itemOverColor;
						} else {
								haveNumLabel.color = color [2];
						}
						soundControoler.SoundPlay (0);
				}
		}

		public void ChangeTab3 ()
		{
				// Unlike tabs 0 to 2, this runs even while WindowOpenFlg is set, and it lists
				// materials with material counts instead of items.
				tabType = 3;
				DataBuidFlg = false;
				DellListPlate ();

				materialWindowControoler.CallMaterialListWindow (0, true, 0, 0, false);
				haveNumLabel.text = GlobalParam.materialHaveNum + " / " + GlobalParam.maxHaveMaterialNumShow;
				if (GlobalParam.materialHaveNum >= GlobalParam.maxHaveMaterialNumShow) {
						haveNumLabel.color = itemOverColor;
				} else {
						haveNumLabel.color = color [2];
				}

				ShopTabViwe (tabType);
				soundControoler.SoundPlay (0);
		}

		public void SortButton ()
		{
				if (tabType == 3) {
						materialWindowControoler.SortButton ();
				} else {
						DellListPlate ();
						// Cycles through the six orders: from 5 the value becomes 6, which is over
						// 5, so it wraps to 0. The list is re-sorted without a reload because
						// DataBuidFlg stays set.
						sortNum++;
						if (sortNum > 5) {
								sortNum = 0;
						}
						DoItemSort ();
						if (type == 0) {
								generateUnitPlate (tabType);
						} else {
								generateShopItemPlate ();
						}
						soundControoler.SoundPlay (0);
				}
		}


	
	private void DoItemSort ()
		{
				if (!DataBuidFlg) {
						GetState.GetItemData (tabType, false);
						DataBuidFlg = true;
				}

				// Each case sets the button caption in Japanese or English and sorts the shared
				// list in place. List.Sort is not stable, so items that compare equal may swap.
				switch (sortNum) {
				case 0:
						if(GlobalParam.langage == (int)Langage.JP)sortText.text = "レアリティ:\n高い";		
						else sortText.text = "Rarity:\nHigh";		
						GetState.haveItemDataList.Sort (ItemDataList.CompareReartyDesc);
						break;
				case 1:
						if(GlobalParam.langage == (int)Langage.JP)sortText.text = "レアリティ:\n低い";		
						else sortText.text = "Rarity:\nLow";		
						GetState.haveItemDataList.Sort (ItemDataList.CompareReartyAsc);
						break;
				case 2:
						if(GlobalParam.langage == (int)Langage.JP)sortText.text = "ランク:\n高い";		
						else sortText.text = "Rank:\nHigh";		
						GetState.haveItemDataList.Sort (ItemDataList.CompareRankDesc);
						break;
				case 3:
						if(GlobalParam.langage == (int)Langage.JP)sortText.text = "ランク:\n低い";		
						else sortText.text = "Rank:\nLow";				
						GetState.haveItemDataList.Sort (ItemDataList.CompareRankAsc);
						break;
				case 4:
						if(GlobalParam.langage == (int)Langage.JP)sortText.text = "入手順";		
						else sortText.text = "Order obtained";		

						GetState.haveItemDataList.Sort (ItemDataList.CompareGetTimeDesc);
						break;
				case 5:
						if(GlobalParam.langage == (int)Langage.JP)sortText.text = "種類別";		
						else sortText.text = "Type";		
						GetState.haveItemDataList.Sort (ItemDataList.CompareKindAsc);
						break;
			
			
				}
		}

		private void DellListPlate ()
		{

				// GameObjectにアタッチされているComponentから検索する
				ItemPlate[] removeListComponents = this.gridObj.GetComponentsInChildren<ItemPlate> ();
		
				// 検索したComponentをすべており、Destroyを呼ぶ
				foreach (ItemPlate removeListComponent in removeListComponents) {
						// The template plate named StartItemPlate is kept. Unity's Destroy takes
						// effect at the end of the frame, so the removed plates still exist while
						// new ones are built in the same call.
						if (removeListComponent.gameObject.name != "StartItemPlate") {
								GameObject.Destroy (removeListComponent.gameObject);
						}
				}
				// Material plates from tab 3 share the same grid and are cleared here too.
				MaterialPlate[] removeListComponents3 = this.gridObj.GetComponentsInChildren<MaterialPlate> ();
				foreach (MaterialPlate removeListComponent3 in removeListComponents3) {
						if (removeListComponent3.gameObject.name != "StartItemPlate") {
								GameObject.Destroy (removeListComponent3.gameObject);
						}
				}
		}

		public void AllSellButton ()
		{
				if (GlobalParam.WindowOpenCount == 0) {



				}
		}

		public void CloseButton ()
		{
				if (!GlobalParam.WindowOpenFlg) {
						soundControoler.SoundPlay (3);
						// Gift mode hands closing to mainControoler. Shop mode clears
						// NotHomeButtonFlg, and unit mode shows the unit detail window again
						// before this window hides itself.
						if (giftFlg) {
								giftFlg = false;
								mainControoler.CloseGiftWindow();
						} else {

						if (type == 2) {
								GlobalParam.NotHomeButtonFlg = false;
						} else {	
								unitDetealWindowControoler.gameObject.SetActive (true);
						}
					}
						gameObject.SetActive (false);
				}
		}
}

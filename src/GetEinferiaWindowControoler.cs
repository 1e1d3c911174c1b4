/*
 * Builds a grid of unit plates under this object for a chosen area and page, and opens or closes a
 * detail window for one unit. Each build first destroys the previous plates, then instantiates the
 * prefab once for each ID it shows. The page buttons change pageNum and rebuild with the stored
 * area number. A shared GlobalParam flag stops the detail window from opening twice.
 */
using UnityEngine;

public class GetEinferiaWindowControoler : MonoBehaviour {

	public GameObject generatePlate;
	public GameObject startPlate;
	public float margin;
	public float horaizonMargin;
	public bool unitListShowFlg;
	public int horaizunNum;

	public SoundController soundController;

	public DansionSelectController dansionSelectController;

	public int areaNum;

	public GameObject unitTextWindow;

	public GameObject NextButtonObj;
	public GameObject BuckButtonObj;

	public int pageNum;

	public void GenerateGetUnitPlate(int _areaNum){
	
		int horaizuN = 0; //縦に配置する数
		int yokoN = 0;    //横に配置する数

		int SlushNum = 0;

		areaNum = _areaNum;

		soundController.SoundPlay (0);

		// Plates from the previous build are removed first, so a repeated call replaces the grid
		// instead of stacking new plates on top.
		DellListPlate ();

		// With the flag set, only nine slots (one page) are examined; otherwise the loop runs over
		// every row of ItemData.ItemDatas.
		if(unitListShowFlg){
			SlushNum = 9;
		}else{
			SlushNum = ItemData.ItemDatas.GetLength(0);
		}

		for(int i = 0;i < SlushNum;i++){

			if(areaNum == 7){

				// Area 7 uses consecutive IDs from 50, nine per page, and stops below 78. On page
				// 3, i = 0 gives 77 and i = 1 gives 78, so that page shows a single plate.
				if(50 + i + 9 * pageNum < 78){
			
				GameObject newPlate = GameObject.Instantiate (generatePlate);
					
				newPlate.transform.parent = this.gameObject.transform;
				newPlate.transform.localScale = new Vector3 (1f, 1f, 1f);
				// Plates fill a row left to right, horaizonMargin apart, then drop down by margin.
				// With horaizunNum 3, the fourth plate lands in column 0 of the second row.
				// Skipped slots don't advance the position, so the grid has no gaps.
				Vector3 platePos = new Vector3 (startPlate.transform.position.x + yokoN * horaizonMargin, startPlate.transform.position.y - horaizuN * margin, startPlate.transform.position.z);
				newPlate.transform.position = platePos;
				
				yokoN++;
				
				if (yokoN == horaizunNum) {
				yokoN = 0;
				horaizuN++;
				}

				newPlate.GetComponent<UnitSprite> ().InstancePlate (50 + i + 9 * pageNum);
				newPlate.GetComponent <UnitSprite>().getEinferiaWindowControoler = this;
				}
			}else if(MissionData.SummonAreaData[areaNum,i * 2 + 4] != -1){
			
				GameObject newPlate = GameObject.Instantiate (generatePlate);
			
				newPlate.transform.parent = this.gameObject.transform;
				newPlate.transform.localScale = new Vector3 (1f, 1f, 1f);
				Vector3 platePos = new Vector3 (startPlate.transform.position.x + yokoN * horaizonMargin, startPlate.transform.position.y - horaizuN * margin, startPlate.transform.position.z);
				newPlate.transform.position = platePos;
			
				yokoN++;
			
				if (yokoN == horaizunNum) {
					yokoN = 0;
					horaizuN++;
				}

				newPlate.GetComponent<UnitSprite> ().InstancePlate (MissionData.SummonAreaData [areaNum, i * 2 + 4]);
				newPlate.GetComponent <UnitSprite>().getEinferiaWindowControoler = this;
			}
		}
	}

	void DellListPlate(){
		
		UnitSprite[] unitSprites = this.gameObject.GetComponentsInChildren<UnitSprite>();
		
		foreach(UnitSprite unitSprite in unitSprites){
			
			// A child named StartItemPlate is kept, so it survives every rebuild.
			if(unitSprite.gameObject.name != "StartItemPlate"){
				Destroy(unitSprite.gameObject);
			}
		}
	}

	public void ItemDetealWindowOpen(int unitID){

		// While the global flag is set, a second open is ignored; UnitTextWindowClose clears the
		// flag.
		if(!GlobalParam.WindowOpenFlg){
			GlobalParam.WindowOpenFlg = true;

			soundController.SoundPlay (0);

			unitTextWindow.SetActive(true);

			unitTextWindow.GetComponent<UnitTextWindow>().ShowUnitWindow(unitID);
			
		}

	}

	public void UnitTextWindowClose(){

		soundController.SoundPlay(3);

		unitTextWindow.SetActive(false);

		GlobalParam.WindowOpenFlg = false;

	}

	public void NextButton(){

		// The page changes before the rebuild, which reads pageNum. The Next button hides from
		// page 3 onward, and Back hides at page 0.
		pageNum ++;

		GenerateGetUnitPlate(areaNum);

		BuckButtonObj.SetActive (true);

		if (pageNum >= 3) {

			NextButtonObj.SetActive (false);

		}

	}

	public void BuckButton(){

		pageNum --;

		GenerateGetUnitPlate(areaNum);

		NextButtonObj.SetActive (true);
		
		if (pageNum <= 0) {
			
			BuckButtonObj.SetActive (false);
			
		}

	}
}

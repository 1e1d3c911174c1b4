/*
 * Builds a vertical list of unit plates under a grid and lets tabs re-sort it. Each build clears
 * the old plates and resets the grid to its first recorded position. It then makes one plate per
 * unit that passes the filter: in type 0, units in the mission member list are skipped; otherwise
 * units with INDEX 0 are skipped. Tabs sort the shared GetState.unitDataList and rebuild through
 * the same path. The stored type also decides which window each plate is wired to and what closing
 * does.
 */
using UnityEngine;

public class UnitWindowController : MonoBehaviour {

	public UIButton[] tabSprite;
	public UILabel[] tabLabel;
	public Color[] tabColor;
	public GameObject Grid;
	int activeTabNum;

	bool instanceFlg = false;
	Vector3 defaltVec;

	int instanceCount = 0;

	int type;


	public GameObject generatePlate;
	public GameObject startPlate;
	public float margin;
	public TeamWindow teamWindow;
	public InheritanceControoler inheritanceControoler;
	public UnitDetealWindow unitDetealWindow;
	public int changeUnitType;

	public SoundController soundController;

	public void generateUnitPlate(int _type){
		soundController.SoundPlay (0);
		type = _type;


		DellListPlate ();

		// Reset so the first plate of every rebuild lands exactly on startPlate.
		instanceCount = 0;

		// The grid's starting position and the unit list are captured only on the first build.
		// Later rebuilds, including tab sorts, reuse the list in its sorted order and scroll back
		// to that position.
		if(instanceFlg == false){
			defaltVec = Grid.transform.position;
			GetState.GetUnitList();
			instanceFlg = true;
		}

		Grid.transform.position = defaltVec;
		Grid.GetComponent<UIGrid> ().enabled = true;


		int[] fixedMember = GetState.GetMissionMember (GlobalParam.HevenPartyFlg);

		for (int n = 0; n < GetState.unitDataList.Count; n++) {
			bool EnterGenerate = false;

			if(type == 0){
				for(int k = 0; k < fixedMember.Length; k++){
					if( k <= GetState.unitDataList.Count){
						if(fixedMember[k] == GetState.unitDataList[n].INDEX){
							EnterGenerate = true;
							break;
						}
					}
				}
			}else {
				if(GetState.unitDataList[n].INDEX == 0){
					EnterGenerate = true;
				}
			}

			if (EnterGenerate == false) {
				Debug.Log ("----------------   " + type + " + " + GetState.unitDataList [n].INDEX + " + " + fixedMember [0] + " + " + fixedMember [1] + " + " + fixedMember [2] + " + " + GlobalParam.HevenPartyFlg + " + " + GetState.unitDataList.Count + " + " + n + " + " + instanceCount);
				InstansePlate (n);
			}
		}
	}

	void InstansePlate(int num){
		GameObject instancePlate = Instantiate (generatePlate) as GameObject;

		instancePlate.transform.parent = Grid.transform;
		instancePlate.transform.localScale = new Vector3 (1, 1, 1);


		// Plates stack downward by margin. For example, with margin 0.2 the third plate
		// (instanceCount 2) sits at startPlate.y − 0.4.
		Vector3 toinstansePos = new Vector3 (startPlate.transform.position.x,
			startPlate.transform.position.y - (instanceCount * margin),
			startPlate.transform.position.z);
		instancePlate.transform.position = toinstansePos;

		instanceCount++;

		instancePlate.GetComponent<UnitPlate> ().listIndex = num;
		// Receives type + 1, so a plate built for the team list gets 1 and one built for
		// inheritance gets 2.
		instancePlate.GetComponent<UnitPlate> ().InstancePlate(GetState.unitDataList[num].INDEX,type + 1);
		instancePlate.GetComponent<UnitPlate> ().unitDetealWindow = unitDetealWindow;


		// Only the window matching the list type is assigned, so a plate holds a team window
		// reference or an inheritance reference, not both.
		if (type == 0) {
			instancePlate.GetComponent<UnitPlate> ().teamWindow = teamWindow;
		}else {
			instancePlate.GetComponent<UnitPlate> ().inheritanceControoler = inheritanceControoler;
		}
	}

	void ActiveTabChenge(){
		for (int i = 0; i < tabSprite.Length; i++) {
			if (activeTabNum == i) {
				tabSprite [i].defaultColor = tabColor [0];
				tabLabel [i].color = tabColor [2];
			} else {
				tabSprite [i].defaultColor = tabColor [1];
				tabLabel [i].color = tabColor [3];
			}
		}
	}
	public void TabButton0(){
		if (GlobalParam.WindowOpenFlg == false) {
			activeTabNum = 0;
			UnitSoart ();
			ActiveTabChenge ();
		}
	}
	public void TabButton1(){
		if (GlobalParam.WindowOpenFlg == false) {
			activeTabNum = 1;
			UnitSoart ();
			ActiveTabChenge ();
		}
	}
	public void TabButton2(){
		if (GlobalParam.WindowOpenFlg == false) {
			activeTabNum = 2;
			UnitSoart ();
			ActiveTabChenge ();
		}
	}
	public void TabButton3(){
		if (GlobalParam.WindowOpenFlg == false) {
			activeTabNum = 3;
			UnitSoart ();
			ActiveTabChenge ();
		}
	}
	public void TabButton4(){
		if (GlobalParam.WindowOpenFlg == false) {
			activeTabNum = 4;
			UnitSoart ();
			ActiveTabChenge ();
		}
	}

	void UnitSoart(){

		// Only tabs 0 and 1 change the order (HP and ATK descending); the other tabs rebuild with
		// the current order.
		switch (activeTabNum) {
		case 0:
			GetState.unitDataList.Sort (UnitDataList.CompareHPDesc);
			break;
		case 1:
			GetState.unitDataList.Sort (UnitDataList.CompareATKDesc);
			break;
		}


		generateUnitPlate (type);
	}

	void DellListPlate(){
		// Unity's Destroy is deferred to the end of the frame, so old plates are still children
		// briefly while new ones are added.
		UnitPlate[] unitPlateList = Grid.GetComponentsInChildren<UnitPlate>();
		foreach (UnitPlate plate in unitPlateList) {
			Destroy (plate.gameObject);
		}
	}

	public void CloseUnitWindow(){

		soundController.SoundPlay (3);
		this.gameObject.SetActive (false);
		// Type 1 cancels the pending inheritance change; any other type reopens the team window.
		if (type == 1) {
			inheritanceControoler.CancelUnitChange ();
		}else {
			teamWindow.gameObject.SetActive (true);
		}
	}

}

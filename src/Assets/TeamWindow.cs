/*
 * Edits the party. The plate list is rebuilt with one plate per filled slot of the member array
 * from GetState.GetMissionMember. Adding, removing or sending off a member writes the array back
 * through GetState.SetAdventureMenber and redraws. GlobalParam.HevenPartyFlg picks which party is
 * edited and how: in that mode a unit sits in the slot equal to its save number; otherwise members
 * are packed at the front and -1 marks the empty tail.
 */
using UnityEngine;

//パーティ編成
public class TeamWindow : MonoBehaviour {

	public GameObject generatePlate;
	public GameObject startPlate;
	public GameObject Grid;
	public float margin;
	public UnitDetealWindow unitDetealWindow;
	public UnitWindowController unitWindowController;
	public JugeButtonController jugeButtonController;
	public MainControoler mainControoler;
	public SoundController soundControoler;

	public void generateMissionMemberPlate(){
		foreach (UnitPlate plate in Grid.GetComponentsInChildren<UnitPlate>()) {
			Destroy(plate.gameObject);
		}
		int[] member = GetState.GetMissionMember(GlobalParam.HevenPartyFlg);
		int count = 0;
		for (int i = 0; i < member.Length; i++) {
			if (member[i] == -1) {
				continue;
			}
			GameObject plate = Instantiate(generatePlate) as GameObject;
			plate.transform.parent = Grid.transform;
			plate.transform.localScale = new Vector3(1, 1, 1);
			// Plates stack downward from startPlate by margin, and count covers only filled slots,
			// so {5,-1,2} gives plates at offsets 0 and margin with no gap.
			plate.transform.position = new Vector3(startPlate.transform.position.x, startPlate.transform.position.y - count * margin, startPlate.transform.position.z);
			plate.GetComponent<UnitPlate>().listIndex = i;
			plate.GetComponent<UnitPlate>().teamWindow = this;
			plate.GetComponent<UnitPlate>().unitDetealWindow = unitDetealWindow;
			plate.GetComponent<UnitPlate>().InstancePlate(member[i], 0);
			count++;
		}
	}

	//パーティに加える戦士の一覧
	public void OpenUnitList(){
		if (!GlobalParam.WindowOpenFlg) {
			gameObject.SetActive(false);
			unitWindowController.gameObject.SetActive(true);
			unitWindowController.generateUnitPlate(0);
		}
	}

	//空いている場所に入れる
	public void SetMemberID(int index){
		int[] member = GetState.GetMissionMember(GlobalParam.HevenPartyFlg);
		if (GlobalParam.HevenPartyFlg) {
			member[index] = index;	//ヴァルハラでは保存番号の場所
		} else {
			// The unit goes into the first -1 slot; with none left, IndexOf returns -1 and the
			// write throws.
			member[System.Array.IndexOf(member, -1)] = index;
		}
		GetState.SetAdventureMenber(member, GlobalParam.HevenPartyFlg);
		unitWindowController.gameObject.SetActive(false);
		gameObject.SetActive(true);
		ShowParty();
	}

	//パーティから外す
	public void UnitCancel(int index){
		int[] member = GetState.GetMissionMember(GlobalParam.HevenPartyFlg);
		if (GlobalParam.HevenPartyFlg) {
			member[index] = -1;	//ヴァルハラでは保存番号の場所
		} else {
			//後ろの戦士を列ごと詰める
			int count = 0;
			for (int i = 0; i < member.Length; i++) {
				// Every slot not equal to index moves forward together with its TeamPositon value.
				// For example, {4,7,9,-1} with index 7 becomes {4,9,-1,-1}: TeamPositon1 takes
				// TeamPositon2's value and the last key is deleted.
				if (member[i] != index) {
					PlayerPrefs.SetInt("TeamPositon" + count, PlayerPrefs.GetInt("TeamPositon" + i));
					member[count] = member[i];
					count++;
				}
			}
			for (int i = count; i < member.Length; i++) {
				member[i] = -1;
				PlayerPrefs.DeleteKey("TeamPositon" + i);
			}
		}
		GetState.SetAdventureMenber(member, GlobalParam.HevenPartyFlg);
		ShowParty();
	}

	//CPが0ならヴァルハラへ送る、そうでなければ解放するか聞く
	public void GoToHevenButton(int index){
		if (!GlobalParam.WindowOpenFlg) {
			gameObject.SetActive(false);
			jugeButtonController.gameObject.SetActive(true);
			jugeButtonController.InstanceJugeButton(PlayerPrefs.GetInt("unitLP" + index) == 0 ? 1 : 8, index, -1);
		}
	}

	void ShowParty(){
		generateMissionMemberPlate();
		mainControoler.ShowMemberSprite();
	}
}

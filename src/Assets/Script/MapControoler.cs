/*
 * Runs the world map screen, with the saved PlayerPrefs progress deciding which dungeon and
 * summon-area icons ShowMapObj turns on, how they are labelled and which material they get.
 * Tapping an icon opens the dungeon detail window or the summon window; the summon paths charge
 * gold, fade to black and after 2 seconds save the map position and load the "CallInheritance"
 * scene. While "NewDungeonNum" or "NewSummonDungeonNum" is non-zero, a chain of timed Invoke calls
 * pans the camera tween to each new location, flashes, shows the icon and pans back.
 * GlobalParam.mapWindowFlg stays true while a window or reveal is running and is cleared after a
 * delay.
 */
using UnityEngine;

public class MapControoler : MonoBehaviour {

	public GameObject DansionDetealWindow;
	public DansionSelectController dansionSelecter;
	public GameObject backButton;

	public bool MapButtonFlg;

	public GameObject[] mapObj;
	public GameObject[] summonObj;
	public Material clearMaterial;
	public Material notClearMaterial;
	public GameObject[] BunasText;
	public Color[] bunasTextColor;
	public string[] bunasTextJp;
	public string[] bunasTextEn;
	public GetEinferiaWindowControoler getEinferiaWindowControoler;
	public GameObject summonWndow;
	public GameObject hevenButton;
	/// <summary>
	/// Summon area chosen by TapSummonObj; SummonStartButton, OpenGetEinferiaWindow and
	/// StartHighSummon read it as the row of MissionData.SummonAreaData.
	/// </summary>
	private int summonDungeonNum;
	public UILabel needSoulLabel;
	public UILabel needSoulLabel2;
	public JugeButtonController jugeButtonController;
	public ArratWindow arratWindow;
	public UILabel summonWindowLabel;
	public UILabel summonDungeonNameText;
	public GameObject blackEff;
	/// <summary>
	/// Set once a summon has been paid for and nothing in this class clears it, so further start
	/// presses are ignored until the scene changes.
	/// </summary>
	private bool SummonStartFlg = false;
	public GameObject map;

	public GameObject flashEff;
	public TweenPosition mainCameraTween;


	public void ShowMapObj(){

		// Walks opened dungeons from the highest index down to 0, re-reading the clear count each
		// pass and clamping it to the last mission row, e.g. 35 with 30 rows becomes 29.
		for (int i = PlayerPrefs.GetInt ("OpenDansion")-1; i >= 0; --i) {
			int clearDansionNum = PlayerPrefs.GetInt("ClearDansion");
			if(clearDansionNum >= MissionData.MissionDatas.GetLength(0)){
				clearDansionNum = MissionData.MissionDatas.GetLength(0)-1;
			}
			if(MissionData.DansionDatas.GetLength(0) > i && (MissionData.DansionDatas.GetLength(0) >= i+1) ){

				mapObj[i].SetActive(true);

				if(GlobalParam.langage == (int)Langage.JP){
					mapObj[i].GetComponent<TextMesh>().text = MissionData.DansionNameJp[i];
				}else{
					mapObj[i].GetComponent<TextMesh>().text = MissionData.DansionNameEn[i];
					mapObj[i].GetComponent<TextMesh>().fontSize = 50;
				}

				// When a next mission exists, its column 7 is compared with this dungeon's column
				// 2 plus one; if it is lower the dungeon gets the not-cleared look.
				if(clearDansionNum+1 < MissionData.MissionDatas.GetLength(0)){
					if(MissionData.MissionDatas[clearDansionNum+1, 7] < (MissionData.DansionDatas[i, 2]+1)){
						MeshRenderer[] meshRenderers = mapObj[i].GetComponentsInChildren<MeshRenderer>();
						// Only the second MeshRenderer found under the icon has its material
						// swapped.
						meshRenderers[1].material = notClearMaterial;
						// With a reveal pending, the icon is hidden so ShowMapIcon can switch it
						// on later in the camera sequence.
						if(PlayerPrefs.GetInt("NewDungeonNum") != 0){
							mapObj[i].SetActive(false);
							ShowNewDungeon();
						}
					}else{
						MeshRenderer[] meshRenderers = mapObj[i].GetComponentsInChildren<MeshRenderer>();
						meshRenderers[1].material = clearMaterial;
					}
				}else{
					// With no next mission, the last dungeon is hidden and revealed only when
					// "NewDungeonNum" equals 12; it keeps its current material otherwise, while
					// every other dungeon is marked cleared.
					if(PlayerPrefs.GetInt("NewDungeonNum") == 12 && i == (MissionData.DansionDatas.GetLength(0)-1)){
						mapObj[i].SetActive(false);
						ShowNewDungeon();
					}else if(i != (MissionData.DansionDatas.GetLength(0)-1)){
						MeshRenderer[] meshRenderers = mapObj[i].GetComponentsInChildren<MeshRenderer>();
						meshRenderers[1].material = clearMaterial;
					}
				}
			}
		}

		// Summon areas 0 to "SummonDungeon"-1 are labelled, but the last one stays inactive while
		// "NewSummonDungeonNum" is non-zero, so ShowSmmonMapIcon can reveal it.
		for(int i = 0;i < PlayerPrefs.GetInt("SummonDungeon");i++ ){

			if(GlobalParam.langage == (int)Langage.JP){
				summonObj[i].GetComponent<TextMesh>().text = MissionData.SummonDansionNameJp[i];
			}else{
				summonObj[i].GetComponent<TextMesh>().text = MissionData.SummonDansionNameEn[i];
				summonObj[i].GetComponent<TextMesh>().fontSize = 50;
			}

			if(i == PlayerPrefs.GetInt("SummonDungeon")-1 && PlayerPrefs.GetInt("NewSummonDungeonNum") != 0){
				continue;
			}
			summonObj[i].SetActive(true);
		}

		PlayerPrefs.SetInt ("DansionBunasCheckFlg", 1);
	}

	/// <summary>
	/// Picks a bonus index of 0, 1 or 2; with checkFlg it uses the stored value instead, otherwise
	/// it saves the roll under a per-dungeon key such as "DansionBunasNum4". The index selects the
	/// colour and the text, so those arrays need at least three entries.
	/// </summary>
	void ShowDansionBunas(int DansionNum, bool checkFlg){
		int bunasNum = Random.Range(0, 3);
		if(checkFlg){
			bunasNum = PlayerPrefs.GetInt("DansionBunasNum"+DansionNum);
		}else{
			PlayerPrefs.SetInt("DansionBunasNum"+DansionNum, bunasNum);
		}

		BunasText[DansionNum].SetActive (true);

		// The map object keeps the index so a tap can pass it back through TapMapObj or
		// TapSummonObj.
		mapObj[DansionNum].GetComponentInChildren<MapObject>().BunasNum = bunasNum;

		BunasText[DansionNum].GetComponent<TextMesh>().color = bunasTextColor[bunasNum]; 

			
		if(GlobalParam.langage == (int)Langage.JP){
			BunasText[DansionNum].GetComponent<TextMesh>().text = bunasTextJp[bunasNum];
		}else{
			BunasText[DansionNum].GetComponent<TextMesh>().text = bunasTextEn[bunasNum];
		}

	}

	public void TapMapObj(int objNum, int bunasNum){
		// Ignored unless map buttons are enabled and no other window is open; the back and heaven
		// buttons stay hidden until CloseWindow restores them.
		if(MapButtonFlg && !GlobalParam.WindowOpenFlg){
			GlobalParam.mapWindowFlg = true;
			GlobalParam.dansionBunasNum = bunasNum;
			Debug.Log(GlobalParam.dansionBunasNum+" GlobalParam.dansionBunasNum");
			DansionDetealWindow.SetActive(true);
			backButton.SetActive(false);
			hevenButton.SetActive (false);
			dansionSelecter.generateUnitPlate(objNum);
		}
	}

	public void TapSummonObj(int objNum, int bunasNum){
		if(MapButtonFlg && !GlobalParam.WindowOpenFlg){
			dansionSelecter.mainControoler.soundControoler.SoundPlay(0);
			GlobalParam.mapWindowFlg = true;
			GlobalParam.dansionBunasNum = bunasNum;
			summonDungeonNum = objNum;
			backButton.SetActive(false);
			hevenButton.SetActive (false);
			summonWndow.SetActive(true);
			
			if(GlobalParam.langage == (int)Langage.JP){
				summonWindowLabel.text = MissionData.SummonDansionTextJp[summonDungeonNum];
				summonDungeonNameText.text = MissionData.SummonDansionNameJp[summonDungeonNum];
			}else{
				summonWindowLabel.text = MissionData.SummonDansionTextEn[summonDungeonNum];
				summonDungeonNameText.text = MissionData.SummonDansionNameEn[summonDungeonNum];
			}
			// Shows two prices: column 0 for a normal summon and 1.3 times it, truncated, for the
			// high one, e.g. 1000 gives 1300 and 15 gives 19.
			needSoulLabel.text = MissionData.SummonAreaData[summonDungeonNum, 0].ToString("N0");
			needSoulLabel2.text = ((int)(MissionData.SummonAreaData[summonDungeonNum, 0]*1.3f)).ToString("N0");
		}
	}

	public void SummonStartButton(){
		if(!SummonStartFlg){
			// Gold must cover column 0; short of gold shows alert text 1, and no -1 entry in the
			// mission member list shows alert text 0.
			if(MissionData.SummonAreaData[summonDungeonNum, 0] <= GlobalParam.haveGold){

				bool disFlg = false;
				int[] missionMember = GetState.GetMissionMember(false);
				for(int i = 0;i < missionMember.Length;i++){	
					if(missionMember[i] == -1){
						disFlg = true;
						break;
					}
				}
				
				if(disFlg){
					dansionSelecter.mainControoler.soundControoler.SoundPlay(9);
					dansionSelecter.mainControoler.soundControoler.CallBGMStop();

					blackEff.SetActive(true);
					// The fade tween is reversed, rewound and re-enabled so it replays from its
					// start each time.
					blackEff.GetComponent<TweenAlpha>().PlayReverse();
					blackEff.GetComponent<TweenAlpha>().ResetToBeginning();
					blackEff.GetComponent<TweenAlpha>().enabled = true;
					GlobalParam.haveGold -= MissionData.SummonAreaData[summonDungeonNum, 0];
					GlobalParam.CallEinferiaArea = summonDungeonNum;
					// A normal summon resets this to -1; StartHighSummon leaves it as it is.
					GlobalParam.HightSummonUnitID = -1;
					
					dansionSelecter.mainControoler.soundControoler.CallBGMStop();
					
					// The 2 second delay lets the fade finish before ChangeSean switches scenes.
					Invoke("ChangeSean", 2f);
					SummonStartFlg = true;
				}else{
					
					summonWndow.SetActive(false);
					arratWindow.gameObject.SetActive(true);
					arratWindow.ShowText(0);
					
				}
			}else{
				summonWndow.SetActive(false);
				arratWindow.gameObject.SetActive(true);
				arratWindow.ShowText(1);
			}
		}
	}

	/// <summary>
	/// Does no gold or member check itself; OpenGetEinferiaWindow makes both checks against the 1.3
	/// times price before the window that leads here opens.
	/// </summary>
	public void StartHighSummon(){
		dansionSelecter.mainControoler.soundControoler.SoundPlay(9);
		dansionSelecter.mainControoler.soundControoler.CallBGMStop();

		blackEff.SetActive(true);
		blackEff.GetComponent<TweenAlpha>().PlayReverse();
		blackEff.GetComponent<TweenAlpha>().ResetToBeginning();
		blackEff.GetComponent<TweenAlpha>().enabled = true;
		
		GlobalParam.WindowOpenFlg = false;
		GlobalParam.haveGold -= (int)(MissionData.SummonAreaData[summonDungeonNum, 0]*1.3f);
		GlobalParam.CallEinferiaArea = summonDungeonNum;
		
		dansionSelecter.mainControoler.soundControoler.CallBGMStop();
		
		Invoke("ChangeSean", 2f);
		SummonStartFlg = true;
	}

	void ChangeSean () {
		// Saved so EndNewDungeonShow and EndNewSummonDungeonShow can pan the camera back to this
		// spot.
		PlayerPrefs.SetFloat("MapPosX", map.transform.position.x);
		PlayerPrefs.SetFloat("MapPosY", map.transform.position.y);
		Application.LoadLevel("CallInheritance");
	}

	public void CloseSummonObjWindow(){
		if(!GlobalParam.WindowOpenFlg){
			dansionSelecter.mainControoler.soundControoler.SoundPlay (3);
			summonWndow.SetActive(false);
			backButton.SetActive(true);
			hevenButton.SetActive (true);
			// mapWindowFlg is cleared 0.5 seconds later; MapWindowFlgOff2, unlike MapWindowFlgOff,
			// leaves the reveal keys untouched.
			Invoke("MapWindowFlgOff2", 0.5f);
		}
	}

	void MapWindowFlgOff2(){
		GlobalParam.mapWindowFlg = false;
	}

	public void OpenGetEinferiaWindow(){
		if(!SummonStartFlg){
			// Same checks as SummonStartButton but against the 1.3 times price, with the same
			// alert texts on failure.
			if(MissionData.SummonAreaData[summonDungeonNum, 0]*1.3f <= GlobalParam.haveGold){

				bool disFlg = false;
				int[] missionMember = GetState.GetMissionMember(false);
				for(int i = 0;i < missionMember.Length;i++){	
					if(missionMember[i] == -1){
						disFlg = true;
						break;
					}
				}
				
				if(disFlg){
					dansionSelecter.mainControoler.soundControoler.SoundPlay(0);
					summonWndow.SetActive(false);
					getEinferiaWindowControoler.gameObject.SetActive(true);
					getEinferiaWindowControoler.pageNum = 0;
					getEinferiaWindowControoler.GenerateGetUnitPlate(summonDungeonNum);

					// Only area 7 shows the Next button; the back button starts hidden in both
					// cases.
					if(summonDungeonNum == 7){
						getEinferiaWindowControoler.NextButtonObj.SetActive(true);
						getEinferiaWindowControoler.BuckButtonObj.SetActive(false);
					}else{
						getEinferiaWindowControoler.NextButtonObj.SetActive(false);
						getEinferiaWindowControoler.BuckButtonObj.SetActive(false);
					}
					
				}else{
					summonWndow.SetActive(false);
					arratWindow.gameObject.SetActive(true);
					arratWindow.ShowText(0);
				}
			}else{
				summonWndow.SetActive(false);
				arratWindow.gameObject.SetActive(true);
				arratWindow.ShowText(1);
			}
		}
	}

	/// <summary>
	/// Returns from the unit window to the summon window without changing mapWindowFlg.
	/// </summary>
	public void CloseGetEinferiaWindow(){
		if(!GlobalParam.WindowOpenFlg){
			dansionSelecter.mainControoler.soundControoler.SoundPlay (3);
			summonWndow.SetActive(true);
			getEinferiaWindowControoler.gameObject.SetActive(false);
		}
	}

	public void CloseWindow(){
		if(!GlobalParam.WindowOpenFlg){
			dansionSelecter.mainControoler.soundControoler.SoundPlay (3);
			DansionDetealWindow.SetActive(false);
			backButton.SetActive(true);
			hevenButton.SetActive (true);
			Invoke("MapWindowFlgOff2", 0.5f);
		}
	}

	/// <summary>
	/// Pans to the new dungeon's columns 3 and 4 divided by 100 (250 becomes 2.5) at the icon's own
	/// z, then starts the flash 2 seconds later.
	/// </summary>
	public void ShowNewDungeon(){
		GlobalParam.mapWindowFlg = true;
		Debug.Log(MissionData.DansionDatas[PlayerPrefs.GetInt("NewDungeonNum"), 3]);
		mainCameraTween.SetStartToCurrentValue();
		mainCameraTween.to = new Vector3(MissionData.DansionDatas[PlayerPrefs.GetInt("NewDungeonNum"), 3] /100f,
		                                 MissionData.DansionDatas[PlayerPrefs.GetInt("NewDungeonNum"), 4] / 100f,
		                                 mapObj[PlayerPrefs.GetInt("NewDungeonNum")].transform.position.z);
		mainCameraTween.PlayForward();

		Invoke("ShowNewDungeonEff", 2f);
	}

	/// <summary>
	/// The icon appears 1 second into the flash and the next camera step starts at 3 seconds.
	/// </summary>
	void ShowNewDungeonEff(){
		dansionSelecter.mainControoler.soundControoler.SoundPlay(15);
		flashEff.gameObject.SetActive(true);
		flashEff.GetComponent<TweenAlpha>().Play();
		Invoke("ShowMapIcon", 1f);
		Invoke("EndNewDungeonShow", 3f);
	}

	void ShowMapIcon(){
		mapObj[PlayerPrefs.GetInt("NewDungeonNum")].SetActive(true);
		if(GlobalParam.langage == (int)Langage.JP){
			mapObj[PlayerPrefs.GetInt("NewDungeonNum")].GetComponent<TextMesh>().text = MissionData.DansionNameJp[PlayerPrefs.GetInt("NewDungeonNum")];
		}else{
			mapObj[PlayerPrefs.GetInt("NewDungeonNum")].GetComponent<TextMesh>().text = MissionData.DansionNameEn[PlayerPrefs.GetInt("NewDungeonNum")];
		}
	}

	/// <summary>
	/// With no summon reveal pending it pans back to the saved map position at z 15 and clears the
	/// keys 1.5 seconds later; otherwise it pans to the summon area's columns 22 and 23 divided by
	/// 100.
	/// </summary>
	void EndNewDungeonShow(){
		if(PlayerPrefs.GetInt("NewSummonDungeonNum") == 0){
			mainCameraTween.SetStartToCurrentValue();
			mainCameraTween.to = new Vector3(PlayerPrefs.GetFloat("MapPosX"),
			                                 PlayerPrefs.GetFloat("MapPosY"), 15f);
			mainCameraTween.ResetToBeginning();
			mainCameraTween.PlayForward();
			Invoke("MapWindowFlgOff", 1.5f);
		}else{
			mainCameraTween.SetStartToCurrentValue();
			mainCameraTween.to = new Vector3(MissionData.SummonAreaData[PlayerPrefs.GetInt("NewSummonDungeonNum"), 22] /100f,
			                                 MissionData.SummonAreaData[PlayerPrefs.GetInt("NewSummonDungeonNum"), 23] / 100f,
			                                 mapObj[PlayerPrefs.GetInt("NewDungeonNum")].transform.position.z);
			mainCameraTween.ResetToBeginning();
			mainCameraTween.PlayForward();
			Invoke("ShowNewSummonDungeonEff", 2f);
		}

	}

	void ShowNewSummonDungeonEff(){
		dansionSelecter.mainControoler.soundControoler.SoundPlay(15);
		flashEff.gameObject.SetActive(true);
		flashEff.GetComponent<TweenAlpha>().Play();
		Invoke("ShowSmmonMapIcon", 1f);
		Invoke("EndNewSummonDungeonShow", 3f);
	}

	void ShowSmmonMapIcon(){
		summonObj[PlayerPrefs.GetInt("NewSummonDungeonNum")].SetActive(true);
		if(GlobalParam.langage == (int)Langage.JP){
			summonObj[PlayerPrefs.GetInt("NewSummonDungeonNum")].GetComponent<TextMesh>().text = MissionData.SummonDansionNameJp[PlayerPrefs.GetInt("NewSummonDungeonNum")];
		}else{
			summonObj[PlayerPrefs.GetInt("NewSummonDungeonNum")].GetComponent<TextMesh>().text = MissionData.SummonDansionNameEn[PlayerPrefs.GetInt("NewSummonDungeonNum")];
		}
	}

	/// <summary>
	/// Last step of the summon reveal: pans back to the saved position and resets the keys after
	/// 1.5 seconds.
	/// </summary>
	void EndNewSummonDungeonShow(){
		mainCameraTween.SetStartToCurrentValue();
		mainCameraTween.to = new Vector3(PlayerPrefs.GetFloat("MapPosX"),
		                                 PlayerPrefs.GetFloat("MapPosY"), 15f);
		mainCameraTween.ResetToBeginning();
		mainCameraTween.PlayForward();
		Invoke("MapWindowFlgOff", 1.5f);
	}

	/// <summary>
	/// Zeroing both keys stops ShowMapObj from replaying the reveal the next time it runs.
	/// </summary>
	void MapWindowFlgOff(){
		GlobalParam.mapWindowFlg = false;
		PlayerPrefs.SetInt("NewDungeonNum", 0);
		PlayerPrefs.SetInt("NewSummonDungeonNum", 0);
	}



}

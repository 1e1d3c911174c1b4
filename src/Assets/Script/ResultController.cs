/*
 * Runs a results screen: on start it adds the earned gold to the saved total, fills a grid with
 * one box per collected TorejyarBox and SP item, then opens the boxes one by one on timers. Each
 * frame the gold label counts toward GlobalParam.getGold, taking bigger steps while the gap is
 * large. BackToHome works only once a delay scaled to the box count has passed and while
 * GlobalParam.WindowOpenFlg is false, which the Show methods set and CloseSPItemPlate clears.
 */
using UnityEngine;

public class ResultController : MonoBehaviour {
	public GameObject grid;
	public GameObject torejyarBox;
	public UILabel goldLabel;
	public SoundController soundControoler;
	public GameObject[] starObj;
	public GameObject SPItemIcon;
	
	private int openCount;
	private int instanceCount;
	
	private TorejyarBox[] torejyar;
	
	public GameObject itemPlate;
	public GameObject skillPlate;
	public GameObject materialPlate;
	
	public GameObject backFeed;

	private int tmpHP;
	private bool resultButtonFlg;
	public GameObject SPItemPlate;

	void Start () {
		GlobalParam.WindowOpenFlg = false;
		goldLabel.text = "0";
		if(GlobalParam.debugModeFlg){
			// In debug mode the earned gold is multiplied by debugExpPar before being added.
			GlobalParam.haveGold += GlobalParam.getGold * GlobalParam.debugExpPar;
		}else{
			GlobalParam.haveGold += GlobalParam.getGold;
		}
		PlayerPrefs.SetString("HaveGold", GlobalParam.haveGold.ToString());
		GenerateTorejyarBox();
		// The boxes are opened 0.2 seconds later, after GenerateTorejyarBox has parented them
		// under the grid.
		Invoke("OpenTorejyar",0.2f);

		int torejyarNum = GlobalParam.getTorejyarBox1 + GlobalParam.getTorejyarBox2 + GlobalParam.getTorejyarBox3;
		// SP items are not counted here; for example, three boxes unlock the button after 3 * 0.7
		// + 1.0 = 3.1 seconds.
		Invoke("ResultButtonFlg",(torejyarNum * 0.7f) + 1.0f);

		soundControoler.CallBGMStop();
	}
	
	// Update is called once per frame
	void Update () {
		// tmpHP holds the value currently shown, so GoldCounter runs once per frame until it
		// equals getGold.
		if(tmpHP != GlobalParam.getGold){
			GoldCounter();
		}
	}
	
	/// <summary>
	/// The three box counts map to rarity 0, 1 and 2 in that order, followed by the SP items;
	/// enabling UIGrid last lays out all the children.
	/// </summary>
	void GenerateTorejyarBox(){
		if(GlobalParam.getTorejyarBox1 > 0){
			for(int i = 0; i < GlobalParam.getTorejyarBox1; i++){
				InstanceTorejyarBox(0);
			}
		}
		if(GlobalParam.getTorejyarBox2 > 0){
			for(int i = 0; i < GlobalParam.getTorejyarBox2; i++){
				InstanceTorejyarBox(1);
			}
		}
		if(GlobalParam.getTorejyarBox3 > 0){
			for(int i = 0; i < GlobalParam.getTorejyarBox3; i++){
				InstanceTorejyarBox(2);
			}
		}

		if(GlobalParam.getSPItemNum > 0){
			for(int i = 0; i < GlobalParam.getSPItemNum; i++){
				InstanceSPItem();
			}
		}
		
		grid.GetComponent<UIGrid>().enabled = true;
	}
	
	/// <summary>
	/// The star count carries across both loops, so the stars appear 0.2 seconds apart; boxes of
	/// the third kind add no star.
	/// </summary>
	void GenerateStar(){
		int starCount=0;
		if(GlobalParam.getTorejyarBox1 > 0){
			for(int i = 0; i < GlobalParam.getTorejyarBox1; i++){
				Invoke("InstanceStar",starCount*0.2f);
				starCount++;
			}
		}
		if(GlobalParam.getTorejyarBox2 > 0){
			for(int i = 0; i < GlobalParam.getTorejyarBox2; i++){
				Invoke("InstanceBigStar",starCount*0.2f);
				starCount++;
			}
		}
	}
	
	/// <summary>
	/// Each box gets the area from column 7 of the current mission's MissionData row, plus a
	/// reference back to this controller so it can call the Show methods.
	/// </summary>
	void InstanceTorejyarBox(int rearty){
		GameObject clone = Instantiate(torejyarBox) as GameObject;
		clone.transform.parent = grid.transform;
		clone.transform.localScale = new  Vector3 (1,1,1);
		clone.GetComponent<TorejyarBox>().notDestroyFlg = true;
		clone.GetComponent<TorejyarBox>().dropRearity = rearty;
		clone.GetComponent<TorejyarBox>().areaNum = 
			MissionData.MissionDatas[GlobalParam.MissionID,7];
		
		clone.GetComponent<TorejyarBox>().resultControoler = this;
		clone.GetComponent<TorejyarBox>().StartMissionID = GlobalParam.StartMissionID;
		clone.GetComponent<TorejyarBox>().soundControoler = soundControoler;
	}

	void InstanceSPItem(){
		GameObject clone = Instantiate(SPItemIcon) as GameObject;
		clone.transform.parent = grid.transform;
		clone.transform.localScale = new  Vector3 (1,1,1);
		clone.GetComponent<SPItemIcon>().resultControoler = this;
		clone.GetComponent<SPItemIcon>().soundController = soundControoler;
		// Each SP item shown also adds one to the saved SPItem1 count.
		PlayerPrefs.SetInt("SPItem1", PlayerPrefs.GetInt("SPItem1") + 1);
	}
	
	void OpenTorejyar(){
		torejyar = grid.GetComponentsInChildren<TorejyarBox>();
		for(int i=0;i<torejyar.Length;i++){
			// The calls are spaced 0.5 seconds apart (0, 0.5, 1.0 ...), and each GetItem opens the
			// next box.
			Invoke("GetItem",0.5f * instanceCount);
			instanceCount++;
		}
	}
	
	void GetItem(){
		// openCount goes up once per call, so the boxes open in the same order as the array.
		torejyar[openCount].InstanceTrejyrBox(false,false);
		openCount++;
	}

	public void ShowItemPlate(int itemIndex){
		itemPlate.SetActive(true);
		itemPlate.GetComponent<ItemPlate>().InstancePlate(itemIndex,false,1,-1,0);
		GlobalParam.WindowOpenFlg = true;
	}
	
	public void ShowSkillPlate(int skillIndex){
		skillPlate.SetActive(true);
		skillPlate.GetComponent<ItemPlate>().InstancePlate(skillIndex,false,1,-1,0);
		GlobalParam.WindowOpenFlg = true;
	}
	
	public void ShowMaterialPlate(int materialIndex){
		materialPlate.SetActive(true);
		materialPlate.GetComponent<MaterialPlate>().InstancePlate(materialIndex, -1,-1);
		GlobalParam.WindowOpenFlg = true;
	}
	
	public void BackToHome(){
		if(resultButtonFlg && !GlobalParam.WindowOpenFlg){
			soundControoler.SoundPlay(0);
			backFeed.SetActive(true);
			backFeed.GetComponent<TweenAlpha>().enabled = true;
			backFeed.GetComponent<TweenAlpha>().PlayReverse();
			Invoke("ChageSean",1.2f);
			// The flag is cleared so that pressing again during the 1.2 second fade does not
			// schedule another scene load.
			resultButtonFlg = false;
		}
	}
	
	void ChageSean(){
		Application.LoadLevel("Main");
	}
	
	void GoldCounter(){
		// Worked example, counting from 0 to 250: four steps of 50 reach 200, and the remaining
		// gap of 50 takes ten steps of 5, ending exactly on 250.
		long num = GlobalParam.getGold - tmpHP;
		if(num>0){
			if(num<10){
				tmpHP++;
			}else if(num<100){
				tmpHP += 5;
			}else if(num<1000){
				tmpHP += 50;
			}else if(num<10000){
				tmpHP += 500;
			}else{
				tmpHP += 5000;
			}
		}else if(num<0){
			if(num>-10){
				tmpHP--;
			}else if(num>-100){
				tmpHP -= 5;
			}else if(num>-1000){
				tmpHP -= 50;
			}else if(num>-10000){
				tmpHP -= 500;
			}else{
				tmpHP -= 5000;
			}
		}
		soundControoler.SoundPlay(1);
		goldLabel.text = tmpHP.ToString();
	}
	
	public void ResultButtonFlg(){
		resultButtonFlg = true;
	}

	public void ShowSPItemPlate(){
		SPItemPlate.SetActive(true);
		GlobalParam.WindowOpenFlg = true;
	}
	
	/// <summary>
	/// Clearing WindowOpenFlg lets BackToHome respond again.
	/// </summary>
	public void CloseSPItemPlate(){
		SPItemPlate.SetActive (false);
		GlobalParam.WindowOpenFlg = false;
	}
}

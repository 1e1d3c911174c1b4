/*
 * Runs the battle screen's presentation: it reads and updates the static GlobalParam battle state
 * and turns it into HUD labels, gauges, floating text, particle effects, coins, chests and the
 * ultimate-skill cut-in. Party data is indexed by party slot i, while sprites, TP bars and skill
 * buttons are indexed by BattleData[i,TARGETINFO], so most methods translate slot to display index
 * before touching UI. InstanceData must run once before battle: it seeds the distance and gold
 * counters that Update animates each frame and starts the TPBarCheck and CallPlayerAI coroutines.
 * Many follow-up steps are chained by Invoke and CancelInvoke with method names as strings, so
 * renaming any of those methods silently breaks its timer.
 */
using UnityEngine;
using System.Collections;

public class BattleViwe : MonoBehaviour {
	/// <summary>
	/// Indexed by the display index from BattleData[i,TARGETINFO], not by party slot; each value is
	/// nowTP/MaxTP, so it runs from 0 (empty) to 1 (ultimate ready).
	/// </summary>
	public UIProgressBar[] playerTpBar;

	public BattleControler battleControler;
	public GameObject[] systemEffect;
	public SoundController soundControoler;

	public GameObject gameEndObj;
	public GameObject skillButtonObj;

	public GameObject[] HitEff;
	public GameObject DamageText;
	public GameObject GetEXPText;
	public GameObject LevelUPText;
	public GameObject HealText;
	public GameObject StateText;

	public Color healTextColor;

	public UILabel goldText;

	public UISprite positionIcon;
	public UISprite distanceIcon;
	public UIProgressBar distanceBar;
	/// <summary>
	/// Captured from positionIcon in InstanceData and used as the base for every later icon move,
	/// so the icon's scene position at that moment defines where the route starts.
	/// </summary>
	public Vector3 defaltDistanceIsonPos;

	public UITexture backTexture;


	public UILabel expBunasLabel;
	public UILabel enemyCountLabel;
    public GameObject distanceBarObj;

	public Color[] stateextColor;


	public GameObject malchHitObj;
	public UILabel AreaLabel;

	/// <summary>
	/// Starting distance of the run, the divisor that turns the remaining distance into a 0..1
	/// ratio for distanceBar and positionIcon.
	/// </summary>
	private float maxDistance;
	/// <summary>
	/// Displayed distance, stepped toward GlobalParam.Distance in Update so the bar and label glide
	/// instead of jumping.
	/// </summary>
	private float tmpDistance;
	/// <summary>
	/// Displayed gold total; AddGold moves it toward GlobalParam.getGold one step per frame.
	/// </summary>
	private long tmpGetGold;



	public UILabel distanceLabel;
	public GameObject GameText;
	public GameObject GameStartText;
	public GameObject GameTextWindow;
	public Color[] textColor;
	public Color[] gameTextColor;
	public float[] gametextDurationTime;

	public GameObject messageWindow;
	public ADController adControoler;



	public Color RezarectionColor;


	public GameObject UIPanel;


	private int playerDmegeTextShowCount;
	private int enemyegeTextShowCount;
	private float lastPlayerDamageTime;
	private float lastEnemyDamageTime;

	public Color CriticalDamageColor;

	public GameObject comboLabelObj;
	public UILabel comboLabel;
	public UILabel getComboBunasLabel;
	private float comboTime = 1.0f;
	/// <summary>
	/// True while the combo label is hidden or sliding out; ShowComboCount plays the slide-in only
	/// when it is true, so the label enters once per combo run rather than on every hit.
	/// </summary>
	private bool comboEndFlg = true;

	/// <summary>
	/// Last combo count passed to ShowComboCount; Update compares it with GlobalParam.comboNum to
	/// detect new hits.
	/// </summary>
	private int tmpComboNum;

	public GameObject textWindow;
	public GameObject torejarBox;
	public GameObject skillBack;

	public GameObject healItem;
	public GameObject skillText;
	public GameObject ultimeteSkillText;
	public GameObject ultimateSkillUseEff;
	/// <summary>
	/// Seconds left in the ultimate-link window; each StartUltimateSkill sets it to 1.5, and when
	/// Update runs it down to 0 the link count in GlobalParam.ultimateRinkNum is reset.
	/// </summary>
	private float ultimateSkillRinkTime;
	public GameObject ultimateRinkLabel;
	public GameObject[] uitimateWindow;
	public GameObject effCamera;
	public GameObject HPPanel;
	/// <summary>
	/// Party slot saved by StartUltimateSkill so the delayed HideSkillEffect knows whose ultimate
	/// to fire.
	/// </summary>
	private int ultimateSkillUserIndex;

	/// <summary>
	/// Time.timeScale saved when a cut-in starts and put back by HideSkillEffect.
	/// </summary>
	private float timeScalSpeed;


	public UILabel[] getTorejyarNum;

	public GameObject SPItemObj;
	public GameObject SPItemLabelObj;

	public GameObject deadEff;

	public GameObject goldObj;

	public GameObject jugeButtonObj;
	public GameObject buttonsWindow;
	public GameObject dropItem;
	public GameObject stealItemWindow;
	private bool stealFlg;

	public UIButton[] skillButton;
	public UILabel[] skillLabel;
	public UILabel[] skillMPLabel;

	private int[] AnderEffctID = new int[]{20,21,22,23};


	public Color[] buttonColor;

	/// <summary>
	/// Used both as the TP added per tick and as the tick interval in seconds, so with no bonus a
	/// gauge gains 0.1 TP every 0.1 s, about 1 TP per second of scaled time.
	/// </summary>
	private float TPChargeSpeed = 0.1f;

	public GameObject[] TPBarObj;

	/// <summary>
	/// Four fixed world positions (x, y, z rows) chosen by subEffectID 0 to 3 in ShowEffect; any
	/// other non -1 subEffectID would index past the table.
	/// </summary>
	float[,] BigEffPos = new float[,]{{1.4f,0.9f,0f},{1.4f,-0.85f,0f},{-1.4f,0.9f,0f},{-1.4f,-0.85f,0f}};

	static string[] textColorStr = new string[]{"[ffffff]","[4cff5b]","[4ad2ff]","[ff4af3]","[ffd62f]"};

	/// <summary>
	/// Sets up the HUD from GlobalParam once per battle and starts the two endless coroutines;
	/// calling it a second time would start second copies of them, doubling the TP charge rate and
	/// the auto-skill polling.
	/// </summary>
	public void InstanceData(){
		if(GlobalParam.expBunas !=0){
			expBunasLabel.gameObject.SetActive(true);
			// expBunas is stored in tenths: a value of 5 gives 1 + 5/10 = 1.5 and the label
			// "x1.5"; the float cast keeps 5/10 from becoming integer 0.
			float bunasNum = 1+(float)GlobalParam.expBunas/10;
			if(GlobalParam.langage == (int)Langage.JP){
				expBunasLabel.text = "経験値ボーナス x"+bunasNum;
			}else{
				expBunasLabel.text = "Exp bonus "+bunasNum+"x";
			}
		}


		// Both start at the same value, so the bar begins empty and the icon begins at its full
		// 0.67 offset.
		tmpDistance = GlobalParam.Distance;
		maxDistance = GlobalParam.Distance;
		defaltDistanceIsonPos = positionIcon.transform.position;


		goldText.text = tmpGetGold.ToString();

		int index = 0;

		// Only members that own an ultimate skill (SPSKILL1 not -1) get a visible TP bar, filled
		// from the TP they carried into this battle.
		for(var i=0;i<GlobalParam.maxPartyNum;i++){
			if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.SPSKILL1] != -1){
				playerTpBar[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].value = GlobalParam.nowTP[i]/(float)GlobalParam.MaxTP[i];
				TPBarObj[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].SetActive(true);
			}
		}


		// ShowSkillButton labels live members and greys out dead ones; SkillStanbyCheck then
		// lights any button whose TP is already full, so the order matters.
		ShowSkillButton();
		SkillStanbyCheck();

		// The distance goal shows the boss icon when column 3 of the mission row is not -1, or in
		// a Heaven party run.
		if(MissionData.MissionDatas[GlobalParam.MissionID,3] != -1 || GlobalParam.HevenPartyFlg){
			distanceIcon.spriteName = "boss";
		}
		if(GlobalParam.langage == (int)Langage.JP){
			// Distance is shown in tens of metres: a Distance of 25 becomes "250m".
			distanceLabel.text = "残り:"+(GlobalParam.Distance*10).ToString()+"m";
		}else{
			distanceLabel.text = (GlobalParam.Distance*10).ToString()+"m";
		}

		// Icon x = base x + remaining/start × 0.67; at the start the ratio is 1, so the icon sits
		// 0.67 units right of its base and moves left as distance falls.
		positionIcon.gameObject.transform.position = new Vector3(defaltDistanceIsonPos.x+tmpDistance/maxDistance*0.67f,defaltDistanceIsonPos.y,defaltDistanceIsonPos.z);

		// Gold counter starts at the gold already earned, so no count-up animation plays for it.
		tmpGetGold = GlobalParam.getGold;
		goldText.text = tmpGetGold.ToString();

		// Background choice: Heaven party uses BG_100, a StartMissionID beyond the last mission
		// row uses BG_12, and otherwise column 6 of the mission row names the BG_ file.
		if(GlobalParam.HevenPartyFlg){
			Texture tex = Resources.Load ("BattleBG/BG_100")as Texture;
			backTexture.mainTexture = tex;
		}else if(GlobalParam.StartMissionID >= MissionData.MissionDatas.GetLength(0)){
			Texture tex = Resources.Load ("BattleBG/BG_12")as Texture;
			backTexture.mainTexture = tex;
		}else{
			Texture tex = Resources.Load ("BattleBG/BG_"+MissionData.MissionDatas[GlobalParam.MissionID,6].ToString())as Texture;
			backTexture.mainTexture = tex;
		}


		// Chest counters for the three rarities, 0 to 2, as later incremented by GetTorejyar.
		getTorejyarNum[0].text = "x"+GlobalParam.getTorejyarBox1;
		getTorejyarNum[1].text = "x"+GlobalParam.getTorejyarBox2;
		getTorejyarNum[2].text = "x"+GlobalParam.getTorejyarBox3;

		if(GlobalParam.getSPItemNum > 0){
			SPItemLabelObj.SetActive(true);
			SPItemLabelObj.GetComponentInChildren<UILabel>().text = "x"+GlobalParam.getSPItemNum;
		}

		// Both coroutines loop forever and only act while GlobalParam.nowStep is BATTLE, so they
		// idle during cut-ins and result screens rather than stopping.
		StartCoroutine("CallPlayerAI");
		StartCoroutine("TPBarCheck");
	}


	void Update () {

		// Counts down in fixed 0.5 steps and stops only on exact equality, so it expects
		// GlobalParam.Distance to fall from the start value in multiples of 0.5.
		if(tmpDistance != GlobalParam.Distance){
			tmpDistance -= 0.5f;
			// Label value is truncated: tmpDistance 12.5 shows as 12, i.e. "120m".
			int showDistance = (int)tmpDistance;
			// Bar fills from 0 at the start to 1 when no distance remains, the inverse of the icon
			// offset ratio.
			distanceBar.value = 1-tmpDistance/maxDistance;
			positionIcon.gameObject.transform.position = new Vector3(defaltDistanceIsonPos.x+tmpDistance/maxDistance*0.67f,defaltDistanceIsonPos.y,defaltDistanceIsonPos.z);
			if(GlobalParam.langage == (int)Langage.JP){
				distanceLabel.text = "残り:"+(showDistance*10).ToString()+"m";
			}else{
				distanceLabel.text = (showDistance*10).ToString()+"m";
			}
		}

		// One AddGold step per frame, so large changes take several frames to finish counting.
		if(tmpGetGold != GlobalParam.getGold){
			AddGold();
		}


		// When the window expires the link count goes back to 0, so the next ultimate starts a new
		// chain at 1 and shows no link label.
		if(ultimateSkillRinkTime > 0){
			ultimateSkillRinkTime -= Time.deltaTime;
			if(ultimateSkillRinkTime <= 0){
				ultimateSkillRinkTime = 0;
				GlobalParam.ultimateRinkNum = 0;
				ultimateRinkLabel.SetActive(false);
			}
		}

		// Any change of the shared combo count, including hits registered elsewhere, refreshes the
		// label and restarts the combo timeout.
		if(GlobalParam.comboNum != tmpComboNum){
			ShowComboCount();
		}


	}



	void TpBarMove(int index){
		float barValue = 0;
		float time = 0;
		// TP per tick = speed × (1 + bonus/100): with coolDownTimeBunas 50 that is 0.1 + 0.1 × 50
		// / 100 = 0.15.
		GlobalParam.nowTP[index] += this.TPChargeSpeed+this.TPChargeSpeed*GlobalParam.coolDownTimeBunas[index]/100;

		// Clamping to exactly MaxTP matters because SkillStanbyCheck compares against the
		// truncated TP; reaching full also lights the button at once.
		if(GlobalParam.nowTP[index] >= (float)GlobalParam.MaxTP[index]){
			GlobalParam.nowTP[index] = (float)GlobalParam.MaxTP[index];
			SkillStanbyCheck();
		}
		playerTpBar[(int)GlobalParam.BattleData[index,(int)GlobalParam.STRUCT.TARGETINFO]].value = GlobalParam.nowTP[index]/(float)GlobalParam.MaxTP[index];
	}


	/// <summary>
	/// Ticks every TPChargeSpeed seconds; WaitForSeconds uses scaled time, so time-scale changes
	/// speed charging up or down.
	/// </summary>
	IEnumerator TPBarCheck(){
		while(true){
			if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE){
				for(var i=0;i<GlobalParam.maxPartyNum;i++){
					// A member charges only when alive, not in status type 1 or 3, owning an
					// ultimate, and not yet full.
					if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] >0 && GlobalParam.otherState[i,(int)GlobalParam.STATUSOTHER.STATUSTYPE] != 1 && GlobalParam.otherState[i,(int)GlobalParam.STATUSOTHER.STATUSTYPE] != 3 && GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.SPSKILL1] != -1 && GlobalParam.nowTP[i] < (float)GlobalParam.MaxTP[i]){
						TpBarMove(i);
					}
				}
			}
			yield return new WaitForSeconds(TPChargeSpeed);
		}
	}

	/// <summary>
	/// Auto-skill loop, polled every 0.3 s and active only in BATTLE with the saved AutoSkillFlg
	/// preference equal to 1.
	/// </summary>
	IEnumerator CallPlayerAI(){
		while(true){
			if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE && PlayerPrefs.GetInt("AutoSkillFlg") == 1){
				// The AI returns a party slot or -1 for none; the chosen slot's sprite runs
				// DoUltimateSkill directly, without the StartUltimateSkill cut-in or link
				// counting.
				int autoUseTmpIndex =  SkillAIControoler.UltimateSkillAI();
				if(autoUseTmpIndex != -1){
				    battleControler.spriteControolor[GlobalParam.BattleData[autoUseTmpIndex,(int)GlobalParam.STRUCT.TARGETINFO]].DoUltimateSkill();
					SkillStanbyCheck();
				}
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Shows a banner for one event code; the handled codes are 0, 4, 5, 6, 7 and 11, and any other
	/// code changes nothing.
	/// </summary>
	public void GameTextShow(int gameTextNum){
		switch (gameTextNum){
		case 0:
			GameStartText.SetActive(true);

			if(GlobalParam.HevenPartyFlg){
				if(GlobalParam.langage == (int)Langage.JP){
					// Heaven runs number their battles from StartMissionID + 1, so ID 0 reads as
					// battle 1.
					GameStartText.GetComponentInChildren<UILabel>().text = "ラグナロク\n第"+(GlobalParam.StartMissionID+1)+"戦";
				}else{
					GameStartText.GetComponentInChildren<UILabel>().text = "Battle "+(GlobalParam.StartMissionID+1)+" of Ragnarok";
				}
			}else{
				// Mission row columns 6, 12 and 8 give the dungeon ID, the area number and the
				// zero-based mission number shown as "area - mission".
				var dansionID = MissionData.MissionDatas[GlobalParam.MissionID,6];
				var areaNum = MissionData.MissionDatas[GlobalParam.MissionID,12];
				var missionNum = MissionData.MissionDatas[GlobalParam.MissionID,8]+1;
				if(GlobalParam.StartMissionID >= MissionData.MissionDatas.GetLength(0)){
					// Past the table the area keeps counting: with 100 rows, StartMissionID 250,
					// row column 7 = 3 and last-row column 7 = 10, area = 3 + (250/100 − 1) × 10 +
					// 1 = 14, and dungeon 12 is used.
					areaNum = MissionData.MissionDatas[GlobalParam.MissionID,7]+(GlobalParam.StartMissionID/MissionData.MissionDatas.GetLength(0)-1)*MissionData.MissionDatas[MissionData.MissionDatas.GetLength(0)-1,7]+1;
					dansionID = 12;
				}
				if(GlobalParam.langage == (int)Langage.JP){
					GameStartText.GetComponentInChildren<UILabel>().text = MissionData.DansionNameJp[dansionID]+"\n"+areaNum.ToString()+" - "+missionNum.ToString();
				}else{
					GameStartText.GetComponentInChildren<UILabel>().text = MissionData.DansionNameEn[dansionID]+"\n"+areaNum.ToString()+" - "+missionNum.ToString();
				}
			}
			// After 2.5 s the start banner fades out, and StartTextHide deactivates it one second
			// later.
			Invoke("ShowGameStartText",2.5f);

			break;

		case 4:
			GameText.SetActive(true);
			// Opens by growing vertically from zero height to full size over
			// gametextDurationTime[0]; the window uses duration [1].
			GameText.GetComponent<TweenScale>().from = new Vector3(1,0,1);
			GameText.GetComponent<TweenScale>().to = new Vector3(1,1,1);
			GameText.GetComponent<TweenScale>().ResetToBeginning();
			GameText.GetComponent<TweenScale>().Play();
			GameText.GetComponent<TweenScale>().duration = gametextDurationTime[0];
			GameTextWindow.SetActive(true);
			GameTextWindow.GetComponent<TweenScale>().ResetToBeginning();
			GameTextWindow.GetComponent<TweenScale>().Play();
			GameTextWindow.GetComponent<TweenScale>().duration = gametextDurationTime[1];
			
			GameText.GetComponent<UILabel>().gradientTop = gameTextColor[0];
			GameText.GetComponent<UILabel>().gradientBottom = gameTextColor[1];

			if(GlobalParam.langage == (int)Langage.JP){
				GameText.GetComponentInChildren<UILabel>().text = "強敵出現";
			}else{
				GameText.GetComponentInChildren<UILabel>().text = "BOSS APPEARED";
			}
			// HideBossText plays both tweens backwards, then HideText deactivates them one second
			// later.
			Invoke("HideBossText",1.25f);
			
			break;
			
		case 5:
			// Zooms in from three times size to normal, using durations [2] and [3] rather than
			// the [0] and [1] of the appearance banners.
			GameText.GetComponent<TweenScale>().from = new Vector3(3,3,1);
			GameText.GetComponent<TweenScale>().to = new Vector3(1,1,1);
			GameText.GetComponent<TweenScale>().duration = gametextDurationTime[2];
			GameText.GetComponent<TweenScale>().Play();
			GameText.SetActive(true);
			GameTextWindow.SetActive(true);
			GameTextWindow.GetComponent<TweenScale>().ResetToBeginning();
			GameTextWindow.GetComponent<TweenScale>().duration = gametextDurationTime[3];
			GameTextWindow.GetComponent<TweenScale>().Play();
			
			GameText.GetComponent<UILabel>().gradientTop = gameTextColor[0];
			GameText.GetComponent<UILabel>().gradientBottom = gameTextColor[1];
			
			GameText.GetComponentInChildren<UILabel>().text = "DUNGEON\nCLEAR";
			Invoke("HideBossText",2);
			
			break;
			
			
		case 6:
			GameText.SetActive(true);
			GameText.GetComponent<TweenScale>().from = new Vector3(1,0,1);
			GameText.GetComponent<TweenScale>().to = new Vector3(1,1,1);
			GameText.GetComponent<TweenScale>().ResetToBeginning();
			GameText.GetComponent<TweenScale>().Play();
			GameText.GetComponent<TweenScale>().duration = gametextDurationTime[2];
			GameTextWindow.SetActive(true);
			GameTextWindow.GetComponent<TweenScale>().ResetToBeginning();
			GameTextWindow.GetComponent<TweenScale>().Play();
			GameTextWindow.GetComponent<TweenScale>().duration = gametextDurationTime[3];
			
			GameText.GetComponent<UILabel>().gradientTop = gameTextColor[0];
			GameText.GetComponent<UILabel>().gradientBottom = gameTextColor[1];
			
			GameText.GetComponentInChildren<UILabel>().text = "YOU\nDEFEATED";
			Invoke("HideBossText",2.5f);
			// The banner starts retracting at 2.5 s and the end-of-game screen appears at 3 s.
			Invoke("GAMEEND",3);
			break;		

		case 7:
			GameText.SetActive(true);
			GameText.GetComponent<TweenScale>().from = new Vector3(1,0,1);
			GameText.GetComponent<TweenScale>().to = new Vector3(1,1,1);
			GameText.GetComponent<TweenScale>().ResetToBeginning();
			GameText.GetComponent<TweenScale>().Play();
			GameText.GetComponent<TweenScale>().duration = gametextDurationTime[0];
			GameTextWindow.SetActive(true);
			GameTextWindow.GetComponent<TweenScale>().ResetToBeginning();
			GameTextWindow.GetComponent<TweenScale>().Play();
			GameTextWindow.GetComponent<TweenScale>().duration = gametextDurationTime[1];
			
			GameText.GetComponent<UILabel>().gradientTop = gameTextColor[0];
			GameText.GetComponent<UILabel>().gradientBottom = gameTextColor[1];
			if(GlobalParam.langage == (int)Langage.JP){
				GameText.GetComponentInChildren<UILabel>().text = "カイン\n乱入";
			}else{
				GameText.GetComponentInChildren<UILabel>().text = "CAIN APPEARED";
			}
			Invoke("HideBossText",1.25f);
			
			break;

		case 11:
			GameText.GetComponent<TweenScale>().from = new Vector3(3,3,1);
			GameText.GetComponent<TweenScale>().to = new Vector3(1,1,1);
			GameText.GetComponent<TweenScale>().duration = gametextDurationTime[2];
			GameText.GetComponent<TweenScale>().Play();
			GameText.SetActive(true);
			GameTextWindow.SetActive(true);
			GameTextWindow.GetComponent<TweenScale>().ResetToBeginning();
			GameTextWindow.GetComponent<TweenScale>().duration = gametextDurationTime[3];
			GameTextWindow.GetComponent<TweenScale>().Play();
			
			GameText.GetComponent<UILabel>().gradientTop = gameTextColor[0];
			GameText.GetComponent<UILabel>().gradientBottom = gameTextColor[1];
			
			// Turning point also shows the area label and turns on the child TweenAlpha; this case
			// schedules no hide, so the banner stays until something else clears it.
			GameText.GetComponentInChildren<TweenAlpha>().enabled = true;
			
			GameText.GetComponentInChildren<UILabel>().text = "TURNING\nPOINT";

			AreaLabel.gameObject.SetActive(true);
			int dungeonID = MissionData.MissionDatas[GlobalParam.MissionID,6];
			int areaNumber = MissionData.MissionDatas[GlobalParam.MissionID,12];
			int missionNumber = MissionData.MissionDatas[GlobalParam.MissionID,8]+1;

			if(GlobalParam.StartMissionID >= MissionData.MissionDatas.GetLength(0)){
				// Same past-the-table area formula as for the start banner.
				areaNumber = MissionData.MissionDatas[GlobalParam.MissionID,7]+(GlobalParam.StartMissionID/MissionData.MissionDatas.GetLength(0)-1)*MissionData.MissionDatas[MissionData.MissionDatas.GetLength(0)-1,7]+1;
				dungeonID = 12;
			}
			if(GlobalParam.langage == (int)Langage.JP){
				AreaLabel.text = MissionData.DansionNameJp[dungeonID]+"\n"+areaNumber.ToString()+" - "+missionNumber.ToString();
			}else{
				AreaLabel.text = MissionData.DansionNameEn[dungeonID]+"\n"+areaNumber.ToString()+" - "+missionNumber.ToString();
			}

			break;

		}
	}

	void HideText(){
		GameText.SetActive(false);
		GameTextWindow.SetActive(false);
		// Deactivates both objects, then plays the window tween again from its current state after
		// the reverse in HideBossText.
		GameTextWindow.GetComponent<TweenScale>().Play();
	}
	
	void HideBossText(){
		
		GameText.GetComponent<TweenScale>().PlayReverse();
		GameTextWindow.GetComponent<TweenScale>().PlayReverse();
		Invoke("HideText",1f);
	}
	
	/// <summary>
	/// Picks code 3 when party slot 0 has no HP left, otherwise code 2.
	/// </summary>
	void ShowResult(){
		if(GlobalParam.BattleData[0,(int)GlobalParam.STRUCT.HP] <=0 ){
			GameTextShow(3);
		}else{
			GameTextShow(2);
		}
		
	}
	
	/// <summary>
	/// Opens the end-of-battle screen: the return button, the message window and the ad button
	/// check, with the button label depending on language and on whether this is a Heaven party
	/// run.
	/// </summary>
	void GAMEEND(){
		gameEndObj.SetActive(true);
		messageWindow.SetActive(true);
		adControoler.CheckGameOverAdButton();

		if(GlobalParam.langage == (int)Langage.JP){
			if(GlobalParam.HevenPartyFlg){
				gameEndObj.GetComponentInChildren<UILabel>().text = "ヴァルハラへ\n戻る";
				// The Japanese Heaven label has two lines, so its font is set to 40 to fit.
				gameEndObj.GetComponentInChildren<UILabel>().fontSize = 40;
			}else{
				gameEndObj.GetComponentInChildren<UILabel>().text = "村へ戻る";
			}
		}else{
			if(GlobalParam.HevenPartyFlg){
				gameEndObj.GetComponentInChildren<UILabel>().text = "Return to Valhalla";
			}else{
				gameEndObj.GetComponentInChildren<UILabel>().text = "Return to village";
			}
		}
        int messageNum = 0;
        if(GlobalParam.eventBossBattleFlg){
            messageNum = 1;
        }
		// Message 1 is sent for event boss battles and 0 otherwise; the skill buttons are hidden
		// so no ultimate can start on the end screen.
		messageWindow.SendMessage("ShowMessage",messageNum);
		skillButtonObj.SetActive(false);
	}

	void ShowGameStartText(){
		// Fades the start banner out by reversing its alpha tween; StartTextHide deactivates it
		// one second later.
		GameStartText.GetComponent<TweenAlpha>().PlayReverse();
		Invoke("StartTextHide",1f);
	}

	void StartTextHide(){
		GameStartText.SetActive(false);
	}



	
	/// <summary>
	/// Shows the damage effect.
	/// </summary>
	/// <param name="targetDataIndex">Target data index.</param>
	/// <param name="effectNum">Effect number.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="subEffectID">Sub effect I.</param>
	public void ShowDamageEffect(int targetDataIndex,int effectNum,long damage,int subEffectID,bool criticalFlg){
		// Floating text comes first; a damage of -1 stands for a miss and is shown as "Miss".
		InstanceTextObj(targetDataIndex,damage,false,criticalFlg);
		// The per-target effect is drawn only when an effect is given and no sub effect is set;
		// sub effects at the fixed BigEffPos spots are drawn through ShowEffect directly.
		if(effectNum != -1 && subEffectID == -1){
			ShowEffect(targetDataIndex,effectNum,subEffectID);
		}

		// Only real damage reaches the sprite's HitDamage; a miss plays sound 30 instead.
		if(damage != -1){
			battleControler.spriteControolor[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].HitDamage(damage);
		}else{
			soundControoler.SoundPlay(30);//未記入のダメージスキルを使ったときMiss表示
		}
	}

	public void ShowHealEffect(int targetDataIndex,int effectNum,int healPoint){
		// Low-effect mode skips the particles but still shows the number and plays the sound.
		if(!GlobalParam.lowEffectFlg){
			// Heal particles (HitEff entry 14) sit 0.8 units below the target's stored position.
			Vector3 effpos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y-0.8f,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].z);
			GameObject eff = Instantiate(HitEff[14],effpos,HitEff[14].transform.rotation) as GameObject;
			Destroy(eff,1.5f);
		}

		InstanceTextObj(targetDataIndex,healPoint,true,false);
		soundControoler.SoundPlay(14);
	}



	public void ShowRezarectionEffect(int targetDataIndex,int effectNum,int healPoint){

		if(!GlobalParam.lowEffectFlg){
			Vector3 effpos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y-0.8f,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].z);
			// Revival uses HitEff entry 40 at the same lowered spot as a heal.
			GameObject eff = Instantiate(HitEff[40],effpos,HitEff[40].transform.rotation) as GameObject;
			Destroy(eff,1.5f);
		}
		InstanceTextObj(targetDataIndex,healPoint,true,false);
		soundControoler.SoundPlay(14);
		
		// Revival text sits at the target's height with z = -1, the same depth used for damage
		// numbers, and disappears after 1.5 s.
		Vector3 Txtpos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y,-1);

		GameObject TxtObj = Instantiate(skillText,Txtpos,this.skillText.transform.rotation) as GameObject;
		if(GlobalParam.langage == (int)Langage.JP){
			TxtObj.GetComponent<TextMesh>().text = "リザレクト";
		}else{
			TxtObj.GetComponent<TextMesh>().text = "Revival";
		}
		TxtObj.GetComponent<TextMesh>().color = RezarectionColor;
		Destroy(TxtObj,1.5f);
	}
	
	private void InstanceTextObj(int targetDataIndex,long damage,bool healFlg,bool criticalFlg){
		// A display index of -1 means the slot has no sprite, so no text is spawned for it.
		int charaSpriteIndex = (int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO];

		if(charaSpriteIndex != -1){
			Vector3 pos = new Vector3(GlobalParam.targetObjPos[charaSpriteIndex].x,GlobalParam.targetObjPos[charaSpriteIndex].y,-1);
			if(healFlg){
				// Heal text reuses the damage prefab's rotation so both kinds of number face the
				// same way.
				GameObject damageObj = Instantiate(HealText,pos,this.DamageText.transform.rotation) as GameObject;
				damageObj.GetComponent<TextMesh>().text = damage.ToString();
			}else{
				GameObject damageObj = Instantiate(this.DamageText,pos,this.DamageText.transform.rotation) as GameObject;
				damageObj.GetComponent<TextMesh>().text = damage == -1 ? "Miss" : damage.ToString();

				// Critical hits recolour the number and scale it by 1.4.
				if(criticalFlg){
					damageObj.GetComponent<TextMesh>().color = this.CriticalDamageColor;
					damageObj.transform.localScale *= 1.4f;
				}
			}
		}
	}

	void ShowComboCount(){
		// Single hits get no label; from the second hit the label slides in once and then only its
		// number, pulse and size change.
		if(GlobalParam.comboNum >1){
			if(comboEndFlg){
				comboLabelObj.SetActive(true);
				comboLabelObj.GetComponent<TweenPosition>().PlayForward();
				comboEndFlg = false;
			}
			comboLabel.text = GlobalParam.comboNum.ToString();
			comboLabel.GetComponent<Animation>().Play();

			// Font grows with the count: 2 to 4 use 40, 5 to 9 use 50, and so on up to 95 at 50 or
			// more.
			if(GlobalParam.comboNum >=50){
				comboLabel.fontSize = 95;
			}else if(GlobalParam.comboNum >=30){
				comboLabel.fontSize = 80;
			}else if(GlobalParam.comboNum >=25){
				comboLabel.fontSize = 75;
			}else if(GlobalParam.comboNum >=20){
				comboLabel.fontSize = 70;
			}else if(GlobalParam.comboNum >=15){
				comboLabel.fontSize = 65;
			}else if(GlobalParam.comboNum >=10){
				comboLabel.fontSize = 60;
			}else if(GlobalParam.comboNum >=5){
				comboLabel.fontSize = 50;
			}else{
				comboLabel.fontSize = 40;
			}

		}
		// Cancelling the pending timers makes each new hit restart the timeout, so the combo ends
		// waitTime seconds after the last hit.
		CancelInvoke("BackComboText");
		CancelInvoke("HideComboText");

		// waitTime = 1.0 − combo × 0.025, floored at 0.5: combo 8 gives 0.8 s, and combo 20 or
		// more always gives 0.5 s.
		var waitTime = 1.0f-GlobalParam.comboNum*0.025f;
		if(waitTime<0.5f){
			waitTime = 0.5f;
		}

		Invoke("BackComboText",waitTime);
		tmpComboNum = GlobalParam.comboNum;
	}

	/// <summary>
	/// Ends a combo: slides the label out, pays a bonus for 5 or more hits, and resets both combo
	/// counters.
	/// </summary>
	public void BackComboText(){
		comboEndFlg = true;
		comboLabelObj.GetComponent<TweenPosition>().PlayReverse();
		CancelInvoke("HideComboText");
		Invoke("HideComboText",0.5f);
		if(GlobalParam.comboNum >=5){	
			getComboBunasLabel.gameObject.SetActive(true);
			getComboBunasLabel.GetComponent<TweenPosition>().PlayForward();
			// Bonus = base soul + base × combo / 100 in integer maths: base 200 and combo 12 give
			// 200 + 24 = 224.
			long getComboBuans = GetState.GetDefaltGetSoul(GlobalParam.StartMissionID) + GetState.GetDefaltGetSoul(GlobalParam.StartMissionID)*GlobalParam.comboNum/100;
			// Tier multipliers: 5–9 ×1, 10–14 ×3, 15–19 ×6, 20–24 ×8, 25–29 ×10, 30–49 ×14, 50 and
			// above ×18; so 224 at combo 12 becomes 672.
			if(GlobalParam.comboNum >=50){
				getComboBuans = getComboBuans*18;
			}else if(GlobalParam.comboNum >=30){
				getComboBuans = getComboBuans*14;
			}else if(GlobalParam.comboNum >=25){
				getComboBuans = getComboBuans*10;
			}else if(GlobalParam.comboNum >=20){
				getComboBuans = getComboBuans*8;
			}else if(GlobalParam.comboNum >=15){
				getComboBuans = getComboBuans*6;
			}else if(GlobalParam.comboNum >=10){
				getComboBuans = getComboBuans*3;
			}else if(GlobalParam.comboNum >=5){
				getComboBuans = getComboBuans*1;
			}

			getComboBunasLabel.text = getComboBuans.ToString();
			// Adding to getGold is enough for the HUD: Update sees the gap and AddGold counts the
			// display up.
			GlobalParam.getGold += getComboBuans;

			CancelInvoke("HideGetComboBunasText");
			CancelInvoke("HideGetComboBunasStart");
			// The bonus label starts sliding out after one second and is deactivated 0.3 s after
			// that.
			Invoke("HideGetComboBunasStart",1.0f);
		}
		GlobalParam.comboNum = 0;
		tmpComboNum = 0;
	}

	void HideComboText(){
		comboLabelObj.SetActive(false);
	}
	
	void HideGetComboBunasStart(){
		getComboBunasLabel.GetComponent<TweenPosition>().PlayReverse();
		Invoke("HideGetComboBunasText",0.3f);
	}
	
	void HideGetComboBunasText(){
		getComboBunasLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Torejyars the show.
	/// </summary>
	/// <param name="rearty">Rearty.</param>
	/// <param name="dropFlg">If set to <c>true</c> Drop flg.</param>
	public void TorejyarBoxShow(int rearty,bool dropFlg,int targetIndex){
		
			// Spawns one chest under the UI panel; a targetIndex of -1 places it at world origin,
			// otherwise at the target's default position and sprite depth.
			GameObject torejarBoxInstance  = Instantiate(torejarBox) as GameObject;
			torejarBoxInstance.transform.parent = UIPanel.gameObject.transform;

			if(targetIndex == -1){
				torejarBoxInstance.transform.position = Vector3.zero;
			}else{
				torejarBoxInstance.transform.position = new Vector3(GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],0],GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],1],GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],2]);
				torejarBoxInstance.GetComponent<UISprite>().depth = battleControler.spriteControolor[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponent<UISprite>().depth;
			}
		
			// Scale is reset after re-parenting, because re-parenting keeps the world scale and
			// would shrink or grow the chest inside the panel.
			torejarBoxInstance.transform.localScale = new Vector3(1,1,1);
			// The chest receives its rarity and the view and sound references before
			// InstanceTrejyrBox runs, which reads them.
			torejarBoxInstance.GetComponent<TorejyarBox>().dropRearity = rearty;
			torejarBoxInstance.GetComponent<TorejyarBox>().battleVier = this;
			torejarBoxInstance.GetComponent<TorejyarBox>().soundControoler = this.soundControoler;
		
			torejarBoxInstance.GetComponent<TorejyarBox>().InstanceTrejyrBox(true,true);
		
			
	}


	/// <summary>
	/// Heals the item show.
	/// </summary>
	/// <returns>The item show.</returns>
	public int HealItemShow(){
		
		// Roll 0–99: item 0 takes 40%, item 1 20%, and items 2 to 5 take 10% each; the last test
		// always passes because Range's upper bound is exclusive.
		int rangeNum  = Random.Range(0,100);
		int itemID = 0;
		if(rangeNum < 40){
			itemID = 0;
		}else if(rangeNum < 60){
			itemID = 1;
		}else if(rangeNum < 70){
			itemID = 2;
		}else if(rangeNum < 80){
			itemID = 3;
		}else if(rangeNum < 90){
			itemID = 4;
		}else if(rangeNum < 100){
			itemID = 5;
		}
		
		
		GameObject healItemInstance  = Instantiate(healItem) as GameObject;
		healItemInstance.transform.parent = UIPanel.gameObject.transform;
		healItemInstance.transform.position = Vector3.zero;
		
		healItemInstance.transform.localScale = new Vector3(1,1,1);
		healItemInstance.GetComponent<HealItem>().itemID = itemID;
		healItemInstance.GetComponent<HealItem>().battleView = this;
		healItemInstance.GetComponent<HealItem>().InstancePlate();
		
		// The rolled ID is returned to the caller; the plate itself was spawned at world origin.
		return itemID;
	}

	/// <summary>
	/// Applies the item with the ID from HealItemShow to every living member and sets the text
	/// window message.
	/// </summary>
	public void ShowGetEventItem(int itemID){

		int HealNum = 0;

		switch(itemID){
		case 0:
			if(GlobalParam.langage == (int)Langage.JP){
				textWindow.GetComponentInChildren<UILabel>().text = "HPが少し回復した！";
			}else{
				textWindow.GetComponentInChildren<UILabel>().text = "Your HP recovered slightly!";
			}

			for(var i=0;i<GlobalParam.maxPartyNum;i++){
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > 0){
						// Heal = 15% of max HP (40% for item 1, 65% for item 2) plus the recovery
						// bonus percent: max HP 1000 and bonus 20 give 150 + 30 = 180, clamped to
						// max HP.
						HealNum = (int)(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX]*0.15f);
						HealNum = HealNum + HealNum * GlobalParam.addRecoverBunas[i]/100;
						GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] += HealNum;
						if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX]){
							GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX];
						}
						
						// The number shown is the computed heal, not the amount left after
						// clamping at max HP.
						ShowHealEffect(i,14,HealNum);
				}
			}
			break;
		case 1:
			if(GlobalParam.langage == (int)Langage.JP){
				textWindow.GetComponentInChildren<UILabel>().text = "HPが回復した！";
			}else{
				textWindow.GetComponentInChildren<UILabel>().text = "Your HP recovered!";
			}
			for(var i=0;i<GlobalParam.maxPartyNum;i++){
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > 0){
						HealNum = (int)(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX]*0.40f);
						HealNum = HealNum + HealNum * GlobalParam.addRecoverBunas[i]/100;
						GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] += HealNum;
						if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX]){
							GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX];
						}
						
						ShowHealEffect(i,14,HealNum);
				}
			}
			break;
		case 2:
			if(GlobalParam.langage == (int)Langage.JP){
				textWindow.GetComponentInChildren<UILabel>().text = "HPが大きく回復した！";
			}else{
				textWindow.GetComponentInChildren<UILabel>().text = "Your HP recovered greatly!";
			}

			for(var i=0;i<GlobalParam.maxPartyNum;i++){ 
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > 0){
						HealNum = (int)(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX]*0.65f);
						HealNum = HealNum + HealNum * GlobalParam.addRecoverBunas[i]/100;
						GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] += HealNum;
						if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX]){
							GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX];
						}
						
						ShowHealEffect(i,14,HealNum);
				}
			}
			break;
		case 3:
			// One random amount from 2.0 to 7.5 is rolled and given to every living member alike.
			float tpNum = Random.Range(2.0f,7.5f);
			for(var i=0;i<GlobalParam.maxPartyNum;i++){ 
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > 0){
						GlobalParam.nowTP[i] += tpNum;
						if(GlobalParam.nowTP[i] > (float)GlobalParam.MaxTP[i]){
							GlobalParam.nowTP[i] = (float)GlobalParam.MaxTP[i];
						}

						ShowEffect(i,28,-1);
						// A member filled by the item lights its skill button at once instead of
						// waiting for the next charge tick.
						if(GlobalParam.nowTP[i] >= GlobalParam.MaxTP[i]){
							GlobalParam.nowTP[i] = GlobalParam.MaxTP[i];
							SkillStanbyCheck();
						}
						playerTpBar[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].value = GlobalParam.nowTP[i]/(float)GlobalParam.MaxTP[i];
				}
			}


			if(GlobalParam.langage == (int)Langage.JP){
				textWindow.GetComponentInChildren<UILabel>().text = "アルティメットゲージが増加した！";
			}else{
				textWindow.GetComponentInChildren<UILabel>().text = "Ultimate Gauge increased!";
			}

			break;
		case 4:
			if(GlobalParam.langage == (int)Langage.JP){
				textWindow.GetComponentInChildren<UILabel>().text = "[ff0011]毒薬だった・・・[-]";
			}else{
				textWindow.GetComponentInChildren<UILabel>().text = "[ff0011]It was poison...[-]";
			}

			for(var i=0;i<GlobalParam.maxPartyNum;i++){ 
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > 0){
						// Poison takes 20% of max HP but never kills: any result at or below 0 is
						// set to 1 HP.
						HealNum = (int)(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP_MAX]*0.20f);
						GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] -= HealNum;
						if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] <= 0){
							GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] = 1;
						}

						ShowEffect(i,15,-1);
				}
			}
			break;
		case 5:

			if(GlobalParam.langage == (int)Langage.JP){
				textWindow.GetComponentInChildren<UILabel>().text = "[ff0011]アルティメットゲージが減少した・・・[-]";
			}else{
				textWindow.GetComponentInChildren<UILabel>().text = "[ff0011]Ultimate Gauge decreased...[-]";
			}

			// One random loss from 2.0 to 6.5 TP for every living member, floored at 0.
			var reduceTP = Random.Range(2.0f,6.5f);
			for(var i=0;i<GlobalParam.maxPartyNum;i++){ 
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > 0){
						GlobalParam.nowTP[i] -= reduceTP;
						if(GlobalParam.nowTP[i] < 0){
							GlobalParam.nowTP[i] = 0;
						}

						ShowEffect(i,15,-1);
						playerTpBar[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].value = GlobalParam.nowTP[i]/(float)GlobalParam.MaxTP[i];
				}
			}
			break;

		}

	}
	
	public void ShowGetExp(long getExp,int targetIndex){
		// Exp text spawns at the target's position and is destroyed after 2 s.
		Vector3 pos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].z);
		GameObject expTextObj = Instantiate(GetEXPText,pos,this.DamageText.transform.rotation) as GameObject;
		
		Destroy(expTextObj,2);
		
		expTextObj.GetComponent<TextMesh>().text = "Exp +"+getExp;
	}
	public void ShowSkillText(int targetDataIndex,int skillID,bool UltimateFlg){
		// Skill name appears 0.5 units below the target; ultimates use their own text prefab and
		// both vanish after 1.5 s.
		Vector3 skillTextPos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y-0.5f,-1);
		
		GameObject skillUseText;
		if(UltimateFlg){
			skillUseText = Instantiate(ultimeteSkillText,skillTextPos,this.skillText.transform.rotation) as GameObject;
		}else{
			skillUseText = Instantiate(skillText,skillTextPos,this.skillText.transform.rotation) as GameObject;
		}
		if(GlobalParam.langage == (int)Langage.JP){
			skillUseText.GetComponent<TextMesh>().text = SkillData.SkillNameJp[skillID];
		}else{
			skillUseText.GetComponent<TextMesh>().text = SkillData.SkillNameEn[skillID];
		}
		Destroy(skillUseText,1.5f);
	}

	/// <summary>
	/// Shows the skill effect.
	/// </summary>
	/// <param name="dataIndex">Data index.</param>
	/// <param name="effectNum">Effect number.</param>
	/// <param name="skillType">Skill type.</param>
	/// <param name="skillID">Skill I.</param>
	public void ShowSkillEffect(int dataIndex,int effectNum,int skillType,int skillID){

		// Maps a skill action type to state icons on the target's sprite; combined buffs and
		// debuffs show two icons, and types not listed here show nothing.
		int charaSpriteIndex = (int)GlobalParam.BattleData[dataIndex,(int)GlobalParam.STRUCT.TARGETINFO];

		switch (skillType){
		case (int)SkillActionType.Buff_Atk:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(0);
			break;

		case (int)SkillActionType.Debuff_Atk:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(1);
			break;

		case (int)SkillActionType.Buff_Def:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(2);
			break;

		case (int)SkillActionType.Debuff_Def:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(3);
			break;

		case (int)SkillActionType.Debuff_AtkDef:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(1);
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(3);
			break;
		case (int)SkillActionType.Paralysis:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(6);
			break;

		case (int)SkillActionType.Confusion:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(7);
			break;

		case (int)SkillActionType.Seal:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(8);
			break;
		case (int)SkillActionType.Poison:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(9);
			break;
		case (int)SkillActionType.Buff_DefRecovery:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(2);
			break;
		case 17:
			break;
		case (int)SkillActionType.Stun:
			// A stun also sets the sprite's AttackAddTime to -1.5 besides showing icon 10.
			battleControler.spriteControolor[charaSpriteIndex].AttackAddTime = -1.5f;
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(10);
			break;
		case (int)SkillActionType.Recovery_Cure:
				effectNum = 4;
			break;
		case 22:
			battleControler.spriteControolor[charaSpriteIndex].stateObj[8].SetActive(true);
			break;
		case (int)SkillActionType.Buff_AtkSpeed:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(4);
			break;

		case (int)SkillActionType.Buff_Atk_Def:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(0);
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(2);
			break;

		case (int)SkillActionType.Debuff_AtkSpeed:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(5);
			break;

		case (int)SkillActionType.Buff_Atk_AtkSpeed:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(0);
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(4);
			break;

		case (int)SkillActionType.Debuff_Atk_AtkSpeed:
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(1);
			battleControler.spriteControolor[charaSpriteIndex].ShowStateIcon(5);
			break;
		}

	}

	/// <summary>
	/// Starts the cut-in: switching both steps to SKILLPLAY stops TP charging, auto skills and the
	/// skill buttons, which all require BATTLE, until HideSkillEffect switches back.
	/// </summary>
	public void StartUltimateSkill(int skillUseIndex,int skillId){
		GlobalParam.nextStep = GlobalParam.STEP.SKILLPLAY;
		GlobalParam.nowStep = GlobalParam.STEP.SKILLPLAY;
		timeScalSpeed = Time.timeScale;
		int charaSpriteIndex = (int)GlobalParam.BattleData[skillUseIndex,(int)GlobalParam.STRUCT.TARGETINFO];

		uitimateWindow[0].SetActive(true);
		// Both cut-in windows are placed at the user's tween Y position plus 80, keeping the x and
		// z of the tween setup.
		uitimateWindow[0].GetComponent<TweenPosition>().from = new Vector3(uitimateWindow[0].GetComponent<TweenPosition>().from.x,UnitData.TweenMovePos[charaSpriteIndex,1]+80,uitimateWindow[0].GetComponent<TweenPosition>().from.z);
		uitimateWindow[0].GetComponent<TweenPosition>().to = new Vector3(uitimateWindow[0].GetComponent<TweenPosition>().to.x,UnitData.TweenMovePos[charaSpriteIndex,1]+80,uitimateWindow[0].GetComponent<TweenPosition>().to.z);
		uitimateWindow[0].GetComponent<TweenPosition>().ResetToBeginning();
		uitimateWindow[0].GetComponent<TweenScale>().ResetToBeginning();
		uitimateWindow[0].GetComponent<TweenScale>().Play();
		
		uitimateWindow[1].SetActive(true);
		uitimateWindow[1].GetComponent<TweenPosition>().from = new Vector3(uitimateWindow[1].GetComponent<TweenPosition>().from.x,UnitData.TweenMovePos[charaSpriteIndex,1]+80,uitimateWindow[1].GetComponent<TweenPosition>().from.z);
		uitimateWindow[1].GetComponent<TweenPosition>().to = new Vector3(uitimateWindow[1].GetComponent<TweenPosition>().to.x,UnitData.TweenMovePos[charaSpriteIndex,1]+80,uitimateWindow[1].GetComponent<TweenPosition>().to.z);
		uitimateWindow[1].GetComponent<TweenPosition>().ResetToBeginning();
		uitimateWindow[1].GetComponent<TweenPosition>().Play();

		skillBack.SetActive(true);
		// The effect camera and HP panel are hidden during the cut-in and restored by
		// HideSkillEffect.
		effCamera.SetActive(false);
		HPPanel.SetActive(false);

		if(!GlobalParam.lowEffectFlg){
			GameObject eff = Instantiate(ultimateSkillUseEff,GlobalParam.targetObjPos[charaSpriteIndex],this.DamageText.transform.rotation) as GameObject;
			Destroy(eff,1.0f);
		}

		soundControoler.SoundPlay(18);

		battleControler.spriteControolor[GlobalParam.BattleData[skillUseIndex,(int)GlobalParam.STRUCT.TARGETINFO]].UltimateCharaSpriteShow();

		if(GlobalParam.langage == (int)Langage.JP){
			uitimateWindow[1].GetComponentInChildren<UILabel>().text = SkillData.SkillNameJp[skillId];
		}else{
			uitimateWindow[1].GetComponentInChildren<UILabel>().text = SkillData.SkillNameEn[skillId];
		}

		// Every other occupied slot drops 10 in sprite depth so the user is drawn on top;
		// HideSkillEffect resets them all to their default depth.
		for(var i=0;i<battleControler.spriteControolor.Length;i++){
			if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.ENEMYID] != -1 && skillUseIndex != i){
				battleControler.spriteControolor[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponent<UISprite>().depth -= 10;
			}
		}



		ultimateSkillRinkTime = 1.5f;
		// Ultimates started within 1.5 s of each other chain: the second shows "x1.2", the third
		// "x1.4" and any further one "x1.8".
		GlobalParam.ultimateRinkNum ++;
		if(GlobalParam.ultimateRinkNum > 1){
			ultimateRinkLabel.SetActive(true);
			ultimateRinkLabel.GetComponent<TweenPosition>().ResetToBeginning();
			ultimateRinkLabel.GetComponent<TweenPosition>().Play();
			if(GlobalParam.langage == (int)Langage.JP){
				ultimateRinkLabel.GetComponent<UILabel>().text = "アルティメットリンク x";
			}else{
				ultimateRinkLabel.GetComponent<UILabel>().text = "Ultimate Link x";
			}
			switch(GlobalParam.ultimateRinkNum){
			case 0:
				break;
			case 1:
				break;
			case 2:
				ultimateRinkLabel.GetComponent<UILabel>().text += "1.2";
				break;
			case 3:
				ultimateRinkLabel.GetComponent<UILabel>().text += "1.4";
				break;
			default:
				ultimateRinkLabel.GetComponent<UILabel>().text += "1.8";
				break;
			}
		}

		ultimateSkillUserIndex = skillUseIndex;
		// Cancelling first means overlapping starts run one hide, which fires the ultimate of the
		// last slot saved.
		CancelInvoke("HideSkillEffect");
		Invoke("HideSkillEffect",0.1f);
	}

	/// <summary>
	/// Ends the cut-in, restores the HUD, time scale and depths, then actually fires the saved
	/// user's ultimate and returns to BATTLE.
	/// </summary>
	void HideSkillEffect(){
		uitimateWindow[0].SetActive(false);
		uitimateWindow[1].SetActive(false);
		skillBack.SetActive(false);
		effCamera.SetActive(true);
		HPPanel.SetActive(true);
		Time.timeScale = timeScalSpeed;
		
		for(var i=0;i<battleControler.spriteControolor.Length;i++){
			if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.ENEMYID] != -1){
				battleControler.spriteControolor[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponent<UISprite>().depth = battleControler.spriteControolor[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].defaltDethpe;
			}

		}
		
		// DoUltimateSkill runs only here for manual use, so the cut-in must start through
		// StartUltimateSkill for the skill to happen.
		battleControler.spriteControolor[GlobalParam.BattleData[ultimateSkillUserIndex,(int)GlobalParam.STRUCT.TARGETINFO]].DoUltimateSkill();
		battleControler.spriteControolor[GlobalParam.BattleData[ultimateSkillUserIndex,(int)GlobalParam.STRUCT.TARGETINFO]].UltimateCharaSpriteShowOff();

		SkillStanbyCheck();

		GlobalParam.nowStep = GlobalParam.STEP.BATTLE;
	}

	public void GetTorejyar(int targetIndex){
		
		soundControoler.SoundPlay(16);
		CancelInvoke("HideTextWindow");
		CancelInvoke("NoGetTextWindow");
		
		// Roll 0–9999: below 7500 gives rarity 0 (75%), below 9500 rarity 1 (20%), the rest rarity
		// 2 (5%).
		int rangeNum  = Random.Range(0,10000);
		int rearty = 0;
		if(7500 > rangeNum){
			rearty = 0;
			
		}else if(9500 > rangeNum){
			rearty = 1;
		}else{
			rearty = 2;
		}

		// The chest animation always plays; whether it is kept depends on the carry limit checked
		// below.
		TorejyarBoxShow(rearty,false,targetIndex);

		textWindow.SetActive(true);
		textWindow.GetComponent<TweenScale>().ResetToBeginning();
		textWindow.GetComponent<TweenScale>().PlayForward();
		if(GlobalParam.langage == (int)Langage.JP){
			textWindow.GetComponentInChildren<UILabel>().text = "宝箱を見つけた！";
		}else{
			textWindow.GetComponentInChildren<UILabel>().text = "Found a treasure chest!";
		}
		// A chest is counted only while the three counts together are below maxHaveTorejyar;
		// otherwise the message is replaced after 1.5 s by the "too many chests" text.
		if(GlobalParam.getTorejyarBox1 + GlobalParam.getTorejyarBox2 + GlobalParam.getTorejyarBox3 < GlobalParam.maxHaveTorejyar ){
			if(rearty == 0){
				GlobalParam.getTorejyarBox1 ++;
				getTorejyarNum[0].text = "x"+GlobalParam.getTorejyarBox1;
			}else if(rearty == 1){
				GlobalParam.getTorejyarBox2 ++;
				getTorejyarNum[1].text = "x"+GlobalParam.getTorejyarBox2;
			}else{
				GlobalParam.getTorejyarBox3 ++;
				getTorejyarNum[2].text = "x"+GlobalParam.getTorejyarBox3;
			}

			Invoke("HideTextWindow",1.5f);
		}else{
			Invoke("NoGetTextWindow",1.5f);
		}
	}
	
	public void GetSpecialTorejyar(int targetIndex){

		soundControoler.SoundPlay(5);
		CancelInvoke("HideTextWindow");

		// The special item spawns at the target's default position; its first child sprite takes
		// the target's depth and the second one less, so it sits just behind.
		GameObject SPItemInstance  = Instantiate(SPItemObj) as GameObject;
		SPItemInstance.transform.parent = UIPanel.gameObject.transform;
		SPItemInstance.transform.position = new Vector3(GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],0],GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],1],GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],2]);
		UISprite[] uiSprites = SPItemInstance.GetComponentsInChildren<UISprite>();
		uiSprites[0].depth = battleControler.spriteControolor[GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponent<UISprite>().depth;
		uiSprites[1].depth = battleControler.spriteControolor[GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponent<UISprite>().depth -1;
		
		SPItemInstance.transform.localScale = new Vector3(1,1,1);
		// 進化の秘薬
		textWindow.SetActive(true);
		textWindow.GetComponent<TweenScale>().ResetToBeginning();
		textWindow.GetComponent<TweenScale>().PlayForward();
		if(GlobalParam.langage == (int)Langage.JP){
			textWindow.GetComponentInChildren<UILabel>().text = "[54ffa4]進化の秘薬[-]を見つけた！"; 
		}else{
			textWindow.GetComponentInChildren<UILabel>().text = "Found a [54ffa4]Potion of Evolution[-]!"; 
		}
		
		Invoke("HideTextWindow",1.5f);


		// The special item count has no cap here, unlike chests.
		GlobalParam.getSPItemNum ++;
		SPItemLabelObj.SetActive(true);
		SPItemLabelObj.GetComponentInChildren<UILabel>().text = "x"+GlobalParam.getSPItemNum;

	}

	void NoGetTextWindow(){
		

		if(GlobalParam.langage == (int)Langage.JP){
			textWindow.GetComponentInChildren<UILabel>().text = "しかしこれ以上宝箱を持てなかった！"; 
		}else{
			textWindow.GetComponentInChildren<UILabel>().text = "But you have too many chests already!"; 
		}
		// The replacement message stays 1.5 s before the window closes.
		Invoke("HideTextWindow",1.5f);
	}
	
	public void GetItemShow(int itemID,int rearty){
		
		textWindow.SetActive(true);
		textWindow.GetComponent<TweenScale>().ResetToBeginning();
		textWindow.GetComponent<TweenScale>().PlayForward();
		
		Invoke("HideTextWindow",1.5f);
	}

	void HideTextWindow(){
		textWindow.SetActive(false);
	}

	/// <summary>
	/// Shows the effect.
	/// </summary>
	/// <param name="targetDataIndex">Target data index.</param>
	/// <param name="effectID">Effect I.</param>
	/// <param name="subEffectID">Sub effect I.</param>
	public void ShowEffect(int targetDataIndex,int effectID,int subEffectID){

		if(!GlobalParam.lowEffectFlg){
			if(effectID == -1){
				Vector3 effpos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y-0.8f,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].z);
				GameObject deadEffectObj = Instantiate(deadEff,effpos,deadEff.transform.rotation) as GameObject;
				Destroy(deadEffectObj,1);
			}else if(subEffectID != -1){
				GameObject eff = Instantiate(HitEff[effectID],new Vector3(BigEffPos[subEffectID,0],BigEffPos[subEffectID,1],BigEffPos[subEffectID,2]),HitEff[effectID].transform.rotation) as GameObject;
				Destroy(eff,1.0f);
			}else{
				Vector3 effpos;
				// Column 0 of the effect table decides placement: 1 drops the effect 0.8 units
				// below the target, anything else uses the target's position as is.
				if(QuestData.effectDatas[effectID,0] == 1){
					effpos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y-0.8f,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]].z);
				}else{
					effpos = GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetDataIndex,(int)GlobalParam.STRUCT.TARGETINFO]];
				}
				GameObject eff = Instantiate(HitEff[effectID],effpos,HitEff[effectID].transform.rotation) as GameObject;
				Destroy(eff,1.0f);
			}
		}else{
			// In low-effect mode only a sound marks a hit, and the death effect gets nothing.
			if(effectID != -1){
				soundControoler.SoundPlay(2);
			}
		}
	}
	
	/// <summary>
	/// Splits goldNum into coin objects, each pass taking the largest of the denominations 1, 2, 4,
	/// 8, 16, 24, 36, 50, 100, 200, 500, 1000 that does not exceed the rest.
	/// </summary>
	public void InstantiateGold(long goldNum,int targetIndex){
		
		if(!GlobalParam.lowEffectFlg){
			int flag = 0;

			int coinType = 0;
			int coinCount = 0;
			do{
				// Once the amount reaches 0 this branch keeps adding type 1 coins and drives
				// goldNum below 0, which is how the minimum of five coins is met.
				if(goldNum<2){
					goldNum--;
					coinType = 1;
				}else if(goldNum<4){
					goldNum -= 2;
					coinType = 2;
				}else if(goldNum<8){
					goldNum -= 4;
					coinType = 3;
				}else if(goldNum<16){
					goldNum -= 8;
					coinType = 4;
				}else if(goldNum<24){
					goldNum -= 16;
					coinType = 5;
				}else if(goldNum<36){
					goldNum -= 24;
					coinType = 6;
				}else if(goldNum<50){
					goldNum -= 36;
					coinType = 7;
				}else if(goldNum<100){
					goldNum -= 50;
					coinType = 8;
				}else if(goldNum<200){
					goldNum -= 100;
					coinType = 9;
				}else if(goldNum<500){
					goldNum -= 200;
					coinType = 10;
				}else if(goldNum<1000){
					goldNum -= 500;
					coinType = 11;
				}else{
					goldNum -= 1000;
					coinType = 12;
				}
				
				Vector3 pos = new Vector3(GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].x,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].y,GlobalParam.targetObjPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO]].z);
				GameObject goldObjInstantiate = Instantiate(goldObj,pos,goldObj.transform.rotation) as GameObject;
				goldObjInstantiate.GetComponent<GoldCoin>().soundController = soundControoler;
				// The coin gets the sound controller before GetGolgType is sent, so it can play
				// sounds as soon as it is set up.
				goldObjInstantiate.SendMessage("GetGolgType",coinType);
				
				coinCount++;
			}while(goldNum>0 || coinCount < 5);
		}else{
			soundControoler.SoundPlay(10);
		}
	}

	void AddGold(){
		// Step size grows with the gap so any total settles within a few frames: a gap of 350
		// moves 50 per frame until under 100, then 5, then 1, ending exact.
		long tmpGoldAll = GlobalParam.getGold-tmpGetGold;
		
		if(tmpGoldAll>0){
			if(tmpGoldAll<10){
				tmpGetGold += 1;
				
			}else if(tmpGoldAll<100){
				tmpGetGold += 5;
				
			}else if(tmpGoldAll<1000){
				tmpGetGold += 50;
				
				
			}else if(tmpGoldAll<10000){
				tmpGetGold += 500;
			}else{
				tmpGetGold += 5000;
			}
			
		}else if(tmpGoldAll<0){
			if(tmpGoldAll>-10){
				tmpGetGold -= 1;
				
			}else if(tmpGoldAll>-100){
				tmpGetGold -= 5;
				
			}else if(tmpGoldAll>-1000){
				tmpGetGold -= 50;
				
				
			}else if(tmpGoldAll>-10000){
				tmpGetGold -= 500;
				
			}else{
				tmpGetGold -= 5000;
			}
		}
		
		goldText.text = tmpGetGold.ToString();
		
	}

	public void ShowShealdText(int targetIndex,int type){

	}

	/// <summary>
	/// Replaces the main buttons window with the judge panel and starts it with the given type and
	/// -1 for its other two arguments.
	/// </summary>
	public void ShowJugeButton(int type){
		jugeButtonObj.SetActive(true);
		buttonsWindow.SetActive(false);
		jugeButtonObj.GetComponent<JugeButtonController>().InstanceJugeButton(type,-1,-1);
	}

	public void ShowStealItem(int itemID,int targetIndex){

		// The dropped item spawns at the target's default position under the UI panel at unit
		// scale, and the steal window closes 1.5 s later.
		Vector3 pos = new Vector3(GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],0],GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],1],GlobalParam.objDefaltPos[(int)GlobalParam.BattleData[targetIndex,(int)GlobalParam.STRUCT.TARGETINFO],2]);
		GameObject DropObj = Instantiate(dropItem,pos,this.DamageText.transform.rotation) as GameObject;
		DropObj.transform.parent = UIPanel.gameObject.transform;
		DropObj.transform.localScale = new Vector3(1,1,1);
		stealFlg = true;
		Invoke("HideStealWindow",1.5f);
	}

	void HideStealWindow(){
		stealItemWindow.SetActive(false);
	}

	/// <summary>
	/// Shows the skill button.
	/// </summary>
	public void ShowSkillButton(){
		
		for(var i=0;i<GlobalParam.maxPartyNum;i++){
			
			if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.SPSKILL1] != -1){
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] >0){
					if(GlobalParam.langage == (int)Langage.JP){
						// Skill 403 gets its own two-line Japanese name so it fits the button.
						if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.SPSKILL1] == 403){
							skillLabel[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].text = "セレスティアル\nストーム";
						}else{
							skillLabel[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].text = SkillData.SkillNameJp[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.SPSKILL1]];
						}
					}else{
						skillLabel[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].text = SkillData.SkillNameEn[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.SPSKILL1]];
					}
				}else{
					skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponent<UIButton>().enabled = false;
					skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponent<UIButton>().defaultColor = buttonColor[1];
					skillButton[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponentInChildren<UILabel>().text = "-";
					skillLabel[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].color = buttonColor[1];
					TPBarObj[(int)GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// Enables or greys out every ultimate button from current TP, life and status; it does nothing
	/// once the game is over or the quest is cleared.
	/// </summary>
	public void SkillStanbyCheck(){
		if(GlobalParam.nowStep != GlobalParam.STEP.GAMEOVER && GlobalParam.nowStep != GlobalParam.STEP.QUESTCLEAR){
			for(var i=0;i<GlobalParam.maxPartyNum;i++){
				if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.SPSKILL1] != -1){
					if(GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.HP] > 0){
						// Ready means alive, TP reaching MaxTP after truncation (99.9 of 100
						// counts as 99 and is not ready), no skillStopFlg on the sprite, and
						// status type neither 1 nor 3.
						if(GlobalParam.MaxTP[i] <= (int)GlobalParam.nowTP[i] && !battleControler.spriteControolor[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].skillStopFlg && GlobalParam.otherState[i,(int)GlobalParam.STATUSOTHER.STATUSTYPE] != 1 && GlobalParam.otherState[i,(int)GlobalParam.STATUSOTHER.STATUSTYPE] != 3){
							skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].enabled = true;
							skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].defaultColor = buttonColor[0];
							skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponentInChildren<UILabel>().color = buttonColor[0];

							// While the saved tutorial flag 6 is 0, every ready button also opens
							// tutorial text 6.
							if(PlayerPrefs.GetInt("TrainingTyutorealFlg6") == 0){
								battleControler.tyutorealPanel.SetActive(true);
								battleControler.tyutorealPanel.GetComponent<TyutorealControoler>().CallShowText(6);
							}
						}else{
							skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].enabled = false;
							skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].defaultColor = buttonColor[1];
							skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponentInChildren<UILabel>().color = buttonColor[1];
						}
					}else{
						skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].enabled = false;
						skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].defaultColor = buttonColor[1];
						skillButton[GlobalParam.BattleData[i,(int)GlobalParam.STRUCT.TARGETINFO]].GetComponentInChildren<UILabel>().color = buttonColor[1];
					}
				}
			}
		}
	}

	/// <summary>
	/// Skill1s the button.
	/// </summary>
	public void Skill1Button(){
		// Button handler for party slot 0; like the three below it, it works only in BATTLE and
		// with full TP, compared as floats here rather than truncated as in SkillStanbyCheck.
		if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE){
			var skillUserIndex = 0;
			if(GlobalParam.nowTP[skillUserIndex] >= GlobalParam.MaxTP[skillUserIndex]){
				StartUltimateSkill(skillUserIndex,(int)GlobalParam.BattleData[skillUserIndex,(int)GlobalParam.STRUCT.SPSKILL1]);
			}
		}
	}
	/// <summary>
	/// Same as Skill1Button for party slot 1.
	/// </summary>
	public void Skill2Button(){
		if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE){
			var skillUserIndex = 1;
			if(GlobalParam.nowTP[skillUserIndex] >= GlobalParam.MaxTP[skillUserIndex]){
				StartUltimateSkill(skillUserIndex,(int)GlobalParam.BattleData[skillUserIndex,(int)GlobalParam.STRUCT.SPSKILL1]);
			}
		}
	}
	/// <summary>
	/// Same as Skill1Button for party slot 2.
	/// </summary>
	public void Skill3Button(){
		if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE){
			var skillUserIndex = 2;
			if(GlobalParam.nowTP[skillUserIndex] >= GlobalParam.MaxTP[skillUserIndex]){
				StartUltimateSkill(skillUserIndex,(int)GlobalParam.BattleData[skillUserIndex,(int)GlobalParam.STRUCT.SPSKILL1]);
			}
		}
	}
	/// <summary>
	/// Same as Skill1Button for party slot 3.
	/// </summary>
	public void Skill4Button(){
		if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE){
			var skillUserIndex = 3;
			if(GlobalParam.nowTP[skillUserIndex] >= GlobalParam.MaxTP[skillUserIndex]){
				StartUltimateSkill(skillUserIndex,(int)GlobalParam.BattleData[skillUserIndex,(int)GlobalParam.STRUCT.SPSKILL1]);
			}
		}
	}



}

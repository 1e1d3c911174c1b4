/*
 * Runs one dungeon outing. Start clears the per-run tallies, loads the saved party into
 * GlobalParam.BattleData and starts the first mission. Update works as a state machine on
 * GlobalParam.nowStep. In MOVE it takes one step every stepTime seconds, in BATTLE it watches the
 * live counts on both sides, and in JUGEWAIT it waits until nextStep is changed from outside this
 * class. Each step lowers Distance, checks for an event every eventStep steps, and at zero leads
 * to a boss fight or a fork choice. BattleData rows and spriteControolor entries 0 to
 * maxPartyNum-1 are the party, and the next enemyPartyNum rows are enemies. Clears are written to
 * PlayerPrefs.
 */
using UnityEngine;

//ダンジョンの進行: 移動、遭遇、戦闘、分かれ道、ボス、クリアと全滅
public class BattleControler : MonoBehaviour {

	/// <summary>
	/// Uses the same numbering as BattleData rows, so it needs maxPartyNum + enemyPartyNum entries.
	/// </summary>
	public SpriteControolor[] spriteControolor;	//0-3 味方、4-7 敵
	public BattleViwe battleView;
	public GameObject tyutorealPanel;
	public GameObject resultWindow;
	public SoundController soundControoler;

	/// <summary>
	/// This is scaled time, so at timeScale 2 one step takes 0.25 real seconds.
	/// </summary>
	float stepTime = 0.5f;	//1歩の時間
	int eventStep = 3;		//何歩ごとに遭遇を判定するか
	/// <summary>
	/// Seconds gathered toward the next step. It is reset on each step and at each mission start.
	/// </summary>
	float addTime;
	/// <summary>
	/// Steps taken since the mission began. An encounter is checked only when this is a multiple of
	/// eventStep.
	/// </summary>
	int stepCount;

	void Start () {
		// Time.timeScale is global and stays set across scene loads, so it goes back to 1 before
		// the saved speed setting is applied.
		Time.timeScale = 1f;
		if (PlayerPrefs.GetInt("PlaySpeedType") == 1) {	//設定の速さ x2 (デバッグでは x15 にもできる)
			Time.timeScale = GlobalParam.debugModeFlg && PlayerPrefs.GetInt("debugFastBattleFlg") == 1 ? 15f : 2f;
		}
		BattleFanction.Instance();
		GetState.GetPlayerStatsu();
		// Loot, combo and bonus counters start from zero on every run. GameOver zeroes the loot
		// again.
		GlobalParam.getGold = 0;
		GlobalParam.getTorejyarBox1 = 0;
		GlobalParam.getTorejyarBox2 = 0;
		GlobalParam.getTorejyarBox3 = 0;
		GlobalParam.getSPItemNum = 0;
		GlobalParam.comboNum = 0;
		GlobalParam.ultimateRinkNum = 0;
		GlobalParam.expBunas = 0;
		GlobalParam.bossFlg = false;
		GlobalParam.bonusEnemyFlg = false;
		GlobalParam.SPButtleFlg = false;
		if (GlobalParam.HevenPartyFlg) {
			// A heaven run is clamped to the last row of HevenMissionDatas, so a StartMissionID
			// past the table still selects a valid row.
			GlobalParam.MissionID = System.Math.Min(GlobalParam.StartMissionID, MissionData.HevenMissionDatas.GetLength(0) - 1);
		}
		// Revive charges are a base value plus the level of rune ability 2 times its per-level
		// value. For example, a base of 1, a per-level value of 1 and level 3 give 4.
		GlobalParam.bloodNum = FamilyItemData.FamilyItemDatas[2, 1] + PlayerPrefs.GetInt("RunePowerLevel2") * FamilyItemData.FamilyItemDatas[2, 2];
		for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
			GlobalParam.nowTP[i] = 0f;
		}
		// SetParty has to come before StartMission, because StartMission counts living members
		// from the HP written here.
		SetParty();
		StartMission();
		battleView.InstanceData();
	}

	//保存されたパーティを戦闘データに
	void SetParty(){
		int[] member = GetState.GetMissionMember(GlobalParam.HevenPartyFlg);
		for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
			// An empty slot gets ENEMYID -1 and HP 0, so StartMission neither counts it as alive
			// nor moves its sprite. TARGETINFO still points at its own row.
			if (i >= member.Length || member[i] == -1) {
				GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.ENEMYID] = -1;
				GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] = 0;
				GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.SPSKILL1] = -1;
				GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.TARGETINFO] = i;
				continue;
			}
			GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.DATAINDEX] = member[i];
			// Unit 0 is read with the normal keys even on a heaven run.
			SetActiveUnitStatsu(member[i], GlobalParam.HevenPartyFlg && member[i] != 0, i);
			// SetActiveUnitStatsu only adds the change in max HP to a unit that is already alive,
			// so full HP is set afterwards.
			GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP_MAX];
			long exp = 0;
			// EXP is stored as a string because it is a long. TryParse leaves 0 if the key is
			// missing or the value is malformed.
			long.TryParse(PlayerPrefs.GetString("unitEXP" + member[i], "0"), out exp);
			GlobalParam.HaveExp[i] = exp;
		}
	}

	//レベルアップや装備のあとの能力
	public void SetActiveUnitStatsu(int unitIndex, bool heven, int partyIndex){
		// Unit 0 has no saved level of its own. It uses the average level of the normal party.
		int level = unitIndex == 0 ? GetState.GetVarkyLevel() : PlayerPrefs.GetInt((heven ? "HevenUnitLevel" : "unitLevel") + unitIndex);
		int[] statsu = GetState.GetUnitStatsu(level, unitIndex, partyIndex, heven);
		// Computed before HP_MAX is overwritten below. For example, a max that rises from 500 to
		// 560 adds 60 to a living unit's current HP.
		long hpUp = statsu[2] - GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.HP_MAX];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.ENEMYID] = statsu[8];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.ATK] = statsu[0];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.DEF] = statsu[1];
		// A fallen unit at HP 0 stays at 0, so a stat change never revives it.
		if (GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.HP] > 0) {
			GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.HP] += hpUp;
		}
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.LEVEL] = 10;	//経験値の基準
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.WAIT] = statsu[3];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.SKILL1] = statsu[9];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.SKILL1 + 1] = statsu[10];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.SKILL1 + 2] = statsu[11];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.SPSKILL1] = statsu[6];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.ELEMENT] = 0;
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.HP_MAX] = statsu[2];
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.TARGETINFO] = partyIndex;
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.ENEMYFLG] = 0;
		GlobalParam.BattleData[partyIndex, (int)GlobalParam.STRUCT.LONGRANGE] = statsu[12];
		// The TP cap comes from statsu[4]. Start sets the matching nowTP to zero.
		GlobalParam.MaxTP[partyIndex] = statsu[4];
	}

	//ミッションの始め
	void StartMission(){
		// The encounter and enemy tables are rebuilt for every mission, including after
		// NextMission.
		QuestEventBuilder.InstanceEncountData();
		EnemyDataBuilder.InstanceEnemyData();
		ClearEnemy();
		GlobalParam.FrontMemberNum = 0;
		GlobalParam.liveMember = 0;
		for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
			spriteControolor[i].InstancesSrite();
			// Only living members count toward liveMember and start walking. Every party sprite is
			// still reset.
			if (GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] > 0) {
				GlobalParam.liveMember++;
				spriteControolor[i].CharacterMove(0);
			}
		}
		stepCount = 0;
		addTime = 0f;
		// TITLE keeps Update idle while the opening text shows. StartMove switches to MOVE 2.5
		// seconds later.
		GlobalParam.nowStep = GlobalParam.STEP.TITLE;
		GlobalParam.nextStep = GlobalParam.STEP.TITLE;
		battleView.GameTextShow(0);
		Invoke("StartMove", 2.5f);
		ShowTyutoreal(3);
	}

	//はじめてのダンジョン、戦闘、分かれ道でセフィが説明する (説明中でなければ)
	void ShowTyutoreal(int step){
		// Skipped on heaven runs, while a tutorial panel is already open, or once that step's
		// PlayerPrefs flag is nonzero. This method never sets that flag.
		if (!GlobalParam.HevenPartyFlg && !tyutorealPanel.activeSelf && PlayerPrefs.GetInt("TrainingTyutorealFlg" + step) == 0) {
			tyutorealPanel.SetActive(true);
			tyutorealPanel.GetComponent<TyutorealControoler>().CallShowText(step);
		}
	}

	void StartMove(){
		GlobalParam.nowStep = GlobalParam.STEP.MOVE;
		GlobalParam.nextStep = GlobalParam.STEP.MOVE;
	}

	void ClearEnemy(){
		for (int j = 0; j < GlobalParam.enemyPartyNum; j++) {
			// Enemy rows start right after the party. With 4 and 4 they are rows 4 to 7.
			int index = GlobalParam.maxPartyNum + j;
			GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.ENEMYID] = -1;
			GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.HP] = 0;
			GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.TARGETINFO] = index;
			spriteControolor[index].gameObject.SetActive(false);
		}
	}

	void Update () {
		switch (GlobalParam.nowStep) {
		case GlobalParam.STEP.MOVE:
			addTime += Time.deltaTime;
			if (addTime >= stepTime) {
				// The leftover time is dropped, so one frame never produces more than one step.
				addTime = 0f;
				Walk();
			}
			break;
		case GlobalParam.STEP.BATTLE:
			// A party wipe is checked before the enemy count, so if both sides reach zero in the
			// same frame the run is lost.
			if (GlobalParam.liveMember <= 0) {
				GameOver();
			} else if (GlobalParam.enemyLiveNum <= 0) {
				// Leaving BATTLE right away stops later frames from scheduling EndBattle a second
				// time.
				GlobalParam.nowStep = GlobalParam.STEP.BATTLEEND;
				GlobalParam.nextStep = GlobalParam.STEP.BATTLEEND;
				Invoke("EndBattle", 1.5f);
			}
			break;
		case GlobalParam.STEP.JUGEWAIT:
			// GAMEEND and GAMECLEAR both lead to the result window. GAMERESTART goes on to the
			// next mission. Any other value keeps waiting.
			if (GlobalParam.nextStep == GlobalParam.STEP.GAMEEND || GlobalParam.nextStep == GlobalParam.STEP.GAMECLEAR) {
				GlobalParam.nowStep = GlobalParam.nextStep;
				ShowResult();
			} else if (GlobalParam.nextStep == GlobalParam.STEP.GAMERESTART) {
				GlobalParam.nowStep = GlobalParam.STEP.GAMERESTART;
				NextMission();
			}
			break;
		}
	}

	//1歩進む
	void Walk(){
		GlobalParam.Distance--;
		stepCount++;
		// Distance is clamped at 0 before the mission ends, so it never goes negative.
		if (GlobalParam.Distance <= 0) {
			GlobalParam.Distance = 0;
			EndOfMission();
			return;
		}
		// With eventStep 3, only steps 3, 6, 9 and so on roll for an event.
		if (stepCount % eventStep != 0) {
			return;
		}
		// Results 0 and 3 start a fight, 1 shows a heal item and 2 gives treasure. Any other
		// result just keeps walking.
		switch (QuestEventBuilder.EventCheck()) {
		case 0:
			StartBattle(false);
			break;
		case 1:
			battleView.HealItemShow();
			break;
		case 2:
			battleView.GetTorejyar(-1);
			break;
		case 3:
			// The bonus flag has to be set before the fight starts. EndBattle clears it.
			GlobalParam.bonusEnemyFlg = true;
			StartBattle(false);
			break;
		}
	}

	//ミッションの終わり: ボスか分かれ道
	void EndOfMission(){
		// A boss fight follows on a heaven run or when column 3 of the mission row is not -1.
		// Otherwise the mission ends at a fork and the player chooses.
		if (GlobalParam.HevenPartyFlg || MissionData.MissionDatas[GlobalParam.MissionID, 3] != -1) {
			StartBattle(true);
		} else {
			GlobalParam.nowStep = GlobalParam.STEP.JUGEWAIT;
			GlobalParam.nextStep = GlobalParam.STEP.JUGEWAIT;
			for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
				if (GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] > 0) {
					spriteControolor[i].CharacterMove(1);
				}
			}
			MissionClear();
			battleView.GameTextShow(11);
			battleView.ShowJugeButton(0);
			ShowTyutoreal(5);
		}
	}

	//敵を並べて戦闘開始
	void StartBattle(bool boss){
		// EndBattle reads this flag to choose between QuestClear and walking on.
		GlobalParam.bossFlg = boss;
		ClearEnemy();
		GlobalParam.EnemyFrontMemberNum = 0;
		GlobalParam.enemyLiveNum = 0;
		int first = GlobalParam.maxPartyNum;
		if (boss) {
			// Escorts fill rows first+1 upward. EscortID reads column 9 plus enemyLiveNum, which
			// equals the number of escorts already placed. With two escorts, columns 9 and 10 give
			// ids and column 11 gives -1, which ends the loop.
			for (int j = 1; j < GlobalParam.enemyPartyNum; j++) {
				if (EscortID() == -1) {
					break;
				}
				EnemyDataBuilder.BuildEnemyData(first + j);
				ShowEnemy(first + j);
			}
			// The boss is placed last, in the first enemy row, so enemyLiveNum ends at the escort
			// count plus one.
			EnemyDataBuilder.BuildEnemyData(first);
			ShowEnemy(first);
			battleView.GameTextShow(4);
		} else {
			// A normal encounter takes its count from BattleFanction and fills rows from first
			// upward.
			int num = BattleFanction.GetEnemyNum();
			for (int j = 0; j < num; j++) {
				EnemyDataBuilder.BuildEnemyData(first + j);
				ShowEnemy(first + j);
			}
		}
		GlobalParam.nowStep = GlobalParam.STEP.BATTLE;
		GlobalParam.nextStep = GlobalParam.STEP.BATTLE;
		ShowTyutoreal(4);
	}

	//次の護衛の敵 (-1 は無し)
	int EscortID(){
		if (GlobalParam.HevenPartyFlg) {
			return MissionData.HevenMissionDatas[GlobalParam.MissionID, 9 + GlobalParam.enemyLiveNum];
		}
		return MissionData.MissionDatas[GlobalParam.MissionID, 9 + GlobalParam.enemyLiveNum];
	}

	void ShowEnemy(int index){
		// Marks the row as the enemy side, shows its sprite and raises enemyLiveNum. Both Update
		// and EscortID depend on that count.
		GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.TARGETINFO] = index;
		GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.ENEMYFLG] = 1;
		spriteControolor[index].gameObject.SetActive(true);
		spriteControolor[index].InstancesSrite();
		GlobalParam.enemyLiveNum++;
	}

	void EndBattle(){
		ClearEnemy();
		GlobalParam.bonusEnemyFlg = false;
		if (GlobalParam.bossFlg) {
			// A boss win ends the mission. Any other win goes back to walking.
			QuestClear();
		} else {
			GlobalParam.nowStep = GlobalParam.STEP.MOVE;
			GlobalParam.nextStep = GlobalParam.STEP.MOVE;
		}
	}

	//ボスを倒した
	void QuestClear(){
		GlobalParam.nowStep = GlobalParam.STEP.QUESTCLEAR;
		GlobalParam.nextStep = GlobalParam.STEP.QUESTCLEAR;
		battleView.GameTextShow(5);
		// On a heaven run the win flag and the highest heaven mission + 1 are saved. The
		// forward/back choice is skipped.
		if (GlobalParam.HevenPartyFlg) {
			PlayerPrefs.SetInt("ClearHevenDansionFlg", 1);
			// For example, clearing mission 4 when the record is 3 saves 5.
			if (GlobalParam.StartMissionID >= PlayerPrefs.GetInt("ClearHevenDansion")) {
				PlayerPrefs.SetInt("ClearHevenDansion", GlobalParam.StartMissionID + 1);
			}
			Invoke("ShowResult", 3f);	//ソウルと宝箱を受け取ってから Main へ (そこからヴァルハラへ)
			return;
		}
		MissionClear();
		// Column 6 of the mission row is this mission's dungeon number.
		int dansion = MissionData.MissionDatas[GlobalParam.MissionID, 6];
		// The next dungeon opens only when this dungeon is the newest one open. For example,
		// clearing dungeon 2 while OpenDansion is 3 raises it to 4, as long as the dungeon table
		// has another row.
		if (PlayerPrefs.GetInt("OpenDansion") == dansion + 1 && dansion + 1 < MissionData.DansionDatas.GetLength(0)) {
			PlayerPrefs.SetInt("OpenDansion", dansion + 2);
			PlayerPrefs.SetInt("NewDungeonNum", dansion + 1);
			// SummonDungeon rises by one until it reaches the row count of SummonAreaData.
			// NewSummonDungeonNum is set to the new value minus one.
			if (PlayerPrefs.GetInt("SummonDungeon") < MissionData.SummonAreaData.GetLength(0)) {
				PlayerPrefs.SetInt("SummonDungeon", PlayerPrefs.GetInt("SummonDungeon") + 1);
				PlayerPrefs.SetInt("NewSummonDungeonNum", PlayerPrefs.GetInt("SummonDungeon") - 1);
			}
		}
		Invoke("AskGoForward", 3f);
	}

	//ボスのあと: 先へ進むか村へ戻るか
	void AskGoForward(){
		GlobalParam.nowStep = GlobalParam.STEP.JUGEWAIT;
		GlobalParam.nextStep = GlobalParam.STEP.JUGEWAIT;
		battleView.ShowJugeButton(4);
	}

	//ミッションをクリア: 最高の通し番号を残す。はじめてのクリアで物語が進む
	void MissionClear(){
		// Only a StartMissionID above the saved record counts, so replaying a cleared mission
		// changes nothing.
		if (GlobalParam.StartMissionID <= PlayerPrefs.GetInt("ClearDansion")) {
			return;
		}
		PlayerPrefs.SetInt("ClearDansion", GlobalParam.StartMissionID);
		// The scan starts at row 1, and the last matching row wins.
		for (int i = 1; i < EventData.eventCntorrolData.GetLength(0); i++) {
			if (EventData.eventCntorrolData[i, 1] == GlobalParam.StartMissionID) {
				PlayerPrefs.SetInt("NextEventID", i);
			}
		}
		if (GlobalParam.StartMissionID == MissionData.MissionDatas.GetLength(0) - 1) {
			PlayerPrefs.SetInt("NextEventID", 5);	//カインの狂気の塔へ
		}
	}

	//先へ進む: 次のミッション (CPを1つ使う)。表の先は狂気の塔で、表をくり返す
	void NextMission(){
		// The fork display does not hide itself, so it is removed before the next mission starts.
		HideTurningPoint();
		GlobalParam.StartMissionID++;
		// The modulo wraps around the table. With 30 rows, StartMissionID 31 plays row 1 again.
		GlobalParam.MissionID = GlobalParam.StartMissionID % MissionData.MissionDatas.GetLength(0);
		// Rises by one for each forward move in this run. Start resets it.
		GlobalParam.expBunas++;
		for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
			if (GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] > 0) {
				spriteControolor[i].CharacterMove(6);
			}
		}
		StartMission();
		// Coroutines started for the previous mission are stopped before the view data is set up
		// again.
		battleView.StopAllCoroutines();
		battleView.InstanceData();
	}

	//村へ戻って結果を見る
	void ShowResult(){
		HideTurningPoint();
		// Only the party sprites are hidden here.
		for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
			spriteControolor[i].gameObject.SetActive(false);
		}
		resultWindow.SetActive(true);
	}

	//分かれ道の表示は自分では消えない
	void HideTurningPoint(){
		// SendMessage calls HideBossText by name on the view's GameObject.
		battleView.SendMessage("HideBossText");
		battleView.AreaLabel.gameObject.SetActive(false);
	}

	//全滅: 見つけた宝箱とソウルは失う
	void GameOver(){
		GlobalParam.nowStep = GlobalParam.STEP.GAMEOVER;
		GlobalParam.nextStep = GlobalParam.STEP.GAMEOVER;
		GlobalParam.getGold = 0;
		GlobalParam.getTorejyarBox1 = 0;
		GlobalParam.getTorejyarBox2 = 0;
		GlobalParam.getTorejyarBox3 = 0;
		GlobalParam.getSPItemNum = 0;
		if (GlobalParam.HevenPartyFlg) {
			// -1 marks a lost heaven run, where a win stores 1.
			PlayerPrefs.SetInt("ClearHevenDansionFlg", -1);
		}
		battleView.GameTextShow(6);
	}

	//ゲームオーバーの窓から戻る
	public void BackToHome(){
		GlobalParam.nowStep = GlobalParam.STEP.TITLE;
		// Loads the Main scene by name.
		Application.LoadLevel("Main");
	}

	//復活の翼で倒れた仲間を戻す
	public void BloodRecover(int index){
		GlobalParam.bloodNum--;
		// For example, HP_MAX 800 gives 400. With addRecoverBunas 25 that becomes 400 + 100 = 500.
		// Integer division drops fractions, and the result is capped at HP_MAX.
		int heal = (int)(GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.HP_MAX] * 0.5f);
		heal += heal * GlobalParam.addRecoverBunas[index] / 100;
		GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.HP] = heal;
		if (GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.HP] > GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.HP_MAX]) {
			GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData[index, (int)GlobalParam.STRUCT.HP_MAX];
		}
		battleView.ShowRezarectionEffect(index, 40, heal);
		// Unlike ShowTyutoreal, this check ignores heaven runs and an already open panel.
		if (PlayerPrefs.GetInt("TrainingTyutorealFlg7") == 0) {
			tyutorealPanel.SetActive(true);
			tyutorealPanel.GetComponent<TyutorealControoler>().CallShowText(7);
		}
	}
}

/*
 * Holds the game's shared state as static fields: the battle step enum, the column enums for
 * BattleData, counts, player totals, screen flags, the current mission, run tallies, and per-row
 * battle and status arrays. Arrays sized maxPartyNum + enemyPartyNum follow BattleData's row
 * numbering, with the party first and then the enemies. Array lengths are fixed when the static
 * fields are first initialised, so changing the counts later does not resize them.
 */
using UnityEngine;

public class GlobalParam {

	// 戦闘の進行
	public enum STEP {
		/// <summary>
		/// nowStep drives BattleControler.Update. During JUGEWAIT, nextStep holds the choice it
		/// waits for.
		/// </summary>
		TITLE,
		MOVE,
		BATTLE,
		SKILLPLAY,
		BATTLEEND,
		JUGEWAIT,
		GAMERESTART,
		GAMEEND,
		GAMECLEAR,
		QUESTCLEAR,
		GAMEOVER
	}

	// BattleData の列
	public enum STRUCT {
		/// <summary>
		/// -1 marks an empty row. Party rows hold the unit's base id from statsu[8].
		/// </summary>
		ENEMYID = 0,	//ユニットID / 敵ID
		ATK = 1,
		DEF = 2,
		HP = 3,
		FORMATION = 4,	//0:前衛 1:後衛
		LEVEL = 5,
		WAIT = 6,		//攻撃間隔
		SKILL1 = 7,		//7～9 スキル
		SPSKILL1 = 10,	//必殺技
		ELEMENT = 11,
		HP_MAX = 12,
		TARGETINFO = 13,	//スプライトの番号
		DATAINDEX = 14,	//ユニットの保存番号
		ENEMYFLG = 15,	//1:敵側
		LONGRANGE = 16	//1:遠距離
	}

	public enum STATUSOTHER {
		STATUSTYPE = 0,	//1:麻痺 2:混乱 3:封印 4:毒 5:スタン
		NUM = 1,
		TIME = 2
	}

	public enum STATSU_SUB_PARAM1 {
		UPRATE = 0,
		UPNUM = 1,
		TIME = 2
	}

	public enum STATSU_SUB_PARAM2 {
		DOWNRATE = 0,
		DOWNNUM = 1,
		TIME = 2
	}

	public enum RECOVERY {
		STATSU = 0,	//7:リジェネ
		VALUE = 1
	}

	// MonstarDBData の列
	public enum BASEMONSTARTABLE {
		ID = 0,
		DISPLAYSIZE = 3
	}

	public enum STATESUBOBJ {
		ATKUP = 0,
		DEFUP = 1,
		SPDUP = 2,
		EFFECTEVE = 3
	}

	public enum TEXTCOLOR {
		ATK,
		DEF,
		SPD,
		PARALYSIS,
		FEAR,
		SILENT,
		POISON,
		STUNT
	}

	// 人数
	public static int maxPartyNum = 4;
	public static int enemyPartyNum = 4;
	public static int maxHevenPartyNum = 4;
	/// <summary>
	/// Read once at initialisation from the row count of MissionDatas.
	/// </summary>
	public static int maxMissonNum = MissionData.MissionDatas.GetLength(0);	//1周のミッション数
	public static int areaBetweem = 2;

	// 所持数
	public static int maxHaveItemNumShow = 100;
	public static int maxHaveMaterialNumShow = 100;
	public static int maxHaveTorejyar = 30;
	public static int itemHaveNum;
	public static int materialHaveNum;

	// プレイヤー
	public static int langage = Application.systemLanguage.ToString() != "Japanese" ? 1 : 0;	//機械の言語 (Main と同じ決まり)
	public static long haveGold;
	public static int haveRunePowerPoint;
	public static int addVarkryPower;
	public static bool lowEffectFlg;
	public static bool HPShowFlg = true;

	// 画面の状態
	public static bool NotHomeButtonFlg;
	/// <summary>
	/// Windows set this when they open and clear it when they close.
	/// </summary>
	public static bool WindowOpenFlg;
	public static int WindowOpenCount;
	/// <summary>
	/// While true, closing the notice window returns to the map. It is cleared when leaving for a
	/// battle.
	/// </summary>
	public static bool mapWindowFlg;
	public static bool tyutorealOpenFlg;
	public static bool clickFlg;
	public static bool restartFlg;
	public static bool debugModeFlg = false;
	public static int debugExpPar = 1;

	// ミッション
	public static int storyMissonID = 0;	//オープニング
	/// <summary>
	/// MissionID is the row in the mission table. StartMissionID keeps growing with each forward
	/// move, and normal runs play row StartMissionID mod the row count.
	/// </summary>
	public static int MissionID;
	public static int StartMissionID;
	/// <summary>
	/// Steps left in the current mission. Each walk step lowers it and it stops at 0.
	/// </summary>
	public static int Distance;
	public static int CallEinferiaArea;
	/// <summary>
	/// -1 means no high summon is waiting.
	/// </summary>
	public static int HightSummonUnitID = -1;
	public static int deleatIndex;
	public static int dansionBunasNum = -1;
	public static bool HevenPartyFlg;
	public static bool SPButtleFlg;
	public static bool eventBossBattleFlg;
	public static bool bossFlg;
	public static bool bonusEnemyFlg;

	// 戦果
	public static long getGold;
	public static long allSellGold;
	public static int getTorejyarBox1;
	public static int getTorejyarBox2;
	public static int getTorejyarBox3;
	public static int getSPItemNum;
	public static int giftPoints;
	public static int giftCount;
	/// <summary>
	/// Revive charges. They are set when a run starts and drop by one per revive.
	/// </summary>
	public static int bloodNum;

	// ボーナス
	public static int expBunas;
	public static int addGoldBunas;
	public static long goldPlus;
	public static long goldBustBunas = 1;
	public static int addDropParBunas = 1;

	// 戦闘
	public static STEP nowStep;
	public static STEP nextStep;
	public static int FrontMemberNum;
	public static int EnemyFrontMemberNum;
	public static int liveMember;
	public static int enemyLiveNum;
	public static int comboNum;
	public static int ultimateRinkNum;
	public static bool criticalFlg;

	/// <summary>
	/// 17 columns, matching STRUCT 0 to 16. Rows follow the party-then-enemy order.
	/// </summary>
	public static long[,] BattleData = new long[maxPartyNum + enemyPartyNum, 17];
	/// <summary>
	/// These arrays are party-only, one entry per member slot.
	/// </summary>
	public static long[] HaveExp = new long[maxPartyNum];
	public static int[] NowLP = new int[maxPartyNum];
	public static float[] nowTP = new float[maxPartyNum];
	public static int[] MaxTP = new int[maxPartyNum];
	public static bool[] skillPlayFlg = new bool[maxPartyNum + enemyPartyNum];
	public static Vector3[] targetObjPos = new Vector3[maxPartyNum + enemyPartyNum];
	public static float[,] objDefaltPos = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[,] coolDownTime = new float[maxPartyNum + enemyPartyNum, 3];
	public static int[,] attackCount = new int[maxPartyNum + enemyPartyNum, 2];
	public static int[,] healStatsu = new int[maxPartyNum + enemyPartyNum, 2];

	// 状態
	public static float[,] upState = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[,] downState = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[,] defUpState = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[,] defDownState = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[,] agiUpState = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[,] agiDownState = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[,] otherState = new float[maxPartyNum + enemyPartyNum, 3];
	public static float[] upATKStateTime = new float[maxPartyNum + enemyPartyNum];
	public static float[] downATKStateTime = new float[maxPartyNum + enemyPartyNum];
	public static float[] upDEFStateTime = new float[maxPartyNum + enemyPartyNum];
	public static float[] downDEFStateTime = new float[maxPartyNum + enemyPartyNum];
	public static float[] upSPDStateTime = new float[maxPartyNum + enemyPartyNum];
	public static float[] downSPDStateTime = new float[maxPartyNum + enemyPartyNum];
	public static float[] otherStateTime = new float[maxPartyNum + enemyPartyNum];
	public static int[] stateDownRegist = new int[maxPartyNum + enemyPartyNum];
	public static int[] otherStateRegist = new int[maxPartyNum + enemyPartyNum];

	// 装備とルーンの効果 (%)
	public static int[] skillPowerBunas = new int[maxPartyNum + enemyPartyNum];
	public static int[] coolDownTimeBunas = new int[maxPartyNum + enemyPartyNum];
	public static int[] addRecoverBunas = new int[maxPartyNum + enemyPartyNum];
	public static int[] criticalParBunas = new int[maxPartyNum + enemyPartyNum];
	public static int[] addExpBunas = new int[maxPartyNum];
}

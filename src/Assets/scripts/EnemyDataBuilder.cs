/*
 * Builds the enemy side of a battle from static mission, area and monster tables.
 * InstanceEnemyData fills the shared weighted pool enemyDataList and its total maxEncountPar from
 * three encounter tables. BuildEnemyData is then called once per enemy slot: it picks a fixed
 * boss, a mission-listed escort or a weighted random enemy. It passes the ID and rank to
 * BuildEnemyParam, which writes that slot's stats into GlobalParam.BattleData. InstanceEnemyData
 * must run before any regular-encounter BuildEnemyData call, because EnemyChoice draws from the
 * pool it leaves behind.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyDataBuilder : MonoBehaviour
{
	/// <summary>
	/// Weighted encounter pool. Entries run table 1, 2, 3 and, within a table, from the highest row
	/// index down, which is the order EnemyChoice accumulates weights in.
	/// </summary>
	public static List<EnemyDataList> enemyDataList = new List<EnemyDataList>();

	/// <summary>
	/// Sum of every weight in enemyDataList; EnemyChoice draws below it, so the two must stay in
	/// step.
	/// </summary>
	static int maxEncountPar;

	static SpriteControolor spriteControoler;
	public static BattleViwe battleView;

	static bool questAreaFlg;
	static int questID;
	
	public static void InstanceEnemyData ()
	{

		maxEncountPar = 0;
		enemyDataList.Clear ();
		int num = 0;
		int enemyKaizou = 0;
		int[,] monstarEncountData = new int[2,2];
	
		// One pass per encounter table; in regular missions j also scales the weights, so tables 2
		// and 3 can get larger weights than table 1.
		for (int j=0; j<3; j++) {
			if (GlobalParam.HevenPartyFlg) {
				
				switch (j) {

				case 0:
					monstarEncountData = MonsterData.AltimateMonstarEncountData1;
					enemyKaizou = MissionData.HevenMissionDatas [GlobalParam.MissionID, 7];

					break;

				case 1:
					monstarEncountData = MonsterData.AltimateMonstarEncountData2;
					enemyKaizou = MissionData.HevenMissionDatas [GlobalParam.MissionID, 8];

					break;

				case 2:
					monstarEncountData = MonsterData.AltimateMonstarEncountData3;
					enemyKaizou = MissionData.HevenMissionDatas [GlobalParam.MissionID, 9];
			
					break;

				}



				// Walks down from the start row. The row is added before its column 2 is compared
				// with MissionID, so the first row of another mission is still added and then ends
				// the walk. Weights of zero or less count as 1.
				for (int i=enemyKaizou; i>=0; i--) {
					int id = monstarEncountData [i, 0];
					int enemyPar = monstarEncountData [i, 1];
					if (enemyPar <= 0) {
						enemyPar = 1;
					}
					enemyDataList.Add (new EnemyDataList (id, enemyPar, MonsterData.MonstarDBData [id, 9]));
					maxEncountPar += enemyPar;
					num++;

					if (monstarEncountData [i, 2] != GlobalParam.MissionID) {
						break;
					}
				}
			} else {

				// Start IDs past the last MissionDatas row use the MadTower tables. Either way,
				// the start row comes from AreaDatas columns 5 to 7 of the mission's area
				// (MissionDatas column 7).
				if (GlobalParam.StartMissionID >= MissionData.MissionDatas.GetLength (0)) {

					switch (j) {
					case 0:
						monstarEncountData = MonsterData.MadTowerMonstarEncountData1;
						enemyKaizou = MissionData.AreaDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 5];

						break;

					case 1:
						monstarEncountData = MonsterData.MadTowerMonstarEncountData2;
						enemyKaizou = MissionData.AreaDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 6];

						break;

					case 2:
						monstarEncountData = MonsterData.MadTowerMonstarEncountData3;
						enemyKaizou = MissionData.AreaDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 7];
			
						break;
				
					}
				} else {

					switch (j) {
					case 0:
						monstarEncountData = MonsterData.MonstarEncountData1;
						enemyKaizou = MissionData.AreaDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 5];

						break;

					case 1:
						monstarEncountData = MonsterData.MonstarEncountData2;
						enemyKaizou = MissionData.AreaDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 6];

						break;

					case 2:
						monstarEncountData = MonsterData.MonstarEncountData3;
						enemyKaizou = MissionData.AreaDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 7];
			
						break;
				
					}
				}
			
				// Here a row is added only while its column 2 equals MissionDatas column 6, and
				// the first mismatch stops the walk without being added.
				for (int i=enemyKaizou; i>=0; i--) {
					if (monstarEncountData [i, 2] == MissionData.MissionDatas [GlobalParam.MissionID, 6]) {
						int id = monstarEncountData [i, 0];
						// Weight is base + j x 0.1 x (col8 + 1) x base x col12 squared, truncated
						// to int. Example: base 10, j = 2, col8 = 1, col12 = 1 gives 10 + 4 = 14;
						// for j = 0 it stays the base.
						int enemyPar = (int)(monstarEncountData [i, 1] + j * 0.1f * (MissionData.MissionDatas [GlobalParam.MissionID, 8] + 1) * monstarEncountData [i, 1] * MissionData.MissionDatas [GlobalParam.MissionID, 12] * MissionData.MissionDatas [GlobalParam.MissionID, 12]);
				
						if (enemyPar <= 0) {
							enemyPar = 1;
						}
						enemyDataList.Add (new EnemyDataList (id, enemyPar, MonsterData.MonstarDBData [id, 9]));
						maxEncountPar += enemyPar;
						num++;
					} else {	
						break;
					}
				}
			}

		}

	}
	 
	/// <summary>
	/// In boss battles, slot maxPartyNum gets the boss and the other slots get listed escorts.
	/// Otherwise slot maxPartyNum may get the bonus monster, and every other slot gets a weighted
	/// pick.
	/// </summary>
	public static void BuildEnemyData (int indexID)
	{
		int enemyRank = 0;
		int enemyID = 0;
						
		if (GlobalParam.bossFlg) {
			//IDがMaxPartyIndexと同じであればボスを設定する

			if (indexID == GlobalParam.maxPartyNum) {				

				if (GlobalParam.HevenPartyFlg) {
					// Beyond the last HevenMissionDatas row, four mission IDs map to fixed boss
					// IDs; every other case reads column 3 of the mission row.
					if (GlobalParam.StartMissionID >= MissionData.HevenMissionDatas.GetLength (0)) {
						switch (GlobalParam.MissionID) {
						case 0:
							enemyID = 56;
							break;
						case 11:
							enemyID = 65;
							break;
						case 22:
							enemyID = 67;	
							break;
						case 23:
							enemyID = 59;
							break;
						default:
							enemyID = MissionData.HevenMissionDatas [GlobalParam.MissionID, 3];
							break;

					}
					} else {
						enemyID = MissionData.HevenMissionDatas [GlobalParam.MissionID, 3];
					}
					enemyRank = 10;
					

				}else if(GlobalParam.SPButtleFlg){
					// The SP boss row is the mission's area divided by areaBetweem (integer
					// division), and enemyLiveNum picks the column.
					enemyID=MissionData.SPBossBattaleDatas[MissionData.MissionDatas[GlobalParam.MissionID,7]/GlobalParam.areaBetweem,GlobalParam.enemyLiveNum];
					enemyRank = 4;//特殊討伐の階級年齢
					
				}else{
					if (GlobalParam.StartMissionID>=MissionData.MissionDatas.GetLength (0)) {
						enemyID = MissionData.MadTowerBossDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 0];
						
					}else{
						enemyID = MissionData.MissionDatas [GlobalParam.MissionID, 3];
						
					}
					
					enemyRank = 8;

					// Rank starts at 8 and is lowered for the first nine start IDs: 0-2 give 2,
					// 3-5 give 4 and 6-8 give 6.
					if (GlobalParam.StartMissionID < 3) {
						enemyRank = 2;
					} else if (GlobalParam.StartMissionID < 6) {
						enemyRank = 4;
					} else if (GlobalParam.StartMissionID < 9) {
						enemyRank = 6;
					}
				}

					BuildEnemyParam (indexID, enemyRank, true, enemyID);
			} else {
				
				//随時登場の敵の階級年齢
				if (GlobalParam.HevenPartyFlg) {
					// The escort comes from column 9 + enemyLiveNum, so the caller's enemyLiveNum
					// selects which listed escort appears; its rank is MonstarDBData column 9.
					enemyID = MissionData.HevenMissionDatas [GlobalParam.MissionID, 9 + GlobalParam.enemyLiveNum];
					enemyRank = MonsterData.MonstarDBData [MissionData.HevenMissionDatas [GlobalParam.MissionID, 9 + GlobalParam.enemyLiveNum], 9];
				} else if(GlobalParam.SPButtleFlg){
					//二体以降は確率でボスが随時登場する
					if(GlobalParam.StartMissionID==301 && indexID==5){
						enemyID = 167;//サバト
						enemyRank=8;
					}else{
						// Random.Range with int bounds excludes the upper bound, so one of columns
						// 1 to 7 is chosen.
						int rndID = Random.Range(1, 8);
						enemyID=MissionData.SPBossBattaleDatas[MissionData.MissionDatas[GlobalParam.MissionID,7]/GlobalParam.areaBetweem,rndID];//特殊討伐の討伐対象１
						enemyRank = 3;//特殊討伐の階級年齢
					}
				}else{				

					if (GlobalParam.StartMissionID>=MissionData.MissionDatas.GetLength (0)) {
						enemyID = MissionData.MadTowerBossDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], GlobalParam.enemyLiveNum];
						enemyRank = 2;
						
					}else{
						enemyID = MissionData.MissionDatas [GlobalParam.MissionID, 9 + GlobalParam.enemyLiveNum];
						enemyRank = MonsterData.MonstarDBData [MissionData.MissionDatas [GlobalParam.MissionID, 9 + GlobalParam.enemyLiveNum], 9];

					}
				}
					BuildEnemyParam (indexID, enemyRank, false, enemyID);
			}



			// Written after BuildEnemyParam for boss and escort slots alike; the bonus branch
			// below leaves LEVEL unset.
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.LEVEL] = enemyRank;
						
		} else {
			if (GlobalParam.bonusEnemyFlg && indexID==GlobalParam.maxPartyNum) {//ボーナス判定でかつ、最大PTIDならボーナスモンスターを出す
				enemyID=75;
				enemyRank=10;
				BuildEnemyParam (indexID, enemyRank, true, enemyID);
			}else{
				int partyChoice = Random.Range (0, 100);
				
				int[] enemyData = EnemyChoice ();
				enemyID = enemyData [0];
				enemyRank = enemyData [1];
				GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.LEVEL] = enemyData [1];
				BuildEnemyParam (indexID, enemyRank, false, enemyID);
			}
		}
	}

	/// <summary>
	/// BossFlg switches the stat source to BossMonstarDBData, adds boss multipliers and sets both
	/// status resistances to 60.
	/// </summary>
	static void BuildEnemyParam (int indexID, int rank, bool BossFlg, int enemyID)
	{
		float rankCal = 50;
		float rankCal2 = 40;
		float guardCal = 250;
		int missionCal = GlobalParam.StartMissionID;
		int areaCal = 0;
		float bunasCal = 0;
		int weekCal=0;

		if (GlobalParam.HevenPartyFlg) {
			// weekCal is 0 while the start ID lies inside the table. Beyond it, areaCal is
			// extrapolated linearly from the last row instead of read.
			weekCal=GlobalParam.StartMissionID/MissionData.HevenMissionDatas.GetLength(0);
			if(weekCal==0){
				areaCal=MissionData.HevenMissionDatas[GlobalParam.MissionID,0];
			}else{
				areaCal=(GlobalParam.StartMissionID-MissionData.HevenMissionDatas.GetLength(0))*25+(MissionData.HevenMissionDatas[MissionData.HevenMissionDatas.GetLength(0)-1,0]+20);
			}


			// Each of columns 10 and 11 holding -1 adds 1.25 to the boss HP factor, so bunasCal is
			// 0, 1.25 or 2.5.
			if (BossFlg) {
				if (MissionData.HevenMissionDatas [GlobalParam.MissionID, 10] == -1) {
					bunasCal += 1.25f;
				}
				if (MissionData.HevenMissionDatas [GlobalParam.MissionID, 11] == -1) {
					bunasCal += 1.25f;
				}
			}




		} else {
			weekCal=GlobalParam.StartMissionID/MissionData.MissionDatas.GetLength(0);
			if(weekCal==0){
				areaCal=MissionData.AreaDatas [MissionData.MissionDatas [GlobalParam.MissionID, 7], 8];
			}else{
				// Example: with 50 rows, StartMissionID 54 and the last area's column 8 at 30,
				// areaCal is (int)(4 x 2.5 + 30) = 40.
				areaCal=(int)((GlobalParam.StartMissionID-MissionData.MissionDatas.GetLength(0))*2.5f+MissionData.AreaDatas[MissionData.AreaDatas.GetLength(0)-1,8]);
			}


			if (BossFlg && !GlobalParam.SPButtleFlg) {
				if (MissionData.MissionDatas [GlobalParam.MissionID, 10] == -1) {
					bunasCal += 1.25f;
				}
				if (MissionData.MissionDatas [GlobalParam.MissionID, 11] == -1) {
					bunasCal += 1.25f;
				}
			}
		}



		// Example: missionCal 20 and areaCal 10 give 5.5 + 30 x 0.06 = 7.3 here and 5.0 + 30 x
		// 0.049 = 6.47 below.
		float rankBunas1 = 5.5f + (missionCal+areaCal) * 0.06f;//物攻bunas
		float rankBunas2 = 5.0f + (missionCal+areaCal) * 0.049f;//防御bunas
		// Read from MissionDatas even for the heaven party; it raises boss attack growth and the
		// HP factors.
		float mulchiBairitu = MissionData.MissionDatas [GlobalParam.MissionID, 7] * 0.05f;

		// The test is strictly greater, so a start ID equal to the row count keeps the table
		// value. Past it, the factor falls 0.0003 per ID and reaches its 0.02 floor 100 IDs past
		// the end.
		if (GlobalParam.StartMissionID>MissionData.MissionDatas.GetLength(0)) {
			float bairitu = 0.05f-(GlobalParam.StartMissionID-MissionData.MissionDatas.GetLength(0))*0.0003f;
			if(bairitu<0.02f){
				bairitu=0.02f;
			}
			mulchiBairitu=MissionData.MissionDatas[MissionData.MissionDatas.GetLength(0)-1,7]*bairitu;

			float bunasBairitu=(GlobalParam.StartMissionID-MissionData.MissionDatas.GetLength(0))*0.0001f;
			rankBunas2+=bunasBairitu;

		}



		if (BossFlg) {
			rankBunas1 += mulchiBairitu;
		}
		float rankComp = 0f;
		// Rank 1 gives 1.5 and rank 2 gives 2.5; any other rank gives rank x 1.5, so rank 4 gives
		// 6 and rank 0 gives 0.
		if (rank == 1) {
			rankComp = 1.5f;			

		} else if (rank == 2) {
			rankComp = 2.5f;
		} else {
			rankComp = rank * 1.5f;
		}
		float mulchi = 0f;
		// Example: missionCal 20, rank 4 and areaCal 10 give 20 + 6 + 4 + 10 = 40. A regular enemy
		// then gets attackType 50 + 7.3 x 40 = 342 and guardType 40 + 6.47 x 40 = 298.8.
		mulchi = missionCal + rankComp + (int)(missionCal*missionCal*0.01f)+areaCal;

		float attackType = rankCal + rankBunas1 * mulchi;
		float guardType = rankCal2 + rankBunas2 * mulchi;

		float guardPar = guardCal;

		// ATK is taken from guardType and DEF from attackType. The monster's column 2 selects the
		// typeBairitu row, whose columns 0, 1, 2 and 4 scale HP, ATK, DEF and WAIT.
		if (BossFlg) {
			// Bosses get a base wait of 175 instead of 250, 5% more ATK and 15% more DEF. Their HP
			// factor is 5.5 (3.25 in SP battles) plus bunasCal and mulchiBairitu.
			guardPar *= 0.7f;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.ENEMYID] = enemyID;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.ATK] =  (int)(guardType * MonsterData.typeBairitu [MonsterData.BossMonstarDBData [enemyID, 2], 1]*1.05f);
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.DEF] =  (int)(attackType * MonsterData.typeBairitu [MonsterData.BossMonstarDBData [enemyID, 2], 2]*1.15f);
			if(GlobalParam.SPButtleFlg){
				GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP] =  (int)(attackType * (3.25f+bunasCal+mulchiBairitu) * MonsterData.typeBairitu [MonsterData.BossMonstarDBData [enemyID, 2], 0]);				
			}else{
				GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP] =  (int)(attackType * (5.5f+bunasCal+mulchiBairitu) * MonsterData.typeBairitu [MonsterData.BossMonstarDBData [enemyID, 2], 0]);
			}
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.WAIT] = (int)(guardPar * MonsterData.typeBairitu [MonsterData.BossMonstarDBData [enemyID, 2], 4]);
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SKILL1] = MonsterData.BossMonstarDBData [enemyID, 4];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SKILL1 + 1] = MonsterData.BossMonstarDBData [enemyID, 5];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SKILL1 + 2] = -1;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SPSKILL1] = -1;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.ELEMENT] = MonsterData.BossMonstarDBData [enemyID, 1];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP_MAX] = GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.TARGETINFO] = indexID;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.LONGRANGE] = MonsterData.BossMonstarDBData [enemyID, 8];
			
			GlobalParam.stateDownRegist [indexID] = 60;
			GlobalParam.otherStateRegist [indexID] = 60;
		} else {
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.ENEMYID] = enemyID;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.ATK] =  (int)(guardType * MonsterData.typeBairitu [MonsterData.MonstarDBData [enemyID, 2], 1]);
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.DEF] =  (int)(attackType * MonsterData.typeBairitu [MonsterData.MonstarDBData [enemyID, 2], 2]);
			if(GlobalParam.SPButtleFlg){
				// Regular enemies use an HP factor of 1.5, or 2.25 plus mulchiBairitu in SP
				// battles, and keep both resistances at 0.
				GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP] =  (int)(attackType * (2.25f+mulchiBairitu) * MonsterData.typeBairitu [MonsterData.MonstarDBData [enemyID, 2], 0]);
			}else{
				GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP] =  (int)(attackType * 1.5f * MonsterData.typeBairitu [MonsterData.MonstarDBData [enemyID, 2], 0]);
			}
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.WAIT] = (int)(guardPar * MonsterData.typeBairitu [MonsterData.MonstarDBData [enemyID, 2], 4]);
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SKILL1] = MonsterData.MonstarDBData [enemyID, 4];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SKILL1 + 1] = MonsterData.MonstarDBData [enemyID, 5];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SKILL1 + 2] = -1;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.SPSKILL1] = -1;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.ELEMENT] = MonsterData.MonstarDBData [enemyID, 1];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP_MAX] = GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.HP];
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.TARGETINFO] = indexID;
			GlobalParam.BattleData [indexID, (int)GlobalParam.STRUCT.LONGRANGE] = MonsterData.MonstarDBData [enemyID, 8];
			
			GlobalParam.stateDownRegist [indexID] = 0;
			GlobalParam.otherStateRegist [indexID] = 0;
		}
	}

	/// <summary>
	/// Weighted pick: returns the first entry whose running weight total exceeds a random number in
	/// [0, maxEncountPar). Example: weights 3, 5, 2 pick the first entry for 0-2, the second for
	/// 3-7 and the third for 8-9. An empty pool yields ID -1 and rank 0.
	/// </summary>
	static int[] EnemyChoice ()
	{
		int[] enemyData = new int[2];
		enemyData [0] = -1;

		int parNum = 0;
		
		int rnd = Random.Range (0, maxEncountPar);
			
		for (int i=0; i<enemyDataList.Count; i++) {
			parNum += enemyDataList [i].par;


			if (parNum > rnd) {
				enemyData [0] = enemyDataList [i].ID;
				enemyData [1] = enemyDataList [i].rank;
				break;
			}
		}

			return enemyData;
	}
}

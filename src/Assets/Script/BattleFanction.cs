/*
 * Battle arithmetic and decisions for a Unity battle scene, all held in static methods that read
 * and write the shared GlobalParam.BattleData table, where each row is one combatant and the
 * STRUCT enum picks the column. DamageSet calls CheckCriticalorMiss first and then builds damage
 * from attack, defence and buff rates. DeadCheck turns zero HP into rewards or a revival, and
 * TargetChoice picks a living row for an attack. Instance must run before DeadCheck or SetEXP,
 * because both go through the two static view and controller references it fills in.
 */
using UnityEngine;

public class BattleFanction : MonoBehaviour
{
	/// <summary>
	/// Filled only by Instance; stays null until then.
	/// </summary>
	public static BattleViwe battleBiwe;
	public static BattleControler battleControler;

	/// <summary>
	/// Multiplier used for each back-row reduction in DamageSet; two reductions together give a
	/// quarter.
	/// </summary>
	static float longRangeDamagePar = 0.5f;

	/// <summary>
	/// Instances this instance.
	/// </summary>
	public static void Instance(){
		// Throws if no object carries the tag, or if that object has no BattleControler component.
		battleControler = GameObject.FindWithTag ("BattleControoler").GetComponent<BattleControler> ();
		battleBiwe = battleControler.battleView;
	}

	/// <summary>
	/// Damages the set.
	/// </summary>
	/// <returns>The set.</returns>
	/// <param name="attakerIndex">Attaker index.</param>
	/// <param name="targetIndex">Target index.</param>
	/// <param name="skillFlg">If set to <c>true</c> skill flg.</param>
	/// <param name="longRangeFlg">Long range flg.</param>
	public static long DamageSet(int attakerIndex , int targetIndex , bool skillFlg , int longRangeFlg){
		// Returns -2 on a miss and at least 1 otherwise, so a caller can tell a miss from a hit
		// for 1.
		long Damage = 0;
		long DamageOh = 0;

		int criTiCalCheck = CheckCriticalorMiss (attakerIndex , targetIndex , skillFlg);
		if (criTiCalCheck == 2) {
			Damage = -2;
		} else {
			float attakAtk = (float)GlobalParam.BattleData [attakerIndex, (int)GlobalParam.STRUCT.ATK];
			// The defence buff is a percentage of base DEF, e.g. DEF 100 with up 20 and down 0
			// gives 100 + 20 = 120.
			float targetDeF = (float)GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.DEF] + (int)((GlobalParam.defUpState[targetIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE]-GlobalParam.defDownState[targetIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE]) * (float)GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.DEF]/100);

			if (attakAtk < 0) {
				attakAtk = 1;
			}
			if (targetDeF <= 0) {
				targetDeF = 1;
			}
			// Example: ATK 100 and DEF 100 give 10000 / (10000 + 10000 * 2) = 0.333, so DamageOh
			// becomes 33. A higher DEF makes the ratio smaller.
			float DamageC = (attakAtk * attakAtk) / (attakAtk * attakAtk + targetDeF * targetDeF * (1 + (attakAtk / targetDeF)));

			DamageOh = (long)(attakAtk * DamageC);
			// The attacker's up rate minus down rate scales the damage by percent: 33 with +20
			// gives (long)39.6 = 39.
			Damage = (long)( DamageOh  * (1 + (GlobalParam.upState [attakerIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE]-GlobalParam.downState [attakerIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE])/ 100f));

			// A critical hit sets the global flag that CheckCriticalorMiss cleared. Rows with
			// ENEMYFLG 1 get x1.25 and other rows get x1.5, so 39 becomes 58.
			if (criTiCalCheck == 1) {
				GlobalParam.criticalFlg = true;
				if (GlobalParam.BattleData [attakerIndex, (int)GlobalParam.STRUCT.ENEMYFLG] == 1) {
					Damage = (long)( Damage * 1.25f );
				} else {
					Damage = (long)( Damage * 1.5f );
				}
			}
			// While column 0 of attackCount is positive, column 1 acts as a percent scale, e.g. 50
			// halves the damage.
			if (GlobalParam.attackCount [attakerIndex, 0] > 0) {
				Damage = (long)(Damage * GlobalParam.attackCount [attakerIndex, 1] / 100f);
			}

			// Only attacks with longRangeFlg other than 1 get the formation cut. The two front
			// counts are swapped for enemy attackers, so enemyArmaceFlg always tracks the side
			// opposite the attacker and partyArmaceFlg tracks the attacker's own side.
			if (longRangeFlg != 1) {
				//armaceFlg
				bool enemyArmaceFlg = false;
				bool partyArmaceFlg = false;
				//partyとenemyの逆転
				if (GlobalParam.BattleData [attakerIndex, (int)GlobalParam.STRUCT.ENEMYFLG] == 1) {
					if (GlobalParam.EnemyFrontMemberNum <= 0) {
						partyArmaceFlg = true;
					}
					if (GlobalParam.FrontMemberNum <= 0 ) {
						enemyArmaceFlg = true;
					}
				} else {
					if (GlobalParam.FrontMemberNum <= 0) {
						partyArmaceFlg = true;
					}
					if (GlobalParam.EnemyFrontMemberNum <= 0) {
						enemyArmaceFlg = true;
					}
				}
				if (!enemyArmaceFlg && GlobalParam.BattleData [attakerIndex, (int)GlobalParam.STRUCT.FORMATION] == 1) {
					Damage = (long)(Damage * longRangeDamagePar);
				}
				if (!partyArmaceFlg && GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.FORMATION] == 1) {
					Damage = (long)(Damage * longRangeDamagePar);
				}
			}
			// The floor stops the truncations above from reaching 0 or going negative.
			if (Damage < 1) {
				Damage = 1;
			}
		}
		return Damage;
	}

	/// <summary>
	/// Deads the check.
	/// </summary>
	/// <returns><c>true</c>, if check was deaded, <c>false</c> otherwise.</returns>
	/// <param name="targetIndex">Target index.</param>
	/// <param name="enemyFlg">If set to <c>true</c> enemy flg.</param>
	/// <param name="bossFlg">If set to <c>true</c> boss flg.</param>
	public static bool DeadCheck(int targetIndex , bool enemyFlg , bool bossFlg){
		// Nothing happens once the step is BATTLEEND, and a row with HP above 0 is left alone; in
		// both cases the result is false.
		bool DeadMemba = false;
		if (GlobalParam.nowStep != GlobalParam.STEP.BATTLEEND ) {
			if (GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.HP] <= 0) {
				GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.HP] = 0;
				if (enemyFlg == true) {
					//敵の場合
					long getGold = GetState.GetDefaltGetSoul (GlobalParam.StartMissionID ,(int) GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.LEVEL]) + GlobalParam.goldPlus;
					// Gold is (base + goldPlus) times the boost, plus a percent bonus: 100 with
					// boost 2 and bonus 10 gives 200 + 20 = 220.
					getGold *= GlobalParam.goldBustBunas;
					getGold += (long)(getGold * GlobalParam.addGoldBunas / 100f);
					battleBiwe.InstantiateGold (getGold , targetIndex);

					// Range(0,100) gives 0 to 99, and the test below uses <=, so a dropPar of 5
					// drops on 6 values out of 100.
					int checkGetTureJar = Random.Range(0 , 100);
					int dropPar = 0;
					if( GlobalParam.HevenPartyFlg == false ){
						dropPar += MissionData.MissionDatas[GlobalParam.MissionID , 0];
					} else {
						dropPar += 5;
					}

					dropPar *= GlobalParam.addDropParBunas;

					// The bonus drop is checked first and only for the row at index maxPartyNum.
					// Its flag is cleared so it happens once, and it replaces the normal drop
					// roll.
					if (GlobalParam.bonusEnemyFlg && targetIndex == GlobalParam.maxPartyNum) {
						battleBiwe.GetSpecialTorejyar (targetIndex);
						GlobalParam.bonusEnemyFlg = false;
					} else if (checkGetTureJar <= dropPar || bossFlg ){
						battleBiwe.GetTorejyar (targetIndex);
					} 
					// Added to the total whether or not a drop happened.
					GlobalParam.getGold += getGold;

					DeadMemba = true;
				} else {
					//味方の場合
					if (GlobalParam.bloodNum > 0) {
						//輸血出来る場合
						GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.HP] = 1;
						// HP is set to 1 before BloodRecover is called, and the row is reported as
						// not dead. This branch does not change bloodNum.
						battleControler.BloodRecover (targetIndex);
					} else {
						//輸血出来ない場合
						DeadMemba = true;
					}
				}
			}
		}
		return DeadMemba;
	}
	/// <summary>
	/// Checks the criticalor miss.
	/// </summary>
	/// <returns>The criticalor miss.</returns>
	/// <param name="attakerIndex">Attaker index.</param>
	/// <param name="targetIndex">Target index.</param>
	/// <param name="skillFlg">If set to <c>true</c> skill flg.</param>
	public static int CheckCriticalorMiss(int attakerIndex , int targetIndex , bool skillFlg){
		// The flag is cleared on every call so that DamageSet sees only this roll's critical. The
		// result is 0 for a normal hit, 1 for a critical and 2 for a miss.
		GlobalParam.criticalFlg = false;
		int check = 0;//1に成ったらクリティカル、２に成ったら外れ
		int criticalRate = 5 + GlobalParam.criticalParBunas [attakerIndex];
		// WAIT is scaled by the down rate minus the up rate, as a percent of itself.
		float attakerAgi = GlobalParam.BattleData[attakerIndex, (int)GlobalParam.STRUCT.WAIT] + GlobalParam.BattleData[attakerIndex, (int)GlobalParam.STRUCT.WAIT] * (GlobalParam.agiDownState[attakerIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE]-GlobalParam.agiUpState[attakerIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE])/100f;
		float targetAgi = GlobalParam.BattleData[targetIndex, (int)GlobalParam.STRUCT.WAIT] + GlobalParam.BattleData[targetIndex, (int)GlobalParam.STRUCT.WAIT] * (GlobalParam.agiDownState[targetIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE]-GlobalParam.agiUpState[targetIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE])/100f;

		// Example: attacker 60 and target 40 give (3600 - 1600) / (100 * 8) = 2.5 percent. If the
		// attacker is slower the value is negative and missT can never be below it.
		float Misss = (attakerAgi * attakerAgi - targetAgi * targetAgi) / ((attakerAgi + targetAgi) * 8);
		if (Misss > 30) {
			Misss = 30;
		}
		//素早さによるミスは最大３０％
		int criti = Random.Range (0, 100);
		float missT = Random.Range (0f, 100f);
		// Skills never roll a critical; the base critical rate is 5 percent plus the attacker's
		// bonus.
		if (criti < criticalRate && skillFlg == false) {
			check = 1;
		}
		//ミス率を引いてランダムを取った時の判定でミスするかを判定
		if( GlobalParam.otherState[targetIndex, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 1 && missT < Misss){
			check = 2;
		}
		return check;
	}

	/// <summary>
	/// Targets the choice.
	/// </summary>
	/// <returns>The choice.</returns>
	/// <param name="EnemyFlg">If set to <c>true</c> enemy flg.</param>
	public static int TargetChoice(bool EnemyFlg){
		// Stays -1 when no row in the scanned range is alive.
		int TargetIndex = -1;
		//前衛を狙うかのランダム抽選。
		int RearRandom = Random.Range (0 , 3);	
		//相手が敵だった時。
		if (EnemyFlg == true) {
			int liveCheck = 0;
			int frontCheck = 0;
			//前衛にいるキャラクターの数。
			int[] frontMembaNum = new int[ GlobalParam.maxPartyNum ];
			//生きているキャラクターの数。
			int[] liveMembaNum = new int[ GlobalParam.maxPartyNum ];
			for (int i = 0; i < GlobalParam.maxPartyNum ; i++) {
				//死んでいなかったら。
				if (GlobalParam.BattleData [i , (int)GlobalParam.STRUCT.HP] > 0) {
					liveMembaNum[liveCheck] = i;
					liveCheck++; //生きているキャラクターの数をインクリメント。
					//前衛にいた場合。
					if (GlobalParam.BattleData [i , (int)GlobalParam.STRUCT.FORMATION] == 0) {
						frontMembaNum[frontCheck] = i;
						frontCheck++;//前衛にいるキャラクターの数をインクリメント。
					}
				}
			}
			//生きているメンバーが一人以上いたら。
			//１／３の抽選で前衛に一人もいないときと確率で前衛にいるメンバーの中から抽選。
			if(liveCheck != 0){
				// One time in three, or when no front-row member is alive, the pick is uniform
				// over all living rows in 0 to maxPartyNum-1; otherwise it is uniform over front
				// rows only.
				if (RearRandom == 0 || frontCheck == 0) {
					int tempRandom = Random.Range (0, liveCheck);
					TargetIndex = liveMembaNum [tempRandom];
				} else {
					int tempRandom = Random.Range (0, frontCheck);
					TargetIndex = frontMembaNum [tempRandom];
				}
			}
		} else {
			long liveHp = 0;
			long frontHp = 0;
			int liveCheck = 0;
			int[] liveMembaNum = new int[ GlobalParam.enemyPartyNum ];
			int frontCheck = 0;
			int[] frontMembaNum = new int[ GlobalParam.enemyPartyNum ];
			//tempで体力が一番低いmembaをIndexで保持数は２
			int liveTempMembaNum = -1;
			int frontTempMembaNum = -1;
			//敵が味方を狙う
			for (int i = 0; i < GlobalParam.enemyPartyNum ; i++) {
				//死んでいなかったら。
				if (GlobalParam.BattleData [i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP] > 0) {
					liveMembaNum[liveCheck] = i + GlobalParam.maxPartyNum;
					liveCheck++;
					if (GlobalParam.BattleData [i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP] > 0) {
						if (liveHp > GlobalParam.BattleData [i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP] || liveHp == 0) {
							liveTempMembaNum = i + GlobalParam.maxPartyNum;
							liveHp = GlobalParam.BattleData [i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP];
						}
					}
					//前衛にいた場合。
					if (GlobalParam.BattleData [i + GlobalParam.maxPartyNum , (int)GlobalParam.STRUCT.FORMATION] == 0) {
						frontMembaNum[frontCheck] = i + GlobalParam.maxPartyNum;
						frontCheck++;
						if (GlobalParam.BattleData [i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP] > 0) {
							if (frontHp > GlobalParam.BattleData [i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP] || frontHp == 0) {
								frontTempMembaNum = i + GlobalParam.maxPartyNum;
								frontHp = GlobalParam.BattleData [i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP];
							}
						}
					}
				}
			}
			if(liveCheck != 0){
				//１／３の抽選で前衛に一人もいないときと確率で前衛にいるメンバーの中から抽選。
				if (RearRandom == 0) {
					if (frontCheck == 0) {
						int tempRandom = Random.Range (0, liveCheck);
						TargetIndex = liveMembaNum [tempRandom];
					} else {
						int tempRandom = Random.Range (0, frontCheck);
						TargetIndex = frontMembaNum [tempRandom];
					}
				} else {
					if (frontCheck == 0) {
						TargetIndex = liveTempMembaNum;
					} else {
						TargetIndex = frontTempMembaNum;
					}
				}
			}
		}
		return TargetIndex;
	}

	/// <summary>
	/// Gets the enemy number.
	/// </summary>
	/// <returns>The enemy number.</returns>
	public static int GetEnemyNum(){
		int returlNum = 0;
		// Boss and bonus battles always give 4. Otherwise the counts 1, 2, 3 and 4 come up 10, 35,
		// 40 and 15 percent of the time.
		int ranbo = UnityEngine.Random.Range(0, 100);

		if (GlobalParam.bossFlg == true || GlobalParam.bonusEnemyFlg == true) {
			returlNum = 4;
		} else if (ranbo < 10) {
			returlNum = 1;
		} else if (ranbo < 45) {
			returlNum = 2;
		} else if (ranbo < 85) {
			returlNum = 3;
		} else {
			returlNum = 4;
		}

		return returlNum;
	}

	/// <summary>
	/// Gets the enemy position.
	/// </summary>
	/// <returns>The enemy position.</returns>
	/// <param name="enemyID">Enemy I.</param>
	/// <param name="bossFlg">If set to <c>true</c> boss flg.</param>
	public static int GetEnemyPosition(int enemyID , bool bossFlg){
		// Returns 1 with a chance of column 7 percent, read from the boss or normal table, and 0
		// otherwise.
		int num = 0;
		if (bossFlg == true) {
			int ranbo = UnityEngine.Random.Range(0, 100);
			if (ranbo < MonsterData.BossMonstarDBData [enemyID, 7]) {
				num = 1;
			}
		} else {
			int ranbo = UnityEngine.Random.Range(0, 100);
			if (ranbo < MonsterData.MonstarDBData [enemyID, 7]) {
				num = 1;
			}
		}
		return num;
	}

	/// <summary>
	/// Sets the EX.
	/// </summary>
	/// <param name="addEXP">Add EXP.</param>
	public static void SetEXP(long addEXP){
		if (GlobalParam.liveMember > 0) {
			// Integer division splits the EXP evenly and drops the remainder: 100 among 3 gives 33
			// each.
			long expAdd = addEXP / GlobalParam.liveMember;
			bool levelAndp = false;
			for (int i = 0; i < GlobalParam.maxPartyNum; ++i) {
				//キャラクターが生きていたら。
				if (GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.HP] > 0 && i != 0 && GlobalParam.NowLP [i] > 0) {
					int levelUpFlg = 0;
					// The threshold uses the LEVEL column and the saved unitLevel L: with both at
					// 10 it is 10 + (long)((10 + 20) * 10 * 0.5) = 160. It is computed once, so
					// every level gained in the loop below costs the same amount.
					long maxEXP = GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.LEVEL] + (long)((GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.LEVEL] + PlayerPrefs.GetInt ("unitLevel" + GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.DATAINDEX]) * 2) * PlayerPrefs.GetInt ("unitLevel" + GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.DATAINDEX]) * ( 0.45f + PlayerPrefs.GetInt ("unitLevel" + GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.DATAINDEX]) * 0.005f));
					GlobalParam.HaveExp [i] += expAdd + expAdd * GlobalParam.addExpBunas [i] / 100;
					// EXP above the threshold carries over; 350 against 160 gives two levels and
					// leaves 30.
					while (maxEXP <= GlobalParam.HaveExp [i]) {
						GlobalParam.HaveExp [i] -= maxEXP;
						levelUpFlg++;
					}
					if (levelUpFlg > 0) {
						// The saved level goes up by the count from the loop. The row's status is
						// then refreshed and that many levels are shown on the sprite picked by
						// TARGETINFO.
						PlayerPrefs.SetInt ("unitLevel" + GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.DATAINDEX], PlayerPrefs.GetInt ("unitLevel" + GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.DATAINDEX]) + levelUpFlg);
						battleControler.SetActiveUnitStatsu ((int)GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.DATAINDEX], false , i);
						battleControler.spriteControolor [(int)GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.TARGETINFO]].ShowLevelUp (levelUpFlg);
						levelAndp = true;
					}
					// The remaining EXP is saved as a string whether or not a level was gained.
					PlayerPrefs.SetString ("unitEXP" + GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.DATAINDEX], GlobalParam.HaveExp [i].ToString ());
				}
			}
			if (levelAndp == true) {
				// After any level-up, row 0's status is refreshed as well.
				battleControler.SetActiveUnitStatsu (0, false , 0);
			}

		}
	}
}

/*
 * Applies a skill's damage in repeated hits, one every 0.1 seconds, until the skill's hit count is
 * reached, then destroys its own GameObject. The creator sets the public fields before Start runs.
 * When the skill's column 3 is 0, Start picks a single target; otherwise each tick hits every
 * living member of the opposing side.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 使用者スキルのEffect生成オブジェクトクラス
/// </summary>
public class MulchHit : MonoBehaviour
{
	public int attakerIndex;
	public bool ultimateSkillFlg;
	public int attakerSkillID;
	public BattleViwe battleVewer;
	public bool enemyFlg;
	public int subEffect;//重ねて表示するエフェクト



	float upDataTime =0.1f;
	int effectNum;
	int maxHitCount;
	int hitCount;
	int targetIndex = -1;

	// Use this for initialization
	void Start ()
	{
		maxHitCount = SkillData.SkillDatas [attakerSkillID, 9];
		effectNum = SkillData.SkillDatas [attakerSkillID, 5];
	

		
		// For any other column 3 value, targetIndex stays -1, which sends the coroutine to the
		// area branch.
		if (SkillData.SkillDatas [attakerSkillID, 3] == 0) {
			targetIndex = BattleFanction.TargetChoice (enemyFlg);
		}
		if(subEffect!=-1){
			battleVewer.ShowEffect(-1,effectNum,subEffect);
		}
		//ターゲット決定後コルーチン
		StartCoroutine ("MalchHitDo");
	}
	
	/// <summary>
	/// Started by its name string in Start, so renaming this method requires changing that string.
	/// </summary>
	IEnumerator MalchHitDo ()
	{
		
		//ダメージ算出
		//ダメージ量
		while (true) {

			if (GlobalParam.nowStep == GlobalParam.STEP.BATTLE) {


				if (targetIndex != -1) {
					
					// A dead target still uses up a hit, because hitCount rises outside this
					// check.
					if (GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.HP] > 0) {
							//生存チェック
						
						long damage = BattleFanction.DamageSet (attakerIndex, targetIndex, true, SkillData.SkillDatas [attakerSkillID, 10]);
						
						// DamageSet returns -2 for a miss. Otherwise, the next line scales damage
						// by skill power as a percent plus a bonus term: 200 at power 150 with
						// bonus 20 gives 300 + 60 = 360.
						if (damage == -2) {
							//命中しなかった時の表示
							battleVewer.battleControler.spriteControolor [GlobalParam.BattleData [targetIndex, (int)GlobalParam.STRUCT.TARGETINFO]].AttackMissTextShow ();
						} else {
							//modifly
							damage = (int)(damage * SkillData.SkillDatas [attakerSkillID, 1]/100f) + (int)(damage * (SkillData.SkillDatas [attakerSkillID, 1] * GlobalParam.skillPowerBunas [attakerIndex])/10000f);
							// The ultimate-rank result adds a fraction of the scaled damage; a
							// negative total becomes 1.
							damage+= (int)(damage*SkillMaster.ChakeUltimateRank(ultimateSkillFlg));
							if (damage < 0) {
								damage = 1;
							}
							battleVewer.ShowDamageEffect (targetIndex, effectNum, damage, SkillData.SkillDatas [attakerSkillID, 6], false);
							battleVewer.soundControoler.SoundPlay (2);
							
							
						
						}
						
						
						
					}
					
					
					hitCount++;
					// Destroy takes effect at frame end, and the coroutine stops with its object,
					// so no further hit follows.
					if (hitCount >= maxHitCount) {
						GameObject.Destroy (gameObject);
						
					}
				





		
			}else{

				// enemyFlg hits party slots below maxPartyNum, otherwise enemy slots from
				// maxPartyNum on; this branch passes subEffect where the single-target branch
				// passes column 6.
				if(enemyFlg){

					for(int i=0;i<GlobalParam.maxPartyNum;i++){

						if (GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.HP] > 0) {
							//生存チェック
							
							long damage = BattleFanction.DamageSet (attakerIndex, i, true, SkillData.SkillDatas [attakerSkillID, 10]);
							
							if (damage == -2) {
								//命中しなかった時の表示
								battleVewer.battleControler.spriteControolor [GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.TARGETINFO]].AttackMissTextShow ();
							} else {
								//modifly
								damage = (int)(damage * SkillData.SkillDatas [attakerSkillID, 1]/100f) + (int)(damage * (SkillData.SkillDatas [attakerSkillID, 1] * GlobalParam.skillPowerBunas [attakerIndex])/10000f);
								damage += (int)(damage*SkillMaster.ChakeUltimateRank(ultimateSkillFlg));
								if (damage < 0) {
									damage = 1;
								}
								battleVewer.ShowDamageEffect (i, effectNum, damage, subEffect, false);
								battleVewer.soundControoler.SoundPlay (2);
								
								
							
							}
							
						}
					}
					// One hit is counted per tick for the whole side.
					hitCount++;
					if (hitCount >= maxHitCount) {
						GameObject.Destroy (gameObject);
						
					}
				}else{

					for(int i=0;i<GlobalParam.enemyPartyNum;i++){
						int enemyIndex=i+GlobalParam.maxPartyNum;
						if (GlobalParam.BattleData [enemyIndex, (int)GlobalParam.STRUCT.HP] > 0) {
							//生存チェック
							
							long damage = BattleFanction.DamageSet (attakerIndex, enemyIndex, true, SkillData.SkillDatas [attakerSkillID, 10]);
							
							if (damage == -2) {
								//命中しなかった時の表示
								battleVewer.battleControler.spriteControolor [GlobalParam.BattleData [enemyIndex, (int)GlobalParam.STRUCT.TARGETINFO]].AttackMissTextShow ();
							} else {
								//modifly
								damage = (int)(damage * SkillData.SkillDatas [attakerSkillID, 1]/100f) + (int)(damage * (SkillData.SkillDatas [attakerSkillID, 1] * GlobalParam.skillPowerBunas [attakerIndex])/10000f);
								damage += (int)(damage*SkillMaster.ChakeUltimateRank(ultimateSkillFlg));
								if (damage < 0) {
									damage = 1;
								}
								battleVewer.ShowDamageEffect (enemyIndex, effectNum, damage, subEffect, false);
								battleVewer.soundControoler.SoundPlay (2);
								
								
							
							}
							
						}
					}
					hitCount++;
					if (hitCount >= maxHitCount) {
						GameObject.Destroy (gameObject);
						
					}

				}
			}

			 
			}else{
				GameObject.Destroy(gameObject);

			}

			//時間経過合わせ
			yield return new WaitForSeconds (upDataTime);
		}
	}

}

/*
 * Chooses the party slot that should use its ultimate skill, scanning slots in order. A recovery
 * skill wins and stops the scan once any living member is at or below 70% HP; otherwise the last
 * eligible non-recovery user is kept, and -1 means none.
 */
using UnityEngine;

public class SkillAIControoler : MonoBehaviour {

	public SkillAIControoler () {
	}

	public static int UltimateSkillAI(){
		int skillCharaNum;
		bool healFlg;
		
		skillCharaNum = -1;
		healFlg = false;

		for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
			// Eligible means a special skill is set, TP is full, and status type is neither 1 nor
			// 3.
			if (GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.SPSKILL1] != -1
			 &&	GlobalParam.nowTP [i] >= GlobalParam.MaxTP [i]
			 &&	GlobalParam.otherState [i, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 1
			 &&	GlobalParam.otherState [i, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 3) {

				switch (SkillData.SkillDatas [GlobalParam.BattleData [i, (int)GlobalParam.STRUCT.SPSKILL1], 0]) {
				case (int)SkillActionType.Recovery:
					for (int b = 0; b < GlobalParam.maxPartyNum; b++) {
						// With HP_MAX 100, HP 70 counts as hurt but 71 does not; zero HP is
						// skipped.
						if (GlobalParam.BattleData [b, (int)GlobalParam.STRUCT.HP] > 0
						 && GlobalParam.BattleData [b, (int)GlobalParam.STRUCT.HP] <= GlobalParam.BattleData [b, (int)GlobalParam.STRUCT.HP_MAX] * 0.7f){
							healFlg = true;
							skillCharaNum = i;
						}
					}
					break;
				case (int)SkillActionType.Recovery_Cure:
					for (int b = 0; b < GlobalParam.maxPartyNum; b++) {
						if (GlobalParam.BattleData [b, (int)GlobalParam.STRUCT.HP] > 0
						 && GlobalParam.BattleData [b, (int)GlobalParam.STRUCT.HP] <= GlobalParam.BattleData [b, (int)GlobalParam.STRUCT.HP_MAX] * 0.7f){
							healFlg = true;
							skillCharaNum = i;
						}
					}
					break;
				default:
					// There is no early exit here, so a later eligible member overwrites this
					// choice.
					skillCharaNum = i;
					break;
				}

				if (healFlg) {
					break;
				}
			}
		}

		return skillCharaNum;
	}
}

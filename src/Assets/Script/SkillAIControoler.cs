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
			if (GlobalParam.BattleData [i, 10 /*SkillID*/] != -1
			 &&	GlobalParam.nowTP [i] >= GlobalParam.MaxTP [i]
			 &&	GlobalParam.otherState [i, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 1
			 &&	GlobalParam.otherState [i, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 3) {

				switch (SkillData.SkillDatas [GlobalParam.BattleData [i, 10 /*SkillID*/], 0]) {
				case 2:
					for (int b = 0; b < GlobalParam.maxPartyNum; b++) {
						if (GlobalParam.BattleData [b, 3 /*HP*/] > 0
						 && GlobalParam.BattleData [b, 3 /*HP*/] <= GlobalParam.BattleData [b,12 /*MaxHP*/] * 0.7f){
							healFlg = true;
							skillCharaNum = i;
						}
					}
					break;
				case 20:
					for (int b = 0; b < GlobalParam.maxPartyNum; b++) {
						if (GlobalParam.BattleData [b, 3 /*HP*/] > 0
						 && GlobalParam.BattleData [b, 3 /*HP*/] <= GlobalParam.BattleData [b,12 /*MaxHP*/] * 0.7f){
							healFlg = true;
							skillCharaNum = i;
						}
					}
					break;
				default:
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

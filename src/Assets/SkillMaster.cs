/*
 * Resolves one skill use in battle. CheckSkills looks up the skill's row in SkillData.SkillDatas,
 * picks targets with GetTargets and shows the skill name. It then applies the action type: a
 * spawned multi-hit object, repeated random hits, or per-target damage, drain, healing, buffs,
 * debuffs and ailments. All combat state lives in GlobalParam arrays indexed by combatant, with
 * party slots below maxPartyNum and enemy slots from maxPartyNum up. Damage, Heal, Up, Down and
 * Other write those arrays and report to the shared battle view; buff and debuff timers are
 * stamped with Time.time.
 */
using UnityEngine;
using System.Collections.Generic;

//スキルの発動: SkillActionType ごとの効果
public class SkillMaster : MonoBehaviour {

	const float stateTime = 10f;	//強化と弱体の時間
	const float otherTime = 5f;		//状態異常の時間

	/// <summary>
	/// Shorthand for the view held by BattleFanction; every text and effect display in this class
	/// goes through it.
	/// </summary>
	static BattleViwe View {
		get { return BattleFanction.battleBiwe; }
	}

	//アルティメットリンクの倍率 (x1.2 x1.4 x1.8)
	public static float ChakeUltimateRank(bool ultimateFlg){
		// The result is the fraction added on top of damage, not the multiplier, so 0 means no
		// bonus. With the flag set and fewer than 2 links there is still none.
		if (!ultimateFlg || GlobalParam.ultimateRinkNum < 2) {
			return 0f;
		}
		switch (GlobalParam.ultimateRinkNum) {
		case 2:
			return 0.2f;
		case 3:
			return 0.4f;
		// Any link count of 4 or more gets 0.8.
		default:
			return 0.8f;
		}
	}

	//スキルを使う。使えたら true
	public static bool CheckSkills(int skillID, int userIndex, bool ultimateFlg){
		if (skillID < 0) {
			return false;
		}
		// A user at or past maxPartyNum is an enemy, which swaps the foe and ally ranges in
		// GetTargets.
		bool enemyFlg = userIndex >= GlobalParam.maxPartyNum;
		int type = SkillData.SkillDatas[skillID, 0];
		// Both multi-hit types choose their own targets, but they still need this list to be
		// non-empty before the skill fires.
		List<int> targets = GetTargets(skillID, userIndex, enemyFlg);
		if (targets.Count == 0) {
			return false;
		}
		View.ShowSkillText(userIndex, skillID, ultimateFlg);

		if (type == (int)SkillActionType.Atk_Num) {
			// Atk_Num hands the whole attack to a spawned MulchHit object. No damage is dealt
			// here, and the call returns at once.
			GameObject hit = Instantiate(View.malchHitObj) as GameObject;
			MulchHit mulchHit = hit.GetComponent<MulchHit>();
			mulchHit.attakerIndex = userIndex;
			mulchHit.ultimateSkillFlg = ultimateFlg;
			mulchHit.attakerSkillID = skillID;
			mulchHit.battleVewer = View;
			mulchHit.enemyFlg = enemyFlg;
			mulchHit.subEffect = SkillData.SkillDatas[skillID, 6];
			return true;
		}
		if (type == (int)SkillActionType.Atk_Num_random) {
			// Column 1 is the hit count here, and column 9 is the power of each hit. A hit whose
			// TargetChoice returns -1 is skipped, yet the call still returns true.
			for (int i = 0; i < SkillData.SkillDatas[skillID, 1]; i++) {
				int target = BattleFanction.TargetChoice(enemyFlg);
				if (target != -1) {
					Damage(skillID, userIndex, target, SkillData.SkillDatas[skillID, 9], ultimateFlg);
				}
			}
			return true;
		}

		foreach (int target in targets) {
			// Column 1 raised by the user's skill power bonus. For example, 30 with a 20% bonus
			// gives 30 + 30*20/100 = 36.
			int effect = Power(SkillData.SkillDatas[skillID, 1], userIndex);
			switch (type) {
			case (int)SkillActionType.Attack:
				// A plain attack passes raw column 1, because Damage adds the skill bonus itself.
				Damage(skillID, userIndex, target, SkillData.SkillDatas[skillID, 1], ultimateFlg);
				break;
			case (int)SkillActionType.Atk_Abs:
				// Drain hits with column 9 and heals the user by effect percent of the damage. For
				// example, 200 damage at effect 25 heals 50. A miss returns -2 and heals nothing.
				long damage = Damage(skillID, userIndex, target, SkillData.SkillDatas[skillID, 9], ultimateFlg);
				if (damage > 0) {
					Heal(userIndex, (int)(damage * effect / 100));
				}
				break;
			case (int)SkillActionType.Recovery:
				// Heals by effect percent of max HP. For example, 500 max HP at effect 36 gives
				// 180, before the target's recovery bonus is added in Heal.
				Heal(target, (int)(GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP_MAX] * effect / 100));
				break;
			case (int)SkillActionType.Recovery_Cure:
				Heal(target, (int)(GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP_MAX] * effect / 100));
				if (GlobalParam.otherState[target, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 0) {
					GlobalParam.otherState[target, (int)GlobalParam.STATUSOTHER.TIME] = 0.001f;	//次の確認で解ける
				}
				break;
			case (int)SkillActionType.Buff_Atk:
				// A new buff of the same kind overwrites the earlier rate and restarts its timer.
				Up(GlobalParam.upState, GlobalParam.upATKStateTime, target, effect);
				break;
			case (int)SkillActionType.Buff_Def:
				Up(GlobalParam.defUpState, GlobalParam.upDEFStateTime, target, effect);
				break;
			case (int)SkillActionType.Buff_AtkSpeed:
				Up(GlobalParam.agiUpState, GlobalParam.upSPDStateTime, target, effect);
				break;
			case (int)SkillActionType.Buff_Atk_Def:
				Up(GlobalParam.upState, GlobalParam.upATKStateTime, target, effect);
				Up(GlobalParam.defUpState, GlobalParam.upDEFStateTime, target, effect);
				break;
			case (int)SkillActionType.Buff_Atk_AtkSpeed:
				Up(GlobalParam.upState, GlobalParam.upATKStateTime, target, effect);
				Up(GlobalParam.agiUpState, GlobalParam.upSPDStateTime, target, effect);
				break;
			case (int)SkillActionType.Buff_DefRecovery:
				Up(GlobalParam.defUpState, GlobalParam.upDEFStateTime, target, effect);
				// The heal uses column 9 (with the skill bonus) as the percent of max HP, not
				// effect.
				Heal(target, (int)(GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP_MAX] * Power(SkillData.SkillDatas[skillID, 9], userIndex) / 100));
				break;
			default:
				//弱体と状態異常: ダメージ (列9) のあと確率でかかる
				if (SkillData.SkillDatas[skillID, 9] > 0 && Damage(skillID, userIndex, target, SkillData.SkillDatas[skillID, 9], ultimateFlg) < 0) {
					continue;	//外れたら何もかからない
				}
				// Ailment shows its own effect, so this case skips the display at the end of the
				// loop.
				if (GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP] > 0) {
					Ailment(skillID, type, target, effect);
				}
				continue;
			}
			// Reached only by the attack, drain, recovery and buff cases.
			View.ShowSkillEffect(target, SkillData.SkillDatas[skillID, 5], type, skillID);
		}
		return true;
	}

	/// <summary>
	/// Column 3 selects the targets: 0 gives one foe from TargetChoice, 1 every living foe, 2 the
	/// living ally with the lowest HP percent, 3 every living ally, and any other value the user
	/// alone. The list is empty when nothing qualifies.
	/// </summary>
	static List<int> GetTargets(int skillID, int userIndex, bool enemyFlg){
		List<int> targets = new List<int>();
		// For a party user, the foes are the enemyPartyNum slots starting at maxPartyNum; for an
		// enemy user, the two sides swap.
		int enemyFirst = enemyFlg ? 0 : GlobalParam.maxPartyNum;
		int enemyNum = enemyFlg ? GlobalParam.maxPartyNum : GlobalParam.enemyPartyNum;
		int allyFirst = enemyFlg ? GlobalParam.maxPartyNum : 0;
		int allyNum = enemyFlg ? GlobalParam.enemyPartyNum : GlobalParam.maxPartyNum;
		switch (SkillData.SkillDatas[skillID, 3]) {
		case 0:
			int target = BattleFanction.TargetChoice(enemyFlg);
			if (target != -1) {
				targets.Add(target);
			}
			break;
		case 1:
			AddAlive(targets, enemyFirst, enemyNum);
			break;
		case 2:
			int low = -1;
			for (int i = allyFirst; i < allyFirst + allyNum; i++) {
				// Percents use integer division, and the strict < keeps the earlier slot on a tie.
				// For example, 40/100 gives 40 and 30/60 gives 50, so the first slot is chosen.
				if (GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] > 0 && (low == -1 || GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] * 100 / GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP_MAX] < GlobalParam.BattleData[low, (int)GlobalParam.STRUCT.HP] * 100 / GlobalParam.BattleData[low, (int)GlobalParam.STRUCT.HP_MAX])) {
					low = i;
				}
			}
			if (low != -1) {
				targets.Add(low);
			}
			break;
		case 3:
			AddAlive(targets, allyFirst, allyNum);
			break;
		default:
			targets.Add(userIndex);
			break;
		}
		return targets;
	}

	/// <summary>
	/// A slot counts only when it is occupied (ENEMYID not -1) and its HP is above 0.
	/// </summary>
	static void AddAlive(List<int> targets, int first, int num){
		for (int i = first; i < first + num; i++) {
			if (GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.ENEMYID] != -1 && GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] > 0) {
				targets.Add(i);
			}
		}
	}

	//スキル威力のボーナス込みの値
	static int Power(int value, int userIndex){
		// Integer math truncates the bonus: 15 with a 10% bonus gives 15 + 1 = 16.
		return value + value * GlobalParam.skillPowerBunas[userIndex] / 100;
	}

	/// <summary>
	/// DamageSet returns -2 for a miss; the miss text is then shown and -2 is passed back so that
	/// callers skip drain and ailments.
	/// </summary>
	static long Damage(int skillID, int userIndex, int target, int power, bool ultimateFlg){
		long damage = BattleFanction.DamageSet(userIndex, target, true, SkillData.SkillDatas[skillID, 10]);
		if (damage == -2) {
			View.battleControler.spriteControolor[GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.TARGETINFO]].AttackMissTextShow();
			return -2;
		}
		// Power is a percent, and the skill bonus is added in the same step. For example, base
		// 200, power 150 and bonus 20 give 300 + 60 = 360; 2 links then add 72, for 432.
		damage = damage * power / 100 + damage * power * GlobalParam.skillPowerBunas[userIndex] / 10000;
		damage += (long)(damage * ChakeUltimateRank(ultimateFlg));
		// Every landed hit returns at least 1, so callers' checks for > 0 and < 0 only tell hits
		// from misses.
		if (damage < 1) {
			damage = 1;
		}
		View.ShowDamageEffect(target, SkillData.SkillDatas[skillID, 5], damage, SkillData.SkillDatas[skillID, 6], false);
		return damage;
	}

	static void Heal(int target, int heal){
		// A target at 0 HP is not revived.
		if (GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP] <= 0) {
			return;
		}
		// The shown amount is the heal before the cap. For example, at 450/500 HP a heal of 100
		// sets HP to 500 and shows 100.
		heal += heal * GlobalParam.addRecoverBunas[target] / 100;
		GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP] += heal;
		if (GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP] > GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP_MAX]) {
			GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.HP_MAX];
		}
		View.ShowHealEffect(target, 14, heal);
	}

	static void Up(float[,] state, float[] stateTime, int target, int effect){
		state[target, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] = effect;
		// The duration is always stateTime, whatever the skill.
		state[target, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] = SkillMaster.stateTime;
		stateTime[target] = Time.time;
	}

	//弱体と状態異常 (抵抗されたらレジスト)
	static void Ailment(int skillID, int type, int target, int effect){
		SpriteControolor sprite = View.battleControler.spriteControolor[GlobalParam.BattleData[target, (int)GlobalParam.STRUCT.TARGETINFO]];
		bool statsuDown = type == (int)SkillActionType.Debuff_Atk || type == (int)SkillActionType.Debuff_Def || type == (int)SkillActionType.Debuff_AtkDef
			|| type == (int)SkillActionType.Debuff_AtkSpeed || type == (int)SkillActionType.Debuff_Atk_AtkSpeed;
		// Debuffs roll against stateDownRegist, and ailments against otherStateRegist.
		int regist = statsuDown ? GlobalParam.stateDownRegist[target] : GlobalParam.otherStateRegist[target];
		// Column 8 is a chance out of 10000, reduced by the resistance percent. For example, 6000
		// with 25 resistance gives 4500, a 45% chance.
		if (Random.Range(0, 10000) >= SkillData.SkillDatas[skillID, 8] * (100 - regist) / 100) {
			sprite.SkillMissTextShow();
			return;
		}
		switch (type) {
		case (int)SkillActionType.Debuff_Atk:
			Down(GlobalParam.downState, GlobalParam.downATKStateTime, target, effect);
			break;
		case (int)SkillActionType.Debuff_Def:
			Down(GlobalParam.defDownState, GlobalParam.downDEFStateTime, target, effect);
			break;
		case (int)SkillActionType.Debuff_AtkDef:
			Down(GlobalParam.downState, GlobalParam.downATKStateTime, target, effect);
			Down(GlobalParam.defDownState, GlobalParam.downDEFStateTime, target, effect);
			break;
		case (int)SkillActionType.Debuff_AtkSpeed:
			Down(GlobalParam.agiDownState, GlobalParam.downSPDStateTime, target, effect);
			break;
		case (int)SkillActionType.Debuff_Atk_AtkSpeed:
			Down(GlobalParam.downState, GlobalParam.downATKStateTime, target, effect);
			Down(GlobalParam.agiDownState, GlobalParam.downSPDStateTime, target, effect);
			break;
		case (int)SkillActionType.Paralysis:
			// Status codes are 1 paralysis, 2 confusion, 3 seal and 4 poison. Paralysis and seal
			// also set skillStopFlg on the target's sprite.
			Other(target, 1, 0);
			sprite.skillStopFlg = true;
			break;
		case (int)SkillActionType.Confusion:
			Other(target, 2, 0);
			break;
		case (int)SkillActionType.Seal:
			Other(target, 3, 0);
			sprite.skillStopFlg = true;
			break;
		case (int)SkillActionType.Poison:
			// Only poison stores a number, the effect; the other ailments store 0.
			Other(target, 4, effect);
			break;
		}
		View.ShowSkillEffect(target, SkillData.SkillDatas[skillID, 5], type, skillID);
	}

	static void Down(float[,] state, float[] stateTime, int target, int effect){
		state[target, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] = effect;
		state[target, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] = SkillMaster.stateTime;
		stateTime[target] = Time.time;
	}

	/// <summary>
	/// Each target has one ailment slot, so a new ailment replaces the current one and restarts its
	/// timer.
	/// </summary>
	static void Other(int target, int statsuType, int num){
		GlobalParam.otherState[target, (int)GlobalParam.STATUSOTHER.STATUSTYPE] = statsuType;
		GlobalParam.otherState[target, (int)GlobalParam.STATUSOTHER.NUM] = num;
		GlobalParam.otherState[target, (int)GlobalParam.STATUSOTHER.TIME] = otherTime;
		GlobalParam.otherStateTime[target] = Time.time;
	}
}

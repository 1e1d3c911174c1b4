/*
 * Drives whole battles through Play, then calls the battle classes directly to check rewards, each
 * kind of skill, the ultimate with the play speed, level-ups and revival. Each test starts from
 * Fresh.State and builds a party with Saves.Battle. It then waits with Until for a
 * GlobalParam.nowStep value before it reads or edits the GlobalParam arrays. Several tests
 * multiply enemy HP by 1000 so the battle keeps running while skills fire again and again. Effects
 * that come by chance are retried in bounded loops instead of being asserted once.
 */
using System;
using UnityEngine;
using Xunit;

public class BattleTests {
	public BattleTests() {
		Fresh.State();
	}

	[Fact]
	public void BattleIsWonWithItsExpAndSouls() {
		// Mission 2 with three level-10 warriors; at MOVE the party is marching, so the distance
		// label and the saved LP can be read before any fight.
		Play play = Saves.Battle(2, 10).Until(GlobalParam.STEP.MOVE);
		Assert.Contains("distanceLabel: 180m", play.Screen());
		// Slot 1 is the first warrior Saves.Battle made, and its in-battle LP must be one above
		// the saved unitLP1.
		Assert.Equal(PlayerPrefs.GetInt("unitLP1") + 1, GlobalParam.NowLP[1]);
		play.Until(GlobalParam.STEP.BATTLE).Until(GlobalParam.STEP.BATTLEEND);
		Assert.True(GlobalParam.getGold > 0);
		// Exp may be 0 only if the warrior passed level 10 in the battle, because a level-up
		// leaves 0 kept exp, as LevelRisesAtItsExpThreshold shows.
		Assert.True(GlobalParam.HaveExp[1] > 0 || PlayerPrefs.GetInt("unitLevel1") > 10);
		Assert.Equal(GlobalParam.HaveExp[1].ToString(), PlayerPrefs.GetString("unitEXP1"));
		// Polls in 0.1 s steps, for up to 3 s, until the counting gold label reaches the total.
		for (int i = 0; i < 30 && !play.Shows("goldText: " + GlobalParam.getGold); i++) {
			play.Do("wait 0.1");	//ソウルの表示は数えながら追いつく
		}
		Assert.Contains("goldText: " + GlobalParam.getGold, play.Screen());
	}

	[Fact]
	public void SkillsOfEachKindTakeEffect() {
		// BattleData rows below maxPartyNum are the party; the enemyPartyNum rows after them are
		// the enemies.
		Play play = Saves.Battle(2, 0).Until(GlobalParam.STEP.BATTLE);
		int enemy = GlobalParam.maxPartyNum;
		long hp = 0;
		for (int i = enemy; i < enemy + GlobalParam.enemyPartyNum; i++) {
			GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] *= 1000;	//戦闘が終わらないように
			hp += GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP];
		}
		// 攻撃 (強打): 外れなければ敵のHPが減る
		long left = hp;
		// The attack can miss, so skill 0 is cast up to 20 times until the summed enemy HP drops,
		// and each call must return true.
		for (int i = 0; i < 20 && left == hp; i++) {
			Assert.True(SkillMaster.CheckSkills(0, 0, false));
			left = 0;
			for (int j = enemy; j < enemy + GlobalParam.enemyPartyNum; j++) {
				left += GlobalParam.BattleData[j, (int)GlobalParam.STRUCT.HP];
			}
		}
		Assert.True(left < hp);
		// 回復 (ヒール): 味方全員
		GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP] = 1;
		// Slot 1 was left at 1 HP, so any rise shows the heal reached it.
		SkillMaster.CheckSkills(2, 0, false);
		Assert.True(GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP] > 1);
		// 強化 (ウォークライ): 味方の攻撃力アップ
		SkillMaster.CheckSkills(3, 0, false);
		// The buff is checked on slot 2 only, with a rate of exactly 20.
		Assert.Equal(20, GlobalParam.upState[2, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE]);
		// 弱体 (威嚇) と状態異常 (雷撃は麻痺): 確率でかかる
		for (int i = 0; i < 40 && GlobalParam.downState[enemy, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] == 0; i++) {
			SkillMaster.CheckSkills(4, 0, false);
		}
		Assert.Equal(20, GlobalParam.downState[enemy, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE]);
		int paralysed = -1;
		// Up to 40 casts of skill 11; any enemy whose STATUSTYPE becomes 1 is recorded, and its
		// sprite must then have skillStopFlg set.
		for (int i = 0; i < 40 && paralysed == -1; i++) {
			SkillMaster.CheckSkills(11, 0, false);
			for (int j = enemy; j < enemy + GlobalParam.enemyPartyNum; j++) {
				if (GlobalParam.otherState[j, (int)GlobalParam.STATUSOTHER.STATUSTYPE] == 1) {
					paralysed = j;
				}
			}
		}
		Assert.True(paralysed != -1);
		Assert.True(Play.Find<BattleControler>().spriteControolor[paralysed].skillStopFlg);
		// 気絶 (スタン): 効かない敵には、ダメージが外れても気絶はかからない
		SpriteControolor[] sprites = Play.Find<BattleControler>().spriteControolor;
		GlobalParam.BattleData[0, (int)GlobalParam.STRUCT.WAIT] = 100000;	//遅い攻撃ほど外れる (最大30%)
		for (int j = enemy; j < enemy + GlobalParam.enemyPartyNum; j++) {
			GlobalParam.otherState[j, (int)GlobalParam.STATUSOTHER.STATUSTYPE] = 0;
			// Status is cleared and resist set to 100 on every enemy, so skill 16 must never leave
			// the -1.5 the test treats as a stun, even on the misses the huge WAIT makes likely.
			GlobalParam.otherStateRegist[j] = 100;
		}
		for (int i = 0; i < 40; i++) {
			for (int j = enemy; j < enemy + GlobalParam.enemyPartyNum; j++) {
				// Reset before each cast so a -1.5 could only come from this cast.
				sprites[j].AttackAddTime = 0f;
			}
			SkillMaster.CheckSkills(16, 0, false);
			for (int j = enemy; j < enemy + GlobalParam.enemyPartyNum; j++) {
				Assert.NotEqual(-1.5f, sprites[j].AttackAddTime);
			}
		}
	}

	[Fact]
	public void UltimateFiresWhenItsGaugeIsFullAtTheChosenSpeed() {
		PlayerPrefs.SetInt("PlaySpeedType", 1);	//設定で x2
		Play play = Saves.Battle(2, 0).Until(GlobalParam.STEP.BATTLE);
		// PlaySpeedType 1 must give timeScale 2 by the time the battle step is reached.
		Assert.Equal(2f, Time.timeScale);
		for (int i = GlobalParam.maxPartyNum; i < GlobalParam.maxPartyNum + GlobalParam.enemyPartyNum; i++) {
			GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] *= 1000;	//戦闘が終わらないように
		}
		BattleViwe view = Play.Find<BattleViwe>();
		// With an empty gauge the press must change nothing: the step stays BATTLE and the button
		// stays disabled.
		play.Do("press BattleViwe.Skill1Button");
		Assert.Equal(GlobalParam.STEP.BATTLE, GlobalParam.nowStep);
		Assert.False(view.skillButton[0].enabled);
		GlobalParam.nowTP[0] = GlobalParam.MaxTP[0];
		// A full nowTP alone does not enable the button; SkillStanbyCheck has to run first.
		view.SkillStanbyCheck();
		Assert.True(view.skillButton[0].enabled);
		play.Do("press BattleViwe.Skill1Button");
		// ultimateRinkNum 1 is the sign that the ultimate fired; 0.3 s later the gauge must be
		// spent.
		Assert.Equal(1, GlobalParam.ultimateRinkNum);
		play.Do("wait 0.3");
		Assert.True(GlobalParam.nowTP[0] < 1f);
		play.Do("wait 3");
		Assert.Equal(2f, Time.timeScale);	//必殺技のあとも設定の速さ

		PlayerPrefs.SetInt("AutoSkillFlg", 1);
		GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.SPSKILL1] = 23;	//回復でない必殺技は自動で使う
		GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP_MAX];
		GlobalParam.otherState[1, (int)GlobalParam.STATUSOTHER.STATUSTYPE] = 0;
		// Slot 1 gets full HP, no status and a full gauge, and must spend TP by itself within 0.5
		// s.
		GlobalParam.nowTP[1] = GlobalParam.MaxTP[1];
		play.Do("wait 0.5");
		Assert.True(GlobalParam.nowTP[1] < GlobalParam.MaxTP[1]);

		// デバッグ版では x15 にできる
		Fresh.State();
		GlobalParam.debugModeFlg = true;
		PlayerPrefs.SetInt("PlaySpeedType", 1);
		PlayerPrefs.SetInt("debugFastBattleFlg", 1);
		Saves.Battle(2, 0);
		Assert.Equal(15f, Time.timeScale);
	}

	[Fact]
	public void LevelRisesAtItsExpThreshold() {
		Saves.Battle(0, 0).Until(GlobalParam.STEP.MOVE);
		GlobalParam.liveMember = 1;
		GlobalParam.HaveExp[1] = 0;
		// From level 0 the threshold is 10: 9 exp keeps level 0, then 1 more gives level 1 with 0
		// kept and a higher ATK.
		BattleFanction.SetEXP(9);
		Assert.Equal(0, PlayerPrefs.GetInt("unitLevel1"));
		Assert.Equal("9", PlayerPrefs.GetString("unitEXP1"));
		long atk = GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.ATK];
		BattleFanction.SetEXP(1);
		Assert.Equal(1, PlayerPrefs.GetInt("unitLevel1"));
		Assert.Equal("0", PlayerPrefs.GetString("unitEXP1"));
		Assert.True(GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.ATK] > atk);
		// レベル1からは 10 + (10+2)*1*0.455 = 15
		BattleFanction.SetEXP(14);
		Assert.Equal(1, PlayerPrefs.GetInt("unitLevel1"));
		BattleFanction.SetEXP(1);
		Assert.Equal(2, PlayerPrefs.GetInt("unitLevel1"));
		// CPが0の戦士は育たない
		GlobalParam.NowLP[1] = 0;
		// 1000 exp, far past the next threshold, must leave level 2.
		BattleFanction.SetEXP(1000);
		Assert.Equal(2, PlayerPrefs.GetInt("unitLevel1"));
	}

	[Fact]
	public void FallenMemberIsRevivedByAFeatherThenFalls() {
		Saves.Battle(0, 0).Until(GlobalParam.STEP.MOVE);
		Assert.Equal(1, GlobalParam.bloodNum);
		// bloodNum starts at 1, so the first DeadCheck at 0 HP returns false, sets HP to half of
		// HP_MAX and uses the count up; the second then returns true.
		GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP] = 0;
		Assert.False(BattleFanction.DeadCheck(1, false, false));
		Assert.Equal(GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP_MAX] / 2, GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP]);
		Assert.Equal(0, GlobalParam.bloodNum);
		GlobalParam.BattleData[1, (int)GlobalParam.STRUCT.HP] = 0;
		Assert.True(BattleFanction.DeadCheck(1, false, false));
	}
}

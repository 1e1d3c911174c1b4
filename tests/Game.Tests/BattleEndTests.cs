/*
 * End-of-battle tests: each one drives a scene through Play, often from a save built by Saves. It
 * then checks screen text, GlobalParam and PlayerPrefs. The constructor resets state with
 * Fresh.State, and xUnit runs it for every test. The cases cover returning or going forward at a
 * turning point, a dungeon clear, the step into the Mad Tower, auto floor at the table's last
 * mission, a story event, defeat, the Ragnarok result and the game-over dialogue.
 */
using UnityEngine;
using Xunit;

public class BattleEndTests {
	public BattleEndTests() {
		Fresh.State();
	}

	/// <summary>
	/// Counts the keys key0 to key999 that exist, as a tally of saved items or materials.
	/// </summary>
	static int Count(string key) {
		int count = 0;
		for (int i = 0; i < 1000; i++) {
			if (PlayerPrefs.HasKey(key + i)) {
				count++;
			}
		}
		return count;
	}

	[Fact]
	public void ReturningAtATurningPointBanksTheLoot() {
		Play play = Saves.Battle(0, 5).Until(GlobalParam.STEP.JUGEWAIT);
		Assert.Contains("GameText: TURNING / POINT", play.Screen());
		Assert.Contains("YesLabel: Return to the village", play.Screen());
		// The expected bank is taken before the press: saved gold plus the gold gained on the
		// journey.
		long gold = GlobalParam.haveGold + GlobalParam.getGold;
		int chests = GlobalParam.getTorejyarBox1 + GlobalParam.getTorejyarBox2 + GlobalParam.getTorejyarBox3;
		// One SP item is set here to check that returning saves it.
		GlobalParam.getSPItemNum = 1;
		play.Do("press JugeButtonController.YesButton", "wait 1");
		Assert.Equal(GlobalParam.STEP.GAMEEND, GlobalParam.nowStep);
		Assert.Equal(1, PlayerPrefs.GetInt("SPItem1"));
		// The wait grows with the chest count before the result is checked.
		play.Do("wait " + (chests + 3));
		Assert.Contains("goldLabel: " + GlobalParam.getGold, play.Screen());
		Assert.Equal(gold.ToString(), PlayerPrefs.GetString("HaveGold"));
		// Each chest must leave exactly one saved item or material key.
		Assert.Equal(chests, Count("ItemData") + Count("Material"));
		play.Do("press ResultController.BackToHome", "wait 2");
		Assert.Contains("scene Battle\nscene Main", play.Log());
	}

	[Fact]
	public void GoingForwardCostsCpAndGoesDeeper() {
		Play play = Saves.Battle(0, 5).Until(GlobalParam.STEP.JUGEWAIT);
		int cp = PlayerPrefs.GetInt("unitLP1");
		// Going forward moves to mission 1, sets expBunas to 1 and takes one CP from unit 1.
		play.Do("press JugeButtonController.NoButton", "wait 1");
		Assert.Equal(1, GlobalParam.MissionID);
		Assert.Equal(1, GlobalParam.expBunas);
		Assert.Equal(cp - 1, PlayerPrefs.GetInt("unitLP1"));
		play.Do("wait 2");
		Assert.Contains("StartTitle: Forest of Beginnings / 1 - 2", play.Screen());
		Assert.False(play.Shows("TURNING"));
	}

	[Fact]
	public void BossClearedShowsTheClearAndTheResult() {
		Play play = Saves.Battle(2, 30).Until(GlobalParam.STEP.QUESTCLEAR);
		Assert.Contains("GameText: DUNGEON / CLEAR", play.Screen());
		// Clearing mission 2 records it as both cleared and opened, and counts one new dungeon.
		Assert.Equal(2, PlayerPrefs.GetInt("ClearDansion"));
		Assert.Equal(2, PlayerPrefs.GetInt("OpenDansion"));
		Assert.Equal(1, PlayerPrefs.GetInt("NewDungeonNum"));
		play.Until(GlobalParam.STEP.JUGEWAIT, 10);
		Assert.Contains("NoLabel: Return to the village", play.Screen());
		play.Do("press JugeButtonController.NoButton", "wait 10");
		Assert.True(Play.Find<ResultController>().gameObject.activeInHierarchy);
		// The expected total assumes 1000 souls banked before the battle plus the gold gained.
		Assert.Equal((1000 + GlobalParam.getGold).ToString(), PlayerPrefs.GetString("HaveGold"));
	}

	[Fact]
	public void PastTheLastMissionsBossTheMadTowerGoesOn() {
		Saves.NewGame();
		PlayerPrefs.SetFloat("VarktyPower", 3000f);	//負けないように
		GlobalParam.MissionID = 35;
		GlobalParam.StartMissionID = 35;
		GlobalParam.langage = 1;
		Play play = new Play("Battle").Until(GlobalParam.STEP.JUGEWAIT, 600);
		Assert.Contains("YesLabel: Go forward", play.Screen());
		Assert.Equal(35, PlayerPrefs.GetInt("ClearDansion"));
		Assert.Equal(5, PlayerPrefs.GetInt("NextEventID"));	//カインの塔へのイベント
		play.Do("press JugeButtonController.YesButton", "wait 0.5");
		// After mission 35, the start mission moves to 36 and the floor restarts at 0.
		Assert.Equal(36, GlobalParam.StartMissionID);
		Assert.Equal(0, GlobalParam.MissionID);
		Assert.Contains("StartTitle: Mad Tower / 1 - 1", play.Screen());
	}

	[Fact]
	public void AutoFloorAtTheTablesLastMissionStillAsks() {
		Saves.NewGame();
		PlayerPrefs.SetFloat("VarktyPower", 3000f);
		PlayerPrefs.SetInt("AutoFloorFlg", 1);
		PlayerPrefs.SetInt("ClearDansion", 80);	//狂気の塔を登ったあと、表の最後のミッションへ
		GlobalParam.MissionID = 35;
		GlobalParam.StartMissionID = 35;
		GlobalParam.langage = 1;
		System.IO.TextWriter error = System.Console.Error;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetError(log);	//Debug.Log の出る先
		// Debug output goes to the captured writer until stderr is restored, so that the log can
		// be searched for exceptions.
		Play play = new Play("Battle").Until(GlobalParam.STEP.JUGEWAIT, 600).Do("wait 1");
		System.Console.SetError(error);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Contains("NoLabel: Return to the village", play.Screen());
	}

	[Fact]
	public void FirstClearOfMissionSixBringsTheFirstStoryEvent() {
		Play play = Saves.Battle(6, 30).Until(GlobalParam.STEP.JUGEWAIT);
		Assert.Equal(1, PlayerPrefs.GetInt("NextEventID"));
		play.Do("press JugeButtonController.YesButton", "wait 10", "press ResultController.BackToHome", "wait 3");
		Assert.Contains("scene Battle\nscene Main\nscene Event", play.Log());
	}

	[Fact]
	public void DefeatLosesTheLoot() {
		// Sets up a sure loss: party DEF 0 and HP 1, columns 7 to 10 cleared, enemy HP raised 1000
		// times and bloodNum 0.
		Play play = Saves.Battle(2, 0).Until(GlobalParam.STEP.BATTLE);
		GlobalParam.getGold = 50;
		GlobalParam.getTorejyarBox1 = 2;
		GlobalParam.bloodNum = 0;
		for (int i = 0; i < GlobalParam.maxPartyNum; i++) {
			GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.DEF] = 0;
			GlobalParam.BattleData[i, (int)GlobalParam.STRUCT.HP] = 1;
			for (int skill = 7; skill <= 10; skill++) {
				GlobalParam.BattleData[i, skill] = -1;	//回復しないように
			}
			GlobalParam.BattleData[i + GlobalParam.maxPartyNum, (int)GlobalParam.STRUCT.HP] *= 1000;
		}
		play.Until(GlobalParam.STEP.GAMEOVER, 90).Do("wait 1");
		Assert.Contains("GameText: YOU / DEFEATED", play.Screen());
		play.Do("wait 3");
		Assert.Contains("Lose all souls and chests gained on journey", play.Screen());
		Assert.Contains("GameOverButtonLabel: Return to village", play.Screen());
		Assert.Equal(0, GlobalParam.getGold);
		Assert.Equal(0, GlobalParam.getTorejyarBox1);
		play.Do("press BattleControler.BackToHome", "wait 0.1");
		Assert.Contains("scene Battle\nscene Main", play.Log());
		// The 50 gold gained is not banked, so the saved total stays at 1000.
		Assert.Equal("1000", PlayerPrefs.GetString("HaveGold"));
	}

	[Fact]
	public void RagnarokResultLeadsToInheritance() {
		Saves.NewGame();
		PlayerPrefs.SetFloat("VarktyPower", 3000f);
		GlobalParam.HevenPartyFlg = true;
		GlobalParam.StartMissionID = 0;
		// HevenPartyFlg with start mission 0 runs the Ragnarok battle, which records
		// ClearHevenDansion.
		Play play = new Play("Battle").Until(GlobalParam.STEP.QUESTCLEAR, 200).Do("wait 4");
		Assert.Equal(1, PlayerPrefs.GetInt("ClearHevenDansion"));
		// 勝てばソウルと宝箱は結果の画面で受け取る
		Assert.True(Play.Find<ResultController>().gameObject.activeInHierarchy);
		Assert.Equal((1000 + GlobalParam.getGold).ToString(), PlayerPrefs.GetString("HaveGold"));
		play.Do("wait 10", "press ResultController.BackToHome", "wait 4");
		Assert.Contains("scene Battle\nscene Main\nscene Inheritance", play.Log());
	}

	[Fact]
	public void GameOverDialogueResetsAndReturns() {
		// MapPosX is set so the test can check that the reset deletes it.
		PlayerPrefs.SetFloat("MapPosX", 2f);
		GlobalParam.langage = 1;
		Play play = new Play("GameOver").Do("wait 5");
		Assert.Contains("Text: Valkyrie: / Ugh, so Ragnarok has begun", play.Screen());
		play.Taps(12, 2f).Do("wait 7");
		// After the dialogue, ActionCount is set to -50.
		Assert.Equal(-50, PlayerPrefs.GetInt("ActionCount"));
		Assert.False(PlayerPrefs.HasKey("MapPosX"));
		Assert.Contains("scene GameOver\nscene Main", play.Log());
	}
}

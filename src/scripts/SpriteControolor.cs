/*
 * Drives one battle combatant's sprite, ally or enemy, through the shared GlobalParam tables,
 * using posDataIndex as its row. InstancesSrite must run first. It resolves formation, CP and
 * target position, starts the StateCheck and SkillCoolDownCheck coroutines, and calls
 * ChoiceSprite, which sizes the sprite and seeds the attack timer and the HP bar. While the
 * combatant is alive in the BATTLE step, Update advances AttackAddTime to attackSpeed, picks a
 * target through BattleFanction and calls DoAttack, which tries SkillCheck before a plain
 * DamageSet hit. Incoming damage enters through HitDamage, which can lead to DeadAction and
 * ResetCharaData. Shared counters such as FrontMemberNum, EnemyFrontMemberNum, enemyLiveNum and
 * liveMember are written here, so other combatants and scripts see every change.
 */
using UnityEngine;
using System.Collections;

public class SpriteControolor : MonoBehaviour
{
 
	/// <summary>
	/// Every skill loop uses this as its bound, both for the BattleData columns SKILL1+j and for
	/// the coolDownTime columns j, and it also sizes skillCoolDownFld.
	/// </summary>
	const int maxSkillNum = 3;	//スキルの最大数
	/// <summary>
	/// Fetched in InstancesSrite from this same GameObject, so it shares gameObject.transform; it
	/// is null until InstancesSrite runs.
	/// </summary>
	UISprite charaSprite;
	/// <summary>
	/// Chooses the enemy or ally branch throughout, and also flips the direction of the attack
	/// lunge and the hit shake.
	/// </summary>
	public bool EnemyFlg;

	/// <summary>
	/// Row into BattleData and every per-combatant GlobalParam array; InstancesSrite sets it equal
	/// to posDataIndex.
	/// </summary>
	private int dataIndex;


	
	/// <summary>
	/// Used for damage and state effects, sounds, text prefabs, and, through
	/// battleControler.spriteControolor, to reach other combatants' controllers.
	/// </summary>
	public BattleViwe battleViwe;
	/// <summary>
	/// Only EnemyAddMove reads it, as a factor in its per-frame speed formula.
	/// </summary>
	float upDateTime = 0.02f; 


	/// <summary>
	/// While true, Update calls EnemyAddMove every BATTLE frame; EnemyAddMove clears it once the
	/// sprite reaches its home x.
	/// </summary>
	bool EnemyAddMoveFlg;

	/// <summary>
	/// ChoiceSprite and UltimateCharaSpriteShowOff read each sprite's base pixel size from this
	/// atlas before scaling it.
	/// </summary>
	public UIAtlas atlas;//キャラスプライト格納用アトラス

	/// <summary>
	/// Hidden by InstancesSrite and DeadAction, shown during JUGEWAIT while HP is above 0, and
	/// toggled by CharacterMove and EnemyAddMove when GlobalParam.HPShowFlg is set.
	/// </summary>
	public UIProgressBar HPBar;//敵のHPバー
	public UISprite barSprite;
	public UISprite barSprite2;

	/// <summary>
	/// Seconds counted toward attackSpeed. ChoiceSprite seeds it with a random value that may be
	/// negative, so first attacks are staggered; for example, a seed of -0.8 delays the first
	/// attack by 0.8 s beyond attackSpeed.
	/// </summary>
	public float AttackAddTime;
	/// <summary>
	/// HP value the bar currently shows. Each frame Update compares it with the real HP and calls
	/// LifeBarMove, which steps it closer until the two match.
	/// </summary>
	float tmpHp;
	/// <summary>
	/// Set by HitDamage on a non-lethal hit, and cleared by Shake when its 0.1 s run ends or by
	/// ResetCharaData.
	/// </summary>
	public bool shake_is_active;//攻撃を受けたときのふるふるフラグ

	/// <summary>
	/// While true, Update skips all MOVE/BATTLE logic and HitDamage ignores damage;
	/// HitDamage/DeadCheck sets it, and EnemyAddMove clears it for a replacement enemy.
	/// </summary>
	public bool deadFlg;//死亡時に立つフラグ

	
	/// <summary>
	/// Per-slot ready flags. A new array starts every slot false, and SkillCoolDownCheck sets a
	/// slot true only when a positive cooldown counts down to zero; SkillCheck sets it false again
	/// after a skill fires.
	/// </summary>
	bool[] skillCoolDownFld;//スキルが使用可能かどうかのトルグ


	/// <summary>
	/// ChoiceSprite measures it as the sprite's y with a Center pivot minus its y with a Bottom
	/// pivot.
	/// </summary>
	public float middolPoint;//中心座標
	public int defaltDethpe;

	/// <summary>
	/// Period of the StateCheck coroutine, and also the amount poisonAddTime grows by on each tick.
	/// </summary>
	float stateUpDateTime = 0.1f;//ステータスの状態を確認する間隔
	/// <summary>
	/// 0 marks the front row, which counts toward the front-member totals. The value is copied into
	/// BattleData FORMATION and multiplied by 8 to build unitPotisonNum.
	/// </summary>
	public int formationPos;//前後列入力

	float shakeTime;//揺らしている時間
	float angel;//揺らす角度;
	bool AttackStartFlg;//攻撃の開始フラグ
	/// <summary>
	/// Seconds between attacks, derived from WAIT and the speed buff and debuff rates; see the
	/// formula in Update.
	/// </summary>
	float attackSpeed;//攻撃を再げきするまでの間隔

	/// <summary>
	/// Vertical offset for the next state text. Each ShowStateIcon call adds 0.22 and ClearMargin
	/// removes it 0.75 s later, so two texts within that window appear at +0.05 and +0.27.
	/// </summary>
	float margin = 0.05f;

	/// <summary>
	/// Slot index set from outside. It indexes targetObjPos and objDefaltPos, and it equals
	/// GlobalParam.maxPartyNum for the boss or bonus-enemy slot.
	/// </summary>
	public int posDataIndex;

	/// <summary>
	/// Multiplier applied to the atlas pixel size; ChoiceSprite multiplies it by 1.5 for the boss
	/// slot outside SP battles.
	/// </summary>
	float scal = 2.5f;
	/// <summary>
	/// Row into UnitData.TargetPos and TweenMovePos, equal to posDataIndex + FORMATION*8; for
	/// example, slot 2 in formation 1 gives row 10.
	/// </summary>
	int unitPotisonNum;
	
	/// <summary>
	/// SkillCheck refuses every skill while this is set. ShowStateIcon sets it for states 6 and 8,
	/// and StateCheck clears it when the other-state timer expires.
	/// </summary>
	public bool skillStopFlg;//スキル停止ターゲット（封印・麻痺)

	/// <summary>
	/// Makes Update record the home position and move the HP bar and icon group only once after
	/// each ChoiceSprite call, which resets it to false.
	/// </summary>
	bool posDataInstanceFlg;


	
	/// <summary>
	/// Passed to ShowDamageEffect in the element argument for poison ticks.
	/// </summary>
	int poisonEffectId = 15;

	float stateTextMargin = 0.22f;

	/// <summary>
	/// Period of SkillCoolDownCheck, and the base amount of cooldown removed on each of its ticks.
	/// </summary>
	float skillCrutinTime = 0.1f;



	//公開フィールド
	public Color defaltBarSprite2Color;
	/// <summary>
	/// Tween on barSprite2, fetched lazily. LifeBarMove enables it when the displayed HP is at or
	/// below a quarter of max.
	/// </summary>
	TweenColor _barSpriteTweenColor;
	public GameObject stateIconGrupe;
	
	/// <summary>
	/// Indexed by GlobalParam.STATESUBOBJ values; StateIconCheck shows these icons and swaps their
	/// sprites, while StateCheck and ResetCharaData hide them.
	/// </summary>
	public GameObject[] stateObj;
	public UILabel CPlabel;

	//自分のみの割り込み変数
	bool kaihi_is_active;
	/// <summary>
	/// Seconds accumulated toward the next regen tick; Update calls TimeHPRecover once the total
	/// passes 1 s and then zeroes it.
	/// </summary>
	float timeHealAddTime;//タイムヒールの進行止め

	/// <summary>
	/// Colour applied to both the resist text and the avoid text.
	/// </summary>
	public Color missTextColor;//スキルレジスト/回避のエフェクト

	float poisonAddTime;
	/// <summary>
	/// Frame counter shared by AttackMove and EnemyAddMove, and also zeroed by enemyChange; both
	/// movements restart it from 0 when they finish.
	/// </summary>
	int upCount;
	float hitBackDis;
	/// <summary>
	/// While set, Update calls AttackMove each frame and stops advancing AttackAddTime. It is set
	/// before DoAttack and cleared when the lunge returns home.
	/// </summary>
	bool AttackMove_is_active;
	int kaihiUpCount;
	float kaihiHitBackDis;
	float enemyAddTime;
	int moveCount;
	float moveAddTime;
	/// <summary>
	/// Set by ResetCharaData. It makes the next StateCheck pass enter every expiry block and clear
	/// otherState unconditionally; that pass then clears it.
	/// </summary>
	bool resetFlg;

	float StartMoveTime = 0.5f;
	public bool endMoveFlg;


	/// <summary>
	/// Must be called before the combatant acts. It resolves the slot, formation and CP, registers
	/// the front-row count, restarts both coroutines, picks the sprite and loads the initial
	/// cooldowns. Calling it again restarts the coroutines cleanly, but it increments the front-row
	/// counters again.
	/// </summary>
	public void InstancesSrite(){

		// The ?? keeps the tween found on the first call, so later calls skip the lookup.
		_barSpriteTweenColor = _barSpriteTweenColor ?? barSprite2.GetComponent<TweenColor> ();

		charaSprite = GetComponent<UISprite>();//キャラのスプライトの取得
		HPBar.gameObject.SetActive (false);//このキャラのHPバーを非表示に

		
		for (int i = 0; i < stateObj.Length; i++) {
			stateObj [i].SetActive (false);
		}


		// Only the last enemy slot (posDataIndex == maxPartyNum) in a boss or bonus battle passes
		// true to GetEnemyPosition; every other enemy passes false.
		if(EnemyFlg){//敵の場合
			deadFlg = false;
			dataIndex = posDataIndex;

			if (GlobalParam.bossFlg || GlobalParam.bonusEnemyFlg) {//ボス出現フラグが立っていて、最後のエネミーデータ求めた時
				if (posDataIndex == GlobalParam.maxPartyNum) {
					formationPos = BattleFanction.GetEnemyPosition ((int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],true);
				} else {
					formationPos = BattleFanction.GetEnemyPosition ((int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],false);
				}
			} else {
				formationPos = BattleFanction.GetEnemyPosition ((int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],false);
			}
			// For enemies, the DATAINDEX column is overwritten with the slot index; for allies it
			// is left as is and used as the PlayerPrefs key suffix for unitLP.
			GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.DATAINDEX] = posDataIndex;
		}else{///味方の場合
			dataIndex = posDataIndex;
			// Seeding tmpHp with the real HP keeps Update from animating the bar up from 0.
			tmpHp = GlobalParam.BattleData[dataIndex,(int)GlobalParam.STRUCT.HP];//ゲージのムーブ用変数に与える
			if (GlobalParam.HevenPartyFlg) {
				// Heaven parties and normal parties read separate per-slot keys, and
				// PlayerPrefs.GetInt returns 0 for a missing key, so such a slot lands in the
				// front row.
				formationPos = PlayerPrefs.GetInt ("HevenTeamPositon" + dataIndex);	//前後列をプレイヤーデータから引っ張る
			} else {
				formationPos = PlayerPrefs.GetInt ("TeamPositon" + dataIndex);	//前後列をプレイヤーデータから引っ張る
			}
			// An ally that enters at 0 HP starts dead with NowLP 0, and ChoiceSprite then shows
			// deadObj for it.
			if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] == 0) {//HP0のとき
				deadFlg = true;			//死んでいる状態に
				GlobalParam.NowLP [dataIndex] = 0;
			} else {
				// Each time a living ally enters a normal battle, one stored unitLP is consumed.
				// For example, a stored value of 3 sets NowLP to 3 and saves 2; a stored 0, or a
				// Heaven party, gives NowLP 0.
				if (PlayerPrefs.GetInt ("unitLP" + GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.DATAINDEX]) > 0 && !GlobalParam.HevenPartyFlg) {
					GlobalParam.NowLP [dataIndex] = PlayerPrefs.GetInt ("unitLP" + GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.DATAINDEX]);
					PlayerPrefs.SetInt ("unitLP" + GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.DATAINDEX], PlayerPrefs.GetInt ("unitLP" + GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.DATAINDEX]) - 1);
				} else {
					GlobalParam.NowLP [dataIndex] = 0;
				}
			}
		}

		// Stored so that DeadAction and other scripts can read the row without this component.
		GlobalParam.BattleData[dataIndex, (int)GlobalParam.STRUCT.FORMATION] = formationPos;//前後列情報の受け渡し
		unitPotisonNum = posDataIndex + (int)GlobalParam.BattleData[dataIndex, (int)GlobalParam.STRUCT.FORMATION]*8;//UnitDataのターゲット箇所を特定する数値

		// Dead allies are not counted. DeadAction decrements the same counter when a front-row
		// unit falls, so the two must stay in step.
		if (formationPos == 0) {//前列なら
			if (EnemyFlg) {
				GlobalParam.EnemyFrontMemberNum ++;
			} else {
				if (!deadFlg) {
					GlobalParam.FrontMemberNum ++;
				}
			}
		}

		// Coroutines started by name can be stopped by name, so stopping first keeps a repeat call
		// from running two copies of each loop.
		StopCoroutine ("StateCheck");
		StartCoroutine ("StateCheck");//ステータスチェック
		StopCoroutine ("SkillCoolDownCheck");
		StartCoroutine ("SkillCoolDownCheck");//クールダウンチェック

		// targetObjPos anchors the resist, avoid, state and level-up texts spawned for this slot.
		GlobalParam.targetObjPos[posDataIndex].x = UnitData.TargetPos[unitPotisonNum,0];//攻撃対象データの中心点x
		GlobalParam.targetObjPos[posDataIndex].y = UnitData.TargetPos[unitPotisonNum,1];//攻撃対象データの中心点y
		GlobalParam.targetObjPos[posDataIndex].z = UnitData.TargetPos[unitPotisonNum,2];//攻撃対象データの中心点z

		// A new array resets every slot to not ready; a slot becomes usable only after
		// SkillCoolDownCheck counts its cooldown to zero.
		skillCoolDownFld = new bool[maxSkillNum];//スキルクールダウン管理用bool変数

		//キャラの移動 初期値の代入
		if (!EnemyFlg) {
			// Setting from and to the same point makes ResetToBeginning snap the ally into its
			// slot with no motion. The sprite stays hidden until ChoiceSprite or CharacterMove(0)
			// enables it.
			GetComponent<TweenPosition> ().from = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0], UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			GetComponent<TweenPosition> ().to = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0], UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			GetComponent<TweenPosition> ().ResetToBeginning ();

			GetComponent<UISprite> ().enabled = false;//非表示にして
		}

		// ENEMYID -1 marks an empty slot, which gets no sprite.
		if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID] != -1) {//キャラスプライトが空じゃなければ、
			ChoiceSprite ();//キャラスプライトの選択
		}



		//クールタイムを与える
		for (int j = 0; j < maxSkillNum; j++) {
			// Skill column 2 of SkillDatas is the base cooldown. Enemies start with 25% of it, or
			// 80% in SP battles, and allies with all of it; for example, a base of 20 gives 5, 16
			// or 20. This runs after ChoiceSprite, so it overrides the full values ChoiceSprite
			// writes for enemies.
			if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j] != -1) {  

				if (EnemyFlg) {
					if (!GlobalParam.SPButtleFlg) {
						GlobalParam.coolDownTime [dataIndex,j] = SkillData.SkillDatas[GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j],2] * 0.25f;
					} else {
						GlobalParam.coolDownTime [dataIndex,j] = SkillData.SkillDatas[GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j],2] * 0.8f;
					}
				} else {
					GlobalParam.coolDownTime [dataIndex,j] = SkillData.SkillDatas[GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j],2];
				}
			}
		}
	}

	/// <summary>
	/// The per-frame driver. Only a living combatant runs the MOVE/BATTLE logic, while icon hiding,
	/// JUGEWAIT display, the movement animations and HP-bar easing run whatever deadFlg is.
	/// </summary>
	void Update () {
				
		//生存状況によってUpdateの動作内容が変わるようにしておく

		if (!deadFlg) {
			switch (GlobalParam.nowStep) {
				
			case GlobalParam.STEP.MOVE:

				// The first frame after ChoiceSprite records the current position as home.
				// AttackMove, Kaihi, Shake and EnemyAddMove snap back to it, and the HP bar and
				// icon group are placed at the sprite.
				if (!posDataInstanceFlg) {
					GlobalParam.objDefaltPos [posDataIndex, 0] = gameObject.transform.position.x;
					GlobalParam.objDefaltPos [posDataIndex, 1] = gameObject.transform.position.y;
					GlobalParam.objDefaltPos [posDataIndex, 2] = gameObject.transform.position.z;	

					//戦闘中の動き初期化
					HPBar.gameObject.transform.position = new Vector3 (charaSprite.gameObject.transform.position.x, charaSprite.gameObject.transform.position.y, 0);//HPバーをキャラのそばに置く

					//ステータス用のオブジェ移動
					stateIconGrupe.transform.position = new Vector3 (charaSprite.gameObject.transform.position.x, charaSprite.gameObject.transform.position.y, 0);//ステータス異常/性能上昇を表すテキストをスプライトの親にして移動

					posDataInstanceFlg = true;
				}
				
				
				break;
				
			case GlobalParam.STEP.BATTLE:
				// The same capture as in MOVE, so home is still recorded when a combatant enters
				// BATTLE without a MOVE frame in between.
				if (!posDataInstanceFlg) {
					GlobalParam.objDefaltPos [posDataIndex, 0] = gameObject.transform.position.x;
					GlobalParam.objDefaltPos [posDataIndex, 1] = gameObject.transform.position.y;
					GlobalParam.objDefaltPos [posDataIndex, 2] = gameObject.transform.position.z;		
					
					//戦闘中の動き初期化
					HPBar.gameObject.transform.position = new Vector3 (charaSprite.gameObject.transform.position.x, charaSprite.gameObject.transform.position.y, 0);//HPバーをキャラのそばに置く

					//ステータス用のオブジェ移動
					stateIconGrupe.transform.position = new Vector3 (charaSprite.gameObject.transform.position.x, charaSprite.gameObject.transform.position.y, 0);//ステータス異常/性能上昇を表すテキストをスプライトの親にして移動
					
					posDataInstanceFlg = true;
				}
				
				if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] > 0) {
					//タイムヒール
					if (!EnemyFlg && GlobalParam.healStatsu [dataIndex, (int)GlobalParam.RECOVERY.STATSU] == 7) {//回復/リジェネの状態なら
						timeHealAddTime += Time.deltaTime;
						if (timeHealAddTime > 1.0f) {
							TimeHPRecover ();
							timeHealAddTime = 0.0f;
						}
					}

					//麻痺状態でないときだけ
					if (GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 1f/*麻痺*/) {
						// The clock stops during the lunge, so the next wait starts only after
						// AttackMove returns home.
						if (!AttackMove_is_active) {//攻撃移動モーション中でなければ、スピードを加算して行くフラグ
							AttackAddTime += Time.deltaTime;//待機モーションは常に行っている
							if (AttackAddTime > attackSpeed) {//いずれかのキャラの攻撃の進行度が一定になれば
								AttackAddTime = 0;//攻撃の進行度を初期化
								//用意した変数を元に攻撃の開始を決定する
								AttackStartFlg = true;//攻撃開始のフラグを立てる
								// Recomputed after each trigger as (WAIT + WAIT*(down rate - up
								// rate)/100)/100 seconds, then floored at 0.2. For example, WAIT
								// 150 with a 20% slow and no haste gives (150+30)/100 = 1.8 s.
								attackSpeed = (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.WAIT] + GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.WAIT] * (GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] - GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE]) / 100f) / 100f;

								if(attackSpeed < 0.2f){
									attackSpeed = 0.2f;
								}
							}
						}

							// AttackStartFlg stays true until AttackMove finishes or no target is
							// found, and the lunge flag blocks re-entry, so each trigger gives
							// exactly one DoAttack.
							if (AttackStartFlg && !AttackMove_is_active) {
								int tmpTarget = -1;
							
								//暴走状態なら、自分の仲間を攻撃する
							if (GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.STATUSTYPE] == 2f//暴走
								) {
									int rnd = Random.Range (0, 2);
									if (rnd == 0) {//自分を攻撃
										if (EnemyFlg) {
											tmpTarget = BattleFanction.TargetChoice (false);
										} else {
											tmpTarget = BattleFanction.TargetChoice (true);
										}
									} else {
										tmpTarget = BattleFanction.TargetChoice (EnemyFlg);
									
									}
								} else {
									tmpTarget = BattleFanction.TargetChoice (EnemyFlg);
								}
							
								// With no target (-1), the flag is cleared and nothing happens
								// until AttackAddTime reaches attackSpeed again.
								if (tmpTarget != -1) {//ターゲットがいる時　念のため

									// The flag is raised before DoAttack so that the lunge
									// animation starts in this same frame.
									AttackMove_is_active = true;//攻撃移動開始とするフラグを立てる
									DoAttack (tmpTarget);//攻撃

									// attackCount[dataIndex,0] holds the remaining hits of a
									// multi-hit. Each attack uses one, and while hits remain, the
									// clock is set 0.1 s short of attackSpeed so the follow-up
									// comes 0.1 s after the lunge ends. A count of 3 gives this
									// attack plus two fast follow-ups.
									if (GlobalParam.attackCount [dataIndex, 0] > 0) {//連撃回数が残っている場合
										GlobalParam.attackCount [dataIndex, 0]--;
										if (GlobalParam.attackCount [dataIndex, 0] > 0) {//連撃回数が残っていたら
											AttackAddTime = attackSpeed - 0.1f;//攻撃を次回へ持ち越す。
										}
									}
								
								
								} else {
									AttackStartFlg = false;//ターゲットがいない場合は攻撃を行わない
								}
							
							
							
							}
						}

					}


				
				
				if (EnemyAddMoveFlg) {//敵追加移動なら
					EnemyAddMove ();//敵移動
				}
				
				
				break;
			}
			

		}
		//ステータス文字を非表示に
		if (GlobalParam.nextStep == GlobalParam.STEP.BATTLEEND) {
			for(int ii = 0;ii < stateObj.Length;ii++){
				stateObj[ii].SetActive(false);
			}
		}



		//表示用のHPゲージのアクティブ化などジャッジ終了時に行われるもの
		if (GlobalParam.nextStep == GlobalParam.STEP.JUGEWAIT) {//ジャッジ終了時に行いたい処理
			if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] > 0) {
				HPBar.gameObject.SetActive (true);	//表示用のHPゲージをアクティブに
				if (dataIndex != 0 && !GlobalParam.HevenPartyFlg) {
					CPlabel.gameObject.SetActive (true);
					CPlabel.text = "CP:" + PlayerPrefs.GetInt ("unitLP" + GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.DATAINDEX]);
				}
			}
		}

		// Only one movement runs per frame: the attack lunge first, then the hit shake, then
		// Kaihi; a lower one waits until the higher one finishes.
		if (AttackMove_is_active) {
			AttackMove ();
		} else if (shake_is_active) {
			Shake ();
		} else if (kaihi_is_active) {
			Kaihi ();
		}



		// Any difference between the shown and real HP advances the bar one step per frame; see
		// LifeBarMove.
		if (tmpHp != GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP]) {
			LifeBarMove ();
		}


	}
	

	/// <summary>
	/// Picks the atlas sprite for the current ENEMYID and death state, sizes it, resets the attack
	/// timer, speed and HP-bar display, and clears posDataInstanceFlg so that Update records home
	/// again. It is also the path for swapping an enemy or showing a dead ally.
	/// </summary>
	public void ChoiceSprite(){
		string spriteName = string.Empty;//名前を記録する変数

		GetComponent<UISprite> ().enabled = true;//サイコロジャッジ終了時には表示できるようにしておく
		posDataInstanceFlg = false;//ポジションデータ取得フラグの初期化
		
		//キャラによってsceral値を上書きするところ
		if (GlobalParam.bossFlg && posDataIndex == GlobalParam.maxPartyNum && !GlobalParam.SPButtleFlg) {//ボス戦の時 SPバトルは保留
			scal *= 1.5f;
		}
		
		int pixelH,pixelW;//サイズを格納する変数
		if (EnemyFlg) {//敵キャラの場合
			if (GlobalParam.bossFlg || GlobalParam.bonusEnemyFlg) {//ボス出現フラグ
				if (posDataIndex == GlobalParam.maxPartyNum) {//エネミーデータの最終位置だったら ボスデータとして呼び出す
					// Column 6 of the monster row chooses the prefix: 1 gives "player_", anything
					// else "monster_". The ID column is appended. The boss slot reads
					// BossMonstarDBData and every other enemy reads MonstarDBData.
					if (MonsterData.BossMonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], 6] == 1) {
						spriteName = "player_" + MonsterData.BossMonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID].ToString ();
					} else {
						spriteName = "monster_" + MonsterData.BossMonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID].ToString ();
					}
				} else {
					if (MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], 6] == 1) {
						spriteName = "player_" + MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID].ToString ();
					} else {
						spriteName = "monster_" + MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID].ToString ();
					}
				}
			} else {
				if (MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], 6] == 1) {
					spriteName = "player_" + MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID].ToString ();
				} else {
					spriteName = "monster_" + MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID].ToString ();
				}
			}

			//クールタイムを再代入
			for (int j = 0; j < maxSkillNum; j++) {
				if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j] != -1) {  
					GlobalParam.coolDownTime [dataIndex,j] = SkillData.SkillDatas [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j], 2];
				}
			}

		}else{
			if(deadFlg){//味方キャラで、死んでいるなら
				spriteName = "deadObj";//死んでいるオブジェ
				for(int ii = 0;ii < stateObj.Length;ii++){
					stateObj[ii].SetActive(false);
				}
			}else{
				// Ally sprite names come from column 14 of the UnitDatas row, and their display
				// scale from column 15.
				spriteName = "player_" + UnitData.UnitDatas [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], 14];
			}
		}
		
		//選択したスプライトに対して大きさと名前を与える
		pixelH = (int)( atlas.GetSprite (spriteName).height * scal );	
		pixelW = (int)( atlas.GetSprite (spriteName).width  * scal);
		
		if (EnemyFlg) {//敵キャラの場合
			if (GlobalParam.bossFlg || GlobalParam.bonusEnemyFlg) {//ボス戦フラグ
				if (posDataIndex == GlobalParam.maxPartyNum) {//ボス戦 " ボスのデータ
					pixelH = pixelH * MonsterData.BossMonstarDBData[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],(int)GlobalParam.BASEMONSTARTABLE.DISPLAYSIZE]/100;
					pixelW = pixelW * MonsterData.BossMonstarDBData[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],(int)GlobalParam.BASEMONSTARTABLE.DISPLAYSIZE]/100;
				} else {
					pixelH = pixelH * MonsterData.MonstarDBData[(int)GlobalParam.BattleData [dataIndex,(int)GlobalParam.STRUCT.ENEMYID],(int)GlobalParam.BASEMONSTARTABLE.DISPLAYSIZE]/100;
					pixelW = pixelW * MonsterData.MonstarDBData[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],(int)GlobalParam.BASEMONSTARTABLE.DISPLAYSIZE]/100;
				}
			} else {
				pixelH = pixelH * MonsterData.MonstarDBData[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],(int)GlobalParam.BASEMONSTARTABLE.DISPLAYSIZE]/100;
				pixelW = pixelW * MonsterData.MonstarDBData[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],(int)GlobalParam.BASEMONSTARTABLE.DISPLAYSIZE]/100;
			}
			
			// Enemies get a wider random start (-1.0 to 0.5) than allies (-0.5 to 0.5), so enemy
			// first attacks are spread over a longer window.
			AttackAddTime = Random.Range(-1.0f, 0.5f);//攻撃進行度をランダムに決める
		}else{
			pixelH = pixelH * UnitData.UnitDatas[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],15]/100;
			pixelW = pixelW * UnitData.UnitDatas[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],15] / 100;
			AttackAddTime = Random.Range(-0.5f, 0.5f);//攻撃進行度をランダムに決める

		}
		
		
		//中心点と足元の差を求める
		Vector3 tmpPos = gameObject.transform.position;
		charaSprite.spriteName = spriteName;
		charaSprite.height = pixelH;
		charaSprite.width = pixelW;
		charaSprite.pivot = UIWidget.Pivot.Center;
		middolPoint = charaSprite.gameObject.transform.position.y;
		
		charaSprite.pivot = UIWidget.Pivot.Bottom;
		charaSprite.spriteName = spriteName;
		charaSprite.height = pixelH;
		charaSprite.width = pixelW;

		middolPoint -= charaSprite.gameObject.transform.position.y;
		
		//攻撃を再度行う時間に素早さ状態を付与
		attackSpeed = (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.WAIT] + GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.WAIT] * ( GlobalParam.agiDownState[dataIndex,(int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] - GlobalParam.agiUpState[dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE]) / 100f) / 100f;
		timeHealAddTime = 0.0f;

		//場所再度移動
		gameObject.transform.position = tmpPos;//場所を再度移動
		
		//表示用のHPゲージのコントロール 最大ライフ値じゃなく現在の残量HPを渡してやる
		tmpHp = GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP];
		HPBar.value = tmpHp / GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX];//現在のHPを　最大HP分の1だけ代入して計算。ゲージが赤:右から左 緑:左から右
		barSprite.color = new Color (1 - tmpHp / GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX], barSprite.color.g, barSprite.color.b);//HPのちょうど残量部分から徐々に色が赤に近づく
		
		// If the low-HP tween was running, it is stopped and barSprite2 gets its default colour
		// back.
		if (_barSpriteTweenColor.enabled) {
			_barSpriteTweenColor.enabled = false;
			barSprite2.color = new Color(defaltBarSprite2Color.r,defaltBarSprite2Color.g,defaltBarSprite2Color.b);
		}

		// Dims both bar sprites to alpha 0.55 straight away.
		HPColorReset ();//色を通常に再設定
	}

	/// <summary>
	/// Each call multiplies the current size by 1.3, so two calls give about 1.69 times;
	/// UltimateCharaSpriteShowOff recomputes the base size instead of dividing.
	/// </summary>
	public void UltimateCharaSpriteShow(){//大倍率に耐えている状態
		charaSprite.height = (int)(charaSprite.height * 1.3f);		
		charaSprite.width = (int)(charaSprite.width * 1.3);		
	}

	/// <summary>
	/// Rebuilds the ally size from the atlas, scal and UnitDatas column 15, as ChoiceSprite does,
	/// and assumes an ally row ("player_" plus column 14).
	/// </summary>
	public void UltimateCharaSpriteShowOff(){//大倍率に耐えている状態
		string spriteName = "player_" + UnitData.UnitDatas[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],14];
		int pixelH = (int)( atlas.GetSprite (spriteName).height * scal );	
		int pixelW = (int)( atlas.GetSprite (spriteName).width  * scal);
		
		charaSprite.height = pixelH * UnitData.UnitDatas[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],15]/100;		
		charaSprite.width = pixelW * UnitData.UnitDatas[(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID],15] / 100;	
	}

	/// <summary>
	/// A skill takes the place of the normal hit: DamageSet runs only when SkillCheck fired
	/// nothing.
	/// </summary>
	private void DoAttack(int _tmpTarget){

		//スキルをチェック
		bool skillCheck = SkillCheck ();

		if (!skillCheck) {
			
			// The last argument comes from the attacker's LONGRANGE column. A result of -2 shows
			// the avoid text on the target's own controller, found through the target's TARGETINFO
			// column; any other result is shown with the attacker's element and the current
			// GlobalParam.criticalFlg.
			long tmpResult = BattleFanction.DamageSet(dataIndex,_tmpTarget,false,(int)GlobalParam.BattleData[dataIndex,(int)GlobalParam.STRUCT.LONGRANGE]);
			if (tmpResult == -2) {

				battleViwe.battleControler.spriteControolor[GlobalParam.BattleData[_tmpTarget, (int)GlobalParam.STRUCT.TARGETINFO]].AttackMissTextShow ();

			}else{//ダメージを明示する
				
				battleViwe.ShowDamageEffect(_tmpTarget,(int)GlobalParam.BattleData[dataIndex,(int)GlobalParam.STRUCT.ELEMENT],tmpResult,-1,GlobalParam.criticalFlg);

			}
		}
	}

	/// <summary>
	/// Ignored once the combatant is dead. Otherwise HP drops by the damage,
	/// BattleFanction.DeadCheck decides death, and a lethal hit runs DeadAction while any other hit
	/// starts Shake. Every damaging hit on an enemy, the lethal one included, adds 1 to comboNum.
	/// </summary>
	public void HitDamage(long damage){//ダメージが入った時

		if (!deadFlg) {
			GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] -= damage;//ダメージ分ライフを減らす

			//仮変数
			bool bossFlg = false;

			// Only a real boss battle marks the last slot as the boss for DeadCheck; bonus-enemy
			// battles pass false.
			if (GlobalParam.bossFlg && posDataIndex == GlobalParam.maxPartyNum) {
				bossFlg = true;
			}

			deadFlg = BattleFanction.DeadCheck (dataIndex, EnemyFlg, bossFlg);//もし受けた分ダメージでライフが0以下になっていたら

			if (deadFlg) {
				DeadAction ();//死亡の進行
			} else {
				shake_is_active = true;//死亡時以外は被弾エフェクト
			}

			if (EnemyFlg) {
				GlobalParam.comboNum++;
			}
		}

	}

	/// <summary>
	/// Spawns the resist text 0.2 below this slot's target point; it is destroyed after 1.5 s.
	/// </summary>
	public void SkillMissTextShow(){
		
		GameObject _missText = (GameObject)GameObject.Instantiate (battleViwe.StateText);//スキルレジストテキストを生成
		
		_missText.transform.position = new Vector3 (GlobalParam.targetObjPos [posDataIndex].x, GlobalParam.targetObjPos [posDataIndex].y + -0.2f, GlobalParam.targetObjPos [posDataIndex].z);//キャラの場所+位置調整で生成
		
		Destroy (_missText, 1.5f);//1.5秒で削除
		if (GlobalParam.langage == (int)Langage.JP) {
			_missText.GetComponent<TextMesh> ().text = "レジスト";//テキストの内容を決定
		} else {
			_missText.GetComponent<TextMesh> ().text = "Resist";//テキストの内容を決定
		}
		_missText.GetComponent<TextMesh> ().color = missTextColor;//テキストの内容を決定
	}

	/// <summary>
	/// Same spawn as the resist text, but with the avoid wording. It also starts the Kaihi dip and
	/// plays sound 17.
	/// </summary>
	public void AttackMissTextShow(){
		//防御されたときのテキスト表示

		GameObject _missText = (GameObject)GameObject.Instantiate (battleViwe.StateText);//回避のテキストを生成
		
		_missText.transform.position = new Vector3 (GlobalParam.targetObjPos [posDataIndex].x, GlobalParam.targetObjPos [posDataIndex].y - 0.2f, GlobalParam.targetObjPos [posDataIndex].z);//キャラの場所+位置調整で生成
		Destroy (_missText, 1.5f);//1.5秒で削除
		
		if (GlobalParam.langage == (int)Langage.JP) {
			_missText.GetComponent<TextMesh> ().text = "回避";//テキストの内容を決定
		} else {
			_missText.GetComponent<TextMesh> ().text = "Avoid";//テキストの内容を決定
		}
		_missText.GetComponent<TextMesh> ().color = missTextColor;//テキストの内容を決定

		kaihi_is_active = true;//回避状態にする
		
		battleViwe.soundControoler.SoundPlay(17);

	}

	/// <summary>
	/// Returns true only when a skill actually fired. Skills are barred while skillStopFlg is set,
	/// while multi-hits remain, or under otherState type 3.
	/// </summary>
	bool SkillCheck(){
		bool useSkill = false;//スキル使用判定用変数
		int skillRate;//スキル使用率
		
		if (!skillStopFlg && GlobalParam.attackCount [dataIndex, 0] == 0 && GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.STATUSTYPE] != 3f/*封印*/) {
			for (int j = 0; j < maxSkillNum; j++) {		// スキルの最大数だけ繰り返す
				if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j] != -1) {		//スキルの欄に何かデータが入っていたら

					// Column 4 is compared with a roll from 0 to 9999, so the chance is
					// rate/10000; for example, 2500 is a 25% chance per attack.
					skillRate = SkillData.SkillDatas[GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j],4];//使用率
					int rateRange = Random.Range (0, 10000);
					// Slots are tried in order. The first slot that passes its roll and is ready
					// ends the loop whether or not CheckSkills succeeds, and slots that fail their
					// roll fall through to the next one.
					if (skillRate > rateRange && skillCoolDownFld [j]) {		//クールダウンが0なら

						useSkill = SkillMaster.CheckSkills ((int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j], dataIndex, false);	//スキルを発動する
						if (useSkill) {//スキルを使用したら
							// A skill that fires gets its full table cooldown and loses its ready
							// flag until SkillCoolDownCheck counts it down again.
							GlobalParam.coolDownTime [dataIndex,j] = SkillData.SkillDatas [GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SKILL1 + j], 2];
							skillCoolDownFld [j] = false;
							battleViwe.soundControoler.SoundPlay (19);

						}
						break;		// 繰り返しから抜ける
					}
				}
			}
		}
		
		return useSkill;
	}

	/// <summary>
	/// Fires the SPSKILL1 skill with the third argument true, zeroes nowTP, and plays sound 18 only
	/// when GlobalParam.lowEffectFlg is true.
	/// </summary>
	public void DoUltimateSkill( ){

		SkillMaster.CheckSkills ((int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.SPSKILL1], dataIndex, true);//SP発動スキル
		
		GlobalParam.nowTP [dataIndex] = 0f;//テクニカルポイントをリセット

		
		if (GlobalParam.lowEffectFlg) {//低負荷設定じゃない時
			battleViwe.soundControoler.SoundPlay(18);
		}

		
	}

	/// <summary>
	/// Handles death. Enemies fade out, grant experience and reduce the enemy counts; allies are
	/// forced to 0 HP, switched to the dead sprite and removed from the live counts. ResetCharaData
	/// runs in both cases.
	/// </summary>
	void DeadAction(){

		if (EnemyFlg) {
			HPBar.gameObject.SetActive (false);//敵のHPバーを消す
			battleViwe.ShowEffect (dataIndex, -1, -1);
			GetComponent<TweenAlpha> ().ResetToBeginning ();
			GetComponent<TweenAlpha> ().Play ();//敵の消滅演出 
			if (!GlobalParam.HevenPartyFlg) {

				// With M = StartMissionID, base = 25 + 11M and exp = (base +
				// base*LEVEL*0.35)*1.65, truncated. For example, M 2 and level 10 give base 47 and
				// (47 + 164.5)*1.65 = 348.
				long getExp = (long)((25 + GlobalParam.StartMissionID + (GlobalParam.StartMissionID * 10) + ((25 + GlobalParam.StartMissionID + (GlobalParam.StartMissionID * 10)) * GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.LEVEL] * 0.35f)) * 1.65f);
				// expBunas adds a tenth of exp per point, and the rune level times
				// FamilyItemDatas[1,2] adds that many percent; each bonus builds on the running
				// total. Heaven parties skip experience entirely.
				getExp += (long)(getExp * GlobalParam.expBunas / 10f);
				getExp += (long)(getExp * PlayerPrefs.GetInt ("RunePowerLevel1") * FamilyItemData.FamilyItemDatas [1, 2] / 100f);
				battleViwe.ShowGetExp (getExp, dataIndex);//獲得経験値を表示
				BattleFanction.SetEXP (getExp);
			}
			//各種情報をリセットする
			//敵生存数の減少
			GlobalParam.enemyLiveNum --;//生存数を減らす
			if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.FORMATION] == 0) {//前列優先なら
				GlobalParam.EnemyFrontMemberNum --;
			}
		} else {
			GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] = 0;//ライフをランダムで戻すのではなく0に
			GlobalParam.liveMember --;//生存数を減らす
			HPBar.gameObject.SetActive (false);//自キャラのHPバーを消す
			// deadFlg is already true at this point, so ChoiceSprite picks deadObj and hides the
			// icons.
			ChoiceSprite ();//カット絵を死亡に差し替え
			battleViwe.ShowSkillButton ();//スキルボタンを消す

			if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.FORMATION] == 0) {//前列優先なら
				
				GlobalParam.FrontMemberNum --;
			}
		}

		ResetCharaData ();
	}

	/// <summary>
	/// Returns the combatant to a neutral state: movements and attack flag off, multi-hit count,
	/// every buff, debuff and other state zeroed, and icons hidden. Allies get a fresh random
	/// attack clock; enemies keep theirs. Position and HP are not touched.
	/// </summary>
	public void ResetCharaData(){
		//何らかのタイミングでキャラを初期状態に戻すために使う

		shake_is_active = false;
		AttackMove_is_active = false;
		kaihi_is_active = false;

		AttackStartFlg = false;//攻撃進行度を停止
		if (!EnemyFlg) {
			AttackAddTime = Random.Range(-0.5f, 0.5f);//攻撃進行度をランダムに決める
		}
		
		//各ステータスを初期状態スタートに
		GlobalParam.attackCount [dataIndex, 0] = 0;
		GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] = 0;
		GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPNUM] = 0;
		GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] = 0;
		GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] = 0;
		GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNNUM] = 0;
		GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] = 0;
		
		GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] = 0;
		GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPNUM] = 0;
		GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] = 0;
		GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] = 0;
		GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNNUM] = 0;
		GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] = 0;
		
		GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] = 0;
		GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPNUM] = 0;
		GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] = 0;
		GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] = 0;
		GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNNUM] = 0;
		GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] = 0;
		
		GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.STATUSTYPE] = 0;
		GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.NUM] = 0;
		GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.TIME] = 0;

		//専用フラグもOffに

		GlobalParam.skillPlayFlg [dataIndex] = false;

		//ステータス状態表示をオフに
		for (int ii = 0; ii < stateObj.Length; ii++) {
			stateObj [ii].SetActive (false);
		}
		// Makes StateCheck's next living BATTLE tick run every expiry check and clear otherState,
		// including skillStopFlg.
		resetFlg = true;
	}

	/// <summary>
	/// Reads the ID column for the current enemy row into a local value and zeroes upCount, so the
	/// next EnemyAddMove speed ramp starts from its fastest step.
	/// </summary>
	void enemyChange(){
		
		int enemyKazu = 0;
		if (GlobalParam.bossFlg || GlobalParam.bonusEnemyFlg) {//ボス戦フラグ
			if (posDataIndex == GlobalParam.maxPartyNum) {//ボスのデータ
				enemyKazu = MonsterData.BossMonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID];
				
			} else {
				enemyKazu = MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID];
				
			}
		} else {
			enemyKazu = MonsterData.MonstarDBData [(int)GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.ENEMYID], (int)GlobalParam.BASEMONSTARTABLE.ID];
		}
		upCount = 0;
		
	}

	/// <summary>
	/// Runs every 0.1 s for as long as the component lives, but acts only during BATTLE while the
	/// combatant is alive with HP above 0. It applies poison ticks and expires the buff, debuff and
	/// other states.
	/// </summary>
	IEnumerator StateCheck(){//ステータスの異常をリアルタイムで確認するイテレータ

		while (true) {

			if (GlobalParam.nowStep == GlobalParam.STEP.BATTLE && !deadFlg && GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] > 0 ) {//戦闘中に限りおこなう処理
				//毒の処理
				if (GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.STATUSTYPE] == 4f/*毒*/) {
					poisonAddTime += stateUpDateTime;
					if (poisonAddTime > 1.0f) {//1秒に一回更新するように
						// Poison NUM is a percentage of max HP: NUM 5 with max 2000 deals 100.
						// When HP minus that damage would be 0 or less, no ShowDamageEffect call
						// is made for the tick.
						int poisonDamage = (int)(GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.NUM] * GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX] / 100);
						if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] - poisonDamage > 0) {//死亡ライン(0)にならないなら
							battleViwe.ShowDamageEffect(dataIndex,poisonEffectId,poisonDamage,-1,false);
						}
						poisonAddTime = 0f;
					}

				}

				
				//ステータス更新と上昇文字出力 更新があったときに演出を呼ぶように 上下が同時に存在しない限り表示はされる仕様(時間切れ')
				if (GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] > 0 || resetFlg) {
					// TIME holds a duration in seconds, measured from the start time in
					// upATKStateTime; for example, TIME 10 set at 50 s expires on the first tick
					// after 60 s. Once the up state expires, the icon hides if the down state has
					// also expired, and otherwise StateIconCheck redraws it for the remaining down
					// state.
					if (GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] <= Time.time - GlobalParam.upATKStateTime[dataIndex]) {
						GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] = 0;//上昇率
						GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPNUM] = 0;//上昇数値
						GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] = 0;//上昇残時間
						if (GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] <= Time.time - GlobalParam.downATKStateTime[dataIndex]) {
							stateObj[(int)GlobalParam.STATESUBOBJ.ATKUP].SetActive(false);
						} else {
							StateIconCheck(0);
						}
					}
				}
				
				if (GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] > 0 || resetFlg) {
					// Mirror of the attack-up block: an expired attack-down hides the shared ATKUP
					// icon only when attack-up has also expired.
					if (GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] <= Time.time - GlobalParam.downATKStateTime[dataIndex]) {
						GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] = 0;//下降率
						GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNNUM] = 0;//下降数値
						GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] = 0;//下降残り時間
						
						if (GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] <= Time.time - GlobalParam.upATKStateTime[dataIndex]) {
							stateObj[(int)GlobalParam.STATESUBOBJ.ATKUP].SetActive(false);
						} else {
							StateIconCheck(0);
						}
						
					}
					
				}
				
				
				
				if (GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] > 0 || resetFlg) {
					// Same pattern for defence, using upDEFStateTime and downDEFStateTime and the
					// shared DEFUP icon.
					if (GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] <= Time.time - GlobalParam.upDEFStateTime[dataIndex]) {
						GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] = 0;//上昇率
						GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPNUM] = 0;//上昇数値
						GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] = 0;//上昇残時間
						
						if (GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] <= Time.time - GlobalParam.downDEFStateTime[dataIndex]) {
							stateObj[(int)GlobalParam.STATESUBOBJ.DEFUP].SetActive(false);
						} else {
							StateIconCheck(2);
						}
					}
				}
				
				if (GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] > 0 || resetFlg) {
					if (GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] <= Time.time - GlobalParam.downDEFStateTime[dataIndex]) {
						GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] = 0;//下降率
						GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNNUM] = 0;//下降数値
						GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] = 0;//下降残り時間
						
						if (GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] <= Time.time - GlobalParam.upDEFStateTime[dataIndex]) {
							stateObj[(int)GlobalParam.STATESUBOBJ.DEFUP].SetActive(false);
						} else {
							StateIconCheck(2);
						}
						
					}
					
				}
				
				
				
				
				if (GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] > 0 || resetFlg) {
					// Same pattern for speed, using upSPDStateTime and downSPDStateTime and the
					// shared SPDUP icon.
					if (GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] <= Time.time - GlobalParam.upSPDStateTime[dataIndex]) {
						GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] = 0;//上昇率
						GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPNUM] = 0;//上昇数値
						GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] = 0;//上昇残時間
						
						
						if (GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] <= Time.time - GlobalParam.downSPDStateTime[dataIndex]) {
							stateObj[(int)GlobalParam.STATESUBOBJ.SPDUP].SetActive(false);
						} else {
							StateIconCheck(4);
						}
					}
				}
				
				if (GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] > 0 || resetFlg) {
					if (GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] <= Time.time - GlobalParam.downSPDStateTime[dataIndex]) {
						GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] = 0;//下降率
						GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNNUM] = 0;//下降数値
						GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.TIME] = 0;//下降残り時間
						
						
						if (GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.TIME] <= Time.time - GlobalParam.upSPDStateTime[dataIndex]) {
							stateObj[(int)GlobalParam.STATESUBOBJ.SPDUP].SetActive(false);
						} else {
							StateIconCheck(4);
						}
						
					}
					
				}
				
				//その他の状態異常の終了判定
				if (GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.TIME] > 0 || resetFlg) {

						
					// Unlike the buff blocks, resetFlg also forces this clear directly, so a reset
					// always ends paralysis, seal and poison.
					if (GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.TIME] <= Time.time - GlobalParam.otherStateTime[dataIndex] || resetFlg) {
						skillStopFlg = false;//スキル停止パターンフラグ解除

						stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (false);//ステータステキストを非表示に

						GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.STATUSTYPE] = 0;//その他の状態異常の種類
						GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.NUM] = 0;//その他の状態異常の数値
						GlobalParam.otherState [dataIndex, (int)GlobalParam.STATUSOTHER.TIME] = 0;//その他の残り時間
					}

				}

				// Cleared only on a living BATTLE tick, so a reset made at any other time waits
				// for the next such tick.
				resetFlg = false;
			}
			
			yield return new WaitForSeconds (stateUpDateTime);
		}
		
	}



	/// <summary>
	/// Spawns a floating state text for stateNum 0 to 10 at the current margin height and updates
	/// the matching icon. Odd numbers and 6 to 10 count as debuffs, sending DeBuffInstanse with
	/// sound 20; 0, 2 and 4 send BuffInstanse. States 6 and 8 also block skills. The two language
	/// switches differ only in wording.
	/// </summary>
	public void ShowStateIcon(int stateNum){
		
		GameObject _stateText = (GameObject)GameObject.Instantiate (battleViwe.StateText);//テキストを生成
		
		_stateText.transform.position = new Vector3(GlobalParam.targetObjPos[posDataIndex].x, GlobalParam.targetObjPos[posDataIndex].y + margin,GlobalParam.targetObjPos[posDataIndex].z);//キャラの場所+位置調整で生成
		
		Destroy (_stateText, 1.5f);//1.5秒で削除
		
		if (GlobalParam.langage == (int)Langage.JP) {
			switch (stateNum) {//攻撃アップなどテキストを表示（状況把握のため）
			case 0:
				_stateText.GetComponent<TextMesh> ().text = "攻撃力UP";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.ATK];
				_stateText.SendMessage ("BuffInstanse");
				break;
			case 1:
				_stateText.GetComponent<TextMesh> ().text = "攻撃力DOWN";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.ATK];
				_stateText.SendMessage ("DeBuffInstanse");
				battleViwe.soundControoler.SoundPlay (20);
				break;
			case 2:
				_stateText.GetComponent<TextMesh> ().text = "防御力UP";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.DEF];
				_stateText.SendMessage ("BuffInstanse");
				break;
			case 3:
				_stateText.GetComponent<TextMesh> ().text = "防御力DOWN";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.DEF];
				_stateText.SendMessage ("DeBuffInstanse");
				battleViwe.soundControoler.SoundPlay (20);
				break;
			case 4:
				_stateText.GetComponent<TextMesh> ().text = "素早さUP";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.SPD];
				_stateText.SendMessage ("BuffInstanse");
				break;
			case 5:
				_stateText.GetComponent<TextMesh> ().text = "素早さDOWN";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.SPD];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			case 6:
				_stateText.GetComponent<TextMesh> ().text = "麻痺";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.PARALYSIS];
				_stateText.SendMessage ("DeBuffInstanse");
				battleViwe.soundControoler.SoundPlay (20);
				skillStopFlg = true;
				break;
			case 7:
				_stateText.GetComponent<TextMesh> ().text = "混乱";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.FEAR];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			case 8:
				_stateText.GetComponent<TextMesh> ().text = "封印";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.SILENT];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				skillStopFlg = true;
				break;
			case 9:
				_stateText.GetComponent<TextMesh> ().text = "毒";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.POISON];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			case 10:
				_stateText.GetComponent<TextMesh> ().text = "スタン";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.STUNT];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			}
		} else {
			//English ver
			switch (stateNum) {//攻撃アップなどテキストを表示（状況把握のため）
			case 0:
				_stateText.GetComponent<TextMesh> ().text = " ATK UP";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.ATK];
				_stateText.SendMessage ("BuffInstanse");
				break;
			case 1:
				_stateText.GetComponent<TextMesh> ().text = "ATK DOWN";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.ATK];
				_stateText.SendMessage ("DeBuffInstanse");
				battleViwe.soundControoler.SoundPlay (20);
				break;
			case 2:
				_stateText.GetComponent<TextMesh> ().text = "DEF UP";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.DEF];
				_stateText.SendMessage ("BuffInstanse");
				break;
			case 3:
				_stateText.GetComponent<TextMesh> ().text = "DEF DOWN";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.DEF];
				_stateText.SendMessage ("DeBuffInstanse");
				battleViwe.soundControoler.SoundPlay (20);
				break;
			case 4:
				_stateText.GetComponent<TextMesh> ().text = "SPEED UP";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.SPD];
				_stateText.SendMessage ("BuffInstanse");
				break;
			case 5:
				_stateText.GetComponent<TextMesh> ().text = "SPEED DOWN";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.SPD];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			case 6:
				_stateText.GetComponent<TextMesh> ().text = "PARALYSIS";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.PARALYSIS];
				_stateText.SendMessage ("DeBuffInstanse");
				battleViwe.soundControoler.SoundPlay (20);
				skillStopFlg = true;
				break;
			case 7:
				_stateText.GetComponent<TextMesh> ().text = "CONFUSION";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.FEAR];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			case 8:
				_stateText.GetComponent<TextMesh> ().text = "SEALED";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.SILENT];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				skillStopFlg = true;
				break;
			case 9:
				_stateText.GetComponent<TextMesh> ().text = "POISON";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.POISON];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			case 10:
				_stateText.GetComponent<TextMesh> ().text = "STUN";//テキストの内容を決定
				_stateText.GetComponent<TextMesh> ().color = battleViwe.textColor[(int)GlobalParam.TEXTCOLOR.STUNT];
				battleViwe.soundControoler.SoundPlay (20);
				_stateText.SendMessage ("DeBuffInstanse");
				break;
			}
		}
		// StateIconCheck has no case for 10, so stun shows only the text.
		StateIconCheck (stateNum);

		margin += stateTextMargin;//0.22分マージンをとる
		Invoke ("ClearMargin", 0.75f);		//0.75秒後にマージン削除
		
	}



	/// <summary>
	/// Shows the icon for stateNum and picks its sprite. Each attack, defence and speed pair shares
	/// one icon whose sprite depends on whether up rate minus down rate is 0 or more; 6 to 9 set
	/// the EFFECTEVE icon to skill_6 to skill_9. Both language branches are identical.
	/// </summary>
	void StateIconCheck(int stateNum){
		if (GlobalParam.langage == (int)Langage.JP) {
			switch (stateNum) {
			case 0: 
				stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].SetActive (true);

				if (GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_0";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_1";
				}
				break;
			case 1: 
				stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].SetActive (true);
				
				if (GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_0";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_1";
				}
				break;

			case 2: 
				stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].SetActive (true);
				
				if (GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_2";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_3";
				}
				break;
			case 3: 
				stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].SetActive (true);
				
				if (GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_2";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_3";
				}
				break;

			case 4: 
				stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].SetActive (true);
				
				if (GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_4";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_5";
				}
				break;
			case 5: 
				stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].SetActive (true);
				
				if (GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_4";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_5";
				}
				break;

			case 6: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_6";
				break;
			case 7: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_7";
				break;
			case 8: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_8";
				break;
			case 9: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_9";
				break;
			}
		} else {
			switch (stateNum) {
			case 0: 
				stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].SetActive (true);
				
				if (GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_0";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_1";
				}
				break;
			case 1: 
				stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].SetActive (true);
				
				if (GlobalParam.upState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.downState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_0";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.ATKUP].GetComponent<UISprite> ().spriteName = "skill_1";
				}
				break;
				
			case 2: 
				stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].SetActive (true);
				
				if (GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_2";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_3";
				}
				break;
			case 3: 
				stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].SetActive (true);
				
				if (GlobalParam.defUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.defDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_2";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.DEFUP].GetComponent<UISprite> ().spriteName = "skill_3";
				}
				break;
				
			case 4: 
				stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].SetActive (true);
				
				if (GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_4";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_5";
				}
				break;
			case 5: 
				stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].SetActive (true);
				
				if (GlobalParam.agiUpState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM1.UPRATE] - GlobalParam.agiDownState [dataIndex, (int)GlobalParam.STATSU_SUB_PARAM2.DOWNRATE] >= 0) {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_4";
				} else {
					stateObj [(int)GlobalParam.STATESUBOBJ.SPDUP].GetComponent<UISprite> ().spriteName = "skill_5";
				}
				break;
				
			case 6: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_6";
				break;
			case 7: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_7";
				break;
			case 8: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_8";
				break;
			case 9: 
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].SetActive (true);
				stateObj [(int)GlobalParam.STATESUBOBJ.EFFECTEVE].GetComponent<UISprite> ().spriteName = "skill_9";
				break;
			}
		}
		
	}

	/// <summary>
	/// Invoked 0.75 s after each ShowStateIcon call, undoing that call's added offset.
	/// </summary>
	void ClearMargin(){
		margin -= stateTextMargin;//0.22分マージンを減らす
	}

	/// <summary>
	/// Runs every 0.1 s during BATTLE, including while the combatant is dead. Each positive
	/// cooldown drops by 0.1*(1 + coolDownTimeBunas/100); with a bonus of 50 that is 0.15 per tick,
	/// so a cooldown of 3 lasts 20 ticks, about 2 s.
	/// </summary>
	IEnumerator SkillCoolDownCheck(){//クールダウンをリアルタイムで確認するイテレータ
		
		while (true) {
			if (GlobalParam.nowStep == GlobalParam.STEP.BATTLE) {//バトル中のみ
				int j = 0;
				while (j < maxSkillNum) {	//スキルの最大数分繰り返す
					if (GlobalParam.coolDownTime [dataIndex,j] > 0) {//持っているスキルのクールダウンが、0以上なら
						
						GlobalParam.coolDownTime [dataIndex,j] -= skillCrutinTime + skillCrutinTime * GlobalParam.coolDownTimeBunas[dataIndex]/100f;//クールダウンを減らす					
						if (GlobalParam.coolDownTime [dataIndex,j] <= 0) {//クールダウンが0になったら
							GlobalParam.coolDownTime [dataIndex,j] = 0;//クールダウンを戻す
							skillCoolDownFld [j] = true;//スキルを使用可能にする
						}
					}
					j ++;
				}
			}
			yield return new WaitForSeconds (skillCrutinTime);
		}
		
	}

	/// <summary>
	/// A per-frame lunge whose offset depends on frames, not on time. For an enemy the x steps are
	/// +0.05, +0.03, +0.01, -0.01, -0.03, -0.05, so it ends in about six frames; allies mirror
	/// this. When it crosses home, it snaps there and frees the attack clock.
	/// </summary>
	void AttackMove(){//攻撃した時の行動
		if (AttackMove_is_active) {

			upCount ++;
			
			if (EnemyFlg) {
				hitBackDis = charaSprite.transform.position.x + 0.07f - 0.02f * upCount;//本来の位置にゆっくりと戻る  敵用
			} else {
				hitBackDis = charaSprite.transform.position.x - 0.07f + 0.02f * upCount;//味方　プラス方向で戻ってくる
			}
			
			charaSprite.transform.position = new Vector3 (hitBackDis, charaSprite.transform.position.y, charaSprite.transform.position.z);
			
			if (GlobalParam.objDefaltPos[posDataIndex,0] >= charaSprite.transform.position.x && EnemyFlg || GlobalParam.objDefaltPos[posDataIndex,0] <= charaSprite.transform.position.x && !EnemyFlg) {//戻りきったら
				AttackMove_is_active = false;
				
				charaSprite.transform.position = new Vector3 (GlobalParam.objDefaltPos[posDataIndex,0], charaSprite.transform.position.y, charaSprite.transform.position.z);//場所を　ゲームスタート時の座標に
				
				upCount = 0;
				AttackStartFlg = false;
			}			
			
		}
	}

	/// <summary>
	/// A per-frame dip in y with steps of -0.015, -0.010, -0.005, 0, +0.005 and so on, which
	/// returns to home after about seven frames and snaps there.
	/// </summary>
	void Kaihi(){//回避時のオブジェ移動
		if (kaihi_is_active) {
			kaihiUpCount++;
			kaihiHitBackDis = charaSprite.transform.position.y - 0.02f + 0.005f * kaihiUpCount;//本来の位置にゆっくりと戻る
			
			charaSprite.transform.position = new Vector3 (charaSprite.transform.position.x, kaihiHitBackDis, charaSprite.transform.position.z);
			
			if (GlobalParam.objDefaltPos[posDataIndex,1] <= charaSprite.transform.position.y) {//戻りきったら
				kaihi_is_active = false;
				
				charaSprite.transform.position = new Vector3 (charaSprite.transform.position.x, GlobalParam.objDefaltPos[posDataIndex,1], charaSprite.transform.position.z);//場所を　ゲームスタート時の座標に
				
				kaihiUpCount = 0;
			}
		}
	}

	/// <summary>
	/// Slides a replacement enemy right by 0.05 - 0.0012*upCount per frame, floored at 0.007, until
	/// it reaches its home x. It then shows the HP bar if HPShowFlg is set, clears deadFlg and the
	/// move flag, and snaps home.
	/// </summary>
	void EnemyAddMove(){//エネミーの入れ替え時の動き init
		upCount ++;//定数加減算
		
		float upTime = 0.05f - 0.06f * upCount * upDateTime;
		
		if(upTime < 0.007f){//時間の重さを制限
			upTime = 0.007f;
		}
		
		if (GlobalParam.objDefaltPos [posDataIndex, 0] - gameObject.transform.position.x > 0) {
			gameObject.transform.position = new Vector3 (gameObject.transform.position.x + upTime, gameObject.transform.position.y, gameObject.transform.position.z);
			
		} else {
			//目標値より大きくなってしまった時の微調整
			if (GlobalParam.HPShowFlg) {
				HPBar.gameObject.SetActive (true);
			}
			EnemyAddMoveFlg = false;
			deadFlg = false;
			gameObject.transform.position = new Vector3 (GlobalParam.objDefaltPos [posDataIndex, 0], gameObject.transform.position.y, gameObject.transform.position.z);
			upCount = 0;
		}
		
	}


	/// <summary>
	/// A hit shake: x moves by cos(angel) times an amplitude that starts at 0.035 and shrinks by
	/// 1/50 per second; enemies move the opposite way. After more than 0.1 s it snaps x home, with
	/// y and z taken from the same transform.
	/// </summary>
	void Shake(){//震える動き定数
		if (shake_is_active) {
			shakeTime +=Time.deltaTime;//計測する
			angel++;
			float shakeMove = Mathf.Cos(angel);

			float shakeRate = 0.035f - shakeTime/50;
			
			if(shakeRate < 0){
				shakeRate = 0.001f;
			}
			
			if(EnemyFlg){
				charaSprite.gameObject.transform.position = new Vector3(charaSprite.gameObject.transform.position.x + shakeMove * shakeRate*-1,charaSprite.gameObject.transform.position.y,charaSprite.gameObject.transform.position.z);
			}else{
				charaSprite.gameObject.transform.position = new Vector3(charaSprite.gameObject.transform.position.x + shakeMove * shakeRate,charaSprite.gameObject.transform.position.y,charaSprite.gameObject.transform.position.z);
			}
			
			if(shakeTime > 0.1f){//時間制限
				shake_is_active = false;//この処理を終わる
				angel = -1;
				charaSprite.gameObject.transform.position = new Vector3(GlobalParam.objDefaltPos[posDataIndex,0],gameObject.transform.position.y,gameObject.transform.position.z);//場所を　ゲームスタート時の座標に
				shakeTime = 0;
			}
		}
	}

	/// <summary>
	/// One easing step per frame. The step grows with the size of the gap, from 1 up to 500000, and
	/// is not capped to the gap; for example, a gap of 12 takes 5 first, then 1 per frame over
	/// seven frames. It also sets the bar colour and alpha and toggles the low-HP tween.
	/// </summary>
	void LifeBarMove(){//ライフバーの移動を行う
		
		// Any pending dimming is cancelled first, so the bar stays at full alpha while it is
		// moving.
		CancelInvoke ("HPColorReset");

		float moveRate = 0;//移動用の変数
		float tmpMove = 0;
		
		
		//移動の計算方法
		moveRate = tmpHp - GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP];
		tmpMove = tmpHp;
		if (moveRate > 0) {//HPゲージが減る場合のHPが減る時の演出 瞬間に減らないように ので、10/秒くらいでHPが現実に近づくように。1ダメージ食らってもHPは0.05秒でへるので現実のHPと実際の見た目のHPに差が出ることはない。

			if (moveRate < 10f) {
				tmpMove -= 1;			// HPの残量によって減らす数値を減らしている
			} else if (moveRate < 100f) {
				tmpMove -= 5;
			} else if (moveRate < 1000f) {
				tmpMove -= 50;
			} else if (moveRate < 10000f) {
				tmpMove -= 500;
			} else if (moveRate < 100000f) {
				tmpMove -= 5000;
			} else if (moveRate < 1000000f) {
				tmpMove -= 50000;
			} else {
				tmpMove -= 500000;
			}
		} else if (moveRate < 0) {
			if (moveRate > -10f) {
				tmpMove ++;
			} else if (moveRate > -100f) {
				tmpMove += 5;
			} else if (moveRate > -1000f) {
				tmpMove += 50;
			} else if (moveRate > -10000f) {
				tmpMove += 500;
			}else if (moveRate > -100000f) {
				tmpMove += 5000;
			}else if (moveRate > -1000000f) {
				tmpMove += 50000;
			}else {
				tmpMove += 500000;
			}
		}
		HPBar.value = tmpMove / GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX];//Hpバーの移動を行う

		//今のHPバーの色を正しい値に
		barSprite.color = new Color (1 - tmpHp / GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX], barSprite.color.g, barSprite.color.b,1f);//赤色かベージュ色かを決める
		barSprite2.color = new Color (barSprite2.color.r, barSprite2.color.g, barSprite2.color.b,1f);//黄色か緑色かを決めるようにしておく
		
		tmpHp = tmpMove;//変数に入れ替える
		
		if(tmpHp > GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX] ){
			tmpHp = GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX];
		}
		
		// Above a quarter of max HP, the bar dims 2 s after its last step and the low-HP tween is
		// stopped; at or below that, the tween is turned on.
		if (tmpHp > GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX] * 0.25f) {//HPが四分の一より多いとき


			Invoke("HPColorReset",2f);

			//緑色の奴だけだを元に戻す処理
			if (_barSpriteTweenColor.enabled) {
				_barSpriteTweenColor.enabled = false;
				barSprite2.color = new Color(defaltBarSprite2Color.r,defaltBarSprite2Color.g,defaltBarSprite2Color.b);
			}
		}else{//少ないとき

			_barSpriteTweenColor.enabled = true;//色が変わる現象
		}
		
	}

	/// <summary>
	/// Dims both bar sprites to alpha 0.55 and keeps their colours. LifeBarMove restores alpha 1 on
	/// its next step.
	/// </summary>
	void HPColorReset(){
		barSprite.color = new Color (barSprite.color.r, barSprite.color.g, barSprite.color.b,0.55f);//今のHPバーの色を正しい値に
		barSprite2.color = new Color (barSprite2.color.r, barSprite2.color.g, barSprite2.color.b,0.55f);//今のHPバーの色を正しい値に
	}

	/// <summary>
	/// Adds the regen VALUE only while HP is above 0 and caps the result at HP_MAX.
	/// </summary>
	void TimeHPRecover(){
		if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] > 0) {
			GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] += GlobalParam.healStatsu [dataIndex, (int)GlobalParam.RECOVERY.VALUE];//1秒ごとにHPを回復
			if (GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] > GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX]) {//最大HPにキャップを付ける;
				GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP] = GlobalParam.BattleData [dataIndex, (int)GlobalParam.STRUCT.HP_MAX];//最大HPにキャップを付ける;
			}
		}
	}

	/// <summary>
	/// Plays scripted moves through the TweenPosition and TweenScale on this object. Types 0 and 6
	/// slide in from +300 x to the slot, 1 moves slot 0 by scale and other slots to slot x - 710, 2
	/// shows the HP bar, and 8 fades the sprite in fully and slides in from -300. Type 3 and any
	/// unlisted value do nothing.
	/// </summary>
	public void CharacterMove (int  type) {//キャラクターのいろいろな動きをさせるメソッド

		float moveDis = 0.0f;//移動量変数
		switch (type) {
		case 0://Awake時に行う攻撃用ポジションの設定


			GetComponent<UISprite> ().enabled = true;
			GetComponent<TweenPosition> ().from = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0]+300, UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			GetComponent<TweenPosition> ().to = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0], UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			GetComponent<TweenPosition> ().Play ();
			break;



		case 1://ジャッジ前

			if (GlobalParam.HPShowFlg) {
				HPBar.gameObject.SetActive (false);
			}
			
			if(dataIndex ==0)
			{
				GetComponent<TweenScale>().Play();
			}else{
				// The tween starts from wherever the sprite currently is, so an interrupted move
				// continues without a jump.
				GetComponent<TweenPosition>().SetStartToCurrentValue();
				GetComponent<TweenPosition> ().to = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0] - 710, UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
				GetComponent<TweenPosition>().ResetToBeginning();
				GetComponent<TweenPosition>().Play();
			}
			
			break;

		case 2://ジャッジ終了時
			if (GlobalParam.HPShowFlg) {
				HPBar.gameObject.SetActive (true);
			}
			
			break;

		case 3://勝利ポーズへ

			break;

		case 6://ジャッジ前

			GetComponent<TweenPosition>().from = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0]+300, UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			GetComponent<TweenPosition>().to = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0], UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			// Slot 0 reverses the scale tween played in type 1; other slots replay the slide from
			// +300.
			if(dataIndex ==0)
			{
				GetComponent<TweenScale>().PlayReverse();
			}else{
				GetComponent<TweenPosition>().ResetToBeginning();
				GetComponent<TweenPosition>().Play();
			}
			
			
			break;



		case 8://キャラ再登場

			gameObject.GetComponent<UISprite>().alpha = 1f;

			GetComponent<TweenPosition> ().from = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0] - 300, UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			GetComponent<TweenPosition> ().to = new Vector3 (UnitData.TweenMovePos [unitPotisonNum, 0], UnitData.TweenMovePos [unitPotisonNum, 1], UnitData.TweenMovePos [unitPotisonNum, 2]);
			GetComponent<TweenPosition>().ResetToBeginning();
				GetComponent<TweenPosition>().Play();
			
			break;
		}


	}

	/// <summary>
	/// Schedules one level-up text per count, at 0.1 s spacing; for example, a count of 3 gives
	/// delays of 0.2, 0.1 and 0 s. A count of 0 or less schedules nothing.
	/// </summary>
	public void ShowLevelUp(int count){//レベルアップのエフェクトを進行 最大15回

		int tmp = count;//カウント数をいれる変数
		while (count > 0) {//レベルアップ数が0になるまで
			count--;
			Invoke ("LevelUpObjInstance", count * 0.1f);//0.1秒おきに出現できるようにする。
		}
	}

	/// <summary>
	/// Spawns the level-up text at this slot's target point with the prefab's own rotation and
	/// destroys it after 2 s.
	/// </summary>
	void LevelUpObjInstance(){//オブジェクトのインスタンスをするだけ
		
		Vector3 _pos = new Vector3 (GlobalParam.targetObjPos [posDataIndex].x, GlobalParam.targetObjPos [posDataIndex].y, GlobalParam.targetObjPos [posDataIndex].z);
		
		GameObject _text = (GameObject)GameObject.Instantiate (battleViwe.LevelUPText, _pos, battleViwe.LevelUPText.transform.rotation);//ダメージテキストを生成
		
		Destroy (_text, 2f);
		_text.GetComponent<TextMesh> ().text = "LEVEL UP";
	}
}

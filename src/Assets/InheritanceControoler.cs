/*
 * Runs a click-driven, numbered story sequence in a Unity scene. Start picks an entry step from
 * saved PlayerPrefs flags and the loaded scene name, and StepControoler switches on nowStep to
 * show text, play effects or schedule the next step with Invoke. In Update, a mouse click advances
 * nowStep once TextFinish has marked the typewriter text as done, and animated counters for soul
 * (EXP), rune power and like points run one after another, each handing off to the next through an
 * End/Show pair. The branches are unit evaluation (steps 0–21), victory rewards (50–56) and defeat
 * penalty (80–84) in the "Inheritance" scene, and a summon with rerolls (100–103) elsewhere. Game
 * state is kept in PlayerPrefs and GlobalParam, and UI buttons call the public methods, which set
 * nowStep and re-enter StepControoler.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic; 

/// <summary>
/// 継承条件コントローラー.
/// </summary>
public class InheritanceControoler : MonoBehaviour
{
	/// <summary>
	/// 継承.
	/// </summary>
	public int nowStep;
	/// <summary>
	/// The text.
	/// </summary>
	public UILabel text;
	/// <summary>
	/// The effect FLG.
	/// </summary>
	bool effectFlg;
	/// <summary>
	/// The click FLG.
	/// </summary>
	bool clickFlg;
	/// <summary>
	/// The juge FLG.
	/// </summary>
	bool jugeFlg;
	/// <summary>
	/// The index.
	/// </summary>
	int index = -1;
	/// <summary>
	/// The data index.
	/// </summary>
	int dataIndex = -1;
	/// <summary>
	/// サウンドコントローラー.
	/// </summary>
	public SoundController soundControoler;
	/// <summary>
	/// ポインター.
	/// </summary>
	public GameObject pointer;
	/// <summary>
	/// ネクストユニットウィンドウ.
	/// </summary>
	public GameObject nextUnitWindow;
	/// <summary>
	/// The ad exp FLG.
	/// </summary>
	bool AddEXPFlg;
	/// <summary>
	/// ユニットid.
	/// </summary>
	int unitID;
	/// <summary>
	/// 全てのソウル.
	/// </summary>
	long totalSoul;
	/// <summary>
	/// 全てのソウル返値用.
	/// </summary>
	long totalSoul2;
	/// <summary>
	/// tmpソウル.
	/// </summary>
	float tmpSoul;
	/// <summary>
	/// プレイヤーレベル.
	/// </summary>
	int playerLevel;
	/// <summary>
	/// The event click FLG.
	/// </summary>
	bool eventClickFlg;
	/// <summary>
	/// EXPバー.
	/// </summary>
	public UIProgressBar expBar;
	/// <summary>
	/// LVアップウィンドウ.
	/// </summary>
	public GameObject levelUpWindow;
	/// <summary>
	/// リロール.
	/// </summary>
	public GameObject reroadButton;
	/// <summary>
	/// The no money color.
	/// </summary>
	public Color noMoneyColor;
	/// <summary>
	/// The chara atlas.
	/// </summary>
	public UIAtlas charaAtlas;
	/// <summary>
	/// ユニットネーム.
	/// </summary>
	string unitName;
	/// <summary>
	/// The click active.
	/// </summary>
	bool clickActive;
	/// <summary>
	/// The need gold.
	/// </summary>
	int needGold;
	/// <summary>
	/// The no valhara FLG.
	/// </summary>
	bool noValharaFlg;
	/// <summary>
	/// The eprogeobj.
	/// </summary>
	public GameObject[] eprogeObj;
	/// <summary>
	/// The purorogeobj.
	/// </summary>
	public GameObject[] purorogeObj;
	/// <summary>
	/// title.
	/// </summary>
	public UILabel titleLabel;
	/// <summary>
	/// The god ness sprite.
	/// </summary>
	public GameObject GodnessSprite;
	/// <summary>
	/// キャラスプライト1.
	/// </summary>
	public UISprite characterSprite;
	/// <summary>
	/// キャラスプライト2.
	/// </summary>
	public UISprite characterSprite2;
	/// <summary>
	/// キャラスプライト3.
	/// </summary>
	public UISprite characterSprite3;
	/// <summary>
	/// The feary sprite.
	/// </summary>
	public UISprite fearySprite;
	/// <summary>
	/// サモンエフェクト.
	/// </summary>
	public GameObject summonEffect;
	/// <summary>
	/// フラッシュエフェクト.
	/// </summary>
	public GameObject flashEff;
	/// <summary>
	/// ハーフブラックスプライト.
	/// </summary>
	public GameObject harfBlackSprite;
	/// <summary>
	/// ローディングテキスト.
	/// </summary>
	public GameObject lodingText;
	/// <summary>
	/// 通常パネル.
	/// </summary>
	public GameObject normalPanel;
	/// <summary>
	/// 背景スプライト.
	/// </summary>
	public UITexture backSprite;
	/// <summary>
	/// デフォルトのアニメーション時間.
	/// </summary>
	float defaltDurationTime;
	/// <summary>
	/// The event type.
	/// </summary>
	int eventType;
	/// <summary>
	/// ユニットのデータ.
	/// </summary>
	int[] deleatUnitData;
	/// <summary>
	/// The sprite scale.
	/// </summary>
	float spriteScale;
	/// <summary>
	/// ゲームスタートテキスト.
	/// </summary>
	public GameObject gameStartText;
	/// <summary>
	/// ユニットプレート.
	/// </summary>
	public UnitPlate changeUintPlate;
	/// <summary>
	/// ユニットデール.
	/// </summary>
	public UnitDetealWindow unitDetealWindow;
	/// <summary>
	/// 終了フラグ.
	/// </summary>
	public bool EndFlg;
	/// <summary>
	/// ソウルオブジェ.
	/// </summary>
	public GameObject soulObj;
	/// <summary>
	/// ジャッジボタン.
	/// </summary>
	public GameObject jugeButton;
	/// <summary>
	/// ブラックフェード.
	/// </summary>
	public GameObject blackFade;
	/// <summary>
	/// ゲットルーンエフェクト.
	/// </summary>
	public GameObject getRuneEff;
	/// <summary>
	///　ユニットのレアリティ.
	/// </summary>
	int unitRank;
	/// <summary>
	/// The direct FLG.
	/// </summary>
	bool directFlg;
	/// <summary>
	/// テイトリアルスプライト.
	/// </summary>
	public GameObject tyutorealPlate;
	/// <summary>
	/// レベルラベル.
	/// </summary>
	public UILabel levelText;
	/// <summary>
	/// EXPラベル.
	/// </summary>
	public UILabel expText;
	/// <summary>
	/// The get rune obj.
	/// </summary>
	public GameObject GetRuneObj;
	/// <summary>
	/// The get rune label.
	/// </summary>
	public UILabel GetRuneLabel;
	/// <summary>
	/// The get rune power2.
	/// </summary>
	float getRunePower2;
	/// <summary>
	/// The tmp get rune power.
	/// </summary>
	float tmpGetRunePower;
	/// <summary>
	/// The ad get rune power FLG.
	/// </summary>
	bool AddGetRunePowerFlg;
	/// <summary>
	/// The like point obj.
	/// </summary>
	public GameObject LikePointObj;
	/// <summary>
	/// The like point label.
	/// </summary>
	public UILabel LikePointLabel;
	/// <summary>
	/// The like point.
	/// </summary>
	float likePoint;
	/// <summary>
	/// The like point2.
	/// </summary>
	float likePoint2;
	/// <summary>
	/// The tmp like point.
	/// </summary>
	float tmpLikePoint;
	/// <summary>
	/// The ad lilepoint FLG.
	/// </summary>
	bool AddLilepointFlg;
	/// <summary>
	/// The end count.
	/// </summary>
	int endCount;
	/// <summary>
	/// The level up eff.
	/// </summary>
	public GameObject levelUpEff;
	/// <summary>
	/// The player level text.
	/// </summary>
	public UILabel playerLevelText;
	/// <summary>
	/// The new unit I.
	/// </summary>
	int newUnitID;
	/// <summary>
	/// The reload count.
	/// </summary>
	int reloadCount;
	/// <summary>
	/// The rank.
	/// </summary>
	int rank;
	/// <summary>
	/// The unit ranl lavel.
	/// </summary>
	public UILabel unitRanlLavel;
	/// <summary>
	/// The color of the unit ranko.
	/// </summary>
	public Color[] unitRanklColor;

	/// <summary>
	/// サモンエフェクト.
	/// </summary>
	public GameObject SummonEff;
	/// <summary>
	/// The event step.
	/// </summary>
	int eventStep;
	/// <summary>
	/// The sean add time.
	/// </summary>
	float seanAddTime = 0.0f;
	/// <summary>
	/// The unit data list.
	/// </summary>
	public static List<UnitDataList> unitDataList = new List<UnitDataList>();
	/// <summary>
	/// The farst text FLG.
	/// </summary>
	bool farstTextFlg;
	/// <summary>
	/// テキストウィンドウ
	/// </summary>
	public GameObject textWindow;
	/// <summary>
	/// The player sprite.
	/// </summary>
	public UISprite[] playerSprite;
	/// <summary>
	/// たぶん違う使ってない.
	/// </summary>
	public GameObject objParent;
	/// <summary>
	/// The torejar object.
	/// </summary>
	public GameObject[] torejarObj;
	/// <summary>
	/// イエロボックス.
	/// </summary>
	public GameObject yellowObj;
	/// <summary>
	/// トレジャーの数.
	/// </summary>
	int trejyarCount;
	/// <summary>
	/// ルーンアイテム.
	/// </summary>
	public GameObject runeItem;
	/// <summary>
	/// ユニットウィンドウコントローラー.
	/// </summary>
	public UnitWindowController unitWindowController;
	/// <summary>
	/// ランクカウント.
	/// </summary>
	int rankCount;
	/// <summary>
	/// 新ユニットのネーム.
	/// </summary>
	public string lastName;
	/// <summary>
	/// The text color string.
	/// </summary>
	private static string[] textColorStr = { "[ffffff]", "[4cff5b]", "[4ad2ff]", "[ff4af3]", "[ffd62f]" };
	/// <summary>
	/// 新ユニットのインデックス.
	/// </summary>
	int newUnitIndex;
	/// <summary>
	/// 今現在の好感度.
	/// </summary>
	int nowLikePoint;
	/// <summary>
	/// The rune power.
	/// </summary>
	int getRunePower;
	/// <summary>
	/// The material plate.
	/// </summary>
	public GameObject materialPlate;
	/// <summary>
	/// The OK button object.
	/// </summary>
	public GameObject OKButtonObj;
	/// <summary>
	/// The name of the input unit.
	/// </summary>
	string inputUnitName;
	/// <summary>
	/// The keyboard.
	/// </summary>
	TouchScreenKeyboard keyboard;
	/// <summary>
	/// The item IDs.
	/// </summary>
	int[] itemIDs = new int[3];
	/// <summary>
	/// The set member ID.
	/// </summary>
	int[] setMemberID = { -1, -1, -1, -1, -1 };
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// The stored like-point total is read once here. Later steps add to or subtract from this
		// cached value and write it back, so every branch depends on it being loaded first.
		nowLikePoint = PlayerPrefs.GetInt("HaveLikePoint");

		// The scene name chooses the whole flow: "Inheritance" starts at step 0, 50 or 80
		// depending on the saved flag, and any other scene starts the summon flow at step 100.
		if (Application.loadedLevelName == "Inheritance")
		{
			// A flag of 1 starts the victory branch and -1 the defeat branch. Any other value,
			// including a missing key (which reads as 0), starts the unit evaluation at step 0.
			if (PlayerPrefs.GetInt("ClearHevenDansionFlg") == 1)
			{
				nowStep = 50;
			}
			else if (PlayerPrefs.GetInt("ClearHevenDansionFlg") == -1)
			{
				nowStep = 80;
			}
			
			else
			{
				nowStep = 0;
				// Only the evaluation branch loads the unit at GlobalParam.deleatIndex. unitID is
				// taken from element 8 of its stats array and is then used as a row index into
				// UnitData.UnitDatas by steps 2 to 16.
				unitName = PlayerPrefs.GetString("unitName" + GlobalParam.deleatIndex);
				deleatUnitData = GetState.GetUnitStatsu(PlayerPrefs.GetInt("unitLevel" + GlobalParam.deleatIndex), GlobalParam.deleatIndex, 11, false);
				unitID = deleatUnitData[8];
				LikePointLabel.text = nowLikePoint.ToString();
			}
			// spriteScale multiplies the size of every character sprite: 3 in this scene and 4 in
			// the summon scene.
			spriteScale = 3;
		}
		else
		{
			// Column 1 of the summon area row names a battle background. A value of -1 means it
			// has none, and a default texture is loaded instead.
			if (MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,1] != -1)
			{
				Texture texture = Resources.Load("BattleBG/bg_" + MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,1]) as Texture;
				backSprite.mainTexture = texture;
			}
			else
			{
				Texture texture = Resources.Load("BG/BG-0") as Texture;
				backSprite.mainTexture = texture;
			}

			nowStep = 100;
			spriteScale = 4;
			// The heading shows the area's name in the current language. Both name arrays are
			// indexed by the same area number.
			if (GlobalParam.langage == (int)Langage.JP)
			{
				gameStartText.GetComponent<UILabel>().text = MissionData.SummonDansionNameJp[GlobalParam.CallEinferiaArea];
			}
			else
			{
				gameStartText.GetComponent<UILabel>().text = MissionData.SummonDansionNameEn[GlobalParam.CallEinferiaArea];
			}
		}

		// Sprite size is atlas size × spriteScale × column 15 / 100. For example, a 100-pixel-high
		// sprite with scale 3 and column 15 equal to 120 is drawn 100×3×120/100 = 360 pixels high.
		string purorogeTextureName = "player_" + UnitData.UnitDatas[0,14];
		int purorogeHeight = (int)(charaAtlas.GetSprite(purorogeTextureName).height * spriteScale * UnitData.UnitDatas[0,15] / 100);
		int purorogeWidth = (int)(charaAtlas.GetSprite(purorogeTextureName).width * spriteScale * UnitData.UnitDatas[0,15] / 100);
		characterSprite.spriteName = purorogeTextureName;
		characterSprite.height = purorogeHeight;
		characterSprite.width = purorogeWidth;

		// The tutorial plate replaces the automatic start only outside the Inheritance scene, and
		// only while TrainingTyutorealFlg1 is 0. EndFlg keeps Update from reading input until
		// StartEvent clears it.
		if (PlayerPrefs.GetInt("TrainingTyutorealFlg1") == 0 && Application.loadedLevelName != "Inheritance")
		{
			tyutorealPlate.SetActive(true);
			tyutorealPlate.GetComponent<TyutorealControoler>().CallShowText(1);
			EndFlg = true;
		}
		else
		{
			// Without the tutorial, the sequence starts by itself after 1.5 seconds. The player
			// sprite below appears after 0.5 seconds in either case.
			Invoke("StartEvent", 1.5f);
		}
		Invoke("ShowPlayer", 0.5f);
	}

	void ShowPlayer()
	{
		// playerSprite[0] must carry at least two TweenScale components, and the first two are
		// played forward together.
		TweenScale[] tws = playerSprite[0].GetComponents<TweenScale>();
		tws[0].PlayForward();
		tws[1].PlayForward();
		playerSprite[0].gameObject.SetActive(true);
		gameStartText.SetActive(true);
		// The start text stays visible for 2 seconds. HideStartText1 then fades it out in reverse,
		// and HideStartText2 deactivates it one second later.
		Invoke("HideStartText1", 2);
	}

	void HideStartText1()
	{
		gameStartText.GetComponent<TweenAlpha>().PlayReverse(); 
		Invoke("HideStartText2", 1);
	}

	void HideStartText2()
	{
		gameStartText.SetActive(false);
	}

	public void StartEvent()
	{
		// Clearing both flags puts Update into normal dialogue mode so clicks are accepted. The
		// current nowStep is then run.
		effectFlg = false;
		EndFlg = false;
		StepControoler();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// While EndFlg is set, all per-frame work stops: click handling, counter animation and
		// keyboard polling.
		if (!EndFlg)
		{
			// In dialogue mode, a click calls Clock when the text has finished (clickFlg).
			// Otherwise the click only completes the typewriter effect, so the first click skips
			// the animation and the second one advances.
			if (!effectFlg)
			{
				if (Input.GetMouseButtonDown(0))
				{
					if (clickFlg)
					{
						Clock();
					}
					else
					{
						text.gameObject.GetComponent<TypewriterEffect>().Finish();
					}
				}
			}
			else
			{
				// In effect mode, clicks count only while eventClickFlg is set. They are sent to
				// ClickEvent and SPEvent instead of Clock.
				if (eventClickFlg && Input.GetMouseButtonDown(0))
				{
					if (clickFlg)
					{
						ClickEvent();
					}
					else
					{
						text.gameObject.GetComponent<TypewriterEffect>().Finish();
					}
				}
			}

			// Only one counter advances per frame, checked in the order EXP, rune, like points.
			// Each finished counter turns on the next after a delay, so the three play one after
			// another.
			if (AddEXPFlg)
			{
				AddExp();
			}
			else if (AddGetRunePowerFlg)
			{
				AddGetRune();
			}
			else if (AddLilepointFlg)
			{
				AddLikePoint();
			}

			// This polls the keyboard opened by InputName. A name is accepted only when input is
			// done and the text is 1 to 16 characters long. The reference is cleared in both
			// cases, so each result is applied once.
			if (keyboard != null)
			{
				if (keyboard.done)
				{	
					if (keyboard.text != string.Empty && keyboard.text.Length <= 16)
					{
						unitName = keyboard.text;
						unitDetealWindow.nameText.text = unitName;
						// The name is saved under "unitName" + index, where index is the slot that
						// BuildUnitData last filled, so the rename goes to the most recently
						// generated unit.
						PlayerPrefs.SetString("unitName" + index, unitName);
						inputUnitName = unitName;
					}
					keyboard = null;
				}
			}
		}
	}

	void StepControoler()
	{

		// Steps that only show text wait for a click, and Clock then increments nowStep and calls
		// back here. Steps with effects increment nowStep themselves and come back here through
		// Invoke. Values with no case, such as 18 or 22, do nothing.
		switch (nowStep)
		{

		case 0:
			ShowText(nowStep);
			break;

		case 1:
			ShowText(nowStep);
			break;

		case 2:
			// Step 2 shows the evaluated unit's sprite, sized from its unitID row, and moves on to
			// step 3 after one second.
			summonEffect.SetActive(true);

			characterSprite2.gameObject.SetActive(true);
			string textureName = "player_" + UnitData.UnitDatas[unitID,14];
			int height = (int)(charaAtlas.GetSprite(textureName).height * spriteScale * UnitData.UnitDatas[unitID,15] / 100);
			int width = (int)(charaAtlas.GetSprite(textureName).width * spriteScale * UnitData.UnitDatas[unitID,15] / 100);
			characterSprite2.gameObject.SetActive(true);
			characterSprite2.spriteName = textureName;
			characterSprite2.height = height;
			characterSprite2.width = width;

			characterSprite2.GetComponent<TweenScale>().Play();
			nowStep++;
			Invoke("StepControoler", 1.0f);
			break;

		case 3:
			ShowText(nowStep);
			break;


		case 4:
			ShowText(nowStep);
			break;

		case 5:
			// Step 5 shows the soul effect and calculates every reward through SetEinferiaBunas
			// before step 6 runs two seconds later. The evaluation lines at steps 7–9, 11 and 13
			// depend on the rank set there.
			soulObj.SetActive(true);
			nowStep++;
			Invoke("StepControoler", 2.0f);
			SetEinferiaBunas();

			break;

		case 6:
			// Turning off looping lets each particle system finish its current cycle and stop,
			// instead of being cut off.
			ParticleSystem[] particles = soulObj.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particles.GetLength(0); i++)
			{
				particles[i].loop = false;
			}
			ShowText(nowStep);
			break;
		
		case 7:
			ShowText(nowStep);
			break;
		
		case 8:
			ShowText(nowStep);
			break;
		
		case 9:
			ShowText(nowStep);
			break;
		
		case 10:
			//EXP獲得
			
			levelUpWindow.SetActive(true);
			// Step 10 starts the counter chain AddExp → EndAddEXP → ShowGetRune → AddGetRune →
			// EndAddGetRune → ShowGetLikePoint → AddLikePoint → EndAddLikePoint, which moves to
			// step 11. effectFlg stays set until then, so clicks cannot skip ahead.
			AddEXPFlg = true;
			effectFlg = true;

			// The name is read here, before DeleatUnit removes the "unitName" key. SetHevenParty
			// later saves this copy as the unit's name in its heaven party slot.
			lastName = PlayerPrefs.GetString("unitName" + GlobalParam.deleatIndex);

			break;
			
		case 11:
		{
			ShowText(nowStep);
		}
			break;
		
		case 12:
			// Step 12 fades to black and runs step 13 after two seconds. Step 13 then fades back
			// in while it swaps the sprites.
			levelUpWindow.SetActive(false);
			blackFade.SetActive(true);
			nowStep++;
			Invoke("StepControoler", 2.0f);
			break;

		case 13:

			characterSprite3.gameObject.SetActive(false);
			fearySprite.gameObject.SetActive(true);
			characterSprite2.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
			blackFade.GetComponent<TweenAlpha>().PlayReverse();
			ShowText(nowStep);
			break;
		
		case 14:
			blackFade.GetComponent<TweenAlpha>().PlayReverse();
			// When the party has room, the unit joins at once through YesButton, with directFlg
			// choosing the "added automatically" wording at step 15. When the party is full, a
			// yes/no judge button is shown and EndFlg pauses input until YesButton or NoButton
			// resumes the sequence.
			if (GetState.GetHevenPartyMemberNum() < GlobalParam.maxHevenPartyNum)
			{
				directFlg = true;
				YesButton();
				nowStep = 15;
			}
			else
			{
				jugeButton.SetActive(true);
				jugeButton.GetComponent<JugeButtonController>().InstanceJugeButton(5, -1, -1);
				ShowText(nowStep);
				EndFlg = true;
			}
			break;
		
		case 15:
			ShowText(nowStep);
			break;
		
		case 16:
			// The first time through, step 16 shows tutorial 10 and stops input. Once that
			// tutorial's flag is no longer 0, the closing line is shown instead.
			if (PlayerPrefs.GetInt("TrainingTyutorealFlg10") == 0)
			{
				EndFlg = true;
				tyutorealPlate.SetActive(true);
				tyutorealPlate.GetComponent<TyutorealControoler>().CallShowText(10);
			}
			else
			{
				ShowText(nowStep);
			}
			break;
		
		case 17:
			// Step 17 ends the evaluation. It fades out, stops the music and loads Main after two
			// seconds through SeanChange, which also clears GlobalParam.HevenPartyFlg.
			EndFlg = true;
			blackFade.SetActive(true);
			blackFade.GetComponent<TweenAlpha>().Play();
			soundControoler.CallBGMStop();
			Invoke("SeanChange", 2);
			break;
		
		case 20:
			ShowText(nowStep);
			break;
		
		case 21:
			// Step 21 is reached from YesButton when the party is full. It opens the unit window
			// so the player can choose a member to replace, while changeUintPlate shows the
			// incoming unit. The choice comes back through HevenUnitDeleat and DeleatHevenUnit, or
			// through CancelUnitChange.
			effectFlg = true;
			unitWindowController.gameObject.SetActive(true);
			unitWindowController.generateUnitPlate(1);
			changeUintPlate.InstancePlate(GlobalParam.deleatIndex, 4);
			break;
			
		//クエストクリア	
		
		case 50:
			
			ShowText(nowStep);
			break;
		
		case 51:
			ShowText(nowStep);
			break;

		case 52:
			// Step 52 pauses input while the reward chests play. The sequence resumes when
			// OKButton, shown by ShowRuneGetText, moves on to step 53.
			effectFlg = true;
			eventClickFlg = true;
			EndFlg = true;
			SetVictoryGets();
			break;
		
		case 53:
			// Once VarktyPowerEndFlg has been saved, this branch shows the "cannot strengthen
			// further" line and moves nowStep to 54 without running it. The next click then
			// increments again to 55, so the ability message is skipped.
			if (PlayerPrefs.HasKey("VarktyPowerEndFlg"))
			{
				ShowText(nowStep);
				nowStep++;
				EndFlg = false;
				effectFlg = false;
				eventClickFlg = false;
			}
			else
			{
				textWindow.SetActive(false);
				ShowText(nowStep);
				getRuneEff.SetActive(true);
				nowStep++;
				Invoke("StepControoler", 2);
				GlobalParam.WindowOpenFlg = true;
				soundControoler.SoundPlay(23);
					
				Debug.Log(PlayerPrefs.GetFloat("VarktyPower") + " + " + (MissionData.HevenMissionDatas.GetLength(0) + GlobalParam.addVarkryPower));
				// The end flag is saved once ClearHevenDansion reaches the number of
				// HevenMissionDatas rows plus GlobalParam.addVarkryPower. After that, later
				// victories take the branch above.
				if (PlayerPrefs.GetInt("ClearHevenDansion") >= MissionData.HevenMissionDatas.GetLength(0) + GlobalParam.addVarkryPower)
				{
					PlayerPrefs.SetInt("VarktyPowerEndFlg", 1);
				}
			}
			break;

		case 54:
			// Step 54 writes into the separate text window label rather than the typewriter text,
			// then turns clicks back on.
			textWindow.SetActive(true);
			if (GlobalParam.langage == (int)Langage.JP)
				textWindow.GetComponentInChildren<UILabel>().text = "\nヴァルキュリアの能力値が\n上昇した！";
			else
				textWindow.GetComponentInChildren<UILabel>().text = "\nValkyrie's abilities increased!";
			EndFlg = false;
			effectFlg = false;
			eventClickFlg = false;
			break;
		
		case 55:
			textWindow.SetActive(false);
			// Step 55 hides the text window and shows the closing line. Step 56 then loads Main
			// through SeanChange2, which leaves HevenPartyFlg and the music alone.
			ShowText(nowStep);
			break;
		
		case 56:
			EndFlg = true;
			blackFade.SetActive(true);
			blackFade.GetComponent<TweenAlpha>().Play();
			Invoke("SeanChange2", 2);
			break;

		//クエストクリアに失敗	
		
		case 80:
			ShowText(nowStep);
			break;

		case 81:
			ShowText(nowStep);
			break;

		case 82:
			ShowText(nowStep);
			break;

		case 83:
			// Step 83 shows the trust-loss message in the text window and moves to step 84 after
			// 1.5 seconds without waiting for a click.
			textWindow.SetActive(true);
			if (GlobalParam.langage == (int)Langage.JP)
				textWindow.GetComponentInChildren<UILabel>().text = "\nオーディンの信頼度が\n2下がった・・・";
			else
				textWindow.GetComponentInChildren<UILabel>().text = "\nOdin's trust decreased by 2...";
			EndFlg = false;
			nowStep++;
			Invoke("StepControoler", 1.5f);
			break;

		case 84:
			// Resetting the flag to 0 sends the next visit to the evaluation branch. The 2-point
			// like loss stops at 0, so 1 becomes 0 rather than -1.
			PlayerPrefs.SetInt("ClearHevenDansionFlg",0);
			EndFlg = true;
			blackFade.SetActive(true);
			textWindow.SetActive(false);
			blackFade.GetComponent<TweenAlpha>().Play();
			nowLikePoint -= 2;
			if (nowLikePoint < 0)
				nowLikePoint = 0;
			PlayerPrefs.SetInt("HaveLikePoint", nowLikePoint);
			Invoke("SeanChange2", 2);
			break;
			
			// 英霊を出す
		case 100:

			ShowText(nowStep);
			break;

		case 101:

			// Step 101 generates and shows a new unit. effectFlg keeps clicks from advancing, so
			// the player goes on with UnitSelectButton or rerolls with ReroadUnit. Gold is saved
			// as a string.
			ShowNextUnitWindow();
			effectFlg = true;
			PlayerPrefs.SetString("HaveGold", GlobalParam.haveGold.ToString());

			break;

		case 102:

			ShowText(nowStep);
			break;

		case 103:
			// Step 103 ends the summon flow with the same fade, music stop and scene load as step
			// 17.
			EndFlg = true;
			blackFade.SetActive(true);
			soundControoler.CallBGMStop();
			blackFade.GetComponent<TweenAlpha>().Play();
			Invoke("SeanChange", 2);
			break;
		
		
		}
	}

	/// <summary>
	/// Opens the keyboard to input the unit name.
	/// </summary>
	public void InputName ()
	{
		// The native keyboard opens filled with the current name, with autocorrection on,
		// single-line input and unitName as the placeholder. Update reads the result.
		keyboard = TouchScreenKeyboard.Open(inputUnitName, TouchScreenKeyboardType.Default,true,false,false,false,unitName);
	}
	void ShowText(int textNum)
	{
		// Finish completes any text still typing before the string is replaced. ResetToBeginning
		// at the end then types the new string from its first character. Step numbers with no case
		// leave the previous text in place.
		text.gameObject.GetComponent<TypewriterEffect>().Finish();
		text.gameObject.GetComponent<TypewriterEffect>().enabled = true;
		if (GlobalParam.langage == (int)Langage.JP)
		{
			switch (textNum)
			{
			case 101:
				break;
			case 0:
				text.text = "オーディン：\nよくきたな、ヴァルキュリアよ";
				break;
			case 1:
				text.text = "オーディン：\n早速、お前が選定した者を\n連れてまいれ";
				break;
			case 3:
				text.text = "オーディン：\nほう\n" + UnitData.JobNameJp[unitID] + " " + unitName + "と申すか";

				break;
			case 4:
				text.text = "オーディン：\nではその力\nどれほどのものか見させてもらおう";
				break;
			case 6:
				text.text = "オーディン：\nふむ・・・・";
				break;
			case 7:
				// Evaluation lines come from ValietionText. Each call uses the next entry for the
				// current rank.
				ValietionText();
				break;
			case 8:
				ValietionText();
				break;
			case 9:
				ValietionText();
				break;
			
			case 11:
				ValietionText();
				break;
			
			case 13:
				ValietionText();
				break;
			
			//加入処理
			case 14:
				text.text = "セフィ：\nヴァルキュリア様の部隊はもういっぱいみたいです\n誰かを除隊させて" + UnitData.JobNameJp[unitID] + " " + unitName + "様を部隊に配属しますか？";
				break;
			
			case 15:
				// directFlg tells a unit placed automatically (party had room) apart from one the
				// player confirmed.
				if (directFlg)
				{
					text.text = "セフィ：\n" + UnitData.JobNameJp[unitID] + "の" + unitName + "様はヴァルキュリア様の部隊に配属しておきますね";
				}
				else
				{
					text.text = "セフィ：\n" + UnitData.JobNameJp[unitID] + "の" + unitName + "様をヴァルキュリア様の部隊に配属しました！";
				}
				break;


			case 16:
				text.text = "セフィ：\nそれでは引き続きがんばりましょう！";
				break;
			
			case 20:
				text.text = "セフィ：\nヴァルキュリア様の部隊はもういっぱいみたいです\n誰かを除隊させてください";
				break;
			
			case 22:
				text.text = "セフィ：\nヴァルキュリア様の部隊はもういっぱいみたいです\n誰かを除隊させてください";
				break;
			
			//勝利
			case 50:
				text.text = "オーディン：\n素晴らしい勝利であった\nヴァルキュリアよ！";
				break;
			
			case 51:
				text.text = "オーディン：\nその功績をたたえ\n褒美を授けよう！";
				break;
			case 53:
				// This key is read before StepControoler may save it during the same step 53, so
				// the line matches whether power-ups had already ended before this victory.
				if (PlayerPrefs.HasKey("VarktyPowerEndFlg"))
				{
					text.text = "オーディン：\n悪いがお前の能力は\nこれ以上強化してやれないようだ";
				}
				else
				{
					text.text = "オーディン：\nさらにお前の力を強化してやろう！\nこれでもっと多くの勝利を\n収められるはずだ";
				}
				break;
			case 55:
				text.text = "オーディン：\nでは、今後も期待しているぞ\nヴァルキュリアよ！";
				break;

				
			//敗北
			
			case 80:
				text.text = "オーディン：\n負けて帰ってくるとは情けない奴よ\nヴァルキュリア";
				break;
			
			case 81:
				text.text = "オーディン：\n私は少しお前を\n買いかぶっていたようだ";
				break;

			case 82:
				text.text = "オーディン：\nこのような失態\n二度と犯すでないぞ！";
				break;
			
			case 100:
				text.text = "セフィ：\nヴァルキュリア様\nさっそく戦士の魂の選定を始めましょう";
				break;
			
			case 102:
				text.text = "セフィ：\nそれでは" + unitName + "様\nこれからよろしくお願いしますね！";
				break;
			}
		}
		else
		{
			switch (textNum)
			{
			case 101:
				break;
			case 0:
				text.text = "Odin:\nWelcome, Valkyrie.";
				break;
			case 1:
				text.text = "Odin:\nShow me the warriors you've selected.";
				break;
			case 3:
				text.text = "Odin:\nInteresting...\nSo this is " + unitName + ", a " + UnitData.JobNameEn[unitID] + ".";

				break;
			case 4:
				// Column 16 of the unit's row picks the pronoun: 0 uses "he" and any other value
				// uses "she". BuildUnitData uses the same column to choose the name list.
				if (UnitData.UnitDatas[unitID,16] == 0)
				{
					text.text = "Odin:\nLet's see his skills.\nJust how strong is he, then?";
				}
				else
				{
					text.text = "Odin:\nLet's see hers skills.\nJust how strong is she, then?";
				}
				break;
			case 6:
				text.text = "Odin:\nHmm...";
				break;
			case 7:
				ValietionText();
				break;
			case 8:
				ValietionText();
				break;
			case 9:
				ValietionText();
				break;

			case 11:
				ValietionText();
				break;

			case 13:
				ValietionText();
				break;

				//加入処理
			case 14:
				text.text = "Sefi:\nYour troop is already full.\nDo you want to discharge one member and enlist the " + UnitData.JobNameEn[unitID] + " " + unitName + "?";
				break;

			case 15:
				if (directFlg)
				{
					text.text = "Sefi:\nI'll add " + unitName + " to your troop.";
				}
				else
				{
					text.text = "Sefi:\n" + unitName + " has been added to your troop, Valkyrie!";
				}
				break;


			case 16:
				text.text = "Sefi:\nKeep up the good fight!";
				break;

			case 20:
				text.text = "Sefi:\nYour troop is already full.\nYou must discharge someone.";
				break;

			case 22:
				text.text = "Sefi:\nYour troop is already full.\nYou must discharge someone.";
				break;

				//勝利
			case 50:
				text.text = "Odin:\nA fantastic victory!\nO, Valkyrie!";
				break;

			case 51:
				text.text = "Odin:\nYou should be rewarded!";
				break;
			case 53:
				if (PlayerPrefs.HasKey("VarktyPowerEndFlg"))
				{
					text.text = "Odin:\nUnfortunately it seems that I cannot improve your abilities any further.";
				}
				else
				{
					text.text = "Odin:\nI will strengthen you!\nNow you'll win more victories.";
				}
				break;
			case 55:
				text.text = "Odin:\nDo impress us again.\nO, Valkyrie!";
				break;


				//敗北

			case 80:
				text.text = "Odin:\nComing back with your tail between your legs?\nValkyrie!";
				break;

			case 81:
				text.text = "Odin:\nIt seems I overestimated you.";
				break;

			case 82:
				text.text = "Odin:\nSuch a failure!\nDon't let it happen again!";
				break;

			case 100:
				text.text = "Sefi:\nValkyrie...\nLet's begin by selecting a warrior.";
				break;

			case 102:
				text.text = "Sefi:\nWell, " + unitName + ",\nlooks like we can count on you for help!";
				break;
			}
		}
		text.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();
	}

	/// <summary>
	/// Special event step.
	/// </summary>
	void SPEvent()
	{
		// SPEvent runs from ClickEvent. eventStep counts the calls, so only the first one leaves
		// effect mode and advances nowStep. Later calls only increment the counter.
		switch(eventStep)
		{
		case 0:
			effectFlg = false;
			nowStep++;
			StepControoler();
			break;

		case 1:
			break;
		}
		eventStep++;

	}

	void ShowSoulObj()
	{
		soulObj.SetActive(true);
	}

	public void EndStep2()
	{
		// EndStep2 is a public way to advance exactly one step and run it, for other components to
		// call.
		nowStep++;
		StepControoler();
	}

	void AddExp()
	{
		// Soul moves from totalSoul to the displayed tmpSoul in chunks, one per frame, and the
		// chunk size depends on how much is left. Each chunk is no larger than the smallest value
		// in its band, so the total lands exactly on 0. For example, 650 drops by 500, then by 50
		// twice, then by fives down to 15, then by ones to zero.
		if (totalSoul > 0)
		{
			if (totalSoul < 20)
			{
				tmpSoul += 1;
				totalSoul -= 1;
			}
			else if (totalSoul < 100)
			{
				tmpSoul += 5;
				totalSoul -= 5;
			}
			else if (totalSoul < 500)
			{
				tmpSoul += 50;
				totalSoul -= 50;
			}
			else if (totalSoul < 5000)
			{
				tmpSoul += 500;
				totalSoul -= 500;
			}
			else if (totalSoul < 50000)
			{
				tmpSoul += 5000;
				totalSoul -= 5000;
			}
			else if (totalSoul >= 50000)
			{
				tmpSoul += 10000;
				totalSoul -= 10000;
			}
			else
			{
				tmpSoul += 1;
				totalSoul -= 1;
			}
		}
		else
		{
			// At zero the counter stops and the chain continues. The label update and tick sound
			// below still run on this final frame.
			AddEXPFlg = false;
			EndAddEXP();
		}
		expText.text = tmpSoul.ToString();
		soundControoler.SoundPlay(1);
	}

	void AddGetRune()
	{
		// Rune power counts down the same way, in steps of 10, 5, 1 or 0.25, and counts up again
		// from negative values. The start value is a whole number and every step is a multiple of
		// 0.25, so the float reaches exactly 0 and the equality test below ends the animation.
		if (getRunePower2 > 0f)
		{
			if (getRunePower2 > 100f)
			{
				tmpGetRunePower += 10;
				getRunePower2 -= 10;
			}
			else if (getRunePower2 > 50f)
			{
				tmpGetRunePower += 5;
				getRunePower2 -= 5;
			}
			else if (getRunePower2 > 10f)
			{
				tmpGetRunePower += 1;
				getRunePower2 -= 1;
			}
			else
			{
				tmpGetRunePower += 0.25f;
				getRunePower2 -= 0.25f;
			}
		}
		else if (getRunePower2 < 0f)
		{
			if (getRunePower2 < -50f)
			{
				tmpGetRunePower -= 1f;
				getRunePower2 += 1;
			}
			else
			{
				tmpGetRunePower -= 0.25f;
				getRunePower2 += 0.25f;
			}
		}
		else if (getRunePower2 == 0f)
		{
			AddGetRunePowerFlg = false;
			EndAddGetRune();
		}
		// "F0" rounds the quarter-step value to a whole number for display.
		GetRuneLabel.text = tmpGetRunePower.ToString("F0");
		soundControoler.SoundPlay(1);
	}

	void AddLikePoint()
	{
		// likePoint is one of the values set by SetEinferiaBunas. Above 6 it moves in halves,
		// otherwise in quarters. For example, +9 takes 6 frames of 0.5 to reach 6 and then 24
		// frames of 0.25.
		if (likePoint > 0)
		{
			if (likePoint > 6f)
			{
				tmpLikePoint += 0.5f;
				likePoint -= 0.5f;
			}
			else
			{
				tmpLikePoint += 0.25f;
				likePoint -= 0.25f;
			}
		}
		else if (likePoint < 0)
		{
			tmpLikePoint -= 0.25f;
			likePoint += 0.25f;
		}
		else if (likePoint == 0)
		{
			AddLilepointFlg = false;
			EndAddLikePoint();
		}

		// The displayed value is the saved total plus the animated amount, cut to a whole number
		// (49 + 0.75 shows 49). Reaching 100 or 0 ends the animation early. Only the display is
		// clamped here, and DeleatUnit saves the actual change.
		int lilePoint = (int)(nowLikePoint + tmpLikePoint);
		if (lilePoint >= 100)
		{
			lilePoint = 100;
			AddLilepointFlg = false;
			EndAddLikePoint();
		}
		else if (nowLikePoint + tmpLikePoint <= 0)
		{
			lilePoint = 0;
			AddLilepointFlg = false;
			EndAddLikePoint();
		}

		LikePointLabel.text = lilePoint.ToString();
		soundControoler.SoundPlay(1);
	}

	void EndAddEXP()
	{
		// totalSoul has been counted down to 0 by now, so the untouched copy totalSoul2 is
		// credited. The gold is only saved to PlayerPrefs later, by DeleatUnit.
		GlobalParam.haveGold += totalSoul2;
		Invoke("ShowGetRune", 0.5f);
	}

	void ShowGetRune()
	{
		GetRuneObj.SetActive(true);
		AddGetRunePowerFlg = true;
	}

	void EndAddGetRune()
	{
		// This updates the in-memory rune points. The saved HaveRunepower value is updated
		// separately, in DeleatUnit.
		GlobalParam.haveRunePowerPoint += getRunePower;
		Invoke("ShowGetLikePoint", 0.5f);
	}

	void ShowGetLikePoint()
	{
		LikePointObj.SetActive(true);
		AddLilepointFlg = true;
	}

	void EndAddLikePoint()
	{
		// The last counter leaves effect mode and resumes the sequence at step 11.
		effectFlg = false;
		nowStep++;
		StepControoler();
	}


	void LevelUpEff()
	{
		// The EXP counter pauses while the level-up effect plays. HideEff turns it back on 1.5
		// seconds later.
		AddEXPFlg = false;
		levelUpEff.SetActive(true);
		levelUpEff.GetComponent<TweenScale>().ResetToBeginning();
		levelUpEff.GetComponent<TweenScale>().Play();
		playerLevelText.text = playerLevel.ToString();
		Invoke("HideEff",1.5f);
	}

	void HideEff()
	{
		AddEXPFlg = true;
		levelUpEff.SetActive(false);
	}

	/// <summary>
	/// Shows the next unit window.
	/// </summary>
	void ShowNextUnitWindow()
	{
		soundControoler.SoundPlay(24);
		// A preset GlobalParam.HightSummonUnitID is used when it is not -1, otherwise ChoiseUnit
		// draws a weighted random unit.
		if (GlobalParam.HightSummonUnitID == -1)
		{
			newUnitID = ChoiseUnit();
		}
		else
		{
			newUnitID = GlobalParam.HightSummonUnitID;
		}
		// BuildUnitData also stores the slot in the newUnitIndex field, which HevenUnitDeleat
		// passes to the judge button.
		int newUnitIndex = BuildUnitData(newUnitID);
		summonEffect.SetActive(true);
		characterSprite2.gameObject.SetActive(true);
		characterSprite2.GetComponent<TweenScale>().ResetToBeginning();
		characterSprite2.GetComponent<TweenScale>().PlayForward();
		
		summonEffect.GetComponent<ParticleSystem>().Play();

		string textureName = "player_" + UnitData.UnitDatas[newUnitID,14];
		int height = (int)(charaAtlas.GetSprite(textureName).height * spriteScale * UnitData.UnitDatas[newUnitID,15] / 100);
		int width = (int)(charaAtlas.GetSprite(textureName).width * spriteScale * UnitData.UnitDatas[newUnitID,15] / 100);
		characterSprite2.gameObject.SetActive(true);
		characterSprite2.spriteName = textureName;
		characterSprite2.height = height;
		characterSprite2.width = width;

		characterSprite2.GetComponent<TweenScale>().Play();
		nextUnitWindow.GetComponent<UnitDetealWindow>().InstanceDetealPlate(0,newUnitIndex,true,-1);
		// unitRank comes from UnitGenerate and runs 0–5 for the letters D to SS, so unitRanklColor
		// needs one colour per rank.
		unitRanlLavel.color = unitRanklColor[unitRank];
		switch(unitRank)
		{
			case 0:
				unitRanlLavel.text = "D";
				break;
			
			case 1:
				unitRanlLavel.text = "C";
				break;
			
			case 2:
				unitRanlLavel.text = "B";
				break;
			
			case 3:
				unitRanlLavel.text = "A";
				break;
			
			case 4:
				unitRanlLavel.text = "S";
				break;
			
			case 5:
				unitRanlLavel.text = "SS";
				break;
		}

		// While reloadCount is below 10, the button shows how many free rerolls are left (10 −
		// reloadCount). After that it shows the soul cost and, if gold is short, disables the
		// button and greys its first two child labels.
		if (reloadCount < 10)
		{
			if (GlobalParam.langage == (int)Langage.JP)
				reroadButton.GetComponentInChildren<UILabel>().text = "あと[ffcc00]" + (10 - reloadCount) + "[-]回";
			else
				reroadButton.GetComponentInChildren<UILabel>().text = "[ffcc00]" + (10 - reloadCount) + "[-] times remaining";
		}
		else
		{
			needGold = SummonNeedSoul();
			if (needGold <= GlobalParam.haveGold)
			{
				if (GlobalParam.langage == (int)Langage.JP)
					reroadButton.GetComponentInChildren<UILabel>().text = "消費ソウル:[ffcc00]" + needGold + "[-]";
				else
					reroadButton.GetComponentInChildren<UILabel>().text = "Consumed souls:[ffcc00]" + needGold + "[-]";
			}
			else
			{
				reroadButton.GetComponent<UIButton>().enabled = false;
				reroadButton.GetComponent<UIButton>().defaultColor = noMoneyColor;
				UILabel[] statuslabels = reroadButton.GetComponentsInChildren<UILabel>();
				statuslabels[0].color = noMoneyColor;
				statuslabels[1].color = noMoneyColor;
				if (GlobalParam.langage == (int)Langage.JP)
					reroadButton.GetComponentInChildren<UILabel>().text = "消費ソウル:[ff0000]" + needGold + "[-]";
				else
					reroadButton.GetComponentInChildren<UILabel>().text = "Consumed souls:[ff0000]" + needGold + "[-]";
			}
		}
		text.gameObject.GetComponent<TypewriterEffect>().enabled = true;
		if (GlobalParam.langage == (int)Langage.JP)
		{
			if (reloadCount == 0)
			{
				text.text = "セフィ：\n最初はこの方です";
			}
			else
			{
				text.text = "セフィ：\nではこの方はどうですか？";
			}
		}
		else
		{
			if (reloadCount == 0)
			{
				text.text = "Sefi:\nWhat about this one?";
			}
			else
			{
				text.text = "Sefi:\nWell, what about this one?";
			}
		}
		text.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();
		// The detail window opens 1.5 seconds later, so the summon animation plays first.
		Invoke("ShowUnitWindow", 1.5f);
	}

	int SummonNeedSoul()
	{
		// The reroll price is an eighth of column 0 of the area row, cut to a whole number. For
		// example, 1000 gives 125.
		int price = (int)(MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,0] * 0.125f);
		return price;
	}

	/// <summary>
	/// Builds the data of the unit.
	/// </summary>
	/// <returns>The unit data.</returns>
	/// <param name="newUnitId">New unit identifier.</param>
	int BuildUnitData(int newUnitId)
	{
		// UnitGenerate is given the previous slot (-1 on the first call) and returns the slot and
		// rank. The new unit starts with three empty item slots and no EXP.
		int[] builds = UnitDataGenerate.UnitGenerate(newUnitId,1,index);
		index = builds[0];
		unitRank = builds[1];
		PlayerPrefs.SetInt("UnitItem" + index + "_0",-1);
		PlayerPrefs.SetInt("UnitItem" + index + "_1",-1);
		PlayerPrefs.SetInt("UnitItem" + index + "_2",-1);
		// Starting level = column 1 of FamilyItemData row 0 + RunePowerLevel0 × column 2. With 1,
		// 3 and 2 it would be 1 + 3×2 = 7.
		int level = FamilyItemData.FamilyItemDatas[0,1] + PlayerPrefs.GetInt("RunePowerLevel0") * FamilyItemData.FamilyItemDatas[0,2];
		PlayerPrefs.SetInt("unitLevel" + index,level);
		int randomNum = 0;
		PlayerPrefs.SetInt("HaveEXP" + index, 0);
		// The name is drawn at random from the men's or women's list, chosen by column 16, in the
		// current language.
		if (UnitData.UnitDatas[newUnitId,16] == 0)
		{
			if (GlobalParam.langage == (int)Langage.JP)
			{
				randomNum = UnityEngine.Random.Range(0, UnitNameData.MensNameJp.Length );
				PlayerPrefs.SetString("unitName" + index,UnitNameData.MensNameJp[randomNum]);
			}
			else
			{
				randomNum = UnityEngine.Random.Range(0, UnitNameData.MensNameEn.Length );
				PlayerPrefs.SetString("unitName" + index,UnitNameData.MensNameEn[randomNum]);
			}
		}
		else
		{
			if (GlobalParam.langage == (int)Langage.JP)
			{
				randomNum = UnityEngine.Random.Range(0, UnitNameData.WomansNameJp.Length );
				PlayerPrefs.SetString("unitName" + index,UnitNameData.WomansNameJp[randomNum]);
			}
			else
			{
				randomNum = UnityEngine.Random.Range(0,UnitNameData.WomansNameEn.Length);
				PlayerPrefs.SetString("unitName" + index,UnitNameData.WomansNameEn[randomNum]);
			}
		}
		
		unitName = PlayerPrefs.GetString("unitName" + index);
		inputUnitName = unitName;
		int[] playerMember = GetState.GetMissionMember(false);
		// On the first build, the unit takes the first member position holding -1, and that
		// position is kept in dataIndex. Rerolls write each new slot into that same position. If
		// no position holds -1, dataIndex stays -1 and the member list is left as it was.
		if (dataIndex == -1)
		{
			for (int i = 0; i < playerMember.Length; i++)
			{
				if (playerMember[i] == -1)
				{
					dataIndex = i;
					playerMember[i] = index;
					GetState.SetAdventureMenber(playerMember, false);
					break;
				}
			}
		}
		else
		{
			playerMember[dataIndex] = index;
			GetState.SetAdventureMenber(playerMember, false);
		}
		newUnitIndex = index;
		return index;
	}
	void ShowUnitWindow()
	{
		nextUnitWindow.SetActive(true);
	}

	/// <summary>
	/// Choises the unit.
	/// </summary>
	/// <returns>The unit.</returns>
	int ChoiseUnit()
	{
		int unitID = -1;
		// Area 7 uses a fixed split: 96 of the 100 rolls give an id from 50 to 77, and the other 4
		// give 78 to 83, since Random.Range's int upper bound is excluded.
		if (GlobalParam.CallEinferiaArea == 7)//最後のヴァルハラ
		{
			int ValharaNumber = UnityEngine.Random.Range(0, 100);
			if (ValharaNumber < 96)
			{
				unitID = UnityEngine.Random.Range(50, 78);
			}
			else
			{
				unitID = UnityEngine.Random.Range(78, 84);
			}
			Debug.Log("unitID " + unitID);
		}
		else
		{
			int allOdd = 0;	
			// 全ての確率の合計算出
			for (int i = 0; i < 9; i++)
			{
				// Each area row holds up to nine (id, weight) pairs at columns 4+2i and 5+2i.
				// Pairs with id -1 are skipped.
				if (MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,i * 2 + 4] != -1)
				{
					allOdd += MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,i * 2 + 5];
				}
			}
			// 乱数取得（合計の0→MAX）
			int randumNumber = UnityEngine.Random.Range(0, allOdd);
			int tmpOdd = 0;
			// 範囲に入っているものを検出
			for (int i = 0; i < 9; i++)
			{
				if (MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,i * 2 + 4] != -1)
				{
					tmpOdd += MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,i * 2 + 5];
					// Weights are stacked into a running total, and the first pair whose total
					// passes the roll is chosen. With weights 70, 20 and 10, rolls 0–69 pick the
					// first, 70–89 the second and 90–99 the third. If every id is -1, the sum is
					// 0, no pair matches and -1 is returned.
					if (randumNumber < tmpOdd)
					{
						// 見つかった
						unitID = MissionData.SummonAreaData[GlobalParam.CallEinferiaArea,i * 2 + 4];
						break;
					}
				}
			}
		}

		return unitID;
	}

	/// <summary>
	/// 英霊リロール.
	/// </summary>
	public void ReroadUnit()
	{
		// Rerolls are ignored while GlobalParam.WindowOpenFlg is set, for example while the
		// material window is open.
		if (!GlobalParam.WindowOpenFlg)
		{
			// The count goes up before the check, so rerolls 1 to 9 are free. From the tenth on,
			// needGold is taken from gold and the new balance is saved.
			reloadCount++;
			if (reloadCount < 10)
			{
				ShowNextUnitWindow();
				if (GlobalParam.langage == (int)Langage.JP)
					reroadButton.GetComponentInChildren<UILabel>().text = "あと[ffcc00]" + (10 - reloadCount) + "[-]回";
				else
					reroadButton.GetComponentInChildren<UILabel>().text = "[ffcc00]" + (10 - reloadCount) + "[-] times remaining";
				// The detail window is hidden straight away. ShowNextUnitWindow's delayed
				// ShowUnitWindow opens it again after the animation.
				nextUnitWindow.SetActive(false);
			}
			else 
			{
				if (needGold <= GlobalParam.haveGold) 
				{
					GlobalParam.haveGold -= needGold;
					PlayerPrefs.SetString("HaveGold", GlobalParam.haveGold.ToString());
					ShowNextUnitWindow();
					nextUnitWindow.SetActive(false);
				}
				else
				{
					reroadButton.GetComponent<UIButton>().enabled = false;
					reroadButton.GetComponent<UIButton>().defaultColor = noMoneyColor;
					UILabel[] statuslabels = reroadButton.GetComponentsInChildren<UILabel>();
					statuslabels[0].color = noMoneyColor;
					statuslabels[1].color = noMoneyColor;
					if (GlobalParam.langage == (int)Langage.JP)
						reroadButton.GetComponentInChildren<UILabel>().text = "消費ソウル:[ff0000]" + needGold + "[-]";
					else
						reroadButton.GetComponentInChildren<UILabel>().text = "Consumed souls:[ff0000]" + needGold + "[-]";
				}
			} 	
		}
	}

	/// <summary>
	/// ユニットか選択したらの決定ボタン
	/// </summary>
	public void UnitSelectButton()
	{
		// Accepting the unit leaves effect mode, goes to step 102 and marks the unit id as
		// obtained with GetUnitFlg.
		soundControoler.SoundPlay(25);
		effectFlg = false;
		nextUnitWindow.SetActive(false);
		nowStep++;
		StepControoler();
		PlayerPrefs.SetInt("GetUnitFlg" + newUnitID, 1);
	}


	void BunasExpGet()
	{
		levelUpWindow.SetActive(true);
		AddEXPFlg = true;
		effectFlg = true;
	}

	/// <summary>
	/// シーンチェンジ.
	/// </summary>
	void SeanChange()
	{
		// Both flags are cleared before the Main scene loads.
		GlobalParam.HevenPartyFlg = false;
		GlobalParam.WindowOpenFlg = false;
		Application.LoadLevel("Main");
	}

	void SeanChange2()
	{
		GlobalParam.WindowOpenFlg = false;
		
		Application.LoadLevel("Main");
	}

	void Clock()
	{
		// A click moves exactly one step forward, and only when clickFlg shows the text has
		// finished and the click is not in event mode. When jugeFlg is set, nowStep still
		// increments but the step does not run.
		text.gameObject.GetComponent<TypewriterEffect>().Finish();
		if (!eventClickFlg)
		{
			if (clickFlg)
			{
				nowStep++;
				clickFlg = false;
				seanAddTime = 0.0f;
				soundControoler.SoundPlay(22);
				if (!jugeFlg)
				{
					pointer.SetActive(false);
					StepControoler();
				}
			}
		}
	}

	void ClickEvent()
	{
		text.gameObject.GetComponent<TypewriterEffect>().Finish();
		// This mirrors Clock for event mode, but hands off to SPEvent instead of incrementing
		// nowStep itself.
		if (clickFlg)
		{
			clickFlg = false;
			seanAddTime = 0.0f;
			soundControoler.SoundPlay(22);
			if (!jugeFlg)
			{
				pointer.SetActive(false);
				eventClickFlg = false;
				SPEvent();
			}
		}
	}

	/// <summary>
	/// Texts the finish.
	/// </summary>
	public void TextFinish()
	{
		// The first call only sets farstTextFlg. Every later call sets clickFlg and shows the
		// pointer, which lets the next click advance.
		if (farstTextFlg)
		{
			clickFlg = true;
			pointer.SetActive(true);
		}
		else
		{
			farstTextFlg = true;
		}
	}

	void ClickActiveFlgOn()
	{
		clickActive = true;
		clickFlg = true;
	}

	void ShowCenterText0()
	{
		// Centres the text pivot before showing the current step's line, and returns to dialogue
		// mode.
		text.pivot = UIWidget.Pivot.Center;
		ShowText(nowStep);
		effectFlg = false;
	}

	/// <summary>
	/// Torejyars the box show.
	/// </summary>
	public void TorejyarBoxShow()
	{
		// Each call uses the next chest in torejarObj. The three calls from SetVictoryGets fill
		// entries 0–2, and RuneTorejyarShow then uses entry 3, so the array needs at least four
		// entries. dropRearity and the back-reference are set before InstanceTrejyrBox runs.
		soundControoler.SoundPlay(16);
		torejarObj[trejyarCount].SetActive(true);

		torejarObj[trejyarCount].GetComponent<TweenPosition>().Play();
		torejarObj[trejyarCount].GetComponent<TorejyarBox>().dropRearity = 2;
		torejarObj[trejyarCount].GetComponent<TorejyarBox>().inheritanceControoler = this;
		torejarObj[trejyarCount].GetComponent<TorejyarBox>().InstanceTrejyrBox(false,false);
		trejyarCount++;
		Invoke("ShowGetItemText", 1.75f);
	}

	/// <summary>
	/// The rune chest opens after 1.5 seconds and its text appears after 1.75 seconds.
	/// </summary>
	void RuneTorejyarShow()
	{
		torejarObj[trejyarCount].SetActive(true);
		soundControoler.SoundPlay(16);
		Invoke("OpenRuneTorejyar", 1.5f);
		Invoke("ShowRuneGetText",1.75f);
	}

	void OpenRuneTorejyar()
	{
		soundControoler.SoundPlay(4);
		soundControoler.SoundPlay(5);
		// Adding "-op" to the sprite name switches to the open chest. The rune item becomes the
		// chest's child, its tween starts and ends at its current position, and the end is then
		// raised by 100 units so the item rises out of the chest.
		torejarObj[trejyarCount].GetComponent<UISprite>().spriteName = torejarObj[trejyarCount].GetComponent<UISprite>().spriteName + "-op";
		GameObject runeIt = (GameObject)Instantiate(runeItem, torejarObj[trejyarCount].transform.position, torejarObj[trejyarCount].transform.rotation);
		runeIt.transform.parent = torejarObj[trejyarCount].transform;
		runeIt.transform.localScale = new Vector3(1,1,1);
		runeIt.GetComponent<TweenPosition>().SetStartToCurrentValue();
		runeIt.GetComponent<TweenPosition>().SetEndToCurrentValue();
		runeIt.GetComponent<TweenPosition>().to = new Vector3(runeIt.GetComponent<TweenPosition>().to.x, runeIt.GetComponent<TweenPosition>().to.y + 100f, runeIt.GetComponent<TweenPosition>().to.z);
		runeIt.GetComponent<TweenPosition>().PlayForward();
	}

	void ShowRuneGetText()
	{
		// The rune line is added after the item lines already in the window. The OK button then
		// appears, and pressing it moves to step 53.
		if (GlobalParam.langage == (int)Langage.JP)
		{
			UILabel label = textWindow.GetComponentInChildren<UILabel>();
			label.text = label.text + "[ffd62f]ルーン[-]を[ffcc00]" + getRunePower
				+ "[-]獲得！";
		}
		else
		{
			UILabel label = textWindow.GetComponentInChildren<UILabel>();
			label.text = label.text + "Obtained [ffcc00]" +  getRunePower
				+ " runes[-]!";
		}
		OKButtonObj.SetActive(true);
	}
	/// <summary>
	/// Shows the get item text.
	/// </summary>
	public void ShowGetItemText(int itemID, int Rearty)
	{
		textWindow.SetActive(true);
		if (GlobalParam.langage == (int)Langage.JP)
		{
			UILabel label = textWindow.GetComponentInChildren<UILabel>();
			// Rearty selects an NGUI colour tag from textColorStr, which has five entries, so
			// values from 0 to 4 are valid.
			label.text = label.text + textColorStr[Rearty] + ItemData.MaterialNameJp[itemID] + "[-]を獲得！";
		}
		else
		{
			UILabel label = textWindow.GetComponentInChildren<UILabel>();
			label.text = label.text + "A " + textColorStr[Rearty] + ItemData.MaterialNameEn[itemID] + "[-] has appeared!";
		}

		// A newline follows each item line so the item lines stack in the window.
		textWindow.GetComponentInChildren<UILabel>().text += "\n";
	}

	/// <summary>
	/// Gets the item I.
	/// </summary>
	/// <returns>The item I.</returns>
	int GetItemID()
	{
		int random = 0;
		return random;
	}

	/// <summary>
	/// Yes this instance.
	/// </summary>
	public void YesButton()
	{
		soundControoler.SoundPlay(9);
		// Party size is checked again. If there is room, step 15's text is shown first, while
		// unitName is still set, and SetHevenParty(-1) then moves the unit to the first free
		// heaven slot. If the party is full, step 21 opens the replacement window.
		if (GetState.GetHevenPartyMemberNum() < GlobalParam.maxHevenPartyNum)
		{
			nowStep = 15;
			StepControoler();
			jugeButton.SetActive(false);
			SetHevenParty(-1);
			EndFlg = false;
		}
		else
		{
			nowStep = 21;
			StepControoler();
		}
	}

	/// <summary>
	/// No this instance.
	/// </summary>
	public void NoButton()
	{
		text.gameObject.GetComponent<TypewriterEffect>().Finish();
		// Declining removes the unit completely, including its item records and unit data, and
		// goes on to step 16.
		nowStep = 16;
		DeleatUnit(true);
		StepControoler();
		jugeButton.SetActive(false);
		EndFlg = false;
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	void SetData()
	{
		// Saves the player's EXP as tmpSoul cut to a whole number, saves the level, and resets
		// several progress values to fixed numbers.
		PlayerPrefs.SetInt("dammyLevelUp", 0);
		PlayerPrefs.SetInt("playerEXP", (int)tmpSoul);
		PlayerPrefs.SetInt("playerLevel", playerLevel);
		PlayerPrefs.SetInt("HaveEXP0", 0);
		PlayerPrefs.SetInt("DemonsBattleClearFlg",0);
		PlayerPrefs.SetInt("ActionCount", 7);
	}

	/// <summary>
	/// Valiations the text.
	/// </summary>
	void ValietionText()
	{
		// rank (0–4) selects the text table, and rankCount is the position in it. The five calls
		// for steps 7, 8, 9, 11 and 13 read entries 0 to 4, so each table needs at least five
		// lines.
		if (GlobalParam.langage == (int)Langage.JP)
		{
			switch (rank)
			{
			case 0:
				text.text = EventData.valuationTextJp0[rankCount];
				break;
			case 1:
				text.text = EventData.valuationTextJp1[rankCount];
				break;
			case 2:
				text.text = EventData.valuationTextJp2[rankCount];
				break;
			case 3:
				text.text = EventData.valuationTextJp3[rankCount];
				break;
			case 4:
				text.text = EventData.valuationTextJp4[rankCount];
				break;
			}
		}
		else
		{
			switch (rank)
			{
			case 0:
				text.text = EventData.valuationTextEn0[rankCount];
				break;
			case 1:
				text.text = EventData.valuationTextEn1[rankCount];
				break;
			case 2:
				text.text = EventData.valuationTextEn2[rankCount];
				break;
			case 3:
				text.text = EventData.valuationTextEn3[rankCount];
				break;
			case 4:
				text.text = EventData.valuationTextEn4[rankCount];
				break;
			}
		}

		rankCount ++;
	}

	int[] tmpData = new int[4];

	void DeleatUnit(bool ItemDataDelFlg)
	{
		int[] teams = GetState.GetMissionMember(false);
		int fixingCount = 0;
		bool teamSetFlg = false;
		// The removed unit's position is set to -1, and each TeamPositon value after it moves down
		// one place. For example, removing 7 from [3,7,5,-1] copies TeamPositon2 to 1 and
		// TeamPositon3 to 2.
		for (int i = 0; i < teams.Length; i++)
		{
			if (teams[i] == GlobalParam.deleatIndex)
			{
				teams[i] = -1;
				teamSetFlg = true;
			}
			else if (teamSetFlg)
			{
				int teamIndex = PlayerPrefs.GetInt("TeamPositon" + i);
				PlayerPrefs.SetInt("TeamPositon" + (i - 1), teamIndex);
			}
		}
		
		// The remaining members are then compacted to the front and the rest filled with -1, so
		// [3,-1,5,-1] becomes [3,5,-1,-1].
		for (int i = 0; i < teams.Length; i++)
		{
			if (teams[i] != GlobalParam.deleatIndex && teams[i] != -1)
			{
				teams[fixingCount] = teams[i];
				fixingCount ++;
			}
		}
		for (int i = fixingCount; i < teams.Length; i++)
		{
			teams[i] = -1;
		}
		
		// The items and level are copied to tmpData before the slot is cleared, because
		// SetHevenParty reads them right after this call.
		tmpData[0] = PlayerPrefs.GetInt("UnitItem" + GlobalParam.deleatIndex + "_0");
		tmpData[1] = PlayerPrefs.GetInt("UnitItem" + GlobalParam.deleatIndex + "_1");
		tmpData[2] = PlayerPrefs.GetInt("UnitItem" + GlobalParam.deleatIndex + "_2");
		tmpData[3] = PlayerPrefs.GetInt("unitLevel" + GlobalParam.deleatIndex);
		
		PlayerPrefs.SetInt("UnitItem" + GlobalParam.deleatIndex + "_0", -1);
		PlayerPrefs.SetInt("UnitItem" + GlobalParam.deleatIndex + "_1", -1);
		PlayerPrefs.SetInt("UnitItem" + GlobalParam.deleatIndex + "_2", -1);
		PlayerPrefs.SetInt("unitLevel" + GlobalParam.deleatIndex, 0);
		PlayerPrefs.DeleteKey("unitName" + GlobalParam.deleatIndex);

		PlayerPrefs.SetString("unitEXP" + GlobalParam.deleatIndex, "0");
		PlayerPrefs.SetInt("unitLP" + GlobalParam.deleatIndex,0);
		// With true, the unit's item records and unit data are deleted. With false they stay so
		// SetHevenParty can move them into a heaven slot.
		if (ItemDataDelFlg)
		{
			for (int i = 0; i < 3; i++)
			{
				if (tmpData[i] != -1)
				{
					PlayerPrefs.DeleteKey("ItemData" + tmpData[i]);
				}
			}
			PlayerPrefs.DeleteKey("UnitData" + GlobalParam.deleatIndex);
		}

		GetState.SetAdventureMenber(teams, false);
		// The evaluation rewards are saved here too: gold, rune power, and the like-point change
		// clamped to 0–100. For example, 98 + 5 saves 100 and 3 − 5 saves 0.
		PlayerPrefs.SetString("HaveGold", GlobalParam.haveGold.ToString());
		int getRunePow = PlayerPrefs.GetInt("HaveRunepower") + getRunePower;
		PlayerPrefs.SetInt("HaveRunepower", getRunePow);
		nowLikePoint += (int)likePoint2;
		if (nowLikePoint > 100)
			nowLikePoint = 100;
		if (nowLikePoint < 0)
			nowLikePoint = 0;

		PlayerPrefs.SetInt("HaveLikePoint", nowLikePoint);
	}
	
	/// <summary>
	/// Sets the heven party from member list.
	/// </summary>
	/// <param name="index">Index.</param>
	void SetHevenParty(int index)
	{
		DeleatUnit(false);

		// An index of -1 means the first heaven slot with no HevenUnitData key. A given index
		// overwrites that slot.
		if (index == -1)
		{
			for (int i = 0; i < GlobalParam.maxHevenPartyNum; i++)
			{
				if (!PlayerPrefs.HasKey("HevenUnitData" + i))
				{
					index = i;
					break;
				}
			}
		}
		// The unit's data string moves from the normal key to the heaven key.
		PlayerPrefs.SetString("HevenUnitData" + index, PlayerPrefs.GetString("UnitData" + GlobalParam.deleatIndex));
		PlayerPrefs.DeleteKey("UnitData" + GlobalParam.deleatIndex);
		
		for (int i = 0; i < 3; i++)
		{
			PlayerPrefs.SetInt("HevenUnitItem" + index + "_" + i, tmpData[i]);
			// This reads back the value just written, so it is true when the unit had an item in
			// that slot. The item's data and material list then move to heaven keys and the
			// originals are deleted.
			if (PlayerPrefs.GetInt("HevenUnitItem" + index + "_" + i) != -1)
			{
				PlayerPrefs.SetString("HevenItemData" + index + "_" + i, PlayerPrefs.GetString("ItemData" + tmpData[i]));
				PlayerPrefs.SetString("HevenItemMaterialData" + index + "_" + i, string.Join(",", GetState.ItemMaterialIndexData(tmpData[i])));
				PlayerPrefs.DeleteKey("ItemData" + tmpData[i]);
				PlayerPrefs.DeleteKey("ItemMaterialData" + tmpData[i]);
			}
			else
			{
				PlayerPrefs.DeleteKey("HevenItemData" + index + "_" + i);
			}
		}
		// The level saved in tmpData and the name taken earlier in step 10 (lastName) finish the
		// heaven entry.
		PlayerPrefs.SetInt("HevenUnitLevel" + index, tmpData[3]);
		
		PlayerPrefs.SetString("HevenUnitName" + index, lastName);
	}

	/// <summary>
	/// Hevens the unit deleat.
	/// </summary>
	/// <param name="unitIndex">Unit index.</param>
	public void HevenUnitDeleat(int unitIndex)
	{
		// The player chose a heaven slot to replace. A type 3 judge button is shown with that slot
		// and the new unit's index so the choice can be confirmed.
		unitWindowController.gameObject.SetActive(false);
		jugeButton.SetActive(true);
		jugeButton.GetComponent<JugeButtonController>().InstanceJugeButton(3,unitIndex,newUnitIndex);
	}

	/// <summary>
	/// Deleats the heven unit.
	/// </summary>
	/// <param name="unitIndex">Unit index.</param>
	public void DeleatHevenUnit(int unitIndex)
	{
		// The chosen heaven slot is overwritten, and the sequence goes back to dialogue mode at
		// step 15.
		SetHevenParty(unitIndex);

		effectFlg = false;
		EndFlg = false;
		nowStep = 15;
		StepControoler();
}

	/// <summary>
	/// Cancels the unit change.
	/// </summary>
	public void CancelUnitChange()
	{
		// Going back to step 14 checks the party size again and shows the yes/no prompt again.
		nowStep = 14;
		effectFlg = false;
		StepControoler();
	}

	/// <summary>
	/// Sets the victory rewards.
	/// </summary>
	void SetVictoryGets()
	{
		// Item chests appear at 0, 0.4 and 0.8 seconds and the rune chest at 1.2 seconds.
		// getRunePower is set below before any of these delayed calls read it.
		TorejyarBoxShow();
		Invoke("TorejyarBoxShow",0.4f);
		Invoke("TorejyarBoxShow",0.8f);
		Invoke("RuneTorejyarShow", 1.2f);
		// Runes = 90 + 10 × C, where C is ClearHevenDansion. When C is above the number of
		// HevenMissionDatas rows N, another (C − N) × C is added. With N = 20 and C = 25 that is
		// 90 + 250 + 5×25 = 465.
		getRunePower = 90 + PlayerPrefs.GetInt("ClearHevenDansion") * 10;
		if (PlayerPrefs.GetInt("ClearHevenDansion") > MissionData.HevenMissionDatas.GetLength(0))
		{
			getRunePower += (PlayerPrefs.GetInt("ClearHevenDansion") - MissionData.HevenMissionDatas.GetLength(0)) * PlayerPrefs.GetInt("ClearHevenDansion");
			Debug.Log("ルーンパワーpurasu " + ((PlayerPrefs.GetInt("ClearHevenDansion") - MissionData.HevenMissionDatas.GetLength(0)) * PlayerPrefs.GetInt("ClearHevenDansion")) + " + " + getRunePower);
		}
		int getRunePow = PlayerPrefs.GetInt("HaveRunepower") + getRunePower;
		PlayerPrefs.SetInt("HaveRunepower", getRunePow);
		
		// A victory adds 4 like points, capped at 100. Resetting the flag to 0 sends the next
		// visit to the evaluation branch.
		nowLikePoint += 4;
		if (nowLikePoint > 100)
			nowLikePoint = 100;
		PlayerPrefs.SetInt("HaveLikePoint", nowLikePoint);
		PlayerPrefs.SetInt("ClearHevenDansionFlg", 0);
	}

	/// <summary>
	/// Sets the Einferia bunas.
	/// </summary>
	void SetEinferiaBunas()
	{
		long bestScore = CheckBestScore(false);
		
		// border = 400 + 3 per ClearDansion up to 150. Above that, the multiplier grows with the
		// square of the extra clears and is capped at 30. At 220 clears it is 3 + 70²/7000 = 3.7,
		// giving 400 + 220×3.7 = 1214.
		double border = 400 + PlayerPrefs.GetInt("ClearDansion") * 3;
		
		if (PlayerPrefs.GetInt("ClearDansion") > 150)
		{
			float resDansion = 3 + (PlayerPrefs.GetInt("ClearDansion") - 150) * (PlayerPrefs.GetInt("ClearDansion") - 150) / 7000f;
			if (resDansion > 30)
			{
				resDansion = 30;
			}
			border = 400 + PlayerPrefs.GetInt("ClearDansion") * resDansion;
		}
		long totalScore =	GetState.GetTotalParam(deleatUnitData[0], deleatUnitData[3], deleatUnitData[2], deleatUnitData[1]);
		
		// Base runes come from column 12 of the unit's row, plus 2 for each clear past the
		// MissionDatas row count once ClearDansion is above 150.
		int rune = UnitData.UnitDatas[unitID,12];
		if (PlayerPrefs.GetInt("ClearDansion") > 150)
		{
			rune += (PlayerPrefs.GetInt("ClearDansion") - MissionData.MissionDatas.GetLength(0)) * 2;
		}
		// The unit's stat total is scaled by column 19 as a percentage before it is compared with
		// the expected score.
		totalScore = (long)(totalScore * UnitData.UnitDatas[unitID, 19] / 100f);
		Debug.Log((totalScore) + " + " + UnitData.UnitDatas[unitID, 19]);

		// The ranks compare the total with bestScore: below 72% is rank 0 (−5 likes), below 88%
		// rank 1 (−2), below 108% rank 2 (+2), below 130% rank 3 (+5), and anything higher rank 4
		// (+9). With bestScore 1000 and a total of 950, the result is rank 2.
		if (bestScore * 0.72f > totalScore)
		{
			rank = 0;
			likePoint = -5.0f;
		}
		else if (bestScore * 0.88f > totalScore)
		{
			rank = 1;
			likePoint = -2.0f;
		}
		else if (bestScore * 1.08f > totalScore)
		{
			rank = 2;
			likePoint = 2.0f;
		}
		else if (bestScore * 1.3f > totalScore)
		{
			rank = 3;
			likePoint = 5.0f;
		}
		else
		{
			rank = 4;
			likePoint = 9.0f;
		}
		// Rune reward = base × (rank + 1) / 5, cut to a whole number. A base of 20 at rank 2 gives
		// 12.
		getRunePower = (int)(rune * (rank + 1) / 5f);
		getRunePower2 = getRunePower;
		likePoint2 = likePoint;
		// Like points scale the soul reward: 30 points give (50+30)/100 = 0.8. The factor is
		// halved only when it is negative, which needs a total below -50.
		float pp = (50 + nowLikePoint) / 100f;
		if (pp < 0f)
		{
			pp /= 2f;
		}
		// Soul = 3000 × (total / border) × factor − 1500, with a minimum of 500. A total equal to
		// border with factor 0.8 gives 2400 − 1500 = 900.
		totalSoul = (long)(3000 * (totalScore / border) * pp - 1500d);
		
		if (totalSoul < 500)
			totalSoul = 500;
		
		totalSoul2 = totalSoul;
		
		// BestScore keeps the highest soul reward as a string. long.Parse throws if the stored
		// text is not a number.
		if (totalSoul > long.Parse(PlayerPrefs.GetString("BestScore", "0")))
		{
			PlayerPrefs.SetString("BestScore", totalSoul.ToString());
		}
		
		Debug.Log("オーディン判定 " + bestScore + " + " + totalScore + " + " + rank + " + " + nowLikePoint + " + " + totalSoul + " + " + rune + " + " + likePoint + " + " + border);
	}

	/// <summary>
	/// Checks the best score.
	/// </summary>
	/// <returns>The best score.</returns>
	/// <param name="saveFlg">If set to <c>true</c> save flg.</param>
	long CheckBestScore(bool saveFlg)
	{
		// C / N is 0 exactly when the clear count C is below the row count N. In that case half of
		// column 12 of row C is used. Otherwise each clear past N adds 1500 on top of half of the
		// last row's value.
		int bestClearNum = PlayerPrefs.GetInt("ClearHevenDansion")  / MissionData.HevenMissionDatas.GetLength(0);
		int hevenScore = 0;
		if (bestClearNum == 0)
		{
			hevenScore =	MissionData.HevenMissionDatas[PlayerPrefs.GetInt("ClearHevenDansion"),12] / 2;
		}
		else
		{
			int saveNum = PlayerPrefs.GetInt("ClearHevenDansion") - MissionData.HevenMissionDatas.GetLength(0);
			hevenScore =	saveNum * 1500 + MissionData.HevenMissionDatas[MissionData.HevenMissionDatas.GetLength(0) - 1,12] / 2;
		}

		Debug.Log("hevenScore " + hevenScore);
		int bestClearNum2 = PlayerPrefs.GetInt("ClearDansion")  / MissionData.MissionDatas.GetLength(0);
		int dansuonScore = 0;
		if (bestClearNum2 == 0)
		{
			// Dungeon clears follow the same pattern with column 13. Past the last row the score
			// grows with the square of the extra clears: 10 extra give 6×100 + 500×10 = 5600, plus
			// half the last row's value.
			dansuonScore = MissionData.MissionDatas[PlayerPrefs.GetInt("ClearDansion"),13] / 2;
		}
		else
		{
			int saveNum = PlayerPrefs.GetInt("ClearDansion") - MissionData.MissionDatas.GetLength(0);
			dansuonScore = saveNum * saveNum * 6 + saveNum * 500 + MissionData.MissionDatas[MissionData.MissionDatas.GetLength(0) - 1,13] / 2;
		}
		
		Debug.Log("dansuonScore " + dansuonScore);
		long totalScore = dansuonScore + hevenScore;
		return totalScore;
	}

	/// <summary>
	/// 素材説明ウィンドウを開く
	/// </summary>
	/// <param name="skillIndex">Skill index.</param>
	public void ShowMateriallate(int skillIndex)
	{
		// Opens the material description for the given index and sets GlobalParam.WindowOpenFlg,
		// which blocks ReroadUnit while the window is open.
		materialPlate.SetActive(true);
		materialPlate.GetComponent<MaterialPlate>().InstancePlate(skillIndex,-1,-1);
		GlobalParam.WindowOpenFlg = true;
	}

	/// <summary>
	/// OKButton.
	/// </summary>
	public void OKButton()
	{
		soundControoler.SoundPlay(0);
		// Moves one step forward (after the rewards, from 52 to 53) and hides the OK button.
		nowStep++;
		StepControoler();
		OKButtonObj.SetActive(false);
	}
}

// The host's Battle scene: BattleControler and BattleViwe with four party and four enemy sprites, the HUD, the prefabs the battle makes and the result screen.
using System;
using UnityEngine;
using static Example.SceneKit;

namespace Example {

	public static partial class Scenes {

		// 戦闘中に出る文字 (TextMesh)
		static GameObject TextPrefab(string name, int moveType, bool rigidbody) {
			// Every prefab made here carries a TextMesh; only when rigidbody is true does it also
			// get a Rigidbody2D and a DamageText with moveType set, so for skillText and
			// ultimeteSkillText the moveType argument has no effect.
			GameObject text = Prefab(name, typeof(TextMesh));
			if (rigidbody) {
				text.AddComponent<Rigidbody2D>();
				text.AddComponent<DamageText>().moveType = moveType;
			}
			return text;
		}

		/// <summary>
		/// Makes T through Comp, then adds each type in tweens to the same GameObject and switches
		/// it off at once, so these tweens stay idle until battle code enables them. The cast needs
		/// each type to derive from Behaviour; with no types given, only the Comp result is
		/// returned.
		/// </summary>
		static T Tweened<T>(string name, GameObject parent, bool active, params Type[] tweens) where T : Component {
			T c = Comp<T>(name, parent, active);
			foreach (Type t in tweens) {
				((Behaviour)c.gameObject.AddComponent(t)).enabled = false;
			}
			return c;
		}

		/// <summary>
		/// Builds one combatant: the sprite with three disabled tweens, an HP bar holding two bar
		/// sprites, a group of eleven state icons and a CP label. The bar, the icon group and the
		/// label are placed under parent beside the sprite, not under it, and their names all start
		/// with name so the parts of different combatants stay apart.
		/// </summary>
		static SpriteControolor BattleSprite(string name, GameObject parent, BattleViwe view, int index, bool enemy) {
			SpriteControolor sprite = Comp<SpriteControolor>(name, parent);
			sprite.gameObject.AddComponent<UISprite>();
			foreach (Type t in new[] { typeof(TweenPosition), typeof(TweenScale), typeof(TweenAlpha) }) {
				((Behaviour)sprite.gameObject.AddComponent(t)).enabled = false;
			}
			sprite.EnemyFlg = enemy;
			// This is the sprite's slot in battle.spriteControolor. Enemies keep that shared
			// index, so the first enemy is numbered maxPartyNum, not 0.
			sprite.posDataIndex = index;
			sprite.battleViwe = view;
			sprite.HPBar = Comp<UIProgressBar>(name + "HP", parent);
			sprite.barSprite = Comp<UISprite>(name + "Bar", sprite.HPBar.gameObject);
			sprite.barSprite2 = Tweened<UISprite>(name + "Bar2", sprite.HPBar.gameObject, true, typeof(TweenColor));
			sprite.stateIconGrupe = Obj(name + "States", parent);
			sprite.stateObj = new GameObject[11];
			for (int i = 0; i < sprite.stateObj.Length; i++) {
				sprite.stateObj[i] = Comp<UISprite>(name + "State" + i, sprite.stateIconGrupe).gameObject;
			}
			sprite.CPlabel = Label(name + "CP", parent, false);
			return sprite;
		}

		static void BattleScene() {
			GameObject root = Obj("BattleScene", null, false);
			SoundController sound = Sound(root);
			BattleControler battle = Comp<BattleControler>("BattleControler", root);
			battle.tag = "BattleControoler";
			BattleViwe view = Comp<BattleViwe>("BattleViwe", root);
			// The controller and the view are linked both ways here, before the sprites that also
			// point at the view are created.
			battle.battleView = view;
			view.battleControler = battle;
			view.UIPanel = Obj("UIPanel", root);

			// 味方4人と敵4体
			battle.spriteControolor = new SpriteControolor[GlobalParam.maxPartyNum + GlobalParam.enemyPartyNum];
			// The first maxPartyNum slots are party members and the rest are enemies. The name
			// keeps the array index, so with maxPartyNum 4, i = 5 yields "Enemy5" with enemy set
			// to true.
			for (int i = 0; i < battle.spriteControolor.Length; i++) {
				bool enemy = i >= GlobalParam.maxPartyNum;
				battle.spriteControolor[i] = BattleSprite((enemy ? "Enemy" : "Member") + i, view.UIPanel, view, i, enemy);
			}

			// 画面の表示
			view.GameText = Tweened<UILabel>("GameText", root, false, typeof(TweenScale)).gameObject;
			// With no extra types, Tweened returns this TweenAlpha as Comp made it and does not
			// switch it off, unlike the TweenScale on GameText.
			Tweened<TweenAlpha>("GameTextFade", view.GameText, true);
			view.GameTextWindow = Tweened<UISprite>("GameTextWindow", root, false, typeof(TweenScale)).gameObject;
			view.GameStartText = Comp<TweenAlpha>("GameStartText", root, false).gameObject;
			// The start title's TweenAlpha is its main component rather than one added through
			// Tweened's list, so it is switched off here by hand.
			view.GameStartText.GetComponent<TweenAlpha>().enabled = false;
			Label("StartTitle", view.GameStartText);
			view.textWindow = Tweened<UISprite>("TextWindow", root, false, typeof(TweenScale)).gameObject;
			Label("Message", view.textWindow);
			view.comboLabelObj = Tweened<UISprite>("Combo", root, false, typeof(TweenPosition)).gameObject;
			// Animation passes through the same Behaviour cast and is disabled like the tweens.
			view.comboLabel = Tweened<UILabel>("ComboCount", view.comboLabelObj, true, typeof(Animation));
			view.getComboBunasLabel = Tweened<UILabel>("ComboSouls", view.comboLabelObj, true, typeof(TweenPosition));
			view.ultimateRinkLabel = Tweened<UILabel>("UltimateLink", root, false, typeof(TweenPosition)).gameObject;
			view.uitimateWindow = new GameObject[2];
			for (int i = 0; i < 2; i++) {
				view.uitimateWindow[i] = Tweened<UISprite>("UltimateWindow" + i, root, false, typeof(TweenPosition), typeof(TweenScale)).gameObject;
				Label("UltimateName" + i, view.uitimateWindow[i]);
			}
			view.SPItemLabelObj = Obj("SPItemCount", root, false);
			Label("SPItemCountLabel", view.SPItemLabelObj);
			// The game-over button calls BattleControler.BackToHome. The ad button is made
			// inactive under it, so it can only show while the game-over object is active too.
			view.gameEndObj = Button(Obj("GameOverButton", root, false), battle, "BackToHome").gameObject;
			Label("GameOverButtonLabel", view.gameEndObj);
			MessageWindow message = Comp<MessageWindow>("GameOverMessage", root, false);
			view.messageWindow = message.gameObject;
			ADController ad = Comp<ADController>("ADController", root);
			ad.gameOverAdButton = Obj("AdButton", view.gameEndObj, false);
			view.adControoler = ad;
			view.skillButton = new UIButton[4];
			view.skillLabel = new UILabel[4];
			view.TPBarObj = new GameObject[4];
			view.playerTpBar = new UIProgressBar[4];
			view.skillButtonObj = Obj("SkillButtons", root);
			for (int i = 0; i < 4; i++) {
				// Button objects are numbered from 0 and the view methods from 1: i = 0 wires
				// SkillButton0 to Skill1Button, and i = 3 wires SkillButton3 to Skill4Button.
				view.skillButton[i] = ButtonWithLabel("SkillButton" + i, view.skillButtonObj, view, "Skill" + (i + 1) + "Button");
				view.skillButton[i].enabled = false;	//ゲージが溜まった戦士のだけ押せる
				view.skillLabel[i] = Label("SkillName" + i, view.skillButton[i].gameObject);
				// Each TP bar is a sibling of the skill buttons, not a child, and starts inactive.
				// TPBarObj holds the same GameObjects as playerTpBar.
				view.playerTpBar[i] = Comp<UIProgressBar>("TPBar" + i, view.skillButtonObj, false);
				view.TPBarObj[i] = view.playerTpBar[i].gameObject;
			}

			// 戦闘が作るもの
			view.DamageText = TextPrefab("DamageText", 0, true);
			// The second argument becomes DamageText.moveType: damage text uses 0, heal, EXP and
			// level-up text use 1, and state text uses 2.
			view.HealText = TextPrefab("HealText", 1, true);
			view.StateText = TextPrefab("StateText", 2, true);
			view.GetEXPText = TextPrefab("GetEXPText", 1, true);
			view.LevelUPText = TextPrefab("LevelUPText", 1, true);
			view.skillText = TextPrefab("SkillText", 0, false);
			view.ultimeteSkillText = TextPrefab("UltimateSkillText", 0, false);
			view.HitEff = new GameObject[41];
			for (int i = 0; i < view.HitEff.Length; i++) {
				view.HitEff[i] = Prefab("HitEff" + i);
			}
			view.deadEff = Prefab("DeadEff");
			view.ultimateSkillUseEff = Prefab("UltimateSkillUseEff");
			// The coin uses a 3D Rigidbody, unlike the Rigidbody2D of the floating texts.
			view.goldObj = Prefab("GoldCoin", typeof(MeshRenderer), typeof(Rigidbody), typeof(GoldCoin));
			view.healItem = Prefab("HealItem", typeof(UISprite), typeof(HealItem));
			Button(view.healItem, view.healItem.GetComponent<HealItem>(), "TapItem");
			// This one box prefab is also handed to the result window below, so both fields point
			// at the same object.
			view.torejarBox = TorejyarBoxPrefab();
			view.SPItemObj = Prefab("SPItem", typeof(UISprite));
			Comp<UISprite>("SPItemGlow", view.SPItemObj);
			view.dropItem = Prefab("DropItem", typeof(UISprite));
			view.malchHitObj = Prefab("MulchHit", typeof(MulchHit));

			// 分かれ道の窓とチュートリアル
			JugeButtonController juge = Comp<JugeButtonController>("JugeButton", root, false);
			juge.textWindow = TalkLabel("JugeText", juge.gameObject);
			juge.yesButtonLabel = ButtonWithLabel("Yes", juge.gameObject, juge, "YesButton").GetComponentInChildren<UILabel>(true);
			juge.noButtonLabel = ButtonWithLabel("No", juge.gameObject, juge, "NoButton").GetComponentInChildren<UILabel>(true);
			view.jugeButtonObj = juge.gameObject;
			TyutorealControoler tyutoreal = Comp<TyutorealControoler>("TyutorealPanel", root, false);
			tyutoreal.text = Label("TyutorealText", tyutoreal.gameObject);
			// The tutorial text is wired as in the Main scene: Typewriter gets a
			// MessageWindowScript added to the panel and its TextFinish method.
			Typewriter(tyutoreal.text, tyutoreal.gameObject.AddComponent<MessageWindowScript>(), "TextFinish");
			battle.tyutorealPanel = tyutoreal.gameObject;

			// 結果画面
			ResultController result = Comp<ResultController>("ResultWindow", root, false);
			result.grid = Comp<UIGrid>("Grid", result.gameObject).gameObject;
			result.torejyarBox = view.torejarBox;
			result.SPItemIcon = Prefab("SPItemIcon", typeof(UISprite), typeof(SPItemIcon));
			Button(result.SPItemIcon, result.SPItemIcon.GetComponent<SPItemIcon>(), "ShowPlate");
			// The result plates are single inactive copies placed inside the window, not prefabs.
			// Each call builds a fresh prefab first.
			result.itemPlate = ItemPlatePrefabInScene("ResultItemPlate", result.gameObject);
			result.skillPlate = ItemPlatePrefabInScene("ResultSkillPlate", result.gameObject);
			result.materialPlate = MaterialPlateInScene("ResultMaterialPlate", result.gameObject);
			// BackFeed hangs under root, not under the result window, so whether it shows does not
			// depend on the window being active.
			result.backFeed = Comp<TweenAlpha>("BackFeed", root, false).gameObject;
			result.SPItemPlate = Obj("SPItemPlate", result.gameObject, false);
			Button(Obj("CloseButton", result.SPItemPlate), result, "CloseSPItemPlate");
			Button(Obj("BackButton", result.gameObject), result, "BackToHome");
			battle.resultWindow = result.gameObject;

			// The size passed matches the 41 entries of HitEff.
			ArraySizeFor(view.gameObject, 41);
			Fill(root);
			// The root was created inactive and is activated only after every field is set and
			// Fill has run. As with Unity's inactive objects, the components first come alive with
			// their references already in place.
			root.SetActive(true);
		}
	}
}

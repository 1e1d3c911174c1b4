// The host's Inheritance and CallInheritance scenes: summoning a warrior, Odin's rating in Valhalla, Ragnarok's victory and defeat.
using UnityEngine;
using static Example.SceneKit;

namespace Example {

	public static partial class Scenes {

		/// <summary>
		/// Builds the Inheritance scene under an inactive root, then fills it and activates it. The
		/// scene holds the controller with its labels, effects and rating window, the detail window
		/// for a summoned warrior, the yes/no dialog with the unit list, the tutorial, and four
		/// treasure boxes.
		/// </summary>
		static void InheritanceScene() {
			GameObject root = Obj("InheritanceScene", null, false);
			SoundController sound = Sound(root);
			InheritanceControoler controller = Comp<InheritanceControoler>("InheritanceControoler", root);
			controller.text = Label("Text", root);
			// Here the text's Typewriter reports to the controller's own TextFinish, while the
			// tutorial below uses a MessageWindowScript on its panel.
			Typewriter(controller.text, controller, "TextFinish");
			controller.pointer = Obj("Pointer", root, false);
			controller.gameStartText = Label("AreaTitle", root, false).gameObject;
			controller.gameStartText.AddComponent<TweenAlpha>().enabled = false;
			// playerSprite is an array whose only element is the Valkyrie sprite.
			controller.playerSprite = new UISprite[] { TwoScaleSprite("Valkyrie", root, false) };
			controller.characterSprite2 = TwoScaleSprite("Warrior", root, false);
			controller.summonEffect = Comp<ParticleSystem>("SummonEffect", root, false).gameObject;
			controller.soulObj = Obj("Soul", root, false);
			controller.blackFade = Comp<TweenAlpha>("BlackFade", root, false).gameObject;
			controller.levelUpEff = Comp<TweenScale>("LevelUpEff", root, false).gameObject;
			controller.levelUpWindow = Obj("RatingWindow", root, false);
			controller.expText = Label("Souls", controller.levelUpWindow);
			controller.GetRuneObj = Obj("Runes", controller.levelUpWindow, false);
			controller.GetRuneLabel = Label("RuneCount", controller.GetRuneObj);
			controller.LikePointObj = Obj("Trust", controller.levelUpWindow, false);
			controller.LikePointLabel = Label("TrustCount", controller.LikePointObj);
			controller.textWindow = Obj("TextWindow", root, false);
			Label("TextWindowLabel", controller.textWindow);
			controller.OKButtonObj = Button(Obj("OKButton", root, false), controller, "OKButton").gameObject;
			controller.getRuneEff = Obj("PowerUpEff", root, false);

			// 召喚した戦士の詳細と、決定・もう一度・名前の入力
			UnitDetealWindow deteal = Comp<UnitDetealWindow>("NextUnitWindow", root, false);
			deteal.statsuText = new UILabel[4];
			deteal.skillText = new UILabel[4];
			for (int i = 0; i < 4; i++) {
				// Unlike the Main scene's detail window, this one has no item labels, and its
				// EquipMenu starts inactive.
				deteal.statsuText[i] = Label("Statsu" + i, deteal.gameObject);
				deteal.skillText[i] = Label("Skill" + i, deteal.gameObject);
			}
			deteal.stackWindow = Obj("EquipMenu", deteal.gameObject, false);
			controller.nextUnitWindow = deteal.gameObject;
			controller.unitDetealWindow = deteal;
			controller.unitRanlLavel = Label("Rank", deteal.gameObject);
			// The select, name and reload buttons all call the controller, not the detail window.
			Button(Obj("SelectButton", deteal.gameObject), controller, "UnitSelectButton");
			Button(Obj("NameButton", deteal.gameObject), controller, "InputName");
			controller.reroadButton = ButtonWithLabel("ReloadButton", root, controller, "ReroadUnit").gameObject;
			Label("ReloadCaption", controller.reroadButton);

			// ヴァルハラの部隊がいっぱいのとき
			JugeButtonController juge = Comp<JugeButtonController>("JugeButton", root, false);
			juge.textWindow = TalkLabel("JugeText", juge.gameObject);
			juge.yesButtonLabel = ButtonWithLabel("Yes", juge.gameObject, juge, "YesButton").GetComponentInChildren<UILabel>(true);
			juge.noButtonLabel = ButtonWithLabel("No", juge.gameObject, juge, "NoButton").GetComponentInChildren<UILabel>(true);
			// Each label's parent is the button object that ButtonWithLabel made, so the two
			// TweenPositions sit on the buttons themselves.
			juge.button = new TweenPosition[] { juge.yesButtonLabel.transform.parent.gameObject.AddComponent<TweenPosition>(), juge.noButtonLabel.transform.parent.gameObject.AddComponent<TweenPosition>() };
			controller.jugeButton = juge.gameObject;
			GameObject unitPlate = UnitPlatePrefab();
			UnitWindowController unitList = Comp<UnitWindowController>("UnitWindow", root, false);
			unitList.generatePlate = unitPlate;
			unitList.Grid = Comp<UIGrid>("Grid", unitList.gameObject).gameObject;
			controller.unitWindowController = unitList;
			// In this scene the dialog's unitWindow is the unit list; the Main scene gives it the
			// detail window instead.
			juge.unitWindow = unitList.gameObject;
			// A copy of the plate prefab is kept as changeUintPlate and made active at once. It
			// still shows only while the unit list is active.
			controller.changeUintPlate = Instantiate(unitPlate, unitList.gameObject).GetComponent<UnitPlate>();
			controller.changeUintPlate.gameObject.SetActive(true);

			TyutorealControoler tyutoreal = Comp<TyutorealControoler>("TyutorealPanel", root, false);
			tyutoreal.text = Label("TyutorealText", tyutoreal.gameObject);
			Typewriter(tyutoreal.text, tyutoreal.gameObject.AddComponent<MessageWindowScript>(), "TextFinish");
			tyutoreal.inheritanceControoler = controller;
			controller.tyutorealPlate = tyutoreal.gameObject;

			// ラグナロクの勝利: 宝箱3つとルーンの箱
			GameObject box = TorejyarBoxPrefab();
			controller.torejarObj = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				// All four boxes are copies of one prefab, and each gets the scene's
				// SoundController.
				controller.torejarObj[i] = Instantiate(box, root);
				controller.torejarObj[i].GetComponent<TorejyarBox>().soundControoler = sound;
			}
			controller.runeItem = Prefab("RuneItem", typeof(UISprite), typeof(TweenPosition));
			controller.runeItem.GetComponent<TweenPosition>().enabled = false;
			controller.materialPlate = MaterialPlateInScene("MaterialPlate", root);
			// The same size, 6, is passed for the box's item icon prefab.
			ArraySizeFor(controller.gameObject, 6);
			Fill(root);
			Fill(unitPlate);
			root.SetActive(true);
		}
	}
}

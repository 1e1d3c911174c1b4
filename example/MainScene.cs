// The host's Main scene: the home screen of MainControoler with its windows, the map and the prefabs they make.
using System;
using UnityEngine;
using static Example.SceneKit;

namespace Example {

	public static partial class Scenes {

		/// <summary>
		/// Makes an object with a UISprite and a child label named name + "Label". Given a target,
		/// it is wired through Button; a null target yields a bare UIButton with no method.
		/// </summary>
		static UIButton ButtonWithLabel(string name, GameObject parent, MonoBehaviour target, string method) {
			GameObject g = Obj(name, parent);
			Comp<UILabel>(name + "Label", g);
			g.AddComponent<UISprite>();
			return target == null ? g.AddComponent<UIButton>() : Button(g, target, method);
		}

		// 戦士の1行
		static GameObject UnitPlatePrefab() {
			// Each call builds a new plate prefab. Button0 calls OpenDetealWindow and Button1
			// calls DesideButton, each with a disabled TweenColor, and both Front and Back call
			// PosChangeButton.
			GameObject plate = Prefab("UnitPlate", typeof(UnitPlate));
			UnitPlate unitPlate = plate.GetComponent<UnitPlate>();
			unitPlate.button = new GameObject[2];
			unitPlate.buttonText = new UILabel[2];
			for (int i = 0; i < 2; i++) {
				UIButton button = ButtonWithLabel("Button" + i, plate, unitPlate, i == 0 ? "OpenDetealWindow" : "DesideButton");
				button.gameObject.AddComponent<TweenColor>().enabled = false;
				unitPlate.button[i] = button.gameObject;
				unitPlate.buttonText[i] = button.GetComponentInChildren<UILabel>(true);
			}
			unitPlate.PositionButton = new GameObject[] { Button(Obj("Front", plate), unitPlate, "PosChangeButton").gameObject, Button(Obj("Back", plate), unitPlate, "PosChangeButton").gameObject };
			unitPlate.getNewAbilityLabel = Comp<UILabel>("NewAbility", plate, false).gameObject;
			unitPlate.getNewAbilityLabel.AddComponent<TweenPosition>();
			unitPlate.getSkillLabel = Comp<UILabel>("NewSkill", plate, false).gameObject;
			unitPlate.getSkillLabel.AddComponent<TweenPosition>();
			unitPlate.tyutorealHand = Obj("TyutorealHand", plate, false);
			return plate;
		}

		// アイテムの1行
		static GameObject ItemPlatePrefab(string name) {
			// Plates made here have two UIGrids, one under AbilityText and one under the fifth
			// text object, plus three material slots and four status labels.
			GameObject plate = Prefab(name, typeof(ItemPlate));
			ItemPlate itemPlate = plate.GetComponent<ItemPlate>();
			itemPlate.buttonObj = ButtonWithLabel("Button", plate, itemPlate, "ChoiceButton").gameObject;
			itemPlate.buttonLabel = itemPlate.buttonObj.GetComponentInChildren<UILabel>(true);
			itemPlate.itemRockMark = Button(Obj("Lock", plate), itemPlate, "ProtectionButton").gameObject;
			itemPlate.BigText = Comp<UILabel>("AbilityText", plate).gameObject;
			Comp<UIGrid>("Grid", itemPlate.BigText);
			itemPlate.textObj = new GameObject[5];
			for (int i = 0; i < 5; i++) {
				itemPlate.textObj[i] = Obj("TextObj" + i, plate);
			}
			Comp<UIGrid>("Grid", itemPlate.textObj[4]);
			itemPlate.materialObj = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				itemPlate.materialObj[i] = Comp<UISprite>("Slot" + i, plate).gameObject;
			}
			itemPlate.itemTextLabel = new UILabel[4];
			for (int i = 0; i < 4; i++) {
				itemPlate.itemTextLabel[i] = Comp<UILabel>("Statsu" + i, plate);
			}
			return plate;
		}

		// 魔石の1行
		static GameObject MaterialPlatePrefab(string name) {
			GameObject plate = Prefab(name, typeof(MaterialPlate));
			MaterialPlate materialPlate = plate.GetComponent<MaterialPlate>();
			// Unlike in ItemPlate, buttonObj here keeps the UIButton itself, not its GameObject.
			materialPlate.buttonObj = ButtonWithLabel("Button", plate, materialPlate, "DisideButton");
			materialPlate.buttonText = materialPlate.buttonObj.GetComponentInChildren<UILabel>(true);
			materialPlate.itemRockMark = Button(Obj("Lock", plate), materialPlate, "ProtectionButton").gameObject;
			return plate;
		}

		// 宝箱と、開けると出るアイテムのアイコン
		static GameObject TorejyarBoxPrefab() {
			// Every call builds a new box together with its own DropItem icon prefab, so the
			// battle, inheritance and stock windows each get separate ones. The icon is filled
			// before the box takes it.
			GameObject box = Prefab("TorejyarBox", typeof(UISprite), typeof(TweenPosition), typeof(TweenScale), typeof(TorejyarBox));
			box.GetComponent<TweenPosition>().enabled = false;
			box.GetComponent<TweenScale>().enabled = false;
			GameObject icon = Prefab("DropItem", typeof(UISprite), typeof(TweenPosition), typeof(DropItemMove));
			icon.GetComponent<TweenPosition>().enabled = false;
			// Tapping the icon calls its own DropItemMove.ShowItemData.
			Button(icon, icon.GetComponent<DropItemMove>(), "ShowItemData");
			ArraySizeFor(icon, 6);
			Fill(icon);
			box.GetComponent<TorejyarBox>().getItemIcon = icon;
			return box;
		}

		// 文字送りのついたセフィの台詞
		static UILabel TalkLabel(string name, GameObject parent) {
			UILabel label = Label(name, parent);
			// Typewriter gets a null target and method here, unlike the tutorial labels that
			// report to TextFinish.
			Typewriter(label, null, null);
			return label;
		}

		static void MainScene() {
			// Builds the home screen under an inactive root. Home holds the player, the characters
			// and the menu buttons, while most windows hang directly under root and start
			// inactive. Several objects are handed to more than one controller, so the dialog, the
			// map and the dungeon selector share the same effects and windows.
			GameObject root = Obj("MainScene", null, false);
			SoundController sound = Sound(root);
			MainControoler main = Comp<MainControoler>("MainControoler", root);
			GameObject home = Obj("Home", root);

			main.messageText = TalkLabel("SefiText", home);
			main.gameStartText = Label("WorldTitle", root, false).gameObject;
			main.gameStartText.AddComponent<TweenAlpha>().enabled = false;
			// The player sprite starts active; the four character sprites start inactive.
			main.playerSprite = TwoScaleSprite("Valkyrie", home);
			main.charaSprite = new UISprite[4];
			for (int i = 0; i < 4; i++) {
				main.charaSprite[i] = TwoScaleSprite("Chara" + i, home, false);
			}
			main.homeBlackSmithButton = ButtonWithLabel("BlackSmithButton", home, main, "OpenBlackSmisWindow");
			main.stackButton = Button(Obj("StackButton", home, false), main, "OpenStackWindow").gameObject;
			main.odenKillButton = Button(Obj("OdinButton", home, false), main, "OdenKllButton").gameObject;
			main.socialButton = Obj("SocialButton", home, false);
			main.tyutorealHand = Obj("TyutorealHand", home, false);
			main.textWindow = Obj("TextWindow", root, false);
			Label("TextWindowLabel", main.textWindow);
			Comp<TweenScale>("TextWindowTween", main.textWindow).enabled = false;
			// The village menu starts shown and the Valhalla menu hidden.
			main.homeButton = new GameObject[] { Obj("VillageMenu", home), Obj("ValhallaMenu", home, false) };
			main.hideObj = new GameObject[] { home };
			main.hideMapOpenObj = new GameObject[] { home };
			main.blackSmithButton = new TweenPosition[] { Comp<TweenPosition>("MageButton", root), Comp<TweenPosition>("ResetButton", root) };
			main.debugObj = Comp<DebugPloblam>("DebugPanel", root).gameObject;

			// チュートリアル (文字が出終わると MessageWindowScript.TextFinish)
			TyutorealControoler tyutoreal = Comp<TyutorealControoler>("TyutorealPanel", root, false);
			// The MessageWindowScript is added to the panel before the label, and Typewriter then
			// points the label at its TextFinish.
			MessageWindowScript messageScript = tyutoreal.gameObject.AddComponent<MessageWindowScript>();
			tyutoreal.text = Label("TyutorealText", tyutoreal.gameObject);
			Typewriter(tyutoreal.text, messageScript, "TextFinish");
			main.tyutorealControoler = tyutoreal;

			// はい/いいえ
			JugeButtonController juge = Comp<JugeButtonController>("JugeButton", root, false);
			juge.textWindow = TalkLabel("JugeText", juge.gameObject);
			juge.yesButtonLabel = ButtonWithLabel("Yes", juge.gameObject, juge, "YesButton").GetComponentInChildren<UILabel>(true);
			juge.noButtonLabel = ButtonWithLabel("No", juge.gameObject, juge, "NoButton").GetComponentInChildren<UILabel>(true);
			juge.button = new TweenPosition[] { juge.yesButtonLabel.transform.parent.gameObject.AddComponent<TweenPosition>(), juge.noButtonLabel.transform.parent.gameObject.AddComponent<TweenPosition>() };
			// The dialog receives the player sprite and several window objects. Its blackEff is
			// the same object that the map and the dungeon selector receive later.
			juge.playerSprite = main.playerSprite.gameObject;
			juge.blackEff = Comp<TweenAlpha>("BlackEff", root, false).gameObject;
			// AdButton is wired to ADController.OpenAdWindow near the end, after that controller
			// exists.
			juge.adButton = Obj("AdButton", home);
			juge.changeWorldButton = Button(Obj("ChangeWorldButton", home), main, "OpenChengeWorld").gameObject;
			main.jugeButtonController = juge;

			ArratWindow arrat = Comp<ArratWindow>("ArratWindow", root, false);
			Button(Obj("Close", arrat.gameObject), arrat, "Close");
			main.arratWindow = arrat;

			// パーティ、戦士の一覧、詳細
			GameObject unitPlate = UnitPlatePrefab();
			TeamWindow team = Comp<TeamWindow>("TeamWindow", root, false);
			team.generatePlate = unitPlate;
			team.Grid = Obj("Plates", team.gameObject);
			team.startPlate = Obj("StartPlate", team.gameObject);
			// This sets the start plate's world position, not a local offset.
			team.startPlate.transform.position = new Vector3(0.8f, 0.5f, 0f);
			main.teamWindow = team;
			juge.teamWindow = team.gameObject;
			UnitWindowController unitList = Comp<UnitWindowController>("UnitWindow", root, false);
			unitList.generatePlate = unitPlate;
			unitList.Grid = Comp<UIGrid>("Grid", unitList.gameObject).gameObject;
			UnitDetealWindow deteal = Comp<UnitDetealWindow>("UnitDetealWindow", root, false);
			Comp<UIScrollView>("ScrollView", deteal.gameObject);
			deteal.statsuText = new UILabel[4];
			deteal.itemText = new UILabel[3];
			deteal.skillText = new UILabel[4];
			for (int i = 0; i < 4; i++) {
				deteal.statsuText[i] = Label("Statsu" + i, deteal.gameObject);
				deteal.skillText[i] = Label("Skill" + i, deteal.gameObject);
			}
			// EquipMenu is active here and holds three ChangeItem buttons, all calling
			// OpenChangeItemWindow, plus the SPItem button.
			deteal.stackWindow = Obj("EquipMenu", deteal.gameObject);
			for (int i = 0; i < 3; i++) {
				deteal.itemText[i] = Label("Item" + i, deteal.gameObject);
				Button(Obj("ChangeItem" + i, deteal.stackWindow), deteal, "OpenChangeItemWindow");
			}
			Button(Obj("SPItem", deteal.stackWindow), deteal, "SPItemButton");
			main.UnitDetealWindow = deteal.gameObject;
			juge.unitWindow = deteal.gameObject;

			// アイテム、魔石、売る、鍛冶屋
			ItemWindowControoler itemWindow = Comp<ItemWindowControoler>("ItemWindow", root, false);
			itemWindow.generatePlate = ItemPlatePrefab("ItemPlate");
			// There are two plate prefabs; the second, RingPlate, is also the ring window's plate.
			itemWindow.generatePlate2 = ItemPlatePrefab("RingPlate");
			itemWindow.gridObj = Comp<UIGrid>("Grid", itemWindow.gameObject).gameObject;
			itemWindow.startPlate = Obj("StartItemPlate", itemWindow.gameObject);
			itemWindow.tabObj = new GameObject[] { Obj("GiftTabs", itemWindow.gameObject), Obj("ShopTabs", itemWindow.gameObject, false) };
			main.itemWindow = itemWindow.gameObject;
			deteal.itemWindow = itemWindow.gameObject;
			MaterialWindowControoler materialWindow = Comp<MaterialWindowControoler>("MaterialWindow", root, false);
			materialWindow.generatePlate = MaterialPlatePrefab("MaterialPlate");
			materialWindow.gridObj = Comp<UIGrid>("Grid", materialWindow.gameObject).gameObject;
			// The material window shares the item window's grid and sort label rather than owning
			// copies.
			materialWindow.gridObj2 = itemWindow.gridObj;
			itemWindow.sortText = Label("sortText", itemWindow.gameObject);
			materialWindow.shopSortText = itemWindow.sortText;
			materialWindow.noSkillLabel = Label("NoStone", materialWindow.gameObject, false).gameObject;
			main.materialWindow = materialWindow.gameObject;
			juge.materialWindow = materialWindow.gameObject;
			MaterialItemWindowControoler ringWindow = Comp<MaterialItemWindowControoler>("RingWindow", root, false);
			ringWindow.generatePlate = itemWindow.generatePlate2;
			ringWindow.gridObj = Comp<UIGrid>("Grid", ringWindow.gameObject).gameObject;
			main.materialItemWindow = ringWindow.gameObject;
			juge.itemMaterialWindow = ringWindow.gameObject;
			materialWindow.itemMaterialWindow = ringWindow.gameObject;
			main.blackSmisWindow = Obj("BlackSmisWindow", root, false);
			// The blacksmith controller stays active at root while both windows it references
			// start inactive.
			BlackSmisControoler blackSmis = Comp<BlackSmisControoler>("BlackSmisControoler", root);
			blackSmis.blackSmisEffWindow = Comp<TweenAlpha>("BlackSmisEff", root, false).gameObject;
			blackSmis.materialWindow = materialWindow.gameObject;
			blackSmis.materialItemWindow = ringWindow.gameObject;
			Comp<ShopControoler>("ShopControoler", root).itemWindow = itemWindow.gameObject;

			// セフィの宝箱
			StockCkecker stock = Comp<StockCkecker>("StackWindow", root, false);
			// The stock window gets its own box prefab, which is filled with the other prefabs at
			// the end.
			stock.torejyarBox = TorejyarBoxPrefab();
			stock.grid = Comp<UIGrid>("Grid", stock.gameObject).gameObject;
			// The badge is a child of the stack button, which starts inactive, so the badge can
			// only show while that button is active.
			stock.maxBuge = Obj("Badge", main.stackButton, false);
			stock.itemPlate = ItemPlatePrefabInScene("StackItemPlate", stock.gameObject);
			stock.skillPlate = ItemPlatePrefabInScene("StackSkillPlate", stock.gameObject);
			stock.materialPlate = MaterialPlateInScene("StackMaterialPlate", stock.gameObject);
			main.stackWindow = stock.gameObject;

			// ルーン、設定、ヘルプ
			BunasWindowControoler bunas = Comp<BunasWindowControoler>("BunasWindow", root, false);
			// The rune window is sized by the first dimension of FamilyItemDatas, and one plate
			// per row follows with the row number as abirtyID. For example, row 3 gives RunePlate3
			// with abirtyID 3, which opens the shared unlock window.
			ArraySizeFor(bunas.gameObject, FamilyItemData.FamilyItemDatas.GetLength(0));
			main.bunasItemWindowControoler = bunas;
			BunasItemUnlockWindow unlock = Comp<BunasItemUnlockWindow>("BunasItemUnlockWindow", root, false);
			Button(Obj("Close", unlock.gameObject), unlock, "Close");
			for (int i = 0; i < FamilyItemData.FamilyItemDatas.GetLength(0); i++) {
				ColectionItemPlate runePlate = Comp<ColectionItemPlate>("RunePlate" + i, bunas.gameObject);
				runePlate.abrtyFlg = true;
				runePlate.abirtyID = i;
				runePlate.BunasItemDetealWindow = unlock.gameObject;
				Button(runePlate.gameObject, runePlate, "ItemDetealWindow");
			}
			main.optionWindow = Comp<OptionControoler>("OptionWindow", root, false).gameObject;
			HelpControoler help = Comp<HelpControoler>("HelpWindow", root, false);
			// There are 19 help topics, and the size passed matches the titleLabel array filled
			// below.
			ArraySizeFor(help.gameObject, 19);
			help.textWindow = Obj("HelpText", help.gameObject, false);
			help.helpListWindow = Obj("HelpList", help.gameObject, false);
			help.TextLabel = Label("Text", help.textWindow);
			help.TitleLabel = Label("Title", help.textWindow);
			help.nextButton = Button(Obj("Next", help.textWindow), help, "NextButton").gameObject;
			help.backButton = Button(Obj("Back", help.textWindow), help, "BackButton").gameObject;
			help.titleLabel = new UILabel[19];
			for (int i = 0; i < 19; i++) {
				help.titleLabel[i] = Label("Topic" + i, help.helpListWindow);
			}
			main.helpWindow = help.gameObject;

			// 地図
			main.mapObj = Obj("Map", root, false);
			main.mapPanel = Obj("MapPanel", root, false);
			// The map controller sits inside the map object, so it is active only while the map
			// is, and its map field is its own parent. The camera tween next to it starts
			// disabled.
			MapControoler map = Comp<MapControoler>("MapControoler", main.mapObj);
			map.map = main.mapObj;
			map.mainCameraTween = Comp<TweenPosition>("MainCamera", root);
			map.mainCameraTween.enabled = false;
			map.blackEff = juge.blackEff;
			map.flashEff = Comp<TweenAlpha>("FlashEff", root, false).gameObject;
			// One map point is made per row of DansionDatas and per row of SummonAreaData. The
			// loop index becomes the point's objNum, so Dungeon2 carries 2 and calls TapMapObj.
			map.mapObj = new GameObject[MissionData.DansionDatas.GetLength(0)];
			for (int i = 0; i < map.mapObj.Length; i++) {
				map.mapObj[i] = MapPoint("Dungeon" + i, main.mapObj, map, "TapMapObj", i);
			}
			map.summonObj = new GameObject[MissionData.SummonAreaData.GetLength(0)];
			for (int i = 0; i < map.summonObj.Length; i++) {
				map.summonObj[i] = MapPoint("SummonArea" + i, main.mapObj, map, "TapSummonObj", i);
			}
			main.mapControoler = map;
			// The dungeon selector is active at root and shares the dialog's black effect, as the
			// map does.
			DansionSelectController dansion = Comp<DansionSelectController>("DansionSelect", root);
			dansion.blackEff = juge.blackEff;
			dansion.highSummonWindow = Obj("HighSummonWindow", root, false);
			dansion.highSummonText = Label("HighSummonText", dansion.highSummonWindow);
			map.dansionSelecter = dansion;
			map.DansionDetealWindow = Obj("DansionDetealWindow", root, false);
			dansion.dansionNameText = Label("DansionName", map.DansionDetealWindow);
			dansion.dansionText = Label("DansionText", map.DansionDetealWindow);
			dansion.memberText = new UILabel[4];
			for (int i = 0; i < 4; i++) {
				dansion.memberText[i] = Label("Member" + i, map.DansionDetealWindow);
			}
			map.summonWndow = Obj("SummonWindow", root, false);
			map.summonWindowLabel = Label("SummonText", map.summonWndow);
			map.summonDungeonNameText = Label("SummonName", map.summonWndow);
			map.needSoulLabel = Label("Fee", map.summonWndow);
			map.needSoulLabel2 = Label("HighFee", map.summonWndow);
			GetEinferiaWindowControoler einferia = Comp<GetEinferiaWindowControoler>("EinferiaWindow", root, false);
			einferia.unitListShowFlg = true;
			einferia.horaizunNum = 3;
			einferia.generatePlate = Prefab("UnitSprite", typeof(UnitSprite), typeof(UIButton));
			// The UnitSprite prefab's tap calls UnitDetealWindowOpen on its own UnitSprite, and
			// the prefab is filled right away.
			Button(einferia.generatePlate, einferia.generatePlate.GetComponent<UnitSprite>(), "UnitDetealWindowOpen");
			Fill(einferia.generatePlate);
			einferia.unitTextWindow = Comp<UnitTextWindow>("UnitTextWindow", root, false).gameObject;
			map.getEinferiaWindowControoler = einferia;

			Button(juge.adButton, Comp<ADController>("ADController", root), "OpenAdWindow");
			Comp<UnityAdsExample>("UnityAds", root);
			// Fill runs on root first and then, in a separate call, on the prefabs. The rune
			// window is set inactive once more after that, so it starts hidden, and only then does
			// root become active.
			Fill(root);
			Fill(unitPlate, itemWindow.generatePlate, itemWindow.generatePlate2, materialWindow.generatePlate, stock.torejyarBox);
			main.bunasItemWindowControoler.gameObject.SetActive(false);
			root.SetActive(true);
		}

		// 地図の印: タップで MapObject の番号が渡される
		static GameObject MapPoint(string name, GameObject parent, MapControoler map, string method, int number) {
			// A map point is an inactive TextMesh object with Mark and Clear children, each
			// carrying a MeshRenderer. Its MapObject holds number, and Button wires the tap to the
			// named MapControoler method.
			GameObject point = Comp<TextMesh>(name, parent, false).gameObject;
			Obj(name + "Mark", point).AddComponent<MeshRenderer>();
			Obj(name + "Clear", point).AddComponent<MeshRenderer>();
			MapObject mapObject = point.AddComponent<MapObject>();
			mapObject.objNum = number;
			Button(point, map, method);
			return point;
		}

		// 結果や宝箱から開くアイテムの詳細 (シーンに置かれた1枚)
		static GameObject ItemPlatePrefabInScene(string name, GameObject parent) {
			// Builds a fresh prefab on each call and returns the inactive copy placed under
			// parent, not the prefab.
			GameObject plate = Instantiate(ItemPlatePrefab(name), parent);
			return plate;
		}

		static GameObject MaterialPlateInScene(string name, GameObject parent) {
			return Instantiate(MaterialPlatePrefab(name), parent);
		}

		static GameObject Instantiate(GameObject prefab, GameObject parent) {
			// The prefab is filled before copying so the copy carries the filled fields, and the
			// name is reset because Instantiate appends "(Clone)". The copy is switched off before
			// being parented, and callers activate it when needed, as the Inheritance scene does
			// for changeUintPlate.
			Fill(prefab);
			GameObject g = (GameObject)UnityEngine.Object.Instantiate(prefab);
			g.name = prefab.name;
			g.SetActive(false);
			// Setting transform.parent keeps the world position.
			g.transform.parent = parent.transform;
			return g;
		}
	}
}

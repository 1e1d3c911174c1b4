// The host's scene builders: sets up in code what the game's scripts use of each scene.
using UnityEngine;
using static Example.SceneKit;

namespace Example {

	public static partial class Scenes {
		/// <summary>
		/// Several scene names share a builder: the three event scenes use EventScene, and
		/// Inheritance and CallInheritance both use InheritanceScene.
		/// </summary>
		public static void Register() {
			EngineLoop.SceneBuilder["OpningEvent"] = EventScene;
			EngineLoop.SceneBuilder["Event"] = EventScene;
			EngineLoop.SceneBuilder["EndingEvent"] = EventScene;
			EngineLoop.SceneBuilder["Main"] = MainScene;
			EngineLoop.SceneBuilder["Inheritance"] = InheritanceScene;
			EngineLoop.SceneBuilder["Battle"] = BattleScene;
			EngineLoop.SceneBuilder["GameOver"] = GameOverScene;
			EngineLoop.SceneBuilder["CallInheritance"] = InheritanceScene;
		}

		// 効果音 (SoundPlay(26) は FindWithTag で探される)
		static SoundController Sound(GameObject parent) {
			SoundController sound = Comp<SoundController>("SoundController", parent);
			sound.tag = "SoundController";
			// Two AudioSources on one object: the first becomes the effect source and the second
			// the music source.
			sound.seSource = sound.gameObject.AddComponent<AudioSource>();
			sound.bgmSource = sound.gameObject.AddComponent<AudioSource>();
			// Forty named clips, so SoundPlay plays ids 0 to 39 and quietly ignores higher ones.
			sound.seClip = new AudioClip[40];
			for (int i = 0; i < sound.seClip.Length; i++) {
				sound.seClip[i] = new AudioClip { name = "SE" + i };
			}
			return sound;
		}

		static UILabel Label(string name, GameObject parent, bool active = true) {
			return Comp<UILabel>(name, parent, active);
		}

		// 登場と退場の TweenScale を2つ持つスプライト
		static UISprite TwoScaleSprite(string name, GameObject parent, bool active = true) {
			UISprite sprite = Comp<UISprite>(name, parent, active);
			sprite.gameObject.AddComponent<TweenScale>();
			// The first TweenScale is left enabled and the second is added disabled.
			sprite.gameObject.AddComponent<TweenScale>().enabled = false;
			return sprite;
		}

		// ラグナロクのゲームオーバー: ヴァルキュリアの台詞と時空転移
		static void GameOverScene() {
			// The root stays inactive while references are wired and Fill runs, and it is switched
			// on only at the end.
			GameObject root = Obj("GameOverScene", null, false);
			GameOverControoler controller = Comp<GameOverControoler>("GameOverControoler", root);
			controller.soundControoler = Sound(root);
			controller.text = Label("Text", root);
			// When the text has finished typing, the typewriter calls the controller's TextFinish.
			Typewriter(controller.text, controller, "TextFinish");
			controller.pointer = Obj("Pointer", root, false);
			controller.seanChangeEff = Obj("TimeWarp", root, false);
			Fill(root);
			root.SetActive(true);
		}

		// ストーリーイベント (OpningEvent, Event, EndingEvent)
		static void EventScene() {
			// Built in the same order as GameOverScene: an inactive root, explicit wiring, Fill,
			// then activation.
			GameObject root = Obj("EventScene", null, false);
			EventController controller = Comp<EventController>("EventController", root);
			controller.soundControoler = Sound(root);
			controller.text = Label("Text", root);
			Typewriter(controller.text, controller, "TextFinish");
			// Exactly three character sprites, all hidden; only the third also gets a disabled
			// TweenPosition.
			controller.chara = new UISprite[3];
			for (int i = 0; i < 3; i++) {
				controller.chara[i] = TwoScaleSprite("Chara" + i, root, false);
				controller.chara[i].gameObject.AddComponent<Animation>();
			}
			controller.chara[2].gameObject.AddComponent<TweenPosition>().enabled = false;
			controller.deanaObj = TwoScaleSprite("Deana", root, false).gameObject;
			controller.flashEff = Comp<TweenAlpha>("FlashEff", root, false).gameObject;
			controller.flashSlowEff = Comp<TweenAlpha>("FlashSlowEff", root, false).gameObject;
			controller.blackEff = Obj("BlackEff", root, false);
			controller.blackFade = Obj("BlackFade", root, false);
			controller.HideEff = Obj("HideEff", root, false);
			controller.pointer = Obj("Pointer", root, false);
			controller.jugeButton = Obj("JugeButton", root, false);
			controller.powerUpWindow = Obj("PowerUpWindow", root, false);
			// Unlike the other parts, the skip button starts visible, and its clicks go to the
			// controller's SkipButton method.
			controller.SkipButtonObj = Comp<Animation>("SkipButton", root).gameObject;
			Button(controller.SkipButtonObj, controller, "SkipButton");
			// Fill then supplies whatever controller fields were not set above.
			Fill(root);
			root.SetActive(true);
		}
	}
}

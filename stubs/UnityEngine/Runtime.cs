// Stand-in for the Unity engine: Time, Input, Application, Screen, QualitySettings, Debug, Resources, WaitForSeconds, TouchScreenKeyboard.
using System;

namespace UnityEngine {

	public static class Time {
		public static float time;
		public static float deltaTime;
		static float scale = 1f;

		public static float timeScale {
			get { return scale; }
			set { scale = value; }
		}
	}

	public enum KeyCode {
		None,
		Escape
	}

	public static class Input {
		public static bool GetMouseButtonDown(int button) {
			return button == 0 && EngineLoop.tapNow;
		}

		public static bool GetKey(KeyCode key) {
			// Always false, for Escape too, whereas Unity reports real key state.
			return false;
		}
	}

	public enum RuntimePlatform {
		LinuxPlayer,
		Android,
		IPhonePlayer
	}

	public enum SystemLanguage {
		English,
		Japanese
	}

	public static class Application {
		public static string loadedLevelName = string.Empty;
		public static int targetFrameRate = -1;

		public static RuntimePlatform platform {
			get { return RuntimePlatform.LinuxPlayer; }
		}

		// LANG=ja_JP... で日本語
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		// フレームの終わりに読み込まれる
		public static void LoadLevel(string name) {
			EngineLoop.RequestLevel(name);
		}

		public static void Quit() {
			// Only logs; the game keeps running, unlike a Unity player, which exits.
			Debug.Log("Application.Quit");
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Resources {
		// 絵が無いので、登録の無いパスには空のテクスチャを返す
		public static Object Load(string path) {
			if (EngineLoop.Assets.TryGetValue(path, out Object asset)) {
				return asset;
			}
			// Unity returns null for a missing path; here callers always get an object.
			return new Texture { name = path };
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public enum TouchScreenKeyboardType {
		Default
	}

	// 画面のキーボード: 入力は text と done を外から設定する
	public class TouchScreenKeyboard {
		public string text;
		public bool done;
		public static TouchScreenKeyboard current;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder) {
			current = new TouchScreenKeyboard { text = text };
			return current;
		}
	}
}

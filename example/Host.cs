// The console host: does the Unity player's part (scenes, frames, taps, button presses, a text screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example {

	/// <summary>
	/// Drives the scenes from text commands. Main loads the named scene, or Main when no argument
	/// is given, then runs one command per input line until end of input or quit. It saves
	/// PlayerPrefs only after that loop ends.
	/// </summary>
	public static class Host {
		public static void Main(string[] args) {
			// UTF-8 output keeps non-ASCII label text readable on the console.
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			Start(args.Length > 0 ? args[0] : "Main", Console.Out);
			string line;
			while ((line = Console.ReadLine()) != null && Command(line, Console.Out)) {
			}
			PlayerPrefs.Save();
		}

		// シーンの組み立てを登録し、最初のシーンを読み込んで Start まで進める
		public static void Start(string scene, TextWriter output) {
			Scenes.Register();
			// The handler is set before LoadScene so that the first scene's name is printed too.
			EngineLoop.SceneLoaded = name => output.WriteLine("scene " + name);
			EngineLoop.LoadScene(scene);
			EngineLoop.Frame();
		}

		// 1 行のコマンドを実行する。quit で false
		public static bool Command(string line, TextWriter output) {
			// Runs of spaces collapse into one separator, and a blank line is ignored.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				return true;
			}
			try {
				switch (words[0]) {
				case "wait":
					// InvariantCulture makes "wait 0.5" parse with a dot on any locale. A missing
					// number throws, and the catch below reports it.
					EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "tap":
					EngineLoop.Tap();
					EngineLoop.Frame();
					break;
				case "press":
					// Words after the target are passed as int arguments, as in "press
					// HelpControoler.NextButton". A word that is not a number makes int.Parse
					// throw.
					Press(words[1], words.Skip(2).Select(int.Parse).ToArray());
					EngineLoop.Frame();
					break;
				case "type":
					// 画面のキーボードに打って閉じる
					if (TouchScreenKeyboard.current != null) {
						// Substring(5) drops "type ": "type Hero" sets "Hero", and a bare "type"
						// sets an empty text.
						TouchScreenKeyboard.current.text = line.Trim().Length > 4 ? line.Trim().Substring(5) : string.Empty;
						TouchScreenKeyboard.current.done = true;
					}
					EngineLoop.Frame();
					break;
				case "show":
					Show(output);
					break;
				case "quit":
					return false;
				default:
					output.WriteLine("unknown command: " + words[0]);
					break;
				}
			} catch (TargetInvocationException e) {
				// Exceptions thrown inside a pressed method arrive wrapped by Invoke, so the inner
				// one is printed in full.
				output.WriteLine("error: " + e.InnerException);
			} catch (Exception e) {
				output.WriteLine("error: " + e.Message);
			}
			return true;
		}

		// NGUI のボタンが呼ぶように、シーンの有効なコンポーネントのメソッドを呼ぶ
		public static void Press(string target, params int[] args) {
			// The target has the form Class.Method or Class[n].Method. For
			// "UnitPlate[2].DesideButton", open is 9 and the index text is the single character at
			// 10, so index is 2. Components on active objects are searched first, then those on
			// inactive scene objects, and each list is counted from its own 0.
			string[] part = target.Split('.');
			string className = part[0];
			int index = 0;
			int open = className.IndexOf('[');
			if (open >= 0) {
				index = int.Parse(className.Substring(open + 1, className.Length - open - 2));
				className = className.Substring(0, open);
			}
			MonoBehaviour component = Components(className, true).ElementAtOrDefault(index) ?? Components(className, false).ElementAtOrDefault(index);
			if (component == null) {
				throw new InvalidOperationException("no active " + part[0]);
			}
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == part[1] && m.GetParameters().Length == args.Length);
			if (method == null) {
				throw new InvalidOperationException("no method " + target + " with " + args.Length + " arguments");
			}
			if (!Clickable(component, method.Name)) {
				throw new InvalidOperationException("the button of " + target + " is disabled");
			}
			method.Invoke(component, args.Cast<object>().ToArray());
		}

		// NGUI のボタンで押すメソッドなら、押せるボタンが1つはあること
		static bool Clickable(MonoBehaviour component, string method) {
			// Collects the scene's UIButtons whose onClick targets this component and method. A
			// method that no button calls is always allowed. Otherwise one button must be enabled,
			// report isEnabled and be active in the hierarchy; activity is not required when the
			// component itself is inactive.
			List<UIButton> buttons = EngineLoop.Objects.Where(EngineLoop.InScene)
				.SelectMany(g => g.GetComponents<UIButton>())
				.Where(b => b.onClick.Any(d => ReferenceEquals(d.target, component) && d.methodName == method)).ToList();
			return buttons.Count == 0 || buttons.Any(b => b.enabled && b.isEnabled && (b.gameObject.activeInHierarchy || !component.gameObject.activeInHierarchy));
		}

		static IEnumerable<MonoBehaviour> Components(string className, bool active) {
			// When active is true, every object that is active in the hierarchy counts. Otherwise
			// any object that EngineLoop.InScene accepts counts, active or not.
			return EngineLoop.Objects.Where(g => active ? g.activeInHierarchy : EngineLoop.InScene(g))
				.SelectMany(g => g.GetComponents<MonoBehaviour>())
				.Where(c => c.GetType().Name == className);
		}

		// 画面の文字: 有効なラベルとテキストメッシュ
		public static List<string> Screen() {
			List<string> lines = new List<string>();
			// GetComponentsInChildren without includeInactive skips inactive objects. Labels must
			// also be enabled, while text meshes get no enabled check.
			foreach (GameObject root in EngineLoop.Roots) {
				foreach (UILabel label in root.GetComponentsInChildren<UILabel>()) {
					if (label.enabled && label.text.Length > 0) {
						lines.Add(label.name + ": " + Plain(label.text));
					}
				}
				foreach (TextMesh mesh in root.GetComponentsInChildren<TextMesh>()) {
					if (mesh.text.Length > 0) {
						lines.Add(mesh.name + ": " + Plain(mesh.text));
					}
				}
			}
			return lines;
		}

		// NGUI の色の記号 ([ffcc00] と [-]) を除き、改行を / に
		static string Plain(string text) {
			// For example, "[ffcc00]Hero[-]\nwins" becomes "Hero / wins".
			return System.Text.RegularExpressions.Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", "").Replace("\n", " / ");
		}

		static void Show(TextWriter output) {
			foreach (string line in Screen()) {
				output.WriteLine(line);
			}
		}
	}
}

// Stand-in for the Unity engine's PlayerPrefs: a typed store in memory, kept in the file PLAYERPREFS_FILE names when it is set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class PlayerPrefs {
		static Dictionary<string, object> store;

		static Dictionary<string, object> Store {
			get {
				if (store == null) {
					store = new Dictionary<string, object>();
					string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
					if (!string.IsNullOrEmpty(file) && File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] part = line.Split('\t', 3);
							if (part.Length == 3) {
								store[part[0]] = part[1] == "int" ? int.Parse(part[2], CultureInfo.InvariantCulture)
									: part[1] == "float" ? float.Parse(part[2], CultureInfo.InvariantCulture)
									: (object)part[2];
							}
						}
					}
				}
				return store;
			}
		}

		static T Get<T>(string key, T defaultValue) {
			return Store.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "") {
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value) {
			Store[key] = value;
		}

		public static void SetFloat(string key, float value) {
			Store[key] = value;
		}

		public static void SetString(string key, string value) {
			Store[key] = value ?? string.Empty;
		}

		public static bool HasKey(string key) {
			return Store.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			Store.Remove(key);
		}

		public static void DeleteAll() {
			Store.Clear();
		}

		/// <summary>
		/// Nothing reaches disk unless Save runs with PLAYERPREFS_FILE set; Unity also writes prefs
		/// on quit, which Application.Quit here does not do.
		/// </summary>
		public static void Save() {
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(file)) {
				return;
			}
			File.WriteAllLines(file, Store.Select(p => p.Key + "\t"
				+ (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
				+ Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\n", " ")));
		}
	}
}

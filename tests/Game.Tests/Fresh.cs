/*
 * Brings PlayerPrefs, the scene objects, timeScale and GlobalParam's public static fields back to
 * a start state before each test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// 各テストの始め: 空のセーブ、シーンなし、GlobalParam は初期値
public static class Fresh {
	static Dictionary<FieldInfo, object> initial;

	public static void State() {
		PlayerPrefs.DeleteAll();
		EngineLoop.Clear();
		Time.timeScale = 1f;
		// The snapshot is taken on the first call only; arrays are shallow-cloned when stored and
		// when restored, so no test writes into it.
		if (initial == null) {
			initial = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in typeof(GlobalParam).GetFields(BindingFlags.Static | BindingFlags.Public)) {
				if (!f.IsLiteral) {
					initial[f] = Copy(f.GetValue(null));
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in initial) {
			field.Key.SetValue(null, Copy(field.Value));
		}
	}

	static object Copy(object value) {
		return value is Array array ? array.Clone() : value;
	}
}

using UnityEngine;

// 各テストの始め: 空のセーブ、シーンなし、GlobalParam は初期値
public static class Fresh {
	public static void State() {
		PlayerPrefs.DeleteAll();
		EngineLoop.Clear();
		Time.timeScale = 1f;
		typeof(GlobalParam).TypeInitializer.Invoke(null, null);
	}
}

// Small working replacement for NGUI's controls: EventDelegate, UIButton, UIProgressBar, UIGrid, UIScrollView.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// インスペクターでつなぐコールバック: 対象とメソッド名
[Serializable]
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() {
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute() {
		if (target != null) {
			MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			m.Invoke(target, null);
		}
	}

	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate d in list.ToArray()) {
			d.Execute();
		}
	}
}

/// <summary>
/// Holds onClick but never runs it, unlike NGUI's UIButton, which runs onClick when the button is
/// clicked.
/// </summary>
public class UIButton : MonoBehaviour {
	public Color defaultColor = Color.white;
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIProgressBar : MonoBehaviour {
	public float value = 1f;
}

// 有効になると子を並べ直して、自分を無効にする
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	void Update() {
		Reposition();
		enabled = false;
	}

	public void Reposition() {
		int i = 0;
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				int x = maxPerLine > 0 ? i % maxPerLine : 0;
				int y = maxPerLine > 0 ? i / maxPerLine : i;
				child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
				i++;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour {
}

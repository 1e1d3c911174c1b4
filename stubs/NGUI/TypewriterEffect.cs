// Small working replacement for NGUI's TypewriterEffect: reveals its label's text over frames.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour {
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	string fullText = string.Empty;
	float shown;
	bool reset = true;
	bool active;

	public bool isActive {
		get { return active || reset; }
	}

	void OnEnable() {
		reset = true;
	}

	void Update() {
		UILabel label = GetComponent<UILabel>();
		if (reset) {
			reset = false;
			fullText = label.text;
			shown = 0f;
			active = true;
		}
		if (!active) {
			return;
		}
		// Reveals characters at a fixed rate, with no fade-in or punctuation pauses, unlike NGUI's
		// TypewriterEffect.
		shown += Time.deltaTime * charsPerSecond;
		if (shown >= fullText.Length) {
			Finish();
		} else {
			label.text = fullText.Substring(0, (int)shown);
		}
	}

	public void ResetToBeginning() {
		reset = true;
	}

	// 全部を表示して終わる
	public void Finish() {
		UILabel label = GetComponent<UILabel>();
		if (reset) {
			reset = false;
			fullText = label.text;
			active = true;
		}
		if (active) {
			active = false;
			label.text = fullText;
			EventDelegate.Execute(onFinished);
		}
	}
}

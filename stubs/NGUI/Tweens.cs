// Small working replacement for NGUI's tweeners: UITweener, TweenPosition, TweenScale, TweenColor, TweenAlpha.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[SerializeField] float factor;
	[SerializeField] bool forward = true;

	public float tweenFactor {
		get { return factor; }
	}

	/// <summary>
	/// Plays once with linear timing and no delay, curve or loop style, unlike NGUI's UITweener,
	/// which supports all of these.
	/// </summary>
	void Update() {
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor += forward ? step : -step;
		bool end = factor >= 1f || factor <= 0f;
		factor = Mathf.Clamp01(factor);
		Sample(factor);
		if (end) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Play(bool playForward = true) {
		forward = playForward;
		enabled = true;
	}

	public void PlayForward() {
		Play(true);
	}

	public void PlayReverse() {
		Play(false);
	}

	// 向きの始めの値に戻す
	public void ResetToBeginning() {
		factor = forward ? 0f : 1f;
		Sample(factor);
	}

	public abstract void SetStartToCurrentValue();

	public abstract void SetEndToCurrentValue();

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) {
		transform.localPosition = Vector3.Lerp(from, to, f);
	}

	public override void SetStartToCurrentValue() {
		from = transform.localPosition;
	}

	public override void SetEndToCurrentValue() {
		to = transform.localPosition;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) {
		transform.localScale = Vector3.Lerp(from, to, f);
	}

	public override void SetStartToCurrentValue() {
		from = transform.localScale;
	}

	public override void SetEndToCurrentValue() {
		to = transform.localScale;
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float f) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) {
			w.color = Color.Lerp(from, to, f);
		}
	}

	public override void SetStartToCurrentValue() {
		UIWidget w = GetComponent<UIWidget>();
		from = w != null ? w.color : from;
	}

	public override void SetEndToCurrentValue() {
		UIWidget w = GetComponent<UIWidget>();
		to = w != null ? w.color : to;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float f) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) {
			w.alpha = from + (to - from) * f;
		}
	}

	public override void SetStartToCurrentValue() {
		UIWidget w = GetComponent<UIWidget>();
		from = w != null ? w.alpha : from;
	}

	public override void SetEndToCurrentValue() {
		UIWidget w = GetComponent<UIWidget>();
		to = w != null ? w.alpha : to;
	}
}

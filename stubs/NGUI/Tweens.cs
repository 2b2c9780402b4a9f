// Stand-in for the NGUI kit: tweens. A tweener moves its factor between 0 and 1 each Update, on
// scaled or unscaled time; on reaching the end it disables itself and then runs a copy of its
// finished handlers, so a handler may clear the list and start the tween again.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float delay;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	float direction = 1f;
	float delayLeft;
	bool delayStarted;

	public void PlayForward() {
		Play(1f);
	}

	public void PlayReverse() {
		Play(-1f);
	}

	void Play(float direction) {
		this.direction = direction;
		delayStarted = false;
		enabled = true;
	}

	/// <summary>
	/// Back to the start of the current direction, with the delay to run again.
	/// </summary>
	public void ResetToBeginning() {
		delayStarted = false;
		factor = direction > 0f ? 0f : 1f;
		Sample();
	}

	void Update() {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!delayStarted) {
			delayStarted = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f) {
			delayLeft -= dt;
			return;
		}
		factor = Mathf.Clamp01(factor + direction * (duration > 0f ? dt / duration : 1f));
		Sample();
		if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f)) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	void Sample() {
		OnUpdate(animationCurve.Evaluate(factor));
	}

	protected abstract void OnUpdate(float value);
}

/// <summary>
/// Colours the widget on its object.
/// </summary>
public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float value) {
		UIWidget widget = GetComponent<UIWidget>();
		if (widget) {
			widget.color = Color.Lerp(from, to, value);
		}
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float value) {
		transform.localPosition = Vector3.LerpUnclamped(from, to, value);
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float value) {
		transform.localScale = Vector3.LerpUnclamped(from, to, value);
	}
}

/*
 * Adds a TweenScale at Start that animates from the current scale plus the from offset back to the
 * current scale, and replays it on each later enable.
 */
using UnityEngine;
using System.Collections;

public class TweenScaleAssistant : MonoBehaviour {

	public Vector3 from;

	public float duration;

	public float startDelay;

	public AnimationCurve animationCurve;

	private TweenScale tween;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(Calculate());
	}

	void OnEnable() {
		Play ();
	}

	IEnumerator Calculate() {
		tween = gameObject.AddComponent<TweenScale> ();

		// For example, scale (1,1,1) with from (0.5,0.5,0) starts the tween at (1.5,1.5,1).
		tween.from = from + transform.localScale;

		tween.to = transform.localScale;

		tween.duration = duration;

		tween.delay = startDelay;

		tween.animationCurve = animationCurve;

		tween.ResetToBeginning ();

		yield return null;

		Play ();
	}

	void Play() {
		// The first OnEnable runs before Start, so tween is unset then and Calculate plays it a
		// frame later.
		if (tween) {
			tween.ResetToBeginning ();
			tween.PlayForward ();
		}
	}
}

using UnityEngine;
using System.Collections;

// Para asistir a los que no saben usar el Tween Color.
// Arma el componente y lo prepara, y hasta el final lo ejecuta.
public class TweenColorAssistant : MonoBehaviour {
	public Color from;
	public Color to;
	
	public float duration;
	public float startDelay; // no se lo aplica, es meramente descriptivo por supuesto, esos se lo pasa al Tween Color
	
	public AnimationCurve animationCurve;
	
	private TweenColor tween;
	
	private void Start () {
		StartCoroutine(Calculate());
	}
	
	private void OnEnable () {
		Play();
	}
	
	/// <summary>
	/// The tween is created at runtime from the inspector values. On its first enable it does not
	/// exist yet, so that Play does nothing and the call after one frame starts it.
	/// </summary>
	private IEnumerator Calculate () {
		tween = gameObject.AddComponent<TweenColor>();
		
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		tween.delay = startDelay;
		tween.animationCurve = animationCurve;
		
		// Resetting puts the colour at from before the one-frame wait, so it does not show its
		// current colour first.
		tween.ResetToBeginning();
		
		// hasta el frame siguiente
		yield return null;
		
		Play();
	}
	
	private void Play () {
		if(tween) {
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
}

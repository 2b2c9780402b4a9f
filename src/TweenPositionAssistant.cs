using UnityEngine;
using System.Collections;

// Para asistir a los que no saben usar el Tween Position.
// Arma el componente y lo prepara, y hasta el final lo ejecuta.
public class TweenPositionAssistant : MonoBehaviour {
	public Vector3 from;
	
	public float duration;
	public float startDelay; // no se lo aplica, es meramente descriptivo por supuesto, esos se lo pasa al Tween Position
	
	public AnimationCurve animationCurve;
	
	private TweenPosition tween;
	
	private void Start () {
		StartCoroutine(Calculate());
	}
	
	private void OnEnable () {
		Play();
	}
	
	/// <summary>
	/// Slides from an offset of from back to the object's position at Start, and plays again from
	/// that same spot on each enable.
	/// </summary>
	private IEnumerator Calculate () {
		tween = gameObject.AddComponent<TweenPosition>();
		
		// For example, a local position of (0,100,0) with from (0,-50,0) tweens from (0,50,0) to
		// (0,100,0).
		tween.from = (from + transform.localPosition);
		tween.to = transform.localPosition;
		tween.duration = duration;
		tween.delay = startDelay;
		tween.animationCurve = animationCurve;
		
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

/*
 * Activates every tween object in the list when this component is enabled and deactivates them all
 * when it is disabled.
 */
using UnityEngine;

public class UIHelper : MonoBehaviour {

	[SerializeField]
	private UITweener[] tweens;

	private bool firstTime;

	void Awake() {
		firstTime = false;
	}

	void OnEnable () {
		if (!firstTime) {
			for (int i = 0; i < tweens.Length; i++) {
				tweens[i].gameObject.SetActive(true);
			}
			firstTime = false;
		}
	}

	void OnDisable() {
		for (int i = 0; i < tweens.Length; i++) {
			tweens[i].gameObject.SetActive(false);
		}
	}
}

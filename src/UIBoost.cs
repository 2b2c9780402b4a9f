/*
 * Switches the boost panel between a reward-video offer and a boost-active look, driven by
 * BoostManager's state-change event.
 */
using UnityEngine;

public class UIBoost : MonoBehaviour {

	[SerializeField]
	private UIButton btShowVideo;

	[SerializeField]
	private UISprite btBoostEnabled;

	[SerializeField]
	private TweenScale twPlay;

	[SerializeField]
	private TweenColor twBoostText;

	[SerializeField]
	private UISprite spShowVideo;

	[SerializeField]
	private UILabel lbBoostText;

	[SerializeField]
	private Color defaultColor;

	[SerializeField]
	private Color boostEnabledColor;

	void Start() {
		// Starts in the not-boosted layout until BoostManager reports a change.
		UpdateUI (false);
		BoostManager.instance.OnBoostStateChanged += OnBoostStateChanged;
	}

	void OnDestroy() {
		// Skips unsubscribing when the manager is already gone.
		if (BoostManager.instance) {
			BoostManager.instance.OnBoostStateChanged -= OnBoostStateChanged;
		}
	}

	public void ShowVideo() {
        if (Ads.instance) {
			Ads.instance.ShowVideoReward();
		}
	}

	/// <summary>
	/// With boost on, the video button, its sprite and both tweens are off, the enabled badge shows
	/// and the label takes boostEnabledColor.
	/// </summary>
	void UpdateUI(bool boostEnabled) {
		btShowVideo.enabled = !boostEnabled;
		spShowVideo.gameObject.SetActive (!boostEnabled);

		btBoostEnabled.gameObject.SetActive (boostEnabled);

		twBoostText.enabled = !boostEnabled;
		twPlay.enabled = !boostEnabled;

		lbBoostText.color = boostEnabled ? boostEnabledColor : defaultColor;
	}

	void OnBoostStateChanged(bool enabled) {
        UpdateUI(enabled);
	}
}

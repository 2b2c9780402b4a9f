/*
 * Main-menu button handlers that forward to the ad, billing, sharing and game-service singletons.
 * The boost panel is shown only when a reward video is ready.
 */
using System.Collections;
using UnityEngine;

public class UIMainMenu : MonoBehaviour {

	private UIBoost uiBoost;

	void Awake() {
		// FindObjectOfType returns only active objects, so UIBoost must be active when this Awake
		// runs.
		uiBoost = FindObjectOfType<UIBoost> ();
    }

	void OnEnable() {
		bool videoRewardReady = Ads.instance.UnityAdsVideoRewardReady ();
		if (videoRewardReady) {
			uiBoost.gameObject.SetActive (true);
		} else {
			uiBoost.gameObject.SetActive (false);
			// If no video is ready, the panel stays hidden and is checked once more after three
			// seconds.
			StartCoroutine ("WaitAndCheckVideoIsReady");
		}
    }

	private IEnumerator WaitAndCheckVideoIsReady() {
		yield return new WaitForSeconds (3);
        bool videoRewardReady = Ads.instance.UnityAdsVideoRewardReady();        
		uiBoost.gameObject.SetActive (videoRewardReady);
	}

	void OnDisable() {
		// Stops the pending recheck by the same name used to start it.
		StopCoroutine("WaitAndCheckVideoIsReady");
    }

    public void PlayGame() {
		GameManager.instance.StartNewGame ();
    }

	public void GoToMoreApps() {
		SharingManager.instance.GoToPublisherPage ();
    }

	public void PurchaseNoAds() {
		Billing.instance.PurchaseProduct (Billing.Products.RemoveAds);
    }       

	public void OpenLeaderboards() {
		GameServices.instance.ShowLeaderboardsUI ();
    }

	public void OpenAchievements() {
		GameServices.instance.ShowAchievementsUI ();
    }

    public void ShareApp()
    {
        SharingManager.instance.ShareAppLink();
    }

    public void RateUs()
    {
        SharingManager.instance.RateApp();
    }

}

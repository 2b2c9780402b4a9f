/*
 * Handles the app's outward actions: a native share sheet with a link and text (optionally with a
 * screenshot), and the app's or publisher's store page. Each action logs an analytics event. When
 * a share sheet finishes, the first-share achievement is reported.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class SharingManager : Singleton<SharingManager> {
	/// <summary>
	/// The market: scheme is handled by the Android store app.
	/// </summary>
	private const string APP_MARKET_LINK = "market://details?id=com.valmetix.evilcar";
	private const string PUB_MARKET_LINK = "market://search?q=pub:Valmetix";
	private const string APP_SHARE_MENU_LINK = "https://links.example/share-menu";
	private const string APP_SHARE_CONTINUE_LINK = "https://links.example/share-score";

	public void ShareAppLink () {
		ShareSheet shareSheet = new ShareSheet();
		shareSheet.URL = APP_SHARE_MENU_LINK;
		shareSheet.Text = "Play Free Now!";
		
		// Show share sheet
		NPBinding.Sharing.ShowView(shareSheet, OnFinished);
		
		// The event is sent right after the sheet is shown, before the user completes or cancels
		// it.
		Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_SHARING_APP);
	}
	
	public void RateApp () {
		Application.OpenURL(APP_MARKET_LINK);
		
		Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_RATE_US);
	}
	
	public void GoToPublisherPage () {
		Application.OpenURL(PUB_MARKET_LINK);
		
		Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_MORE_GAMES);
	}

	public void ShareScreenshot () {
		ShareSheet shareSheet = new ShareSheet();
		shareSheet.URL = APP_SHARE_CONTINUE_LINK;
		shareSheet.Text = "My score in \"Evil Car: Apocalypse\"\nPlay Free Now!";
		shareSheet.AttachScreenShot();
		// Anchors the sheet at the last touch on platforms that present it as a popover.
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		
		// Show share sheet
		NPBinding.Sharing.ShowView(shareSheet, OnFinished);
		
		Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_SHARING_SCORE);
	}
	
	/// <summary>
	/// The result value is not inspected, so any completion reports the achievement.
	/// </summary>
	private void OnFinished (eShareResult result) {
		Debug.Log("App shared");
		Singleton<GameServices>.instance.ReportAchievementProgress(GameServices.Achievements.FIRSTSHARE, 100.0f);
	}
}

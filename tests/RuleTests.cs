/*
 * Drives the game through the GameTest harness and checks rules behind score saving, leaderboards,
 * continues, achievements, ads, billing, pause and difficulty. Each test starts a fresh session
 * with Start, which can take a preferences file path. It then mixes scripted input commands given
 * to Run with direct calls on the singleton managers. Results are checked against the rendered
 * Screen text or by counting lines in the logged output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest {
	[Fact]
	public void BestScoreSurvivesARetryAndAWeakerRun() {
		Start();
		Play();
		Run("wait 3");
		Crash();
		int best = CurrentScore.total;
		// This scripted retry run must end below best, as checked next, so the menu can only show
		// best if a weaker run does not replace it.
		Run("wait 1.1", "press retry", "wait 0.7", "touch left", "wait 0.7", "release");
		Until(() => State == GameState.Dead);
		Assert.True(CurrentScore.total < best);
		Run("wait 1.1", "press menu", "wait 1.2");
		// The trailing comma pins the whole number, so a best of 12 cannot match a label reading
		// 120.
		Assert.Contains("labels=[BestScore=" + best + ",", Screen);
	}

	[Fact]
	public void SavedBestScoreReachesTheLeaderboardAtSignIn() {
		string prefs = Path.GetTempFileName();
		// GetTempFileName creates the file, so deleting it leaves a unique path with no saved
		// preferences and the first session starts empty.
		File.Delete(prefs);
		Start(prefs);
		Crash();
		int best = CurrentScore.total;
		// The second Start on the same path must load the best that the first session saved, since
		// the leaderboard line must carry it.
		Start(prefs);
		File.Delete(prefs);
		Assert.Contains("leaderboard YOUR_LEADERBOARD_SCORE_ID (ALL_TIME): " + best, RunAndRead("press leaderboards"));
	}

	[Fact]
	public void ScoreTextFormAndMalformedSavedScores() {
		Score score = new Score("12;3;15");
		Assert.Equal("12;3;15", score.ToString());
		// SetTotalScore sums the parts, 12+3+15=30, and IsBetterThan still holds against a score
		// whose parts sum to 31.
		score.SetTotalScore(true);
		Assert.Equal(30, score.total);
		Assert.True(score.IsBetterThan(new Score("1;1;29")));
		// Two parts give a total of 0 without throwing, while non-numeric parts throw.
		Assert.Equal(0, new Score("12;3").total);
		Assert.Throws<FormatException>(() => new Score("a;b;c"));
		string prefs = Path.GetTempFileName();
		// The line is a tab-separated key and URL-encoded value, and %3B decodes to ';', so the
		// stored best is the two-part "12;3", which loads as 0.
		File.WriteAllText(prefs, "bestScore\t12%3B3\n");
		Start(prefs);
		File.Delete(prefs);
		Assert.Contains("labels=[BestScore=0,", Screen);
	}

	[Fact]
	public void ContinuePriceRepeatsTheLastCost() {
		Start();
		EconomyManager.instance.AddCurrencyAmount(20);
		Crash();
		// With five continues already used, the screen shows a cost of 10, and paying it leaves 10
		// coins and raises the count to 6.
		GameManager.instance.usedContinues = 5;
		Run("wait 1.1");
		Assert.Contains("ContinueCost=10]", Screen);
		Run("press continue");
		Assert.Equal(10, Coins);
		Assert.Equal(6, GameManager.instance.usedContinues);
	}

	[Fact]
	public void KillAchievementsAreReportedOnceAtEachThreshold() {
		Start();
		Play();
		// After 1000 direct kill updates, each threshold achievement must appear exactly once, so
		// later kills never repeat a report.
		for (int i = 0; i < 1000; i++) {
			ScoreManager.instance.UpdateCurrentZombies();
		}
		foreach (int kills in new[] { 10, 50, 100, 250, 500, 1000 }) {
			Assert.Equal(1, Count("achievement YOUR_ACHIEVEMENT_KILL" + kills + "_ID at 100%"));
		}
	}

	[Fact]
	public void AdsShowOnEveryThirdExitEveryFourthContinueAndEveryPauseExit() {
		Start();
		GameStateManager states = GameStateManager.instance;
		// Each Dead then exit pair counts as one exit, and no ad may show before the third.
		foreach (GameState exit in new[] { GameState.Menu, GameState.Retry, GameState.Menu }) {
			Assert.Equal(0, Count("ShowAds"));
			states.SetGameState(GameState.Dead);
			states.SetGameState(exit);
		}
		Assert.Equal(1, Count("ShowAds"));
		// Four Dead-to-Game continues keep the count at 1 until the fourth one brings it to 2.
		for (int i = 0; i < 4; i++) {
			Assert.Equal(1, Count("ShowAds"));
			states.SetGameState(GameState.Dead);
			states.SetGameState(GameState.Game);
		}
		Assert.Equal(2, Count("ShowAds"));
		// Leaving a pause for the menu shows an ad by itself, making 3.
		states.SetGameState(GameState.Pause);
		states.SetGameState(GameState.Menu);
		Assert.Equal(3, Count("ShowAds"));
	}

	[Fact]
	public void AdsFallBackBetweenAdMobAndUnityAds() {
		Start();
		AdsController controller = Component<AdsController>("AdsController");
		// With Unity Ads not ready, all five calls use AdMob, and the not-ready event is logged
		// only once.
		Advertisement.placementsReady = false;
		for (int i = 0; i < 5; i++) {
			controller.ShowAds();
		}
		Assert.Equal(5, Count("[AdMob] interstitial"));
		Assert.Equal(1, Count("[Analytics] adsNoReady.UnityAds"));
		Advertisement.placementsReady = true;
		// With AdMob not filling, one of the next two calls still logs an AdMob interstitial and
		// the other falls back to the Unity video.
		MobileAds.fills = false;
		controller.ShowAds();
		controller.ShowAds();
		Assert.Equal(6, Count("[AdMob] interstitial"));
		Assert.Equal(1, Count("[Analytics] adsNoReady.Admob"));
		Assert.Equal(1, Count("[Unity Ads] showing 'video'"));
	}

	[Fact]
	public void BillingForwardsOnlyVerifiedPurchasesAndMapsUnknownProductsToNone() {
		Start();
		List<string> results = new List<string>();
		Billing.instance.OnProductPurchaseFinished += (product, result) => results.Add(product + " " + result);
		Billing.instance.OnProductRestored += product => results.Add(product + " restored");
		// The paid answer is not yet set, so this purchase logs an error and raises no event.
		Billing.instance.PurchaseProduct(Billing.Products.RemoveAds);
		Assert.Empty(results);
		Assert.Contains("Error: [Billing] Error purchasing billing product", Output);
		NPBinding.Billing.AnswerPaid();
		// An unknown product id is reported as None and leaves ads enabled.
		NPBinding.Billing.BuyProduct(NPBinding.Billing.GetStoreProduct("another.product"));
		Assert.Equal(new[] { "None Purchased" }, results);
		Assert.True(Ads.instance.adsEnabled);
		// The first purchase reports Purchased and disables ads, and the second is reported as
		// restored.
		Billing.instance.PurchaseProduct(Billing.Products.RemoveAds);
		Billing.instance.PurchaseProduct(Billing.Products.RemoveAds);
		Assert.Equal(new[] { "None Purchased", "RemoveAds Purchased", "RemoveAds restored" }, results);
		Assert.False(Ads.instance.adsEnabled);
	}

	[Fact]
	public void PauseDuringSlowMotionEndsItAndResumesAtFullSpeed() {
		Start();
		Play();
		// The first coin starts slow motion, so the time scale is below 1 shortly after.
		Until(() => Coins == 1);
		Run("wait 0.2");
		Assert.True(Time.timeScale < 1f);
		Run("press pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(35f, Camera.main.fieldOfView);
		Run("wait 1", "press resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, Component<AudioSource>("gameMusic").pitch);
		// Two more seconds still give full speed, so the slow motion ended by the pause does not
		// come back.
		Run("wait 2");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void DifficultyRisesAtEachThresholdAndStaysAtTheLastLevel() {
		Start();
		Play();
		List<ScenarioSection.Dificulty> levels = new List<ScenarioSection.Dificulty>();
		// Across seven sections the level rises every two sections and stays at the last one, with
		// the game still running.
		for (int i = 0; i < 7; i++) {
			PassSection();
			Run("wait 0.2");
			levels.Add(scene.scenario.currentDificulty);
		}
		Assert.Equal(GameState.Game, State);
		Assert.Equal(new[] {
			ScenarioSection.Dificulty.PlainAndZombies, ScenarioSection.Dificulty.PlainAndZombies,
			ScenarioSection.Dificulty.ObstaclesAndZombies, ScenarioSection.Dificulty.ObstaclesAndZombies,
			ScenarioSection.Dificulty.HardcoreObstaclesAndZombies, ScenarioSection.Dificulty.HardcoreObstaclesAndZombies,
			ScenarioSection.Dificulty.HardcoreObstaclesAndZombies }, levels);
	}
}

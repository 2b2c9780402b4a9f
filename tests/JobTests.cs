/*
 * Each fact loads the scene through GameTest, drives it with text commands (press, touch, release,
 * wait) and single frames, then checks the printed screen line, component state, private fields
 * read by reflection and the lines the service classes write to the console. Most facts begin with
 * Start, which loads and waits two seconds for the main menu, and Crash and PassSection move a run
 * forward without steering by hand. Service calls leave console lines, so asserting on Output
 * checks which calls the game made. The facts share static singletons and the redirected console,
 * which is why the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, played through the example's scene.
/// </summary>
public class JobTests : GameTest {
	[Fact]
	public void StartShowsMenuAfterOneSecondWithServicesReady() {
		// Loads without Start's two-second wait so the fade can be seen before the menu appears.
		scene = Scene.Load();
		Run("wait 0.9");
		Assert.Contains("state=Menu panels=[Fade] labels=[]", Screen);
		Run("wait 1.1");
		Assert.Contains("state=Menu panels=[MainMenu] labels=[BestScore=0, Coins=0, BoostText=x2] timeScale=1", Screen);
		Assert.EndsWith("difficulty=Plain", Screen);
		Assert.InRange(CarZ, 15f, 25f);
		Assert.True(Component<AudioSource>("menuMusic").isPlaying);
		Assert.Equal("Default", scene.mixer.currentSnapshot.name);
		// Startup signs in to game services, asks the store for products and restores purchases,
		// finding none because a fresh Billing has bought nothing, and starts both ad networks.
		Assert.True(GameServices.instance.IsAuthenticate());
		Assert.Contains("[Billing] products requested", Output);
		Assert.Contains("[Billing] restore found 0 purchase(s)", Output);
		Assert.Contains("[Unity Ads] initialized", Output);
		Assert.Contains("banner YOUR_ADMOB_BANNER_UNIT_ID loaded and shown", Output);
	}

	[Fact]
	public void PlayStartsARunOnTheNextFrame() {
		Start();
		Run("press play");
		// Pressing play alone leaves the state at Menu; the switch to Game happens within the
		// following frame.
		Assert.Equal(GameState.Menu, State);
		Host.Frame(1f / 60f);
		Assert.Equal(GameState.Game, State);
		// The first run reports the first-play achievement as complete, and the road switches to
		// the difficulty that adds zombies.
		Assert.Contains("achievement YOUR_ACHIEVEMENT_FIRSTPLAY_ID at 100%", Output);
		Assert.Contains("state=Game panels=[Game] labels=[Distance=0, Zombies=0]", Screen);
		Assert.EndsWith("difficulty=PlainAndZombies", Screen);
	}

	[Fact]
	public void TouchSteersFasterWhileHeldAndDecaysAfterRelease() {
		Start();
		Play();
		CarOrientation orientation = scene.car.GetComponent<CarOrientation>();
		Run("touch left", "wait 0.1");
		// Rotation speed sampled after 0.1 s of holding must be lower than after 0.5 s, showing it
		// ramps up while the touch is held.
		float early = orientation.currentRotationSpeed;
		Run("wait 0.4");
		Assert.True(orientation.currentRotationSpeed > early);
		Assert.InRange(scene.car.transform.eulerAngles.y, 200f, 330f);
		Assert.InRange(Component<Transform>("WheelFL").localRotation.eulerAngles.y, 170f, 179.9f);
		// A left touch drifts the right-side particles and plays exactly one drift sound.
		Assert.True(Component<ParticleSystem>("DriftRight").emission.enabled);
		Assert.False(Component<ParticleSystem>("DriftLeft").emission.enabled);
		Assert.Single(Field<List<FXSource>>(scene.fx, "activeFXSources"), s => s.source.clip.name == "drift");
		// Half a second after release the rotation speed is exactly zero and the front wheel is
		// straight within a tenth of a degree.
		Run("release", "wait 0.5");
		Assert.Equal(0f, orientation.currentRotationSpeed);
		Assert.False(Component<ParticleSystem>("DriftRight").emission.enabled);
		Assert.InRange(Component<Transform>("WheelFL").localRotation.eulerAngles.y, 179.9f, 180.1f);
	}

	[Fact]
	public void DistanceAddsWholeUnitsOfTravelInEachRun() {
		Start();
		Play();
		// A first run and a return to the menu come before the measured run, so the check covers a
		// distance counter that restarts with each run.
		Run("wait 2", "press pause", "press menu", "wait 1");
		Play();
		float startZ = CarZ;
		Run("wait 5");
		// Distance counts whole units and may lag the truncated travel by at most one: moving
		// 112.7 gives travelled 112, so the score's distance must be 111 or 112.
		int travelled = (int)(CarZ - startZ);
		Assert.InRange(travelled - CurrentScore.distance, 0, 1);
		Assert.Contains("Distance=" + CurrentScore.distance + ",", Screen);
	}

	[Fact]
	public void RoadIsRecycledAheadAndTheWorldMovesBackEveryHundredSections() {
		Start();
		// The car starts between z 15 and 25, and each pass snaps it to the next multiple of 80,
		// so 99 passes put it at 99 × 80 = 7920.
		for (int i = 0; i < 99; i++) {
			PassSection();
		}
		Assert.True(CarZ > 7900f);
		List<float> ahead = ActiveSections.Select(s => s.transform.localPosition.z).OrderBy(z => z).ToList();
		Assert.Equal(new[] { 7840f, 7920f, 8000f }, ahead);
		// The hundredth pass would reach 8000; instead everything shifts back by 8000, leaving the
		// car near 0 and the sections at -80, 0 and 80.
		PassSection();
		Assert.InRange(CarZ, 0f, 1f);
		Assert.Equal(new[] { -80f, 0f, 80f }, ActiveSections.Select(s => s.transform.localPosition.z).OrderBy(z => z));
		// No run has started, so every live section keeps the Plain difficulty the menu uses.
		Assert.All(ActiveSections, s => Assert.Equal(ScenarioSection.Dificulty.Plain, s.difficulty));
	}

	[Fact]
	public void ZombiesFollowTheDetectedCarAndDieWhenHit() {
		Start();
		Play();
		Zombie side = null;
		// Until re-evaluates the query each frame and keeps the match in side, so later lines act
		// on that same zombie.
		Until(() => (side = Zombies.FirstOrDefault(z => z.name == "ZombieLeft" && z.followingCar)) != null);
		Assert.True(side.GetComponentInChildren<Animator>().GetBool("walking"));
		float x = side.transform.position.x;
		Run("wait 0.5");
		Assert.True(side.transform.position.x > x);
		// It stops following without dying, so following the car alone does not kill it.
		Until(() => !side.followingCar);
		Assert.False(side.isDead);
		// The zombie named plain Zombie is the one the car hits on this road; its death turns on
		// its blood particles and counts one zombie in the score.
		Zombie hit = Zombies.First(z => z.name == "Zombie");
		Until(() => hit.isDead);
		Assert.True(Field<GameObject>(hit, "bloodParticles").activeSelf);
		Assert.Equal(1, CurrentScore.zombies);
		Run("wait 0.1");
		Assert.Contains("Zombies=1]", Screen);
		Zombie follower = null;
		Until(() => (follower = Zombies.FirstOrDefault(z => z.followingCar)) != null);
		// Deactivating a follower's section must leave no subscription from it on the private
		// static OnCarDestroyed event; the null-coalescing covers an event with no subscribers
		// left, which reads as null.
		follower.transform.parent.gameObject.SetActive(false);
		Delegate handlers = (Delegate)typeof(CarDestruction).GetField("OnCarDestroyed", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.DoesNotContain(follower, (handlers?.GetInvocationList() ?? new Delegate[0]).Select(d => d.Target));
	}

	[Fact]
	public void BonusZombieGivesACoinAndTwoSecondsOfSlowMotion() {
		Start();
		Play();
		// The first coin of a run comes from the bonus zombie, which is dead by then.
		Until(() => Coins == 1);
		Zombie bonus = Zombies.First(z => z.name == "ZombieBonus" && z.isDead);
		Run("wait 0.2");
		Assert.True(Field<Transform>(bonus, "starCurrency").localPosition.y > 0f);
		// Slow motion lowers time scale, music pitch and field of view together; at 0.2 + 1.6 =
		// 1.8 s it is still on, and at 2.1 s time and pitch are back to 1.
		Assert.InRange(Time.timeScale, 0.1f, 0.9f);
		Assert.InRange(Component<AudioSource>("gameMusic").pitch, 0.1f, 0.9f);
		Assert.InRange(Camera.main.fieldOfView, 29f, 35f);
		Run("wait 1.6");
		Assert.True(Time.timeScale < 1f);
		Run("wait 0.3");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, Component<AudioSource>("gameMusic").pitch);
	}

	[Fact]
	public void TouchingADeadZombieTintsDriftAndDustForTheirDurations() {
		Start();
		Play();
		Until(() => CurrentScore.zombies == 1);
		Run("wait 0.1");
		ParticleSystem drift = Component<ParticleSystem>("DriftLeft"), dust = Component<ParticleSystem>("DustLeft");
		// Right after the first kill, drift starts at 0.6 red and dust at 0.4; drift is white
		// again within 3 s while dust is still tinted, so the dust tint lasts longer.
		Assert.Equal(new Color(0.6f, 0f, 0f), drift.startColor);
		Assert.Equal(new Color(0.4f, 0f, 0f), dust.startColor);
		Until(() => drift.startColor == Color.white, 3f);
		Assert.Equal(new Color(0.4f, 0f, 0f), dust.startColor);
	}

	[Fact]
	public void CrashWrecksTheCarAndShowsTheScore() {
		Start();
		Crash();
		// The explosion shows and the car mesh hides at once, the wreck only after a further 0.1
		// s.
		Assert.True(scene.Find("Explosion").activeSelf);
		Assert.False(scene.Find("Mesh").activeSelf);
		Run("wait 0.1");
		Assert.True(scene.Find("Wreck").activeSelf);
		Score score = CurrentScore;
		// Without boost the total is distance plus zombies, and a first crash makes it the best
		// score, which goes to the leaderboard and to analytics.
		Assert.Equal(score.distance + score.zombies, score.total);
		Assert.Equal(score.total, ScoreManager.instance.GetBestScore().total);
		Assert.Contains("score " + score.total + " reported to YOUR_LEADERBOARD_SCORE_ID", Output);
		Assert.Contains("[Analytics] gameEnded {totalScore: " + score.total, Output);
		// The continue window is not up at the moment of death but is one second later.
		Assert.DoesNotContain("Continue", Screen);
		Run("wait 1");
		Assert.Contains("panels=[Continue] labels=[ScoreDistance=" + score.distance + ", ScoreZombies=" + score.zombies + ", TotalScore=" + score.total, Screen);
		Assert.True(Component<AudioSource>("deadMusic").isPlaying);
	}

	[Fact]
	public void ContinueSpendsCoinsAndGivesThreeSecondsOfPeace() {
		Start();
		// Coins are added before the handler subscribes, so changes records only what the continue
		// spends.
		EconomyManager.instance.AddCurrencyAmount(4);
		List<int> changes = new List<int>();
		EconomyManager.instance.OnCurrencyAmountChanged += (amount, diff) => changes.Add(diff);
		Crash();
		Run("wait 1.1", "press continue");
		Assert.Equal(GameState.Game, State);
		Assert.Equal(3, Coins);
		// changes holds a single 1 while coins fall from 4 to 3, so the handler's second argument
		// here is the cost, not a signed change.
		Assert.Equal(new[] { 1 }, changes);
		Assert.True(scene.car.GetComponent<CarPeaceTime>().PeaceIsRunning());
		// Peace time makes physics ignore the car against both obstacle and zombie layers; after
		// 3.2 s the obstacle pair collides again and the run goes on.
		Assert.True(Physics.GetIgnoreLayerCollision(Scene.CarLayer, Scene.ObstacleLayer));
		Assert.True(Physics.GetIgnoreLayerCollision(Scene.CarLayer, Scene.ZombieLayer));
		Run("wait 3.2");
		Assert.False(scene.car.GetComponent<CarPeaceTime>().PeaceIsRunning());
		Assert.False(Physics.GetIgnoreLayerCollision(Scene.CarLayer, Scene.ObstacleLayer));
		Assert.True(scene.Find("Mesh").activeSelf);
		Assert.Equal(GameState.Game, State);
	}

	[Fact]
	public void ContinueWithTooFewCoinsIsGreyedAndTheMenuButtonPulses() {
		Start();
		Crash();
		// With no coins the continue button refuses the press and the state stays Dead; the cost
		// shows red and its label grey.
		Run("wait 1.1", "press continue");
		Assert.Contains("button continue takes no press", Output);
		Assert.Equal(GameState.Dead, State);
		Assert.Equal(Color.red, Component<UILabel>("ContinueCost").color);
		Assert.Equal(Color.grey, Component<UILabel>("ContinueLabel").color);
		Run("wait 1.1");
		Assert.True(Field<UITweener>(Component<UIMenuButtonEmphasis>("WindowMenu"), "tween").enabled);
	}

	[Fact]
	public void RetryRebuildsTheRoadAndStartsANewRun() {
		Start();
		// Boost is pressed before play; after the retry it must be off.
		Run("press boost");
		Play();
		// Unlike Crash, this waits until the car is behind z -33 and then holds left until death,
		// so the touch is still held when the car dies.
		Run("touch left", "wait 0.7", "release");
		Until(() => CarZ < -33f);
		Run("touch left");
		Until(() => State == GameState.Dead);
		Run("release", "wait 1.1", "press retry");
		// Retry does not switch at once: the state stays Dead, passes through Retry to Game by 0.6
		// s, and rotation speed is reset even though the touch was held at death.
		Assert.Equal(GameState.Dead, State);
		Run("wait 0.6");
		Assert.Equal(0f, scene.car.GetComponent<CarOrientation>().currentRotationSpeed);
		Assert.Contains("state Dead -> Retry", Output);
		Assert.Equal(GameState.Game, State);
		Assert.False(BoostManager.instance.BoostEnabled());
		Assert.InRange(CarZ, 0f, 1f);
		Assert.Equal(0, CurrentScore.total);
		// The fade panel still covers the game panel here and is gone one second later.
		Assert.Contains("panels=[Game, Fade] labels=[Distance=0, Zombies=0]", Screen);
		Run("wait 1");
		Assert.DoesNotContain("Fade", Screen);
	}

	[Fact]
	public void MenuFromTheContinueWindowShowsTheNewBestScore() {
		Start();
		Crash();
		int total = CurrentScore.total;
		Run("wait 1.1", "press menu", "wait 1.2");
		Assert.Contains("state=Menu panels=[MainMenu] labels=[BestScore=" + total + ",", Screen);
		Assert.EndsWith("difficulty=Plain", Screen);
		Assert.InRange(CarZ, 0f, 15f);
		// The first menu return shows no interstitial; after two more crash-and-menu rounds it has
		// been shown exactly once.
		Assert.DoesNotContain("interstitial", Output);
		for (int i = 0; i < 2; i++) {
			Crash();
			Run("wait 1.1", "press menu", "wait 1.2");
		}
		Assert.Equal(1, Count("[AdMob] interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown"));
		// The continue button must be subscribed to the state-change event once, however many
		// times its window has opened.
		Delegate handlers = Field<Delegate>(GameStateManager.instance, "OnGameStateChanged");
		Assert.Single(handlers.GetInvocationList(), d => d.Target is UIContinueButton);
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresIt() {
		Start();
		Play();
		Run("wait 1", "press pause");
		float z = CarZ;
		Run("wait 1");
		// With time scale 0 the car does not move at all while paused, and the music and engine
		// sound stop.
		Assert.Equal(z, CarZ);
		Assert.Contains("state=Pause panels=[Pause] labels=[PausedTitle=PAUSED] timeScale=0", Screen);
		Assert.False(Component<AudioSource>("gameMusic").isPlaying);
		Assert.False(Field<FXSource>(scene.car.GetComponent<CarMovement>(), "engineAudio").source.isPlaying);
		Run("press resume", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(CarZ > z + 5f);
		// Leaving from pause to menu shows an interstitial and puts time scale back to 1, and the
		// distance stops growing afterwards.
		Run("press pause", "press menu", "wait 0.6");
		Assert.Contains("state Pause -> Menu", Output);
		Assert.Contains("[AdMob] interstitial", Output);
		Assert.Equal(1f, Time.timeScale);
		int distance = CurrentScore.distance;
		Run("wait 1");
		Assert.Equal(distance, CurrentScore.distance);
	}

	[Fact]
	public void BoostVideoDoublesTheScoreUntilMenu() {
		scene = Scene.Load();
		// With no ad ready at startup the boost button stays hidden, and once ads report ready it
		// shows within 3 s.
		Advertisement.placementsReady = false;
		Run("wait 2");
		Assert.False(scene.Find("Boost").activeSelf);
		Advertisement.placementsReady = true;
		Run("wait 3");
		Assert.True(scene.Find("Boost").activeSelf);
		// A skipped video grants nothing; only a finished one turns boost on, hides the video
		// prompt and colours the boost text (1, 0.8, 0).
		Advertisement.showResult = ShowResult.Skipped;
		Run("press boost");
		Assert.False(BoostManager.instance.BoostEnabled());
		Advertisement.showResult = ShowResult.Finished;
		Run("press boost");
		Assert.True(BoostManager.instance.BoostEnabled());
		Assert.False(scene.Find("ShowVideo").activeSelf);
		Assert.Equal(new Color(1f, 0.8f, 0f), Component<UILabel>("BoostText").color);
		Crash();
		// Boost doubles the total: 30 distance and 2 zombies give (30 + 2) × 2 = 64.
		Assert.Equal((CurrentScore.distance + CurrentScore.zombies) * 2, CurrentScore.total);
		Run("wait 1.1", "press menu", "wait 1");
		Assert.False(BoostManager.instance.BoostEnabled());
		// Pressing boost with no ad ready logs an analytics event instead of showing one.
		Advertisement.placementsReady = false;
		Run("press boost");
		Assert.Contains("[Analytics] adsNoReady.UnityAdsRewarded", Output);
	}

	[Fact]
	public void RemoveAdsIsRefusedUnlessTheStoreAnswersPaid() {
		Start();
		// Billing answers FAILED until AnswerPaid, so the first press leaves ads on.
		Run("press noads");
		Assert.Contains("store answered FAILED", Output);
		Assert.True(Ads.instance.adsEnabled);
		NPBinding.Billing.AnswerPaid();
		Run("press noads");
		Assert.False(Ads.instance.adsEnabled);
		Assert.False(Field<BannerView>(Ads.instance, "bannerView").visible);
		// RunAndRead returns only what this press printed, so earlier output cannot satisfy the
		// check.
		Assert.Contains("button noads is not on screen", RunAndRead("press noads"));
	}

	[Fact]
	public void LeaderboardsAndAchievementsShowWhatWasReported() {
		Start();
		Crash();
		Run("wait 1.1", "press menu", "wait 1.2");
		// The leaderboard keeps the highest reported score, so after one crash it must equal the
		// best score.
		Assert.Contains("leaderboard YOUR_LEADERBOARD_SCORE_ID (ALL_TIME): " + ScoreManager.instance.GetBestScore().total, RunAndRead("press leaderboards"));
		Assert.Contains("achievements: YOUR_ACHIEVEMENT_FIRSTPLAY_ID 100%", RunAndRead("press achievements"));
	}

	[Fact]
	public void SharingPrintsTheSheetsAndReportsTheFirstShare() {
		Start();
		// The menu share sheet goes out without a screenshot, and the score share after a crash
		// goes out with one.
		Assert.Contains("\"Play Free Now!\" https://links.example/share-menu without screenshot", RunAndRead("press share-app"));
		Assert.Contains("[Application] open market://details", RunAndRead("press rate"));
		Assert.Contains("[Application] open market://search", RunAndRead("press more-games"));
		Crash();
		Run("wait 1.1");
		string shared = RunAndRead("press share");
		Assert.Contains("https://links.example/share-score with screenshot", shared);
		Assert.Contains("[Analytics] scoreShared", shared);
		Assert.Contains("achievement YOUR_ACHIEVEMENT_FIRSTSHARE_ID at 100%", shared);
		// App share, rate and more-games each leave an analytics line somewhere in the whole
		// output.
		Assert.Contains("[Analytics] appShared", Output);
		Assert.Contains("[Analytics] rateUs", Output);
		Assert.Contains("[Analytics] moreGames", Output);
	}

	[Fact]
	public void AudioButtonMutesAndUnmutes() {
		Start();
		// Muting switches the mixer to its Mute snapshot, stops menu music and swaps the AudioOn
		// and AudioOff icons; a second press reverses it.
		Run("press audio");
		Assert.False(AudioManager.instance.IsAudioEnabled());
		Assert.Equal("Mute", scene.mixer.currentSnapshot.name);
		Assert.False(Component<AudioSource>("menuMusic").isPlaying);
		Assert.False(scene.Find("AudioOn").activeSelf);
		Assert.True(scene.Find("AudioOff").activeSelf);
		Run("press audio");
		Assert.Equal("Default", scene.mixer.currentSnapshot.name);
		Assert.True(Component<AudioSource>("menuMusic").isPlaying);
		Assert.True(scene.Find("AudioOn").activeSelf);
	}

	[Fact]
	public void BestScoreCoinsAudioAndAdsAreKeptAcrossStarts() {
		// GetTempFileName creates the file, so deleting it leaves a fresh path with no saved
		// preferences.
		string prefs = Path.GetTempFileName();
		File.Delete(prefs);
		Start(prefs);
		EconomyManager.instance.AddCurrencyAmount(7);
		Run("press audio");
		NPBinding.Billing.AnswerPaid();
		Run("press noads");
		Crash();
		int best = CurrentScore.total;
		// Loading again with the same file must bring back best score, coins, mute and the paid
		// no-ads state; the file is removed right after that load.
		Start(prefs);
		File.Delete(prefs);
		Assert.Contains("labels=[BestScore=" + best + ", Coins=7]", Screen);
		Assert.False(AudioManager.instance.IsAudioEnabled());
		Assert.False(Ads.instance.adsEnabled);
		Assert.False(scene.Find("NoAds").activeSelf);
	}

	[Fact]
	public void EffectsPoolGrowsWhenBusyAndShrinksBackToTen() {
		Start();
		List<FXSource> idle = Field<List<FXSource>>(scene.fx, "inactiveFXSources");
		// Start leaves nine sources idle, with one already active.
		Assert.Equal(9, idle.Count);
		// Twelve explosions use the nine idle sources and add three new ones, so 1 + 12 = 13 are
		// active.
		for (int i = 0; i < 12; i++) {
			AudioManager.instance.FX.PlayFX(FXManager.FX.Explosion);
		}
		Assert.Empty(idle);
		Assert.Equal(13, Field<List<FXSource>>(scene.fx, "activeFXSources").Count);
		// After 1.5 s the 13 sources shrink to 11: ten idle and one active.
		Run("wait 1.5");
		Assert.Equal(10, idle.Count);
		Assert.Single(Field<List<FXSource>>(scene.fx, "activeFXSources"));
	}

	[Fact]
	public void TweenHelpersReplayOnEnable() {
		Start();
		UILabel best = Component<UILabel>("BestScore");
		Assert.Equal(Color.white, best.color);
		Play();
		Run("press pause");
		Assert.True(scene.Find("PausedTitle").activeSelf);
		// Leaving pause for the menu hides the paused title and enables the menu widgets, whose
		// tweens restart: one frame in, the best score is nearly transparent, the play button
		// slightly scaled and the logo still high, and a second later the colour is white again.
		Run("press menu", "wait 0.5");
		Assert.False(scene.Find("PausedTitle").activeSelf);
		Host.Frame(1f / 60f);
		Assert.InRange(best.color.a, 0f, 0.2f);
		Assert.InRange(Component<Transform>("Play").localScale.x, 1f, 1.2f);
		Assert.InRange(Component<Transform>("Logo").localPosition.y, 850f, 900f);
		Run("wait 1");
		Assert.Equal(Color.white, best.color);
	}

	[Fact]
	public void CameraFollowsTheCarWithoutTurning() {
		Start();
		Play();
		Run("touch right", "wait 0.5", "release", "wait 0.5");
		Transform camera = Camera.main.transform;
		// After a right turn the car faces between 30 and 180 degrees, yet the camera still looks
		// along +z from a fixed offset of 10 up and 12 back.
		Assert.InRange(scene.car.transform.eulerAngles.y, 30f, 180f);
		Assert.True(camera.forward == Vector3.forward);
		Assert.True(camera.position == scene.car.transform.position + new Vector3(0f, 10f, -12f));
	}

	[Fact]
	public void MultiKeyDictionaryAddsOnReadButNotOnContainsKey() {
		MultiKeyDictionary<string, int, string> dictionary = new MultiKeyDictionary<string, int, string>();
		// ContainsKey looks without adding, so a miss leaves the dictionary empty.
		Assert.False(dictionary.ContainsKey("a", 1));
		Assert.Empty(dictionary);
		dictionary["a"][1] = "one";
		Assert.True(dictionary.ContainsKey("a", 1));
		Assert.False(dictionary.ContainsKey("a", 2));
		// Indexing by a first key creates its inner dictionary when missing, so reading key b adds
		// an empty entry and Count becomes 2.
		Assert.Empty(dictionary["b"]);
		Assert.Equal(2, dictionary.Count);
	}
}

/*
 * Keeps the current run's score and the best score, loading the best from PlayerPrefs on Awake.
 * During play, DistanceMeter and Zombie add to the current score. On the Dead state the total is
 * computed, compared with the best and possibly saved, and sent as an analytics event. The current
 * score is cleared when play starts from the menu or on Retry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : Singleton<ScoreManager> {
	/// <summary>
	/// PlayerPrefs key. The stored value uses the Score.ToString format.
	/// </summary>
	private const string PP_BEST_SCORE = "bestScore";
	
	private Score currentBestScore;
	private Score currentScore;
	
	void Awake () {
		LoadBestScore();
		currentScore = new Score();
	}
	
	void OnEnable () {
		Singleton<GameStateManager>.instance.OnGameStateChanged += OnGameStateChanged;
	}
	
	void OnDisable () {
		// The Unity object truth test skips unsubscribing when the state manager has already been
		// destroyed.
		if(Singleton<GameStateManager>.instance) {
			Singleton<GameStateManager>.instance.OnGameStateChanged -= OnGameStateChanged;
		}
	}
	
	private void LoadBestScore () {
		if(PlayerPrefs.HasKey(PP_BEST_SCORE)) {
			string s = PlayerPrefs.GetString(PP_BEST_SCORE);
			currentBestScore = new Score(s);
		}
		else {
			currentBestScore = new Score();
		}
	}

	private void OnGameStateChanged (GameState newState, GameState previousState) {
		// The total must be computed before the best-score comparison and the analytics event,
		// since both read it.
		if(newState == GameState.Dead) {
			CalculateScore();
			CheckBestScore();
			
			SendAnalyticsScore();
		}
		else if(newState == GameState.Game && previousState == GameState.Menu || newState == GameState.Retry) {
			currentScore.Reset();
		}
	}
	
	private void CalculateScore () {
		bool boostEnabled = Singleton<BoostManager>.instance.BoostEnabled();
		currentScore.SetTotalScore(boostEnabled);
	}
	
	private void CheckBestScore () {
		if(currentScore.IsBetterThan(currentBestScore)) {
			// hay mejor puntaje, se setea
			SetBestScore(currentScore);
			// A copy, so resetting currentScore for the next run leaves the best score as saved.
			currentBestScore = new Score(currentScore.ToString());
		}
	}
	
	/// <summary>
	/// Defaults to 1. DistanceMeter passes whole units.
	/// </summary>
	public void UpdateCurrentDistance (int amountToAdd = 1) {
		currentScore.distance += amountToAdd;
	}
	
	public void UpdateCurrentZombies (int amountToAdd = 1) {
		currentScore.zombies += amountToAdd;
		CheckAchievements();
	}

	/// <summary>
	/// Exact equality means each milestone reports when the count lands on that value. Kills add
	/// one at a time, so a run passing 50 reports KILL10 and KILL50 once each.
	/// </summary>
	private void CheckAchievements () {
		// de zombies
		if(currentScore.zombies == 10) {
			Singleton<GameServices>.instance.ReportAchievementProgress(GameServices.Achievements.KILL10, 100.0f);
		}
		else if(currentScore.zombies == 50) {
			Singleton<GameServices>.instance.ReportAchievementProgress(GameServices.Achievements.KILL50, 100.0f);
		}
		else if(currentScore.zombies == 100) {
			Singleton<GameServices>.instance.ReportAchievementProgress(GameServices.Achievements.KILL100, 100.0f);
		}
		else if(currentScore.zombies == 250) {
			Singleton<GameServices>.instance.ReportAchievementProgress(GameServices.Achievements.KILL250, 100.0f);
		}
		else if(currentScore.zombies == 500) {
			Singleton<GameServices>.instance.ReportAchievementProgress(GameServices.Achievements.KILL500, 100.0f);
		}
		else if(currentScore.zombies == 1000) {
			Singleton<GameServices>.instance.ReportAchievementProgress(GameServices.Achievements.KILL1000, 100.0f);
		}
	}
	
	/// <summary>
	/// Returns the stored object itself, not a copy.
	/// </summary>
	public Score GetBestScore () {
		return currentBestScore;
	}
	
	public Score GetCurrentScore () {
		return currentScore;
	}
	
	/// <summary>
	/// The saved string is read back by LoadBestScore. The leaderboard receives only the total, and
	/// only when signed in.
	/// </summary>
	private void SetBestScore (Score score) {
		PlayerPrefs.SetString(PP_BEST_SCORE, score.ToString());
		if(Singleton<GameServices>.instance.IsAuthenticate()) {
			Singleton<GameServices>.instance.ReportScore(score.total);
		}
	}
	
	private void SendAnalyticsScore () {
		Dictionary<string, object> data = new Dictionary<string, object> {
			{Analytics.EVENT_SCORE_TOTAL, currentScore.total},
			{Analytics.EVENT_SCORE_DISTANCE, currentScore.distance},
			{Analytics.EVENT_SCORE_ZOMBIES, currentScore.zombies},
			{Analytics.EVENT_CONTINUE_TIMES, Singleton<GameManager>.instance.usedContinues},
			{Analytics.EVENT_BOOST_ACTIVE, Singleton<BoostManager>.instance.BoostEnabled()},
			{Analytics.EVENT_GAMESERVICES_ENABLED, Singleton<GameServices>.instance.IsAuthenticate()}
		};
		Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_GAME_ENDED, data);
	}
}

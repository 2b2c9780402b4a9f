/*
 * Wraps the Voxel Busters native plugin game services for one score leaderboard and eight
 * achievements. Start tries to sign in the local user. On success a PlayerPrefs flag is set, the
 * best saved score is reported if above zero, and any pending callback runs. The two UI methods
 * open their screen when signed in; otherwise they request sign-in with themselves as the callback
 * so the screen opens afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public class GameServices : Singleton<GameServices> {
	#region auxiliar variables
	/// <summary>
	/// The flag is stored as 1 or 0, and any other value reads as false.
	/// </summary>
	private const string PP_GS_ENABLED = "gameServicesEnabled";
	#endregion

	#region module identifiers
	private const string ID_LEADERBOARD_SCORE = "YOUR_LEADERBOARD_SCORE_ID";

	private const string ID_ACHIEVEMENT_FIRSTPLAY = "YOUR_ACHIEVEMENT_FIRSTPLAY_ID";
	private const string ID_ACHIEVEMENT_FIRSTSHARE = "YOUR_ACHIEVEMENT_FIRSTSHARE_ID";
	private const string ID_ACHIEVEMENT_KILL10 = "YOUR_ACHIEVEMENT_KILL10_ID";
	private const string ID_ACHIEVEMENT_KILL50 = "YOUR_ACHIEVEMENT_KILL50_ID";
	private const string ID_ACHIEVEMENT_KILL100 = "YOUR_ACHIEVEMENT_KILL100_ID";
	private const string ID_ACHIEVEMENT_KILL250 = "YOUR_ACHIEVEMENT_KILL250_ID";
	private const string ID_ACHIEVEMENT_KILL500 = "YOUR_ACHIEVEMENT_KILL500_ID";
	private const string ID_ACHIEVEMENT_KILL1000 = "YOUR_ACHIEVEMENT_KILL1000_ID";

	public enum Achievements {
		FIRSTPLAY,
		FIRSTSHARE,
		KILL10,
		KILL50,
		KILL100,
		KILL250,
		KILL500,
		KILL1000
	}
	#endregion

	private delegate void BasicCallback();
	
	/// <summary>
	/// Filled in Awake with one ID per enum value; GetAchievementID returns null for any missing
	/// key.
	/// </summary>
	private Dictionary<Achievements, string> achievementIDs = new Dictionary<Achievements, string>();

	private BasicCallback authenticationCallback;
	
	private bool gameServicesEnabled {
		get {
			return PlayerPrefs.GetInt(PP_GS_ENABLED, 0) == 1 ? true : false;
		}
		set {
			PlayerPrefs.SetInt(PP_GS_ENABLED, value ? 1 : 0);
		}
	}
	
	private void Awake() {
		this.achievementIDs.Add(Achievements.FIRSTPLAY, ID_ACHIEVEMENT_FIRSTPLAY);
		this.achievementIDs.Add(Achievements.FIRSTSHARE, ID_ACHIEVEMENT_FIRSTSHARE);
		this.achievementIDs.Add(Achievements.KILL10, ID_ACHIEVEMENT_KILL10);
		this.achievementIDs.Add(Achievements.KILL50, ID_ACHIEVEMENT_KILL50);
		this.achievementIDs.Add(Achievements.KILL100, ID_ACHIEVEMENT_KILL100);
		this.achievementIDs.Add(Achievements.KILL250, ID_ACHIEVEMENT_KILL250);
		this.achievementIDs.Add(Achievements.KILL500, ID_ACHIEVEMENT_KILL500);
		this.achievementIDs.Add(Achievements.KILL1000, ID_ACHIEVEMENT_KILL1000);
	}
	
	#region Authentication
	
	private void Start() {
		this.Authenticate();
	}
	
	private void Authenticate(BasicCallback callback = null) {
		// If the user is already signed in nothing happens, and the callback is not called.
		if (!this.IsAuthenticate()) {
			// Only one pending callback is kept, so a second request before the first finishes
			// replaces it.
			this.authenticationCallback = callback;
			NPBinding.GameServices.LocalUser.Authenticate(this.OnAuthenticationProcessFinished);
		}
	}
	
	public bool IsAuthenticate () {
		return NPBinding.GameServices.LocalUser.IsAuthenticated;
	}
	
	private string GetAchievementID(Achievements achievement)
	{
		if (this.achievementIDs.ContainsKey(achievement)) {
			return this.achievementIDs[achievement];
		}
		return null;
	}
	
	private void OnAuthenticationProcessFinished (bool success, string error) {
		// A failed sign-in leaves the flag and the pending callback as they were.
		if(success) {
			// Save flag
			this.gameServicesEnabled = true;
			
			if (ScoreManager.instance.GetBestScore().total > 0) {
				int score = ScoreManager.instance.GetBestScore().total;
				this.ReportScore(score);
			}
			if(this.authenticationCallback != null) 	{
				this.authenticationCallback();
			}
		}
	}

	#endregion
	
	#region User Interface
	
	public void ShowAchievementsUI() {
		if (this.IsAuthenticate()) { 
			// The dismiss callback logs at error level whether or not an error string is given.
			NPBinding.GameServices.ShowAchievementsUI((string _error) => {
				// Log status
				Debug.LogError("Achievements view dismissed. Error: " + _error);
			});
		} else {
			// Retries after sign-in; if sign-in fails, the UI is not shown.
			this.Authenticate(this.ShowAchievementsUI);
		}
	}
	
	public void ShowLeaderboardsUI() {
		if (this.IsAuthenticate()) {
			 NPBinding.GameServices.ShowLeaderboardUIWithID(ID_LEADERBOARD_SCORE, eLeaderboardTimeScope.ALL_TIME, null);
		} else {
			this.Authenticate(this.ShowLeaderboardsUI);
		}
	}
	
	#endregion
	
	public void ReportScore(int score) {
		NPBinding.GameServices.ReportScoreWithID(ID_LEADERBOARD_SCORE, score, null);
	}
	
	/// <summary>
	/// Progress defaults to 100, which reports the achievement as completed.
	/// </summary>
	public void ReportAchievementProgress(Achievements achievement, double percentageComplete = 100.0) {
		NPBinding.GameServices.ReportProgressWithID(GetAchievementID(achievement), percentageComplete, null);
	}
}

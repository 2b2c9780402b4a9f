// Stand-in for the native plug-in's game services (VoxelBusters.NativePlugins): the local player is
// signed in at once; reported scores and achievement progress are kept, and the leaderboard and
// achievements screens print them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins {
	public enum eLeaderboardTimeScope {
		ALL_TIME
	}

	public class LocalUser {
		public delegate void AuthenticationCompletion(bool _success, string _error);

		public bool IsAuthenticated { get; private set; }

		/// <summary>
		/// Signs in at once and calls back before returning, with no platform sign-in flow.
		/// </summary>
		public void Authenticate(AuthenticationCompletion _onCompletion) {
			IsAuthenticated = true;
			Console.WriteLine("[Game Services] local player signed in");
			if (_onCompletion != null) {
				_onCompletion(true, null);
			}
		}
	}

	public class GameServices {
		public delegate void ReportScoreCompletion(bool _success, string _error);
		public delegate void ReportProgressCompletion(bool _success, string _error);
		public delegate void AchievementsViewClosed(string _error);
		public delegate void LeaderboardViewClosed(string _error);

		readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public LocalUser LocalUser { get; } = new LocalUser();

		/// <summary>
		/// A leaderboard keeps the player's highest score.
		/// </summary>
		public void ReportScoreWithID(string _leaderboardID, long _score, ReportScoreCompletion _onCompletion) {
			if (!bestScores.TryGetValue(_leaderboardID, out long best) || _score > best) {
				bestScores[_leaderboardID] = _score;
			}
			Console.WriteLine("[Game Services] score " + _score + " reported to " + _leaderboardID);
			if (_onCompletion != null) {
				_onCompletion(true, null);
			}
		}

		public void ReportProgressWithID(string _achievementID, double _percentageCompleted, ReportProgressCompletion _onCompletion) {
			progress.TryGetValue(_achievementID, out double current);
			progress[_achievementID] = Math.Max(current, _percentageCompleted);
			Console.WriteLine("[Game Services] achievement " + _achievementID + " at " + _percentageCompleted + "%");
			if (_onCompletion != null) {
				_onCompletion(true, null);
			}
		}

		public void ShowAchievementsUI(AchievementsViewClosed _onCompletion) {
			Console.WriteLine("[Game Services] achievements: " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value + "%")));
			if (_onCompletion != null) {
				_onCompletion(null);
			}
		}

		public void ShowLeaderboardUIWithID(string _leaderboardID, eLeaderboardTimeScope _timeScope, LeaderboardViewClosed _onCompletion) {
			string score = bestScores.TryGetValue(_leaderboardID, out long best) ? best.ToString() : "no score";
			Console.WriteLine("[Game Services] leaderboard " + _leaderboardID + " (" + _timeScope + "): " + score);
			if (_onCompletion != null) {
				_onCompletion(null);
			}
		}
	}

	/// <summary>
	/// The plug-in's entry point to its services.
	/// </summary>
	public static class NPBinding {
		public static GameServices GameServices { get; private set; }
		public static Billing Billing { get; private set; }
		public static Sharing Sharing { get; private set; }
		public static UI UI { get; private set; }

		static NPBinding() {
			Start();
			// Not plug-in behaviour: each host unload replaces all four services and clears
			// billing's events, so no reported score, purchase or handler carries into the next
			// load.
			UnityEngine.Host.Unloaded += () => {
				Billing.ClearEvents();
				Start();
			};
		}

		static void Start() {
			GameServices = new GameServices();
			Billing = new Billing();
			Sharing = new Sharing();
			UI = new UI();
		}
	}
}

// Stand-in for Unity Ads (UnityEngine.Advertisements): placements are ready once initialized;
// showing one prints it and reports it watched to the end. A test may switch the placements to not
// ready, or the result to skipped.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;
		public static bool placementsReady = true;
		public static ShowResult showResult = ShowResult.Finished;

		static Advertisement() {
			Host.Unloaded += () => {
				initialized = false;
				placementsReady = true;
				showResult = ShowResult.Finished;
			};
		}

		public static void Initialize(string gameId) {
			initialized = true;
			Console.WriteLine("[Unity Ads] initialized for game " + gameId);
		}

		public static bool IsReady(string placementId) {
			return initialized && placementsReady;
		}

		public static void Show(string placementId) {
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options) {
			ShowResult result = IsReady(placementId) ? showResult : ShowResult.Failed;
			Console.WriteLine("[Unity Ads] showing '" + placementId + "': " + result);
			if (options != null && options.resultCallback != null) {
				options.resultCallback(result);
			}
		}
	}
}

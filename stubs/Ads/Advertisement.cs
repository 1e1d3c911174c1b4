// Stand-in for the Unity Ads service (UnityEngine.Advertisements): there is no ad to show here. No ad is ever ready,
// a requested ad ends unwatched (ShowResult.Failed), so no reward is given and the game goes on.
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
		public static bool IsReady(string placementId) {
			return false;
		}

		public static void Show(string placementId, ShowOptions options) {
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ShowResult.Failed);
			}
		}

		public static class Banner {
			public static bool isShown;

			public static void Hide() {
				isShown = false;
			}
		}
	}
}

// Stand-in for the ads service (UnityEngine.Advertisements): after Initialize every placement is
// ready, and showing one writes it to the log and reports it watched to the end.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		static bool initialized;

		public static void Initialize (string gameId) {
			initialized = true;
		}

		public static bool IsReady (string placementId) {
			return initialized;
		}

		public static void Show (string placementId) {
			Show (placementId, new ShowOptions ());
		}

		public static void Show (string placementId, ShowOptions showOptions) {
			Debug.Log ("[ad] " + placementId);
			if (showOptions.resultCallback != null)
				showOptions.resultCallback (ShowResult.Finished);
		}
	}
}

// Stand-in for the sign-in and leaderboard service (UnityEngine.Social): signing in succeeds, and
// showing the leaderboard writes that to the log.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}
}

namespace UnityEngine {

	public static class Social {
		public static ILocalUser localUser { get; } = new LocalUser ();

		public static void ShowLeaderboardUI () {
			Debug.Log ("[leaderboard] shown");
		}

		class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }

			public void Authenticate (Action<bool> callback) {
				authenticated = true;
				callback (true);
			}
		}
	}
}

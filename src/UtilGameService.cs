using UnityEngine;

/// <summary>
/// Opens the leaderboard, signing the player in first.
/// </summary>
public sealed class UtilGameService {

	static readonly UtilGameService instance = new UtilGameService ();

	// std singleton
	UtilGameService () { }

	public static UtilGameService Instance {
		get { return instance; }
	}

	public void ShowLeaderBoard () {
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();
			return;
		}

		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Social.ShowLeaderboardUI ();
			} else {
				Debug.Log ("UtilGameService: sign-in failed");
			}
		});
	}
}

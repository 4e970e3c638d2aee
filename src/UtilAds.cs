using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the interstitial and the rewarded video; a rewarded video watched to the end gives a key.
/// </summary>
public sealed class UtilAds {

	static readonly UtilAds instance = new UtilAds ();

	const string GAME_ID = "YOUR_ADS_GAME_ID";
	const string INTERSTITIAL = "video";
	const string REWARDED_VIDEO = "rewardedVideo";

	GameData data = GameData.Instance;

	// std singleton
	UtilAds () {
		Advertisement.Initialize (GAME_ID);
	}

	public static UtilAds Instance {
		get { return instance; }
	}

	public void ShowInterstitial () {
		if (!data.m_bRemoveAds && Advertisement.IsReady (INTERSTITIAL)) {
			Advertisement.Show (INTERSTITIAL);
		}
	}

	public bool RewardBaseVedioIsLoaded () {
		return Advertisement.IsReady (REWARDED_VIDEO);
	}

	public void ShowRewardBasedVideo () {
		Advertisement.Show (REWARDED_VIDEO, new ShowOptions { resultCallback = OnRewardedVideo });
	}

	void OnRewardedVideo (ShowResult result) {
		// Slot 0 of m_util_total holds the keys that ContinueGame spends.
		if (result == ShowResult.Finished) {
			data.m_util_total [0]++;
		}
	}
}

/*
 * Fills the lifetime statistics panel from GameData and LevelData each time it is enabled. The
 * figures are therefore fresh on every opening but stay fixed while the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsScript : MonoBehaviour {

	public Text haveCoins;
	public Text totalRunTime;
	public Text totalTimer;
	public Text totalCoins;
	public Text maxLevel;
	public Text bestScore;
	public Text bestTimer;
	public Text mostCoins;
	public Text version;

	GameData data = GameData.Instance;

	void OnEnable() {
		haveCoins.text 		= data.TotalCoinStr;
		totalRunTime.text 	= string.Format("{0:N0}", data.TotalRound);
		totalTimer.text 	= data.LifeTimerStr;
		totalCoins.text 	= data.LifeTimeCoinStr;
		maxLevel.text 		= string.Format("{0:N0}", LevelData.m_maxLevel);
		bestScore.text 		= data.BestScoreStr;
		bestTimer.text 		= data.BestTimerStr;
		mostCoins.text 		= data.MostCoinStr;
	}
}

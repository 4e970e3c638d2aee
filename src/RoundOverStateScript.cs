/*
 * Copies round-end totals from the GameData singleton into its Text fields every frame, so the
 * panel follows any later change to the data.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundOverStateScript : MonoBehaviour {
	public Text totalCoins;
	public Text totalKeys;
	public Text runtime;
	public Text numScore;
	public Text energyCount;
	public Text KOCounter;

	GameData data = GameData.Instance;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		totalCoins.text = data.TotalCoinStr;
		// The keys count is the first entry of m_util_total.
		totalKeys.text = string.Empty + data.m_util_total[0];
		runtime.text = data.RunTimerStr;
		numScore.text = data.ScoreStr2;
		energyCount.text = data.EnergyStr;
		KOCounter.text = data.KOStr;
	}
}

/*
 * Drives the in-game HUD from GameData and LevelData each frame. Coin and score labels count up
 * toward the real values in steps of 1000, 100, 10 or 1 instead of jumping, and they snap down at
 * once if the real value drops. GetLevel also recomputes the level from the KO counter. When the
 * level changes, it plays a sound, shows the upgrade label for 1.5 seconds and writes the new
 * level back to LevelData.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuntimeStateScript : MonoBehaviour {
	public Text level;
	public Text totalCoins;
	public Text multiply;
	public Text runtime;
	public Text numScore;
	public Text energyCount;
	public Text KOCounter;

	public GameObject upgradeTxt;
	public GameObject newHighScore;
	public GameObject pauseGame;
	public GameObject pausePanel;
	public GameObject gobackBtn;

	const int LEVEL_UP = 20;

	int coins;
	int score;

	GameData data = GameData.Instance;

	private int[] frame_counter 			= new int[6];
	private readonly int[] update_frame_count 	= {6, 2, 5, 5, 5};

	void OnEnable() {
		upgradeTxt.SetActive (false);
		newHighScore.SetActive (false);
	}

	// Use this for initialization
	void Start () {
		level.text = GetLevel ();
		totalCoins.text = data.CoinStr;
		numScore.text = data.ScoreStr;
		multiply.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		
		level.text = GetLevel ();
		UpdateCoinTxt();
		UpdateMultiplyTxt ();
		runtime.text = data.RunTimerStr;
		UpdateScoreTxt();
		energyCount.text = data.EnergyStr;
		KOCounter.text = data.KOStr;
	}

	void UpdateCoinTxt() {
		frame_counter[0]	= (frame_counter[0] + 1) % update_frame_count[0];
		// Coins step only on every sixth frame, when the counter reaches 5. For example, with 2500
		// coins still to count, each step adds 1000 until 1000 or less remains, then steps add
		// 100.
		if (coins < data.Coins && frame_counter[0] == update_frame_count[0] - 1) {
			if (data.Coins - coins > 1000)
				coins += 1000; 
			else if (data.Coins - coins > 100)
				coins += 100; 
			else if (data.Coins - coins > 10)
				coins += 10; 
			else
				coins += 1;
			
			totalCoins.text = string.Format ("{0:N0}", coins);
		} else if (coins > data.Coins) {
			coins = data.Coins;
			totalCoins.text = data.CoinStr;
		}
	}

	void UpdateScoreTxt() {
		if (score < data.Score) {
			// Score steps on every frame, with no frame divider.
			if (data.Score - score > 1000)
				score += 1000; 
			else if (data.Score - score > 100)
				score += 100; 
			else if (data.Score - score > 10)
				score += 10; 
			else
				score += 1;
			
			numScore.text = string.Format ("{0:N0} pts", score);
		} else if (score > data.Score) {
			score = data.Score;
			numScore.text = data.ScoreStr;
		}

		// we show "new high score" after 2nd records
		if (!newHighScore.activeSelf && data.g_record && data.g_totalRound > 1)
			newHighScore.SetActive (true);
	}

	void UpdateMultiplyTxt() {
		if (LevelData.m_nLevel < CoinController.COIN_DENOMINATOR)
			multiply.text = string.Empty;
		else {
			// The multiplier is the level divided by COIN_DENOMINATOR, plus one, capped at
			// COIN_MAX_MULTIPLY.
			int n = LevelData.m_nLevel / CoinController.COIN_DENOMINATOR + 1;
			n = n > CoinController.COIN_MAX_MULTIPLY ? CoinController.COIN_MAX_MULTIPLY : n;
			multiply.text = "X" + n;
		}
	}

	string GetLevel() {
		RefreshLevel ();
		// The display is one-based, so internal level 0 shows as "Level: 01".
		return string.Format ("Level: {0:D2}", 1 + LevelData.m_nLevel);
	}

	void RefreshLevel() {
		// refresh plane level
		int temp = Level ();
		if (LevelData.m_nLevel != temp) {
			// play music
			PlaySound();

			// draw level icon near plane
			EnableUpgradeLabel(true);
			Invoke ("DisableUpgradeLabel", 1.5f);

			LevelData.m_nLevel = temp;
		}
	}

	int Level() {
		if (LevelData.m_nLevel < 8)
			return data.m_KOCounter / 10;
		// From level 8 up, each level needs 20 KOs instead of 10. For example, 80 KOs gives level
		// 8 and 100 KOs gives level 9.
		return 	8 + (data.m_KOCounter - 80) / LEVEL_UP;
	}
		
	void PlaySound() {
		AudioController.Instance.PlaySound("level_up", 0.8f);
	}

	void DisableUpgradeLabel() {
		upgradeTxt.SetActive (false);
	}

	void EnableUpgradeLabel(bool enable) {
		upgradeTxt.SetActive (enable);
	}
}

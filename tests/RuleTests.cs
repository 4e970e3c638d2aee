// The rules, branches and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Play inside a using block, so every case starts from fresh data and a
/// fresh scene, and the block disposes the session when the test ends.
/// </summary>
public class RuleTests {

	[Fact]
	public void GameDataSettersAndStrings () {
		using (Play play = new Play ()) {
			GameData data = play.data;
			data.Score = 30;
			// The Score setter adds rather than replaces: 30 then -10 leaves 20. The best score
			// stays at the peak of 30, and g_record is set.
			data.Score = -10;
			Assert.Equal (new[] { 20, 30 }, new[] { data.Score, data.g_bestScore });
			Assert.True (data.g_record);
			// Assigning 0 sets the score back to 0 and clears g_record, while the best score of 30
			// is kept.
			data.Score = 0;
			Assert.Equal (new[] { 0, 30 }, new[] { data.Score, data.g_bestScore });
			Assert.False (data.g_record);

			data.Coins = 3;
			// Here -1 ends the coin count: Coins goes to 0 and the 3 coins move into g_totalCoins,
			// which rises from 2000 to 2003. g_lifeTimeCoins and g_mostCoins both record 3.
			data.Coins = -1;
			Assert.Equal (new[] { 0, 2003, 3, 3 }, new[] { data.Coins, data.g_totalCoins, data.g_lifeTimeCoins, data.g_mostCoins });
			// TotalCoins also adds. The -500 lowers the total but not g_lifeTimeCoins, so after
			// the +100 the total is 2003-500+100 = 1603 and the lifetime count is 3+100 = 103.
			data.TotalCoins = -500;
			data.TotalCoins = 100;
			Assert.Equal (new[] { 1603, 103 }, new[] { data.g_totalCoins, data.g_lifeTimeCoins });
			Assert.Equal ("1,603", data.TotalCoinStr);

			data.GetEnergy = 0.01f;
			data.GetEnergy = 0.01f;
			// After two additions of 0.01 the string reads "8 power".
			Assert.Equal ("8 power", data.EnergyStr);
			data.GetEnergy = 0;
			// Assigning 0 and then a negative amount brings the string to "0 power".
			data.GetEnergy = -0.01f;
			Assert.Equal ("0 power", data.EnergyStr);

			data.Music = 3;
			data.Effect = 2;
			data.LeftHandCtl = -1;
			// Out-of-range settings end up as 0 or 1: Music 3 gives 1, Effect 2 gives 0, and
			// LeftHandCtl -1 gives 0.
			Assert.Equal (new[] { 1, 0, 0 }, new[] { data.Music, data.Effect, data.LeftHandCtl });

			// 3725 seconds is 1 h 2 min 5 s, so the result is "1:2:5".
			data.g_lifeTimer = 3725;
			// 3675.34 s is 61 min 15.34 s. The run and best timers show it as "1:15.3", so the
			// minutes wrap at 60 and seconds keep one decimal.
			data.RunTimer = 3675.34f;
			Assert.Equal (new[] { "1:2:5", "1:15.3", "1:15.3" }, new[] { data.LifeTimerStr, data.RunTimerStr, data.BestTimerStr });
			// A shorter run leaves the best timer at the earlier, longer time.
			data.RunTimer = 1;
			Assert.Equal ("1:15.3", data.BestTimerStr);
		}
	}

	[Fact]
	public void LevelFormula () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// The pairs pin the KO-to-level curve. Below 80 KOs the level is KOs/10 (9 gives 0, 79
			// gives 7). From 80 on, each 20 KOs add one level (80 gives 8, 99 gives 8, 100 gives
			// 9).
			int[] kos = { 9, 10, 79, 80, 99, 100 };
			int[] levels = { 0, 1, 7, 8, 8, 9 };
			for (int i = 0; i < kos.Length; i++) {
				play.SetKOs (kos[i]);
				// Two frames let the game update the level after the KO count changes.
				play.Frames (2);
				Assert.Equal (levels[i], LevelData.m_nLevel);
			}
			// The label shows the level plus one: level 9 is shown as "Level: 10".
			Assert.Equal ("Level: 10", play.scene.Text ("Level"));
		}
	}

	[Fact]
	public void CoinMultiplierAndItsCap () {
		using (Play play = new Play ()) {
			play.StartRound ();
			play.SetKOs (150);
			play.Frames (2);
			// By the same curve, 150 KOs gives level 11, and no multiplier is shown yet.
			Assert.Equal (11, LevelData.m_nLevel);
			Assert.Equal ("", play.scene.Text ("Multiply"));
			play.SetKOs (240);
			play.Frames (2);
			Assert.Equal ("X2", play.scene.Text ("Multiply"));
			// The bomb is only fired once the first enemy is within 8 units. Its coin is then
			// collected, and at X2 one coin adds 2.
			Assert.True (play.Chase<BadBubble> (() => Vector3.Distance (play.Enemies[0].transform.position, play.Player.transform.position) < 8, 600, e => e == play.Enemies[0]));
			play.Mouse (play.scene.joystick.funcBtnCL, true);
			Assert.True (play.Until (() => Object.FindObjectsOfType<CoinController> ().Length > 0, 300));
			Assert.True (play.Chase<CoinController> (() => play.data.Coins > 0, 600));
			Assert.Equal (2, play.data.Coins);
			play.SetKOs (1520);
			play.Frames (2);
			Assert.Equal ("X5", play.scene.Text ("Multiply"));
		}
	}

	[Fact]
	public void DamageKOAndDeath () {
		using (Play play = new Play ()) {
			// The 19000 coins pay for five KO-rate upgrades before the round starts.
			play.data.g_totalCoins = 19000;
			play.Press ("Shop");
			for (int i = 0; i < 5; i++)
				play.Press ("UpgradeKORate");
			play.Press ("GoBack");
			play.StartRound ();
			// Shielded at the start: the enemy takes the hit, the player doesn't.
			Assert.True (play.Chase<BadBubble> (() => play.data.m_KOCounter == 1, 300));
			// The scale stays at its starting 0.6251, so the player lost nothing.
			Assert.Equal (0.6251f, play.Player.transform.localScale.x);
			Assert.Contains (Object.FindObjectsOfType<DamageText> (), t => t.GetComponent<TextMesh> ().text == "K.O.");
			// The next checks start only after these 300 frames.
			play.Frames (300);
			// White bubbles never hurt.
			Assert.True (play.Chase<WhiteBubble> (() => play.Logged ("[sound] player_hit_01") || play.Logged ("[sound] player_hit_02"), 1200));
			play.Frames (20);
			Assert.Equal (0.6251f, play.Player.transform.localScale.x);
			// An enemy of power 10 takes 2 from the player's 50.
			float scale = play.Player.transform.localScale.x;
			Assert.True (play.Chase<BadBubble> (() => play.Player.transform.localScale.x < scale, 1200));
			play.Frames (20);
			// A loss of 2 from 50 power takes the scale from 0.6251 down to 0.6201.
			Assert.Equal (0.6201f, play.Player.transform.localScale.x, 4);
			Assert.Contains (Object.FindObjectsOfType<DamageText> (), t => t.GetComponent<TextMesh> ().text == "2");
			play.KillPlayer ();
		}
	}

	[Fact]
	public void ShieldsAndTheirStock () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// This first shield press, made at the start of the round, leaves the stock at 10.
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			play.Mouse (play.scene.joystick.funcBtnDL, false);
			Assert.Equal (10, play.data.m_util_total[1]);
			play.Frames (300);
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			play.Mouse (play.scene.joystick.funcBtnDL, false);
			// Two presses in a row use only one shield, from 10 down to 9.
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			play.Mouse (play.scene.joystick.funcBtnDL, false);
			Assert.Equal (9, play.data.m_util_total[1]);
			play.Frames (600);
			Assert.False (play.Player.shield.activeSelf);
			play.data.m_util_total[1] = 0;
			// With the stock at 0, a press brings up no shield and the count does not go below 0.
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			Assert.False (play.Player.shield.activeSelf);
			Assert.Equal (0, play.data.m_util_total[1]);
		}
	}

	[Fact]
	public void BombsOutOfStockOrRange () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// No enemy starts within 9 units, so the bomb below has nothing in range and no stock
			// is spent.
			Assert.All (play.scene.manager.otherList, e => Assert.True (Vector3.Distance (e.transform.position, play.Player.transform.position) >= 9));
			play.Mouse (play.scene.joystick.funcBtnCL, true);
			play.Mouse (play.scene.joystick.funcBtnCL, false);
			Assert.Equal (40, play.data.m_util_total[2]);
			WhiteBubble white = Object.FindObjectsOfType<WhiteBubble> ().Single ();
			// A white bubble inside 9 units while every enemy stays outside still keeps the stock
			// at 40, so white bubbles do not count as targets.
			Assert.True (play.Chase<WhiteBubble> (() => Vector3.Distance (white.transform.position, play.Player.transform.position) < 9 &&
				play.Enemies.All (e => Vector3.Distance (e.transform.position, play.Player.transform.position) >= 9), 1200));
			play.Mouse (play.scene.joystick.funcBtnCL, true);
			play.Mouse (play.scene.joystick.funcBtnCL, false);
			Assert.Equal (40, play.data.m_util_total[2]);
			Assert.True (play.Chase<BadBubble> (() => play.Enemies.Any (e => Vector3.Distance (e.transform.position, play.Player.transform.position) < 8), 600));
			play.data.m_util_total[2] = 0;
			// Even with an enemy in range, an empty stock spawns no bomb.
			play.Mouse (play.scene.joystick.funcBtnCL, true);
			Assert.Empty (Object.FindObjectsOfType<BombController> ());
		}
	}

	[Fact]
	public void ContinueWithNoKey () {
		using (Play play = new Play ()) {
			play.StartRound ();
			play.EndRound ();
			// Index 0 of the stock holds the keys that Continue needs.
			play.data.m_util_total[0] = 0;
			play.Press ("ContinueGame");
			play.Frames (1);
			Assert.True (play.Logged ("[sound] failed"));
			// The failed continue leaves no player, keeps the game paused and keeps the button on
			// screen.
			Assert.Null (play.Player);
			Assert.Equal (GameManager.STATE_PAUSE, GameManager.game_state);
			Assert.True (play.scene.Button ("ContinueGame").activeInHierarchy);
		}
	}

	[Fact]
	public void UpgradeToTheEnd () {
		using (Play play = new Play ()) {
			play.data.g_totalCoins = 19500;
			play.Press ("Shop");
			play.Frames (1);
			// The sixth press comes after level 5 is reached and changes nothing. The five paid
			// levels cost 19000 together, leaving 500 of the 19500.
			for (int i = 0; i < 6; i++)
				play.Press ("UpgradeMaxPower");
			play.Frames (1);
			Assert.Equal (500, play.data.g_totalCoins);
			Assert.Equal (5, play.data.m_powerup[0]);
			Assert.Equal (new[] { "5/5", "Max 200", "Completion" }, new[] { "MaxPowerLevel", "MaxPowerValue", "MaxPowerCost" }.Select (play.scene.Text));
		}
	}

	[Fact]
	public void NoSavingDuringPlay () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// One coin is picked up in play, raising the total to 2001.
			Assert.True (play.Chase<BadBubble> (() => play.data.g_totalCoins == 2001, 600));
			play.Frames (10);
		}
		// The second session still reads 2000 coins and 0 rounds, so neither the coin nor the
		// started round was saved.
		using (Play play = new Play (true)) {
			Assert.Equal (new[] { 2000, 0 }, new[] { play.data.g_totalCoins, play.data.g_totalRound });
		}
	}

	[Fact]
	public void JoystickHitAreasForEitherHand () {
		foreach (bool leftHand in new[] { true, false }) {
			using (Play play = new Play ()) {
				// The left-hand layout is the default. Pressing Hand in Settings switches to the
				// right-hand layout, which mirrors the buttons.
				if (!leftHand) {
					play.Press ("Settings");
					play.Press ("Hand");
					play.Press ("GoBack");
				}
				play.StartRound ();
				JoyStickCtl joystick = play.scene.joystick;
				Transform speedup = leftHand ? joystick.funcBtnBL : joystick.funcBtnBR;
				Rigidbody2D body = play.Player.GetComponent<Rigidbody2D> ();
				play.Mouse (leftHand ? joystick.funcBtnBR : joystick.funcBtnBL, true);
				Assert.Equal (5.5f, body.velocity.magnitude, 2);
				play.Mouse (speedup, false);
				// With 80 as the third argument the speed-up press misses, and with 79 it lands.
				// At 79 the speed rises from 5.5 to 8.8, which is 1.6 times as fast.
				play.Mouse (speedup, true, 80);
				Assert.Equal (5.5f, body.velocity.magnitude, 2);
				play.Mouse (speedup, false);
				play.Mouse (speedup, true, 79);
				Assert.Equal (8.8f, body.velocity.magnitude, 2);
			}
		}
	}
}

// One test for each job of shared/JOBS.md, played through the example's scene.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a new Play inside a using block. Its Dispose asserts that EngineHost.errors is
/// empty. Every expected figure, such as 2000 coins or utility counts 5, 10 and 40, rests on the
/// saved data that Play clears and on the seed 1 it sets.
/// </summary>
public class JobTests {

	[Fact]
	public void Launch () {
		using (Play play = new Play ()) {
			// With saved data cleared, the starting figures are the defaults: 2000 coins, utility
			// counts 5, 10 and 40, and music, effects and left-hand control all at 1.
			Assert.Equal (2000, play.data.g_totalCoins);
			Assert.Equal (new[] { 5, 10, 40 }, play.data.m_util_total);
			Assert.Equal (new[] { 1, 1, 1 }, new[] { play.data.Music, play.data.Effect, play.data.LeftHandCtl });
			Assert.Equal ("panels: MainMenu", play.scene.Show ());
		}
	}

	// The start runs the first frame before it reads the player's first line.
	[Fact]
	public void LaunchFromTheStart () {
		using (Play play = new Play ()) {
			// Play already loaded a scene, so Unload clears it. Program.Main then builds its own
			// scene, with console output captured and the player's lines fed from a string.
			EngineHost.Unload ();
			StringWriter screen = new StringWriter ();
			System.Console.SetOut (screen);
			// After StartGame, 60 frames run before show prints the panels, so the HUD must be up
			// and the main menu gone.
			System.Console.SetIn (new StringReader ("press StartGame\nframes 60\nshow\n"));
			Program.Main ();
			Assert.Contains ("panels: HUD Joystick", screen.ToString ());
			Assert.DoesNotContain ("MainMenu", screen.ToString ());
		}
	}

	[Fact]
	public void MenuNavigation () {
		using (Play play = new Play ()) {
			// Each menu shows its own panel with Back on the first line of Show, and GoBack leaves
			// the main menu alone on screen.
			foreach (string menu in new[] { "Settings", "Shop", "Stats" }) {
				play.Press (menu);
				Assert.Equal ("panels: " + menu + " Back", play.scene.Show ().Split ('\n')[0]);
				play.Press ("GoBack");
				Assert.Equal ("panels: MainMenu", play.scene.Show ());
			}
			play.Press ("Settings");
			// Escape must leave Settings as GoBack does but without a click sound, so the click
			// count before and after the key must match.
			int clicks = EngineHost.log.Count (l => l == "[sound] itmclick");
			EngineHost.PressKey (KeyCode.Escape);
			play.Frames (1);
			Assert.Equal ("panels: MainMenu", play.scene.Show ());
			Assert.Equal (clicks, EngineHost.log.Count (l => l == "[sound] itmclick"));
			// QuitGame is checked through the host's quitRequested flag.
			play.Press ("QuitGame");
			Assert.True (EngineHost.quitRequested);
		}
	}

	[Fact]
	public void Settings () {
		using (Play play = new Play ()) {
			play.Press ("Settings");
			// One frame lets Settings appear; then each of the three presses flips a setting from
			// its default 1 to 0.
			play.Frames (1);
			foreach (string setting in new[] { "Music", "Effects", "Hand" })
				play.Press (setting);
			Assert.Equal (new[] { 0, 0, 0 }, new[] { play.data.Music, play.data.Effect, play.data.LeftHandCtl });
			Assert.Equal ("MusicOff", play.scene.Button ("Music").GetComponent<UnityEngine.UI.Image> ().sprite.name);
			play.Press ("GoBack");
			// The log is cleared so that only the new round counts; with music and effects off, 60
			// frames of play must log no sound.
			EngineHost.log.Clear ();
			play.StartRound ();
			play.Frames (60);
			Assert.DoesNotContain (EngineHost.log, l => l.StartsWith ("[sound]"));
			// Hand at 0 puts the stick on the right: the right anchor image shows, the left one
			// hides, and the stick is parented to the right anchor.
			Assert.True (play.scene.joystick.anchorImageR.gameObject.activeSelf);
			Assert.False (play.scene.joystick.anchorImageL.gameObject.activeSelf);
			Assert.Equal (play.scene.joystick.anchorImageR, play.scene.joystick.stick.parent);
			// The round is ended from the pause menu, with 130 frames for the round-over screen.
			// Music is then turned back on, so the next round must log bgm again.
			play.Press ("PauseGame");
			play.Press ("FinishRound");
			play.Frames (130);
			play.Press ("GoBack");
			play.Press ("Settings");
			play.Press ("Music");
			play.Press ("GoBack");
			play.StartRound ();
			Assert.True (play.Logged ("[sound] bgm"));
		}
	}

	[Fact]
	public void StartARound () {
		using (Play play = new Play ()) {
			// StartRound presses StartGame and runs one frame.
			play.StartRound ();
			Assert.True (play.Logged ("[sound] bgm"));
			Assert.Equal (1, play.data.TotalRound);
			Assert.NotNull (play.Player);
			// A round opens with one player, one WhiteBubble and four enemies tagged BadOne.
			Assert.Single (Object.FindObjectsOfType<WhiteBubble> ());
			Assert.Equal (4, play.Enemies.Count (e => e.CompareTag ("BadOne")));
			Assert.Equal ("panels: HUD Joystick", play.scene.Show ().Split ('\n')[0]);
			// 900 frames are 15 seconds at 1/60 s. By then the camera must follow the player
			// within 2 units on x, and more than four enemies must be present.
			play.Frames (900);
			Vector3 camera = Camera.main.transform.position;
			Assert.InRange (camera.x - play.Player.transform.position.x, -2, 2);
			Assert.True (play.Enemies.Length > 4);
		}
	}

	[Fact]
	public void Steering () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// Holding Vertical at 1 for one second must move the player up at 5.5 with the arrow
			// at 90 degrees.
			EngineHost.SetAxis ("Vertical", 1);
			play.Frames (60);
			Rigidbody2D body = play.Player.GetComponent<Rigidbody2D> ();
			Assert.Equal (5.5f, body.velocity.y, 2);
			Assert.Equal (90f, play.Player.arrow.eulerAngles.z, 0);
			EngineHost.SetAxis ("Vertical", 0);
			// The axis is released and the device becomes an Android handheld, so touch drives the
			// left stick. A touch starting 100 pixels right of the anchor must turn the motion to
			// +x at 5.5, with the arrow at 0 degrees.
			EngineHost.SetDevice (DeviceType.Handheld, RuntimePlatform.Android, 1920, 1080);
			RectTransform stick = (RectTransform)play.scene.joystick.anchorImageL;
			Vector2 right = stick.anchoredPosition + new Vector2 (100, 0);
			EngineHost.SetTouches (new Touch { phase = TouchPhase.Began, position = right });
			play.Frames (30);
			Assert.Equal (5.5f, body.velocity.x, 2);
			Assert.Equal (0f, play.Player.arrow.eulerAngles.z, 0);
		}
	}

	[Fact]
	public void PowerHold () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// 301 frames are a little over 5 seconds at 1/60 s each.
			play.Frames (301);
			// Enemies are hunted until the player's scale drops below 0.6251, at most 1200 frames.
			// The asserts below expect holding A to bring the scale back to exactly 0.6251 and end
			// with full_power.
			for (int i = 0; i < 1200 && play.Player.transform.localScale.x >= 0.6251f; i++)
				play.Hunt (1);
			play.Frames (30);
			// Energy must first be collected from litter. Then D is pressed and released, and A is
			// held with both axes at 0; the gost object must show while A is held.
			Assert.True (play.Chase<LitterController> (() => play.data.GetEnergy > 0, 1200));
			EngineHost.SetAxis ("Horizontal", 0);
			EngineHost.SetAxis ("Vertical", 0);
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			play.Mouse (play.scene.joystick.funcBtnDL, false);
			play.Mouse (play.scene.joystick.funcBtnAL, true);
			Assert.True (play.Player.gost.activeSelf);
			play.Frames (30);
			Assert.Equal (0.6251f, play.Player.transform.localScale.x);
			Assert.False (play.Player.gost.activeSelf);
			Assert.Equal ("[sound] full_power", EngineHost.log.Last ());
		}
	}

	[Fact]
	public void SpeedUp () {
		using (Play play = new Play ()) {
			play.StartRound ();
			Rigidbody2D body = play.Player.GetComponent<Rigidbody2D> ();
			play.Mouse (play.scene.joystick.funcBtnBL, true);
			play.Frames (1);
			// Holding B must raise the speed by 1.6 times, so 5.5 × 1.6 = 8.8 after one frame;
			// releasing B returns it to 5.5.
			Assert.Equal (5.5f * 1.6f, body.velocity.magnitude, 2);
			play.Mouse (play.scene.joystick.funcBtnBL, false);
			play.Frames (1);
			Assert.Equal (5.5f, body.velocity.magnitude, 2);
		}
	}

	[Fact]
	public void Bomb () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// Enemies are hunted until one is within 8 units of the player, at most 600 frames, so
			// an enemy is near when C drops the bomb.
			for (int i = 0; i < 600 && !play.Enemies.Any (e => Vector3.Distance (e.transform.position, play.Player.transform.position) < 8); i++)
				play.Hunt (1);
			play.Mouse (play.scene.joystick.funcBtnCL, true);
			Assert.NotEmpty (Object.FindObjectsOfType<BombController> ());
			// One bomb dropped takes the bomb count from its default 40 to 39.
			Assert.Equal (39, play.data.m_util_total[2]);
			play.Mouse (play.scene.joystick.funcBtnCL, false);
			// After 120 frames the bomb must be gone, with at least one K.O., some score and the
			// boom sound.
			play.Frames (120);
			Assert.Empty (Object.FindObjectsOfType<BombController> ());
			Assert.True (play.data.m_KOCounter > 0);
			Assert.True (play.data.Score > 0);
			Assert.True (play.Logged ("[sound] boom"));
		}
	}

	[Fact]
	public void Shield () {
		using (Play play = new Play ()) {
			play.StartRound ();
			play.Frames (301);
			Assert.False (play.Player.shield.activeSelf);
			// D raises the shield and spends one of the 10 shields, leaving 9.
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			play.Frames (1);
			Assert.Equal (9, play.data.m_util_total[1]);
			Assert.True (play.Player.shield.activeSelf);
			Assert.True (play.Logged ("[sound] shield"));
			// The shield must still be up 591 frames after the press and gone by 611, about 10
			// seconds at 1/60 s each.
			play.Frames (590);
			Assert.True (play.Player.shield.activeSelf);
			play.Frames (20);
			Assert.False (play.Player.shield.activeSelf);
		}
	}

	[Fact]
	public void Combat () {
		using (Play play = new Play ()) {
			play.StartRound ();
			play.Frames (1);
			// After the first frame, the player's label shows 50 and each enemy's label shows 10.
			Assert.Equal ("50", play.Player.GetComponentInChildren<SpriteText> ().GetComponent<TextMesh> ().text);
			Assert.All (play.Enemies, e => Assert.Equal ("10", e.GetComponentInChildren<SpriteText> ().GetComponent<TextMesh> ().text));
			// The first K.O. must score 10 and leave a DamageText reading 10 and at least one
			// Shape.
			Assert.True (play.Chase<BadBubble> (() => play.data.m_KOCounter == 1, 600));
			Assert.Equal (10, play.data.Score);
			Assert.Contains (Object.FindObjectsOfType<DamageText> (), t => t.GetComponent<TextMesh> ().text == "10");
			Assert.NotEmpty (Object.FindObjectsOfType<Shape> ());
			// After 240 idle frames and 600 frames of hunting, hunting goes on until the player's
			// scale changes, at most 1200 frames; the change must be a shrink.
			play.Frames (240);
			play.Hunt (600);
			float scale = play.Player.transform.localScale.x;
			for (int i = 0; i < 1200 && play.Player.transform.localScale.x == scale; i++)
				play.Hunt (1);
			Assert.True (play.Player.transform.localScale.x < scale);
			play.KillPlayer ();
		}
	}

	[Fact]
	public void Coins () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// One K.O. must drop a single coin parented to the manager. One frame later it is
			// counted: round coins 1, total 2000 + 1 = 2001, lifetime coins 1.
			Assert.True (play.Chase<BadBubble> (() => play.data.m_KOCounter == 1, 600));
			play.Frames (1);
			CoinController coin = Object.FindObjectsOfType<CoinController> ().Single ();
			Assert.Equal (play.scene.manager.transform, coin.transform.parent);
			Assert.Equal (1, play.data.Coins);
			Assert.Equal (2001, play.data.g_totalCoins);
			Assert.Equal (1, play.data.g_lifeTimeCoins);
			Assert.True (play.Logged ("[sound] coin_collection"));
			// 40 frames later the HUD must show 1 and the coin object must be gone.
			play.Frames (40);
			Assert.Equal ("1", play.scene.Text ("Coins"));
			Assert.Empty (Object.FindObjectsOfType<CoinController> ());
		}
	}

	[Fact]
	public void Levels () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// Ten K.O.s must raise LevelData.m_nLevel from 0 to 1, shown one higher as Level: 02,
			// with the level_up sound and the LevelUp panel.
			Assert.True (play.Chase<BadBubble> (() => play.data.m_KOCounter == 10, 3600));
			play.Frames (1);
			Assert.Equal (1, LevelData.m_nLevel);
			Assert.Equal ("Level: 02", play.scene.Text ("Level"));
			Assert.True (play.Logged ("[sound] level_up"));
			Assert.Contains ("LevelUp: Level up!", play.scene.Show ());
			// Within the next 600 frames, some enemy must appear at the start scale plus one step.
			play.Frames (600);
			Assert.Contains (play.Enemies, e => e.transform.localScale.x == LevelData.m_initScale + LevelData.m_scaleStep);
		}
	}

	[Fact]
	public void Meteors () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// SetKOs writes killCount by reflection; with 260 K.O.s the label must read Level: 18
			// two frames later.
			play.SetKOs (260);
			play.Frames (2);
			Assert.Equal ("Level: 18", play.scene.Text ("Level"));
			Assert.True (play.Until (() => Object.FindObjectsOfType<MeteorController> ().Length > 0, 900));
			// Once a meteor appears, D raises the shield and meteors are chased until the shield's
			// scale falls below 1; 31 frames later it must be gone.
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			Assert.True (play.Chase<MeteorController> (() => play.Player.shield.transform.localScale.x < 1, 540));
			play.Frames (31);
			Assert.False (play.Player.shield.activeSelf);
			// Chasing meteors with no end condition for up to 1500 frames must kill the unshielded
			// player and log round_over.
			play.Chase<MeteorController> (() => false, 1500);
			Assert.Null (play.Player);
			Assert.True (play.Logged ("[sound] round_over"));
		}
	}

	[Fact]
	public void UtilityPickups () {
		using (Play play = new Play ()) {
			play.StartRound ();
			play.Frames (300);
			// Pickups are chosen by tag. Chasing UtilShield must raise the shield, and the
			// UtilBomb chase ends once the bomb count reads 39 with a bomb on the field.
			Assert.True (play.Chase<PlayerUtilities> (() => play.Player.shield.activeSelf, 600, p => p.CompareTag ("UtilShield")));
			Assert.True (play.Chase<PlayerUtilities> (() => play.data.m_util_total[2] == 39, 900, p => p.CompareTag ("UtilBomb")));
			Assert.NotEmpty (Object.FindObjectsOfType<BombController> ());
			int shields = play.data.m_util_total[1];
			// The UtilFreeze chase ends when the player's collision is logged. The bomb and shield
			// counts must not change, and a UtilFreeze pickup must be the only pickup left.
			Assert.True (play.Chase<PlayerUtilities> (() => play.Logged ("OnCollisionEnter2D __player"), 900, p => p.CompareTag ("UtilFreeze")));
			play.Frames (1);
			Assert.Equal (new[] { 39, shields }, new[] { play.data.m_util_total[2], play.data.m_util_total[1] });
			Assert.Equal (new[] { "UtilFreeze" }, Object.FindObjectsOfType<PlayerUtilities> ().Select (p => p.tag));
		}
	}

	[Fact]
	public void Pause () {
		using (Play play = new Play ()) {
			play.StartRound ();
			play.Frames (60);
			// While paused, the player must not move over 60 frames and the looping music must
			// stop. One frame after ContinueGamePlay, the music plays and the player moves again.
			play.Press ("PauseGame");
			Vector3 at = play.Player.transform.position;
			play.Frames (60);
			Assert.Equal (at, play.Player.transform.position);
			Assert.Equal ("panels: HUD Pause", play.scene.Show ().Split ('\n')[0]);
			AudioSource music = Object.FindObjectsOfType<AudioSource> ().First (a => a.loop);
			Assert.False (music.isPlaying);
			play.Press ("ContinueGamePlay");
			play.Frames (1);
			Assert.True (music.isPlaying);
			Assert.NotEqual (at, play.Player.transform.position);
			// Finishing from the pause menu must bring up the round-over screen within 125 frames,
			// as EndRound also expects.
			play.Press ("PauseGame");
			play.Press ("FinishRound");
			play.Frames (125);
			Assert.True (play.scene.Button ("ContinueGame").activeInHierarchy);
		}
	}

	[Fact]
	public void RoundOver () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// At 0.1 s per frame, 1805 frames of chasing litter are 180.5 seconds of round time.
			// The step goes back to 1/60 s before the kill.
			EngineHost.frameStep = 0.1f;
			play.Chase<LitterController> (() => false, 1805);
			EngineHost.frameStep = 1f / 60f;
			Assert.NotNull (play.Player);
			play.KillPlayer ();
			// The death must leave exactly one explosion and no enemies.
			Assert.Single (Object.FindObjectsOfType<Transform> (), t => t.gameObject.name == "Explosion(Clone)");
			Assert.Empty (play.Enemies);
			play.Frames (122);
			// 122 frames later the round-over panel shows the totals, 5 keys and the round score.
			// The lifetime must be at least 181 s, which is the 180.5 s above plus the time
			// KillPlayer took. The video ad must come only after 30 more frames.
			Assert.Equal ("panels: Back RoundOver", play.scene.Show ().Split ('\n')[0]);
			Assert.Equal (play.data.TotalCoinStr, play.scene.Text ("TotalCoins"));
			Assert.Equal ("5", play.scene.Text ("Keys"));
			Assert.Equal (play.data.ScoreStr2, play.scene.Text ("RoundScore"));
			Assert.True (play.data.g_lifeTimer >= 181);
			Assert.False (play.Logged ("[ad] video"));
			play.Frames (30);
			Assert.True (play.Logged ("[ad] video"));
		}
	}

	[Fact]
	public void Continue () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// 1500 frames at 1/60 s are 25 seconds of round, which must leave more than 5 enemies
			// when the round ends.
			play.Chase<LitterController> (() => false, 1500);
			// Level 1 from here: the enemies kept for the continue come back at its size.
			play.SetKOs (10);
			play.EndRound ();
			// Both counts are taken before continuing, so the changes below can be measured
			// against them.
			int enemies = play.scene.manager.otherList.Count;
			int coins = play.scene.manager.transform.childCount;
			Assert.True (enemies > 5);
			Assert.True (play.scene.Button ("GetFreeKey").activeSelf);
			// The free key must play a rewarded video and raise keys from 5 to 6; continuing then
			// spends one, back to 5.
			play.Press ("GetFreeKey");
			Assert.True (play.Logged ("[ad] rewardedVideo"));
			Assert.Equal (6, play.data.m_util_total[0]);
			play.Press ("ContinueGame");
			Assert.Equal (5, play.data.m_util_total[0]);
			// The manager's child count must grow by enemies − 5. With 8 enemies and 3 children,
			// for example, it must read 3 + 8 − 5 = 6.
			Assert.Equal (coins + enemies - 5, play.scene.manager.transform.childCount);
			play.Frames (1);
			Assert.Equal (5, play.scene.manager.otherList.Count);
			Assert.True (play.Player.shield.activeSelf);
			Assert.Equal (GameManager.STATE_PLAY, GameManager.game_state);
			Assert.Equal ("panels: HUD Joystick", play.scene.Show ().Split ('\n')[0]);
			play.Frames (10);
			// After 10 frames, every enemy must have the level 1 size, the start scale plus one
			// step, to 4 digits.
			Assert.All (play.Enemies, e => Assert.Equal (LevelData.m_initScale + LevelData.m_scaleStep, e.transform.localScale.x, 4));
		}
	}

	[Fact]
	public void Replay () {
		using (Play play = new Play ()) {
			play.StartRound ();
			Bubble first = play.Player;
			play.EndRound ();
			play.Press ("ReplayGame");
			play.Frames (1);
			// The first player must be destroyed and a new one made; the round count reaches 2,
			// score and K.O.s are back to 0, and four enemies are present.
			Assert.True (first == null);
			Assert.NotNull (play.Player);
			Assert.Equal (2, play.data.TotalRound);
			Assert.Equal (new[] { 0, 0 }, new[] { play.data.Score, play.data.m_KOCounter });
			Assert.Equal (4, play.Enemies.Length);
		}
	}

	[Fact]
	public void LeaveARound () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// After ten K.O.s reach level 1, leaving through GoBack must remove the player, empty
			// otherList and the manager's children, and reset the level to 0.
			play.Chase<BadBubble> (() => play.data.m_KOCounter == 10, 3600);
			Bubble player = play.Player;
			play.EndRound ();
			play.Press ("GoBack");
			play.Frames (1);
			Assert.Equal ("panels: MainMenu", play.scene.Show ());
			Assert.True (player == null);
			Assert.Empty (play.scene.manager.otherList);
			Assert.Equal (0, play.scene.manager.transform.childCount);
			Assert.Equal (0, LevelData.m_nLevel);
		}
	}

	[Fact]
	public void PowerUpShop () {
		using (Play play = new Play ()) {
			play.Press ("Shop");
			play.Frames (1);
			// Two max-power upgrades must cost 1500 of the 2000 coins together, leaving 500. The
			// next cost shown, 2,500, is above 500, so a third press only clicks and spends
			// nothing. The ring fill of 0.4 is 2 of 5 levels.
			play.Press ("UpgradeMaxPower");
			play.Press ("UpgradeMaxPower");
			play.Frames (40);
			Assert.True (play.Logged ("[sound] upgrade"));
			Assert.Equal (500, play.data.g_totalCoins);
			Assert.Equal (2, play.data.m_powerup[0]);
			Assert.Equal (new[] { "2/5", "Max 80", "2,500" }, new[] { "MaxPowerLevel", "MaxPowerValue", "MaxPowerCost" }.Select (play.scene.Text));
			CircleProgress ring = Object.FindObjectsOfType<CircleProgress> ().First (c => c.type == 0);
			Assert.Equal (0.4f, ring.process.GetComponent<UnityEngine.UI.Image> ().fillAmount, 2);
			EngineHost.log.Clear ();
			play.Press ("UpgradeMaxPower");
			Assert.Equal ("[sound] itmclick", EngineHost.log.Single ());
			Assert.Equal (500, play.data.g_totalCoins);
			play.Press ("GoBack");
			play.StartRound ();
			// After the two upgrades, the next round's player must start at scale 0.7001.
			Assert.Equal (0.7001f, play.Player.transform.localScale.x);
		}
	}

	[Fact]
	public void ShopTabsAndCounts () {
		using (Play play = new Play ()) {
			play.Press ("Shop");
			play.Frames (1);
			// Exactly one shop view exists at a time; switching tabs swaps it and the tab sprites.
			Assert.Equal (new[] { "PowerUps" }, ActiveViews (play));
			play.Press ("TabUtilities");
			play.Frames (1);
			Assert.Equal (new[] { "Utilities" }, ActiveViews (play));
			Assert.Equal ("TabSelected", play.scene.Button ("TabUtilities").GetComponent<UnityEngine.UI.Image> ().sprite.name);
			Assert.Equal ("Tab", play.scene.Button ("TabPowerUps").GetComponent<UnityEngine.UI.Image> ().sprite.name);
			Assert.Equal (new[] { "5", "10", "40" }, new[] { "KeyCount", "ShieldCount", "BombCount" }.Select (play.scene.Text));
		}
	}

	/// <summary>
	/// Lists which of PowerUps, Utilities, Coins and NoAds exist as object names in the scene, in
	/// that order.
	/// </summary>
	static string[] ActiveViews (Play play) {
		return new[] { "PowerUps", "Utilities", "Coins", "NoAds" }.Where (v => Object.FindObjectsOfType<Transform> ().Any (t => t.gameObject.name == v)).ToArray ();
	}

	[Fact]
	public void CoinStore () {
		using (Play play = new Play ()) {
			play.Press ("Shop");
			play.Press ("TabCoins");
			play.Frames (2);
			// The store starts by declining payments, so BuyCoin099 logs the failure and keeps
			// 2000 coins. Once storePays is set, BuyCoin999 must add 75000: 2000 + 75000 = 77000,
			// shown as 77,000.
			Assert.Equal (new[] { "$0.99", "$2.99", "$4.99", "$9.99" }, new[] { "Price099", "Price299", "Price499", "Price999" }.Select (play.scene.Text));
			play.Press ("BuyCoin099");
			Assert.True (play.Logged ("UtilStore: ivy_coin_099 failed, PaymentDeclined"));
			Assert.Equal (2000, play.data.g_totalCoins);
			EngineHost.storePays = true;
			play.Press ("BuyCoin999");
			Assert.Equal (77000, play.data.g_totalCoins);
			play.Frames (1);
			Assert.Equal ("77,000", play.scene.Text ("StoreCoins"));
			play.Press ("TabNoAds");
			play.Frames (2);
			Assert.Equal ("$1.99", play.scene.Text ("PriceNoAds"));
			// Buying no ads must set m_bRemoveAds and hide its button. The second Play keeps saved
			// data, so the flag must survive a new launch.
			play.Press ("BuyNoAds");
			play.Frames (1);
			Assert.True (play.data.m_bRemoveAds);
			Assert.False (play.scene.Button ("BuyNoAds").activeInHierarchy);
		}
		using (Play play = new Play (true)) {
			play.Press ("Shop");
			play.Press ("TabNoAds");
			play.Frames (1);
			Assert.True (play.data.m_bRemoveAds);
			Assert.False (play.scene.Button ("BuyNoAds").activeInHierarchy);
		}
	}

	[Fact]
	public void Purchaser () {
		using (Play play = new Play ()) {
			// On the Linux desktop set by Play, the purchase is declined and restoring is not
			// supported; as an iPhone player, restoring goes ahead.
			play.Press ("BuyConsumable");
			Assert.True (play.Logged ("Purchasing product asychronously: 'consumable'"));
			Assert.True (play.Logged ("OnPurchaseFailed: FAIL. Product: 'consumable', PurchaseFailureReason: PaymentDeclined"));
			play.Press ("RestorePurchases");
			Assert.True (play.Logged ("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer"));
			EngineHost.SetDevice (DeviceType.Handheld, RuntimePlatform.IPhonePlayer, 1920, 1080);
			play.Press ("RestorePurchases");
			Assert.True (play.Logged ("RestorePurchases continuing: True. If no further messages, no purchases available to restore."));
		}
	}

	[Fact]
	public void ShopAfterARound () {
		using (Play play = new Play ()) {
			play.StartRound ();
			play.EndRound ();
			// Shop2 opens the shop from the round-over screen with the manager inactive, and
			// GoBack must return to round-over.
			play.Press ("Shop2");
			Assert.Equal ("panels: Shop Back", play.scene.Show ().Split ('\n')[0]);
			Assert.False (play.scene.manager.gameObject.activeSelf);
			play.Press ("GoBack");
			play.Frames (1);
			Assert.Equal ("panels: Back RoundOver", play.scene.Show ().Split ('\n')[0]);
		}
	}

	[Fact]
	public void Stats () {
		using (Play play = new Play ()) {
			play.StartRound ();
			// After three K.O.s, the Stats figures must match this one round. Coins earned are the
			// total minus the 2000 start; this must not be 0 and must show as both lifetime and
			// most coins. LifeTime is 0:0: followed by the whole seconds of the run timer.
			Assert.True (play.Chase<BadBubble> (() => play.data.m_KOCounter == 3, 1800));
			play.EndRound ();
			string score = play.data.ScoreStr.Replace (" pts", "");
			string time = play.data.RunTimerStr;
			play.Press ("GoBack");
			play.Press ("Stats");
			string[] figures = { "HaveCoins", "TotalRounds", "LifeTime", "LifeTimeCoins", "MaxLevel", "BestScore", "BestTime", "MostCoins" };
			string coins = (play.data.g_totalCoins - 2000).ToString ();
			Assert.Equal (new[] { play.data.TotalCoinStr, "1", "0:0:" + (int)play.data.RunTimer, coins, "1", score, time, coins }, figures.Select (play.scene.Text));
			Assert.NotEqual ("0", coins);
		}
	}

	[Fact]
	public void Saving () {
		// Changes from one launch, namely music off, a hit-power upgrade, a shield used and two
		// K.O.s, are collected by Figures. They must read the same after a launch that keeps saved
		// data.
		int[] saved;
		using (Play play = new Play ()) {
			play.Press ("Settings");
			play.Press ("Music");
			play.Press ("GoBack");
			play.Press ("Shop");
			play.Frames (1);
			play.Press ("UpgradeHitPower");
			play.Press ("GoBack");
			play.StartRound ();
			play.Frames (300);
			play.Mouse (play.scene.joystick.funcBtnDL, true);
			play.Chase<BadBubble> (() => play.data.m_KOCounter == 2, 1800);
			play.EndRound ();
			play.Press ("GoBack");
			play.Frames (1);
			saved = Figures (play.data);
		}
		using (Play play = new Play (true)) {
			Assert.Equal (saved, Figures (play.data));
			Assert.Equal (0, play.data.Music);
		}
	}

	/// <summary>
	/// All saved figures as ints: the lifetime is cut to whole seconds, and the best time is
	/// multiplied by 1000 so milliseconds survive the cast.
	/// </summary>
	static int[] Figures (GameData data) {
		return new[] { data.Music, data.Effect, data.LeftHandCtl, data.m_powerup[3], data.g_totalCoins, data.g_totalRound, (int)data.g_lifeTimer,
			data.g_lifeTimeCoins, LevelData.m_maxLevel, data.g_bestScore, (int)(data.g_bestTimer * 1000), data.g_mostCoins,
			data.m_util_total[0], data.m_util_total[1], data.m_util_total[2] };
	}

	[Fact]
	public void Leaderboard () {
		using (Play play = new Play ()) {
			// LeaderBoard must reach Social.ShowLeaderboardUI, which logs [leaderboard] shown.
			play.Press ("LeaderBoard");
			Assert.True (play.Logged ("[leaderboard] shown"));
		}
	}
}

// Test helper: loads the example's scene anew over cleared saved data, and plays it as a player
// would. A test fails if a script threw while it played.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Play : IDisposable {

	public readonly Scene scene;
	public readonly GameData data = GameData.Instance;

	public Play (bool keepSavedGame = false) {
		EngineHost.Unload ();
		EngineHost.output = TextWriter.Null;
		EngineHost.frameStep = 1f / 60f;
		EngineHost.prefsPath = Path.Combine (Path.GetTempPath (), "bubble-tests.prefs");
		if (!keepSavedGame)
			PlayerPrefs.DeleteAll ();
		EngineHost.SetDevice (DeviceType.Desktop, RuntimePlatform.LinuxPlayer, 1920, 1080);
		UnityEngine.Random.InitState (1);
		// A new launch: the statics the game keeps start over.
		GameManager.game_state = GameManager.STATE_INVALID;
		LevelData.m_nLevel = 0;
		data.Score = 0;
		data.Coins = 0;
		data.GetEnergy = 0;
		data.m_KOCounter = 0;
		data.g_pauseGame = false;
		typeof (TabviewManager).GetField ("activeTab", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, 0);
		scene = Scene.Load ();
		Frames (1);
	}

	public void Dispose () {
		Assert.Empty (EngineHost.errors);
	}

	public void Frames (int count) {
		for (int i = 0; i < count; i++)
			EngineHost.Frame ();
	}

	public void Press (string button) {
		Assert.True (scene.Press (button), button + " is not on screen");
	}

	public Bubble Player {
		get { return UnityEngine.Object.FindObjectsOfType<Bubble> ().FirstOrDefault (); }
	}

	public BadBubble[] Enemies {
		get { return UnityEngine.Object.FindObjectsOfType<BadBubble> (); }
	}

	public bool Logged (string line) {
		return EngineHost.log.Contains (line);
	}

	// Holds the arrows toward a point.
	public void Steer (Vector3 to) {
		Vector2 way = ((Vector2)(to - Player.transform.position)).normalized;
		EngineHost.SetAxis ("Horizontal", way.x);
		EngineHost.SetAxis ("Vertical", way.y);
	}

	static float Reach (Component c) {
		return c.GetComponent<CircleCollider2D> ().radius * c.transform.localScale.x;
	}

	// Steers through the nearest T it is not touching, for at most that many frames, until done.
	public bool Chase<T> (Func<bool> done, int frames, Func<T, bool> which = null) where T : Component {
		for (int i = 0; i < frames && !done () && Player != null; i++) {
			Bubble me = Player;
			T near = UnityEngine.Object.FindObjectsOfType<T> ().Where (which ?? (t => true))
				.Where (t => Vector3.Distance (t.transform.position, me.transform.position) > Reach (t) + Reach (me))
				.OrderBy (t => Vector3.Distance (t.transform.position, me.transform.position)).FirstOrDefault ();
			if (near != null)
				Steer (near.transform.position);
			Frames (1);
		}
		return done ();
	}

	public bool Until (Func<bool> done, int frames) {
		for (int i = 0; i < frames && !done (); i++)
			Frames (1);
		return done ();
	}

	public void Hunt (int frames) {
		Chase<BadBubble> (() => false, frames);
	}

	public void StartRound () {
		Press ("StartGame");
		Frames (1);
	}

	// A player held by button A dies on the first hit once the start shield is over.
	public void KillPlayer () {
		Assert.True (Chase<LitterController> (() => data.GetEnergy > 0, 1200));
		Mouse (scene.joystick.funcBtnAL, true);
		Hunt (3600);
		Mouse (scene.joystick.funcBtnAL, false);
		Assert.Null (Player);
	}

	// The player dies and the round-over screen shows.
	public void EndRound () {
		KillPlayer ();
		Frames (125);
		Assert.True (scene.Button ("ContinueGame").activeInHierarchy);
	}

	// The K.O.s of the round, as if the player had made them.
	public void SetKOs (int count) {
		typeof (GameManager).GetField ("killCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (scene.manager, count);
	}

	// The mouse held, or let go, on a function button of the joystick: at its centre on the screen,
	// or that many pixels right of it.
	public void Mouse (Transform button, bool held, float right = 0) {
		Vector2 at = ((RectTransform)button).anchoredPosition;
		EngineHost.SetMouse (new Vector2 ((at.x < 0 ? at.x + 1920 : at.x) + right, at.y), held);
		Frames (1);
	}
}

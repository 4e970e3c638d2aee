// The start: does the engine's part. It loads the scene and runs the first frame, then reads the
// player's input, one line at a time, until the input ends or QuitGame is pressed. The words are
// listed in the README.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	public static void Main () {
		Scene scene = Scene.Load ();
		EngineHost.Frame ();
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine ()) != null) {
			string[] word = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0 || word[0].StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line.Trim ());
			if (!Play (scene, word))
				Console.WriteLine ("? " + line.Trim ());
		}
	}

	static float Number (string[] word, int index) {
		return float.Parse (word[index], CultureInfo.InvariantCulture);
	}

	static bool Play (Scene scene, string[] word) {
		switch (word[0]) {
		case "frames":
			for (int i = 0; i < Number (word, 1) && !EngineHost.quitRequested; i++)
				EngineHost.Frame ();
			return true;
		case "press":
			return scene.Press (word[1]);
		case "keys":
			EngineHost.SetAxis ("Horizontal", Number (word, 1));
			EngineHost.SetAxis ("Vertical", Number (word, 2));
			return true;
		case "escape":
			EngineHost.PressKey (KeyCode.Escape);
			return true;
		case "mouse":
			EngineHost.SetMouse (new Vector2 (Number (word, 1), Number (word, 2)), true);
			return true;
		case "release":
			EngineHost.SetMouse (Input.mousePosition, false);
			return true;
		case "phone":
			EngineHost.SetDevice (DeviceType.Handheld, RuntimePlatform.Android, Screen.width, Screen.height);
			return true;
		case "touch":
			TouchPhase phase = (TouchPhase)Enum.Parse (typeof (TouchPhase), word[1], true);
			EngineHost.SetTouches (new Touch { phase = phase, position = new Vector2 (Number (word, 2), Number (word, 3)) });
			return true;
		case "show":
			Console.WriteLine (scene.Show ());
			return true;
		}
		return false;
	}
}

/*
 * Drives the game from standard input, standing in for the engine's host and the player's touches.
 * Main registers the code-built scenes, loads build index 0, runs two frames and prints a status.
 * After that, each non-empty line is split into a verb and the rest, and Command carries it out.
 * Any error is printed, then a fresh status follows. The static field pressed holds the one arrow
 * button currently held, so that a later press or release can let it go first.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The host: what the Unity engine and the player's touches do for the game, plainly. Loads the menu,
/// then reads one command a line and prints one status line after each.
/// </summary>
public static class Program {
	static arrowbutton pressed;

	public static void Main () {
		Scenes.Register ();
		SceneManager.LoadScene (0);
		EngineLoop.Run (2);
		Console.WriteLine (Status ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// The count of 2 keeps the rest of the line whole: "set Music 0.5" gives the verb
			// "set" and the argument "Music 0.5".
			string[] words = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			string error = Command (words[0], words.Length > 1 ? words[1].Trim () : "");
			if (error != null) Console.WriteLine (error);
			Console.WriteLine (Status ());
		}
	}

	/// <summary>Runs one command; an error message when it is unknown or names nothing.</summary>
	static string Command (string verb, string arg) {
		float number;
		// Only the last word is parsed, using the invariant culture so that "0.5" reads the same
		// on every machine; in "set Music 0.5" that word gives 0.5.
		bool isNumber = float.TryParse (arg.Split (' ').Last (), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (verb) {
		case "click":
			Button button = Object.FindObjectsOfType<Button> ().FirstOrDefault (b => b.name == arg)
				?? Object.FindObjectsOfType<Button> ().FirstOrDefault (b => b.GetComponentInChildren<Text> () != null && b.GetComponentInChildren<Text> ().text == arg);
			if (button == null) return "no active button named " + arg;
			button.onClick.Invoke ();
			break;
		case "set":
			string name = arg.Split (' ')[0];
			Slider slider = Object.FindObjectsOfType<Slider> ().FirstOrDefault (s => s.name == name);
			if (slider == null) return "no active slider named " + name;
			// The space test is needed because "set 3" would parse the slider name itself as the
			// number.
			if (!isNumber || arg.IndexOf (' ') < 0) return "set NAME VALUE: the value is missing";
			slider.value = number;
			break;
		case "press":
			// The argument must be lowercase, since it is matched as typed against this table and
			// against the lowered button name; "press up" finds the button named "Up".
			int[] axes = arg == "up" ? new[] { 1, 1 } : arg == "down" ? new[] { -1, -1 } : arg == "left" ? new[] { -1, 1 } : arg == "right" ? new[] { 1, -1 } : null;
			arrowbutton arrow = Object.FindObjectsOfType<arrowbutton> ().FirstOrDefault (a => a.name.ToLower () == arg);
			if (axes == null || arrow == null) return "no arrow button " + arg;
			if (pressed) pressed.releasebutton ();
			pressed = arrow;
			arrow.horsetaxis (axes[0]);
			arrow.versetaxis (axes[1]);
			arrow.input ();
			break;
		case "release":
			if (pressed) pressed.releasebutton ();
			pressed = null;
			break;
		case "ability1":
		case "ability2":
			Input.PressButton (verb == "ability1" ? "Jump" : "Fire1");
			break;
		case "swipe":
			if (!isNumber) return "swipe DX: a number of pixels";
			Gesture (new Vector2 (500, 300), new Vector2 (number, 0));
			return null;
		case "pinch":
			if (!isNumber) return "pinch D: a number of pixels";
			// Both fingers move outward by half of D, so "pinch 100" spreads them from 200 to 300
			// pixels apart.
			Gesture (new Vector2 (400, 300), new Vector2 (-number / 2, 0), new Vector2 (600, 300), new Vector2 (number / 2, 0));
			return null;
		case "wait":
			if (!isNumber) return "wait SECONDS: a number";
			// The frame count is rounded up: if Time.fixedDeltaTime is 0.02, "wait 0.03" runs 2
			// frames and "wait 1" runs 50.
			EngineLoop.Run (Mathf.CeilToInt (number / Time.fixedDeltaTime));
			return null;
		default:
			return "unknown command: " + verb;
		}
		// UI commands get two frames afterwards so the game reacts before Status reads the scene;
		// gestures and wait run their own frames and return early.
		EngineLoop.Run (2);
		return null;
	}

	/// <summary>Fingers at these points (start, move) pairs: down, moved by that much, lifted.</summary>
	static void Gesture (params Vector2[] fingers) {
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended }) {
			Touch[] touches = new Touch[fingers.Length / 2];
			for (int i = 0; i < touches.Length; i++) {
				Vector2 move = fingers[2 * i + 1];
				// Began sits at the start point, while Moved and Ended sit at start plus move.
				// Only Moved carries the delta, so a script reading deltaPosition sees the motion
				// once.
				touches[i].position = fingers[2 * i] + (phase == TouchPhase.Began ? Vector2.zero : move);
				touches[i].deltaPosition = phase == TouchPhase.Moved ? move : Vector2.zero;
				touches[i].phase = phase;
			}
			Input.SetTouches (touches);
			EngineLoop.Run (1);
		}
	}

	static string Status () {
		string status = "[" + SceneManager.GetActiveScene ().name + "]";
		characterinput input = Object.FindObjectOfType<characterinput> ();
		if (input && input.m_character)
			status += " " + input.m_character.name + " at " + input.m_character.transform.position;
		resultcanvas result = Object.FindObjectOfType<resultcanvas> ();
		if (result)
			status += " | win: " + Shows (result.winpanel) + ", lose: " + Shows (result.losepanel);
		// Only level scenes, whose names start with "level0", report pause, and a time scale of
		// zero counts as paused.
		if (SceneManager.GetActiveScene ().name.StartsWith ("level0"))
			status += ", paused: " + (Time.timeScale == 0 ? "yes" : "no");
		horizontalLvList list = Object.FindObjectOfType<horizontalLvList> ();
		if (list) {
			Image[] levels = list.GetComponentsInLevels ();
			status += " | green: " + Numbers (levels, Color.green) + "; red: " + Numbers (levels, Color.red);
		}
		return status;
	}

	static string Shows (GameObject panel) => panel.activeInHierarchy ? "yes" : "no";

	/// <summary>
	/// Level cells are the images whose parent's parent is the list's object, that is, the buttons
	/// inside each page.
	/// </summary>
	static Image[] GetComponentsInLevels (this horizontalLvList list) =>
		Object.FindObjectsOfType<Image> ().Where (i => i.transform.parent != null && i.transform.parent.parent == list.transform).ToArray ();

	static string Numbers (Image[] levels, Color color) {
		// Colours must match exactly, and each matching image needs a Text child for its label.
		string[] n = levels.Where (i => i.color == color).Select (i => i.GetComponentInChildren<Text> ().text).ToArray ();
		return n.Length == 0 ? "none" : string.Join (" ", n);
	}
}

// The host's part of a run: options, the frame loop and the commands that stand for the player's
// mouse, touches and keys; `show` prints the screen as text. No game rule lives here.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Game {
	readonly Action<string> output;
	readonly string prefsFile = "playerprefs.txt";

	public Game(string[] args, Action<string> output) {
		this.output = output;
		string scene = "Splash";
		List<string> disasters = null;
		Engine.Reset();
		Engine.Output = output;
		// An option that takes a value reads the next argument through ++i, so "--scene Menu"
		// consumes both words and the loop resumes after them.
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				case "--scene": scene = args[++i]; break;
				case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]); break;
				// Because --web sets the platform, a --platform given after it wins, and one given
				// before it is overwritten.
				case "--web": Application.isWebPlayer = true; Application.platform = RuntimePlatform.WindowsWebPlayer; break;
				case "--prefs": prefsFile = args[++i]; break;
				// A fixed seed makes Random draws repeat from run to run, so a command script
				// gives the same disasters each time.
				case "--seed": UnityEngine.Random.Seed(int.Parse(args[++i])); break;
				// The comma list is handed to Scenes.Register, where every level uses it unchanged
				// instead of the default order, e.g. "--disasters Wind,Flood".
				case "--disasters": disasters = new List<string>(args[++i].Split(',')); break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		// a phone's screen
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Screen.width = 960;
			Screen.height = 640;
		}
		// Prefs are loaded before the scenes are registered and the first scene is loaded, so
		// scripts in that scene can read them; Quit writes them back to the same file.
		PlayerPrefs.Load(prefsFile);
		Scenes.Register(disasters);
		Engine.LoadScene(scene);
	}

	public void Quit() {
		Engine.Quit();
		// The prefs are saved after the engine quits, so the file holds whatever values were set
		// up to that point.
		PlayerPrefs.Save(prefsFile);
	}

	static float Number(string s) {
		// The invariant culture makes "0.5" parse the same on every machine, whatever its locale's
		// decimal separator.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	void Frames(float seconds) {
		// The time is turned into a whole number of steps, e.g. with a frame time of 0.02 "wait 1"
		// steps 50 times; a time well under one frame steps none.
		for (int i = Mathf.RoundToInt(seconds / Engine.FrameTime); i > 0; i--)
			Engine.Step();
	}

	// runs one command; false on quit
	public bool Run(string line) {
		// Runs of spaces collapse because empty entries are dropped; a blank line returns true
		// without echoing anything.
		string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		// Each command is echoed before its output, so a transcript shows which command produced
		// which lines.
		output("> " + line.Trim());
		switch (w[0]) {
			case "quit": return false;
			case "wait": Frames(Number(w[1])); break;
			case "press": Press(w[1]); break;
			case "move": Move(Number(w[1]), Number(w[2])); break;
			case "release": Release(); break;
			case "click":
				// While a touch is held with the button down, a click becomes a second-finger tap
				// so the held pointer is not released; otherwise it is a press then a release,
				// skipped entirely if the object cannot be pointed at.
				if (Input.touchCount > 0 && Input.GetMouseButton(0))
					Tap(w[1]);
				else if (Press(w[1]))
					Release();
				break;
			case "drag":
				if (Press(w[1])) {
					Move(Number(w[2]), Number(w[3]));
					Release();
				}
				break;
			case "key":
				// The key is down for exactly one step and up for the next, so a script sees both
				// the press and the release.
				Input.SetKey(w[1], true);
				Engine.Step();
				Input.SetKey(w[1], false);
				Engine.Step();
				break;
			case "hold":
				Input.SetKey(w[1], true);
				Frames(Number(w[2]));
				Input.SetKey(w[1], false);
				Engine.Step();
				break;
			case "message":
				GameObject target = GameObject.Find(w[1]);
				if (target == null)
					output("no active object " + w[1]);
				else if (w.Length > 3)
					target.SendMessage(w[2], string.Join(" ", w, 3, w.Length - 3));
				else
					target.SendMessage(w[2]);
				break;
			case "show": Show(); break;
			case "prefs":
				foreach (string pref in PlayerPrefs.Lines())
					output(pref);
				break;
			default: output("unknown command " + w[0]); break;
		}
		return true;
	}

	// the screen point of the active object name
	bool Point(string name, out Vector3 p) {
		GameObject go = GameObject.Find(name);
		p = Vector3.zero;
		// The camera is tested through Unity's bool conversion, so a destroyed camera counts as
		// missing just like a null one.
		if (go == null || !Camera.main) {
			output("no active object " + name);
			return false;
		}
		p = Camera.main.WorldToScreenPoint(go.transform.position);
		// The check counts points exactly on an edge as on screen; only points strictly past the
		// bounds are refused.
		if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) {
			output("off the screen " + name);
			return false;
		}
		return true;
	}

	// the pointer onto the object's screen point, the button down; one frame
	bool Press(string name) {
		Vector3 p;
		if (!Point(name, out p))
			return false;
		// The pointer is placed and the button set down before the single step, so the scene sees
		// the press already at the object's position.
		Input.SetPointer(p.x, p.y);
		Input.SetButton(true);
		Engine.Step();
		return true;
	}

	// while a touch is held: a second finger taps the object, one frame down, one up
	void Tap(string name) {
		Vector3 p;
		if (!Point(name, out p))
			return;
		Input.SetSecondTouch(p.x, p.y, true);
		Engine.Step();
		Input.SetSecondTouch(p.x, p.y, false);
		Engine.Step();
	}

	// the pointer to a world point over 10 frames
	void Move(float x, float y) {
		Vector3 from = Input.mousePosition;
		// The target is a world point at depth zero turned into screen space, while the start is
		// the pointer's current screen position.
		Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		for (int i = 1; i <= 10; i++) {
			// The path is linear and its tenth point equals the target exactly, e.g. from (0, 0)
			// to (100, 50) the steps go (10, 5), (20, 10) and so on up to (100, 50).
			Vector3 p = Vector3.Lerp(from, to, i / 10f);
			Input.SetPointer(p.x, p.y);
			Engine.Step();
		}
	}

	void Release() {
		Input.SetButton(false);
		Engine.Step();
	}

	static string F(float f) {
		return f.ToString("0.0", CultureInfo.InvariantCulture);
	}

	static string YesNo(bool b) {
		return b ? "yes" : "no";
	}

	void Show() {
		output("scene " + Application.loadedLevelName);
		if (Clock.Instance)
			output("clock day " + Clock.getDay() + " time " + F(Clock.getTime()) + " ending " + YesNo(Clock.Instance.isDayEnding) + " paused " + YesNo(GUIManager.isPause));
		if (GameManager.Instance) {
			GameManager gm = GameManager.Instance;
			// The TV field is tested first, so a level whose TV is gone prints "none" instead of a
			// life value.
			output("game money " + gm.money + " stars " + gm.stars + " tv " + (gm.tv ? gm.tv.GetComponent<Item>().life.ToString() : "none") + " over " + YesNo(gm.gameOver));
		}
		if (DisasterManager.Instance)
			output("disaster " + DisasterManager.getDisasterType());
		// Active objects are gathered once, then each loop below prints one kind, so the output is
		// grouped as texts, buttons, items, animations, forecasts and then GUI lines.
		List<GameObject> active = new List<GameObject>();
		foreach (GameObject go in Engine.Objects)
			if (go.active)
				active.Add(go);
		foreach (GameObject go in active) {
			SpriteText text = go.GetComponent<SpriteText>();
			if (text)
				output("text " + go.name + ": " + text.Text.Replace("\n", "\\n"));
		}
		foreach (GameObject go in active)
			if (go.GetComponent<GUIButton>())
				output("button " + go.name);
		foreach (GameObject go in active) {
			Item item = go.GetComponent<Item>();
			if (item)
				output("item " + go.name + " " + item.type + " " + item.life + " " + F(go.transform.position.x) + " " + F(go.transform.position.y));
		}
		foreach (GameObject go in active) {
			PackedSprite sprite = go.GetComponent<PackedSprite>();
			if (sprite && sprite.animation != "")
				output("anim " + go.name + ": " + sprite.animation);
		}
		foreach (GameObject go in active) {
			ForecastGUI forecast = go.GetComponent<ForecastGUI>();
			if (forecast)
				foreach (GameObject icon in active)
					if (icon.transform.parent == forecast.icons)
						output("forecast " + icon.name);
			if (go.GetComponent<ForecastIcon>())
				output("forecast " + go.name.Replace("(Clone)", ""));
		}
		foreach (string gui in Engine.GuiLines)
			output("gui " + gui);
	}
}

using System.Collections.Generic;
using System.IO;
using UnityEngine;

// a run of the host example (examples/Play): its commands, and what it prints
public class Session {
	public readonly List<string> Lines = new List<string>();
	readonly Game game;
	readonly string prefsFile;

	// prefs: key=value pairs the player's prefs file holds before the run (ints where they parse)
	public Session(string[] prefs, params string[] args) {
		string file = prefsFile = Path.GetTempFileName();
		// The prefs are set after the engine reset, and the file is saved before the game is built
		// on it.
		Engine.Reset();
		foreach (string pref in prefs) {
			// A pref without '=' throws at kv[1]; any text after a second '=' is dropped.
			string[] kv = pref.Split('=');
			int i;
			if (int.TryParse(kv[1], out i))
				PlayerPrefs.SetInt(kv[0], i);
			else
				PlayerPrefs.SetString(kv[0], kv[1]);
		}
		PlayerPrefs.Save(file);
		List<string> all = new List<string>(args);
		all.Add("--prefs");
		all.Add(file);
		// Only an exact "--seed" argument counts; otherwise the seed is 1.
		if (!all.Contains("--seed")) {
			all.Add("--seed");
			all.Add("1");
		}
		// Everything the game prints lands in Lines.
		game = new Game(all.ToArray(), Lines.Add);
	}

	public Session(params string[] args) : this(new string[0], args) { }

	// runs the commands; returns what they printed
	public List<string> Run(params string[] commands) {
		// Only lines printed by these commands are returned, not earlier output.
		int start = Lines.Count;
		foreach (string command in commands)
			game.Run(command);
		return Lines.GetRange(start, Lines.Count - start);
	}

	// the player quits; returns the prefs file's lines
	public string[] Quit() {
		game.Quit();
		return File.ReadAllLines(prefsFile);
	}

	public List<string> Show() {
		return Run("show");
	}

	// the first line of the screen that starts with prefix, or null
	public string Find(string prefix) {
		// The show output also stays in Lines.
		return Show().Find(l => l.StartsWith(prefix));
	}
}

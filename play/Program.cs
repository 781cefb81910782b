// The start does Unity's part: it loads the Loader scene and plays the commands on standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	public static void Main () {
		Begin ();
		string line;
		// Loops until Application.Quit sets Host.quit or standard input ends, whichever comes
		// first.
		while (!Host.quit && (line = Console.ReadLine ()) != null)
			Command (line);
	}

	public static void Begin () {
		Host.Reset ();
		Scenes.Register ();
		Application.LoadLevel ("Loader");
	}

	public static void Command (string line) {
		// An empty line gives no words, so word[0] throws IndexOutOfRangeException. That
		// exception, a missing argument or a number that will not parse is caught below, and each
		// of them ends at "unknown command".
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (word[0]) {
			case "wait": Host.Run (Number (word[1])); return;
			case "tap": Host.Tap (new Vector3 (Number (word[1]), Number (word[2]), 0)); return;
			case "key": Host.Hold (word[1], Number (word[2])); return;
			case "screen": Screen.width = (int)Number (word[1]); Screen.height = (int)Number (word[2]); return;
			case "look": Host.Look (); return;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {}
		Console.WriteLine ("unknown command: " + line);
	}

	/// <summary>
	/// Parsing uses the invariant culture, so "0.5" reads the same whatever the machine's locale.
	/// </summary>
	static float Number (string word) => float.Parse (word, CultureInfo.InvariantCulture);
}

// Replacement for the localisation plug-in: looks keys up in the plain key=value strings file
// (strings.txt) that ships with the game's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class LanguageManager
{
	public static LanguageManager instance = new LanguageManager ();

	readonly Dictionary<string, string> strings = File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "strings.txt"))
		.Select (l => l.Split ('=', 2)).Where (p => p.Length == 2).ToDictionary (p => p [0].Trim (), p => p [1].Trim ());

	public string Get (string key) => strings.GetValueOrDefault (key, key);
}

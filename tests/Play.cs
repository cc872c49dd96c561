using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the game at the menu from empty PlayerPrefs and plays it through the example's commands.
public abstract class Play
{
	static Play () => Scenes.Register ();
	readonly StringWriter output = new StringWriter ();

	protected Play ()
	{
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), "excavator-tests-prefs.txt");
		File.Delete (PlayerPrefs.path);
		AdController.startAdDisplayed = false;
		Application.hasQuit = false;
		Time.timeScale = 1;
		Console.SetOut (output);
		Engine.Load (0);
	}

	// Runs the commands and returns what they printed.
	protected string Do (params string[] lines)
	{
		int start = output.GetStringBuilder ().Length;
		foreach (string line in lines)
			Game.Do (line);
		return output.ToString ().Substring (start);
	}

	protected static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();
	protected static string Text (string name) => Get<tk2dTextMesh> (name).text;
	protected static bool Shown (string name) => GameObject.Find (name) != null;
}

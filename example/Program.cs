// Plays the engine's part: builds the scenes, then reads one command a line and runs the frames it asks for.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
	public static void Main ()
	{
		Scenes.Register ();
		Engine.Load (0);
		string line;
		// The loop ends at the end of input or as soon as Application.Quit has set hasQuit, for
		// example after the exit ad.
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null)
			Do (line);
	}

	public static void Do (string line)
	{
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// GameObject.Find looks only at objects active in the hierarchy, so an inactive object
		// gives null here and tap and move report it as missing.
		GameObject target = w.Length > 1 ? GameObject.Find (w [1]) : null;
		if (w.Length == 0)
			return;
		if ((w [0] == "tap" || w [0] == "move") && target == null)
			Console.WriteLine ("No active object named " + w [1]);
		else if (w [0] == "tap" && w.Length > 2) {
			// Arg turns the optional fourth word into a typed argument. Every script on the target
			// that has the named method gets it, then one frame runs so that the scripts can
			// react.
			target.SendMessage (w [2], w.Length > 3 ? Arg (w [3]) : null);
			Frames (1);
		} else if (w [0] == "key" && w.Length > 1) {
			Engine.Press (w [1]);
			Frames (1);
		} else if (w [0] == "move" && w.Length > 4) {
			target.transform.localPosition = new Vector3 (Number (w [2]), Number (w [3]), Number (w [4]));
			Frames (1);
		} else if (w [0] == "wait" && w.Length > 1)
			Frames ((int)Math.Round (Number (w [1]) / Engine.step));
		else if (w [0] == "show")
			Show (w.Length > 1 ? w [1] : null);
		else
			Console.WriteLine ("Commands: tap OBJECT MESSAGE [ARG], key KEY, move OBJECT X Y Z, wait SECONDS, show [OBJECT]");
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses with a dot whatever the machine's locale; text that is
	/// not a number throws.
	/// </summary>
	static float Number (string s) => float.Parse (s, CultureInfo.InvariantCulture);

	static object Arg (string s)
	{
		// The order decides the type: "3" gives int 3, "2.5" float 2.5, "true" a bool, anything
		// else stays a string.
		if (int.TryParse (s, out int i))
			return i;
		if (float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			return f;
		return bool.TryParse (s, out bool b) ? b : s;
	}

	static void Frames (int count)
	{
		// Stops early once the game has quit, so no frames run after Application.Quit.
		for (int i = 0; i < count && !Application.hasQuit; i++)
			Engine.Frame ();
	}

	// The scene and every active object with its text; or one object's place and the public fields of its components.
	static void Show (string name)
	{
		if (name == null) {
			Console.WriteLine ("scene " + Application.loadedLevel + " " + Engine.builders [Application.loadedLevel].name);
			foreach (GameObject go in Engine.objects.Where (g => g.activeInHierarchy))
				Console.WriteLine (go.name + (go.GetComponent<tk2dTextMesh> () is tk2dTextMesh t ? ": " + t.text : ""));
			return;
		}
		// Falls back to the whole object list, so an inactive object can still be shown; prefabs
		// are not in that list.
		GameObject target = GameObject.Find (name) ?? Engine.objects.FirstOrDefault (g => g.name == name);
		if (target == null) {
			Console.WriteLine ("No object named " + name);
			return;
		}
		Console.WriteLine (target.name + (target.activeInHierarchy ? "" : " (inactive)") + " position " + target.transform.position + " angles " + target.transform.eulerAngles
			+ " local " + target.transform.localPosition + (target.transform.parent == null ? "" : " parent " + target.transform.parent.gameObject.name));
		foreach (Component c in target.GetComponents<Component> ().Where (c => !(c is Transform)))
			Console.WriteLine ("  " + c.GetType ().Name + ": " + string.Join (", ", c.GetType ().GetFields ().Where (f => f.Name != "gameObject" && f.Name != "name")
				.Select (f => f.Name + " " + Text (f.GetValue (c)))));
	}

	static string Text (object v)
	{
		if (v is UnityEngine.Object o)
			return o == null ? "none" : o is Component k ? k.gameObject.name : o.name;
		if (v is Array a)
			return "[" + string.Join (" ", a.Cast<object> ().Select (Text)) + "]";
		if (v is System.Collections.ICollection list)
			return list.Count + " items";
		return v is float f ? f.ToString ("0.##", CultureInfo.InvariantCulture) : v?.ToString () ?? "none";
	}
}

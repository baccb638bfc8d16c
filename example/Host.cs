// The host's input loop: reads one command a line on standard input, turns it into touches,
// keyboard text and frames for the engine stand-in, and shows what the scene shows.
//   tap NAME | tap X Z | swipe up|down|left|right | type TEXT | wait SECONDS | show | quit
// The prefs file is PREFS_FILE (default playerprefs.json in the working folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// The prefs file is opened before any scene is registered or loaded, so scene scripts that
	/// read PlayerPrefs as they load find the file already open.
	/// </summary>
	public static void Start(string prefsFile)
	{
		PreviewLabs.PlayerPrefs.Open(prefsFile);
		Scenes.Register();
		Engine.LoadScene(0);
	}

	public static void Main()
	{
		Start(Environment.GetEnvironmentVariable("PREFS_FILE") ?? "playerprefs.json");
		string line;
		// The loop ends at the end of input, or before the next read once Engine.Quit is set.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	static void Seconds(float seconds)
	{
		// The frame count is the wait divided by deltaTime, rounded. For example, wait 1 at a
		// deltaTime of 0.02 gives 50 frames, and a wait under half a frame gives none.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Engine.Quit; i--) Engine.Frame();
	}

	static void Press(params Vector2[] path)
	{
		for (int i = 0; i < path.Length; i++)
			Engine.Frame(new Touch(path[i], i == 0 ? TouchPhase.Began : i == path.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved));
		Seconds(1);
	}

	/// <summary>Runs one command and returns what it has to say.</summary>
	public static string Run(string line)
	{
		// Only the first space splits the line, so the text of type keeps its inner spaces. An
		// empty line falls through to the help text.
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "tap":
				string[] xz = rest.Split(' ');
				Vector2? point;
				string why = null;
				// Two invariant-culture numbers are read as world x and z on the y = 0 plane and
				// projected through the main camera. Anything else is looked up as a name or shown
				// text.
				if (xz.Length == 2 && float.TryParse(xz[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
					&& float.TryParse(xz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float z))
					point = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
				else
					point = Find(rest, out why);
				if (point == null) return why + "\n";
				Vector2 p = point.Value;
				// The point may land outside the screen, for example coordinates beyond the board
				// or an object the camera does not frame.
				if (!OnScreen(p)) return rest + " is off screen\n";
				Press(p, p);
				return string.Empty;
			case "swipe":
				var directions = new Dictionary<string, Vector2> { ["up"] = new Vector2(0, 1), ["down"] = new Vector2(0, -1), ["left"] = new Vector2(-1, 0), ["right"] = new Vector2(1, 0) };
				if (!directions.TryGetValue(rest, out Vector2 d)) return "swipe up, down, left or right\n";
				// Began at the centre, Moved in four steps of 50 pixels, Ended.
				var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
				// With i from 0 to 5 the offsets are 0, 50, 100, 150, 200 and 200, so Ended
				// repeats the last Moved point.
				Press(Enumerable.Range(0, 6).Select(i => new Vector2(centre.x + d.x * 50 * Math.Min(i, 4), centre.y + d.y * 50 * Math.Min(i, 4))).ToArray());
				return string.Empty;
			case "type":
				iPhoneKeyboard keyboard = iPhoneKeyboard.Current;
				if (keyboard == null || !keyboard.active) return "no keyboard is open\n";
				// One frame runs with the text set while the keyboard is still active. A second
				// frame runs after it is marked done and inactive, so the scene sees the entry and
				// then its end.
				keyboard.text = rest;
				Engine.Frame();
				keyboard.active = false;
				keyboard.done = true;
				Engine.Frame();
				return string.Empty;
			case "wait":
				Seconds(float.Parse(rest, CultureInfo.InvariantCulture));
				return string.Empty;
			case "show":
				return Show();
			case "quit":
				Application.Quit();
				return string.Empty;
			default:
				return "commands: tap NAME, tap X Z, swipe up|down|left|right, type TEXT, wait SECONDS, show, quit\n";
		}
	}

	static bool OnScreen(Vector2 p)
	{
		// Both edges are inclusive, in screen pixels.
		return p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
	}

	static string Text(GameObject go)
	{
		// TextMesh is tried before GUIText. The result is null when the object has neither.
		return go.GetComponent<TextMesh>()?.text ?? go.GetComponent<GUIText>()?.text;
	}

	static bool Shows(GameObject go, string text)
	{
		// Only the object itself and its direct children are checked.
		return Text(go) == text || go.transform.Cast<Transform>().Any(child => Text(child.gameObject) == text);
	}

	/// <summary>The screen point of the active object of that name, or of the one showing that text.</summary>
	static Vector2? Find(string name, out string why)
	{
		var active = Engine.SceneObjects.Where(o => o.active && (o.GetComponent<BoxCollider>() != null || o.GetComponent<GUITexture>() != null)).ToList();
		// A name match anywhere among the candidates beats a text match. Ties go to the first in
		// SceneObjects order.
		GameObject go = active.FirstOrDefault(o => o.name == name) ?? active.FirstOrDefault(o => Shows(o, name));
		why = go == null ? "nothing to tap called " + name : null;
		if (go == null) return null;
		GUITexture texture = go.GetComponent<GUITexture>();
		if (texture != null)
		{
			Rect r = texture.pixelRect;
			return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		}
		BoxCollider box = go.GetComponent<BoxCollider>();
		return Camera.main.WorldToScreenPoint(go.transform.TransformPoint(box.center));
	}

	/// <summary>The scene's name, each active object that shows text, and on a board the board.</summary>
	public static string Show()
	{
		var output = new StringBuilder(Application.loadedLevelName + "\n");
		foreach (GameObject go in Engine.SceneObjects.Where(o => o.active && (o.GetComponent<GUIText>() != null || OnScreen(Camera.main.WorldToScreenPoint(o.transform.position)))))
			if (!string.IsNullOrEmpty(Text(go))) output.Append(go.name + ": " + Text(go).Replace("\n", "\\n") + "\n");
		var cells = new Dictionary<(int, int), string>();
		foreach (GameObject go in Engine.SceneObjects.Where(o => o.active))
		{
			// Each object falls in a grid cell keyed by its rounded x and z. Objects sharing a
			// cell add their marks to one string.
			var key = ((int)Math.Round(go.transform.position.x), (int)Math.Round(go.transform.position.z));
			string kind = go.name.StartsWith("Floor") ? "_" : go.name switch { "Wall" => "#", "Box" => "$", "Destination" => ".", "player" => "@", _ => null };
			if (kind != null) cells[key] = (cells.TryGetValue(key, out string was) ? was : string.Empty) + kind;
		}
		// The strongest mark wins: wall, then box (drawn as * on a destination), then player, then
		// destination, then floor.
		char Cell(string k) => k.Contains('#') ? '#' : k.Contains('$') ? (k.Contains('.') ? '*' : '$') : k.Contains('@') ? '@' : k.Contains('.') ? '.' : '_';
		// A scene with no wall gets no board.
		if (!cells.Values.Any(k => k.Contains('#'))) return output.ToString();
		// Rows run from the highest z down, so +z is printed at the top. Cells that no object
		// fills print as spaces.
		for (int z = cells.Keys.Max(k => k.Item2); z >= cells.Keys.Min(k => k.Item2); z--)
		{
			for (int x = cells.Keys.Min(k => k.Item1); x <= cells.Keys.Max(k => k.Item1); x++)
				output.Append(cells.TryGetValue((x, z), out string k) ? Cell(k) : ' ');
			output.Append('\n');
		}
		return output.ToString();
	}
}

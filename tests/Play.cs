// Test helper: a fresh program on its own prefs file, driven through the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	/// <summary>Requests go to this machine, to a port where nothing listens unless a test starts the server.</summary>
	protected Play()
	{
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + FreePort());
		Restart();
	}

	protected static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>Starts the program again, in the Menu with the level grid shown or not.</summary>
	protected void Restart()
	{
		Host.Start(Prefs);
		Engine.Errors.Clear();
	}

	/// <summary>Starts the program again on a prefs file that holds these keys.</summary>
	protected void Seed(Dictionary<string, string> prefs)
	{
		File.WriteAllText(Prefs, JsonSerializer.Serialize(prefs));
		Restart();
	}

	protected static string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Host.Run));
	}

	/// <summary>One finger down at the screen point, moved by step on each of the next frames, then lifted; no frames after.</summary>
	protected static void Touches(Vector2 from, Vector2 step, int moves)
	{
		Engine.Frame(new Touch(from, TouchPhase.Began));
		for (int i = 1; i <= moves; i++) Engine.Frame(new Touch(new Vector2(from.x + step.x * i, from.y + step.y * i), TouchPhase.Moved));
		Engine.Frame(new Touch(new Vector2(from.x + step.x * moves, from.y + step.y * moves), TouchPhase.Ended));
	}

	protected static string Text(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, name + " is not shown");
		return go.GetComponent<TextMesh>()?.text ?? go.GetComponent<GUIText>().text;
	}

	protected static T[] All<T>() where T : Component
	{
		return Engine.SceneObjects.Where(o => o.active).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	/// <summary>The board rows of the show command.</summary>
	protected static string[] Board()
	{
		return Host.Show().Split('\n').Where(l => l.Length > 0 && l.Trim().Length > 0 && l.TrimStart().StartsWith("#")).ToArray();
	}

	public virtual void Dispose()
	{
		Environment.SetEnvironmentVariable("WWW_SERVER", null);
		File.Delete(Prefs);
		Assert.Empty(Engine.Errors);
	}
}

// Unity engine stand-in: touches as the host feeds them (also through the iPhone names), the
// on-screen keyboard, time, screen, scene loading, the engine's own PlayerPrefs, WWW with a real
// HTTP POST, and WaitForSeconds. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public enum iPhoneTouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct iPhoneTouch
	{
		public Vector2 position;
		public iPhoneTouchPhase phase;
	}

	public static class iPhoneInput
	{
		public static iPhoneTouch[] touches
		{
			get { return Input.touches.Select(t => new iPhoneTouch { position = t.position, phase = (iPhoneTouchPhase)t.phase }).ToArray(); }
		}

		public static int touchCount { get { return Input.touchCount; } }
	}

	/// <summary>The on-screen keyboard: the host types into the one last opened and closes it.</summary>
	public class iPhoneKeyboard
	{
		public string text;
		public bool active = true;
		public bool done;

		public static iPhoneKeyboard Current { get; private set; }

		public static iPhoneKeyboard Open(string text)
		{
			if (Current != null) Current.active = false;
			return Current = new iPhoneKeyboard { text = text };
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>Loads at the end of the frame: the old scene is destroyed; statics stay.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static void LoadLevel(int index) { Engine.RequestLoad(index); }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void Quit() { Engine.QuitApplication(); }
	}

	/// <summary>The engine's own preference store, kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteAll() { values.Clear(); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>
	/// Posts the form for real in the background. The setting WWW_SERVER (an address such as
	/// http://127.0.0.1:8765) sends every request there with the URL's own path.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task request;

		public string error { get; private set; }
		public string text { get; private set; } = string.Empty;
		public bool isDone { get { return request.IsCompleted; } }

		// Frames run faster than real time here, so a frame waits for the reply instead of polling.
		internal bool WaitDone() { request.Wait(TimeSpan.FromSeconds(15)); return isDone; }

		public WWW(string url, WWWForm form)
		{
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
			request = Post(url, form);
		}

		async Task Post(string url, WWWForm form)
		{
			try
			{
				using HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public void Dispose() { }
	}
}

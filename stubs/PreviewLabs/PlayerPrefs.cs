// Replacement for the PreviewLabs.PlayerPrefs script: a string store kept in one file (JSON),
// read when opened and written on Flush.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		/// <summary>Uses this file from now on, with what it holds (nothing when it does not exist).</summary>
		public static void Open(string path)
		{
			file = path;
			values = File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
				: new Dictionary<string, string>();
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static string GetString(string key) { return values.TryGetValue(key, out string value) ? value : string.Empty; }

		public static void SetString(string key, string value) { values[key] = value; }

		public static void DeleteKey(string key) { values.Remove(key); }

		public static void Flush()
		{
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}
}

// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file that the host names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values = new Dictionary<string, string>();
		private static string _file;

		internal static string FilePath
		{
			get { return _file; }
		}

		internal static void LoadFrom(string file)
		{
			_file = file;
			_values = new Dictionary<string, string>();
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
			{
				_values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return _values.TryGetValue(key, out value) ? value : defaultValue;
		}

		// Changes are written at once, so they last even when the process ends without Save.
		public static void SetString(string key, string value)
		{
			_values[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			_values.Remove(key);
			Save();
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(_file))
			{
				return;
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(_file));
			Directory.CreateDirectory(folder);
			File.WriteAllText(_file, JsonSerializer.Serialize(_values));
		}
	}
}

// Stand-in for Unity's PlayerPrefs: values kept in a text file whose path the setting TH_PREFS gives
// (default: timinghero.prefs in the working folder), so progress survives a restart. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string path { get { return Environment.GetEnvironmentVariable("TH_PREFS") ?? "timinghero.prefs"; } }

		/// <summary>Forgets what is held in memory; the next access reads the file again.</summary>
		public static void reload() { values = null; }

		static Dictionary<string, object> all
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						var parts = line.Split('\t');
						if (parts.Length != 3)
							continue;
						string key = Uri.UnescapeDataString(parts[1]), v = Uri.UnescapeDataString(parts[2]);
						if (parts[0] == "i")
							values[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (parts[0] == "f")
							values[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else
							values[key] = v;
					}
				return values;
			}
		}

		/// <summary>
		/// This stub writes the file only when Save is called, while Unity also writes PlayerPrefs
		/// to disk when the application quits, so values set without a Save are lost at a restart
		/// here.
		/// </summary>
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in all)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string v = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				lines.Add(kind + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(path, lines);
		}

		public static bool HasKey(string _key) { return all.ContainsKey(_key); }
		public static void DeleteAll() { all.Clear(); }
		public static void DeleteKey(string _key) { all.Remove(_key); }
		public static void SetInt(string _key, int _value) { all[_key] = _value; }
		public static void SetFloat(string _key, float _value) { all[_key] = _value; }
		public static void SetString(string _key, string _value) { all[_key] = _value ?? ""; }
		public static int GetInt(string _key, int _default = 0) { object v; return all.TryGetValue(_key, out v) && v is int ? (int)v : _default; }
		public static float GetFloat(string _key, float _default = 0f) { object v; return all.TryGetValue(_key, out v) && v is float ? (float)v : _default; }
		public static string GetString(string _key, string _default = "") { object v; return all.TryGetValue(_key, out v) && v is string ? (string)v : _default; }
	}
}

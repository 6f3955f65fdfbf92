// Stand-in for UnityEngine's PlayerPrefs (the engine can't be had here): a real store in a text file, whose path is
// the environment variable PLAYERPREFS_FILE (default: playerprefs.txt in the user's local application data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;

		static string Path
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(p) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "playerprefs.txt") : p;
			}
		}

		internal static void Reload() { store = null; }

		static Dictionary<string, object> Store
		{
			get
			{
				if (store != null) return store;
				store = new Dictionary<string, object>();
				if (!File.Exists(Path)) return store;
				foreach (string line in File.ReadAllLines(Path))
				{
					string[] f = line.Split('\t');
					if (f.Length != 3) continue;
					string key = Unescape(f[1]), value = Unescape(f[2]);
					if (f[0] == "i") store[key] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (f[0] == "f") store[key] = float.Parse(value, CultureInfo.InvariantCulture);
					else store[key] = value;
				}
				return store;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		public static void Save()
		{
			string dir = System.IO.Path.GetDirectoryName(Path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(Path, Store.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
				+ Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		/// <summary>
		/// Each SetInt, SetFloat and SetString, and each DeleteKey that removes a key, rewrites the
		/// whole file at once; Unity keeps such changes in memory until Save is called or the
		/// application quits.
		/// </summary>
		static void Set(string key, object value) { Store[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Store.Remove(key)) Save(); }
	}
}

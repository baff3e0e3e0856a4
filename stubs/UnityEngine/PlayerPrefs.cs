// Stand-in for UnityEngine.PlayerPrefs (engine not available here): int/float/string values kept in
// a plain text file, one `type<TAB>key<TAB>value` a line (backslash escapes for tabs and newlines),
// rewritten on each change. The file is $PLAYERPREFS_FILE, else playerprefs.prefs in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Preferences live in one in-memory table that the file fills on first use; each entry carries
	/// a one-letter type, so a Get of another type falls back to its default.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> s_Values;
		static string s_File;

		static Dictionary<string, KeyValuePair<char, string>> Values
		{
			get
			{
				if (s_Values == null) Reload();
				return s_Values;
			}
		}

		internal static void Reload()
		{
			s_Values = new Dictionary<string, KeyValuePair<char, string>>();
			s_File = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(s_File)) s_File = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.prefs");
			if (!File.Exists(s_File)) return;
			foreach (string line in File.ReadAllLines(s_File, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[0].Length != 1) continue;
				s_Values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string s = Get(key, 'i');
			int v;
			return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string s = Get(key, 'f');
			float v;
			return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }

		public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (key != null && Values.Remove(key)) Write();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}

		public static void Save() { Write(); }

		static string Get(string key, char type)
		{
			KeyValuePair<char, string> entry;
			if (key == null || !Values.TryGetValue(key, out entry) || entry.Key != type) return null;
			return entry.Value;
		}

		/// <summary>
		/// Unity writes preferences to disk only on Save or when the application quits, but here
		/// each change rewrites the whole file at once.
		/// </summary>
		static void Set(string key, char type, string value)
		{
			if (key == null) return;
			Values[key] = new KeyValuePair<char, string>(type, value);
			Write();
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in Values)
				sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
			try
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(s_File));
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				File.WriteAllText(s_File, sb.ToString(), new UTF8Encoding(false));
			}
			catch (Exception e)
			{
				Console.Out.WriteLine("Error: PlayerPrefs could not be written to " + s_File + ": " + e.Message);
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): PlayerPrefs.
// Plain replacement so the game's scripts build and run without Unity: the values are kept in
// the file playerprefs.txt in Application.persistentDataPath, written on every change, so a
// second start reads what the first saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public sealed class PlayerPrefs {
		static Dictionary<string, string> values;
		static string file;

		static Dictionary<string, string> Values {
			get {
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				if (values != null && path == file) return values;
				file = path;
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static void Write() {
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> p in Values) b.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
			File.WriteAllText(file, b.ToString(), Encoding.UTF8);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) {
			// This stub keeps every value as text, so a key saved with SetString("k", "5") reads
			// back here as 5, unlike Unity, which keeps ints and strings apart and gives the
			// default 0.
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		}

		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Write(); }

		public static void SetString(string key, string value) { Values[key] = value; Write(); }

		public static void DeleteAll() { Values.Clear(); Write(); }

		internal static void Reload() { values = null; }
	}
}

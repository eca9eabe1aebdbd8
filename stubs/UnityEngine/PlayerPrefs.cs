// Stand-in for UnityEngine.PlayerPrefs: an int/float/string key-value store written through to the file named by
// PlayerPrefs.FilePath (one "type<TAB>key<TAB>value" line each, invariant culture); with no FilePath it lives in memory.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_dictValues = new Dictionary<string, object>();
		static bool s_bLoaded;
		static string s_strLoadedFrom;

		public static string FilePath { get; set; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0) { object o; return Values.TryGetValue(key, out o) && o is int ? (int)o : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object o; return Values.TryGetValue(key, out o) && o is float ? (float)o : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			Dictionary<string, object> dictValues = Values;
			if (FilePath == null)
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in dictValues)
			{
				string strType = kv.Value is int ? "i" : (kv.Value is float ? "f" : "s");
				string strValue = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(strType).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(strValue)).Append('\n');
			}
			string strDir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(strDir);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Each change rewrites the whole file at once, while Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		// Loaded on first use and again whenever FilePath changes.
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_bLoaded && s_strLoadedFrom == FilePath)
					return s_dictValues;
				s_bLoaded = true;
				s_strLoadedFrom = FilePath;
				s_dictValues.Clear();
				if (FilePath != null && File.Exists(FilePath))
				{
					foreach (string strLine in File.ReadAllLines(FilePath))
					{
						string[] vParts = strLine.Split('\t');
						if (vParts.Length != 3)
							continue;
						string strKey = Unescape(vParts[1]), strValue = Unescape(vParts[2]);
						if (vParts[0] == "i")
							s_dictValues[strKey] = int.Parse(strValue, CultureInfo.InvariantCulture);
						else if (vParts[0] == "f")
							s_dictValues[strKey] = float.Parse(strValue, CultureInfo.InvariantCulture);
						else
							s_dictValues[strKey] = strValue;
					}
				}
				return s_dictValues;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; ++i)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : (n == 'n' ? '\n' : (n == 'r' ? '\r' : n)));
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}

// Stands in for UnityEngine.PlayerPrefs: typed key/value pairs kept in a JSON file in the persistent data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		/// <summary>
		/// Everything is kept in one JSON file under persistentDataPath; Unity stores PlayerPrefs
		/// in a place that depends on the platform, such as the registry on Windows or
		/// SharedPreferences on Android.
		/// </summary>
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			lock (s_Values)
			{
				s_Values.Clear();
				if (!File.Exists(File_)) return;
				using (var doc = JsonDocument.Parse(File.ReadAllText(File_)))
					foreach (var p in doc.RootElement.EnumerateObject())
					{
						var v = p.Value;
						if (v.ValueKind == JsonValueKind.String) s_Values[p.Name] = v.GetString();
						else if (v.TryGetProperty("f", out var f)) s_Values[p.Name] = f.GetSingle();
						else if (v.TryGetProperty("i", out var i)) s_Values[p.Name] = i.GetInt32();
					}
			}
		}

		public static void Save()
		{
			lock (s_Values)
			{
				var o = new Dictionary<string, object>();
				foreach (var kv in s_Values)
					o[kv.Key] = kv.Value is int i ? new Dictionary<string, object> { { "i", i } } : kv.Value is float f ? new Dictionary<string, object> { { "f", f } } : kv.Value;
				Directory.CreateDirectory(Path.GetDirectoryName(File_));
				File.WriteAllText(File_, JsonSerializer.Serialize(o));
			}
		}

		static void Set(string key, object value) { lock (s_Values) s_Values[key] = value; }
		static T Get<T>(string key, T defaultValue)
		{
			lock (s_Values) return s_Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void DeleteKey(string key) { lock (s_Values) s_Values.Remove(key); }
		public static void DeleteAll() { lock (s_Values) s_Values.Clear(); }
	}
}

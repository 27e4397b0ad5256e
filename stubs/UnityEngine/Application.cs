// Stands in for the player's device side: Application, SystemInfo, Screen, Input, Random, JsonUtility, ColorUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
		Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
		Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
		Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}

	public static class Application
	{
		public static string persistentDataPath { get; private set; } = "";
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
		public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(EngineHost.ResourcesRoot ?? ".").TrimEnd('/', '\\')); } }
		/// <summary>
		/// Always Android here, unlike Unity, which reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static string unityVersion { get { return "2018.4.0f1"; } }
		public static string identifier { get { return Var("APP_IDENTIFIER", "com.example.game"); } }
		public static string version { get { return Var("APP_VERSION", "1.0.0"); } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Fixed here, unlike Unity, which reflects the device's current network state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				var lang = CultureInfo.CurrentUICulture;
				if (lang.Name == "zh-TW" || lang.Name == "zh-HK" || lang.Name.StartsWith("zh-Hant")) return SystemLanguage.ChineseTraditional;
				if (lang.TwoLetterISOLanguageName == "zh") return SystemLanguage.ChineseSimplified;
				var english = lang.IsNeutralCulture || lang.Parent == CultureInfo.InvariantCulture ? lang.EnglishName : lang.Parent.EnglishName;
				return Enum.TryParse(english, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}

		static string Var(string name, string fallback) { return EngineHost.Variables.TryGetValue(name, out var v) ? v : fallback; }

		internal static void Init(string path)
		{
			persistentDataPath = Path.GetFullPath(path ?? ".");
			Directory.CreateDirectory(temporaryCachePath);
		}

		/// <summary>
		/// Only logs the URL here, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }

		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			foreach (var mb in EngineHost.AllBehaviours())
				if (mb.m_Live && !mb.m_Destroyed) Messages.Call(mb.Msg.OnApplicationQuit, mb);
			PlayerPrefs.Save();
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These values are fixed here, unlike Unity, which reads them from the device.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Phone"; } }
		public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
		public static string processorType { get { return "ARM64 FP ASIMD AES"; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static int graphicsShaderLevel { get { return 50; } }
		public static bool supportsShadows { get { return true; } }
		// Made once per data folder and kept there, like an install-stable device id.
		public static string deviceUniqueIdentifier
		{
			get
			{
				var file = Path.Combine(Application.persistentDataPath, "device_id");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				var id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, id);
				return id;
			}
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, unlike Unity, which gives the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303, LeftShift = 304, Mouse0 = 323, Mouse1 = 324,
	}

	// No keyboard, mouse or touch here; the console's "key" command presses a key for one frame.
	public static class Input
	{
		static KeyCode s_Down;
		static int s_DownFrame = -1;
		internal static void Press(KeyCode key) { s_Down = key; s_DownFrame = Time.frameCount + 1; }
		// A new start counts frames from 0 again: a key pressed before it is not down in the new run.
		internal static void Reset() { s_Down = KeyCode.None; s_DownFrame = -1; s_Mouse = Vector3.zero; }

		/// <summary>
		/// True only on the press frame here, unlike Unity, where GetKey stays true while the key
		/// is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
		public static bool GetKeyDown(KeyCode key) { return key == s_Down && s_DownFrame == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return key == s_Down && s_DownFrame + 1 == Time.frameCount; }
		/// <summary>
		/// Mouse buttons never read as pressed here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		// Where the device console's swipe has moved the finger (the screen's corner otherwise).
		internal static Vector3 s_Mouse;
		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static float GetAxis(string axisName) { return 0f; }
		public static string[] GetJoystickNames() { return new string[0]; }
	}

	public static class Handheld
	{
		/// <summary>
		/// Does nothing here, unlike Unity, which vibrates a handheld device.
		/// </summary>
		public static void Vibrate() { }
	}

	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();
		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
	}

	public static class JsonUtility
	{
		/// <summary>
		/// System.Text.Json writes public fields and public properties but skips private
		/// [SerializeField] fields, while Unity's JsonUtility serializes public and
		/// [SerializeField] fields and no properties.
		/// </summary>
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
		static readonly JsonSerializerOptions s_Pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options); }
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type) { return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, s_Options); }
	}

	public static class ColorUtility
	{
		static readonly Dictionary<string, string> s_Named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "red", "FF0000" }, { "cyan", "00FFFF" }, { "blue", "0000FF" }, { "darkblue", "0000A0" }, { "lightblue", "ADD8E6" },
			{ "purple", "800080" }, { "yellow", "FFFF00" }, { "lime", "00FF00" }, { "fuchsia", "FF00FF" }, { "white", "FFFFFF" },
			{ "silver", "C0C0C0" }, { "grey", "808080" }, { "black", "000000" }, { "orange", "FFA500" }, { "brown", "A52A2A" },
			{ "maroon", "800000" }, { "green", "008000" }, { "olive", "808000" }, { "navy", "000080" }, { "teal", "008080" },
			{ "aqua", "00FFFF" }, { "magenta", "FF00FF" },
		};

		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 1f);
			if (string.IsNullOrEmpty(htmlString)) return false;
			string h;
			if (htmlString[0] == '#') h = htmlString.Substring(1);
			else if (!s_Named.TryGetValue(htmlString, out h)) return false;
			if (h.Length == 3 || h.Length == 4)
			{
				var x = "";
				foreach (var ch in h) x += new string(ch, 2);
				h = x;
			}
			if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
			if (h.Length == 6) v = (v << 8) | 0xFF;
			color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
			return true;
		}
		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
		}
	}
}

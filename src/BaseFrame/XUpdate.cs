using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace BaseFrame
{
	/// <summary>
	/// The data update. In the Explicit and Implicit modes the table files come from the data
	/// server that /ci named (BF_App.serverCdnUrl): first "new_table/list.txt", one
	/// "FileName TAB byte size" per line, then "new_table/FileName" for each file to fetch. Each is
	/// kept in BF_PlayerPrefs under its lower-case name without extension, where TableData reads
	/// it. Files are fetched again when the data version from /ci changes. The other modes read
	/// the tables in place and fetch nothing.
	/// </summary>
	public class XUpdate : MonoBehaviourSingleton<XUpdate>
	{
		public enum FileAccess
		{
			Resources,	// Resources/new_table
			Absolute,	// the project's own table folder
			LocalFirst,
			LocalOnly,
			Explicit,	// fetched once the player starts the download
			Implicit,	// fetched at once
		}

		[Serializable]
		public class Setting
		{
			public FileAccess eFileAccess = FileAccess.Explicit;
		}

		const string TABLE_PATH = "new_table/";
		const string LIST_FILE = "list.txt";
		const string KEY_DATA_VERSION = "XUpdate_DataVersion";

		[SerializeField] Setting _settings = new Setting();

		public Setting Settings
		{
			get { return _settings; }
		}

		/// <summary>
		/// -1 until the files to fetch are counted.
		/// </summary>
		public int totalUpdateDataCount { get; private set; }

		public bool IsComplete { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			totalUpdateDataCount = -1;
		}

		/// <summary>
		/// Fetches the tables that are missing or out of date, reporting to progress; the downloads
		/// run on owner.
		/// </summary>
		public IEnumerator Init(MonoBehaviour owner, IXUpdateProgress progress)
		{
			totalUpdateDataCount = -1;
			IsComplete = false;

			if (_settings.eFileAccess != FileAccess.Explicit && _settings.eFileAccess != FileAccess.Implicit)
			{
				totalUpdateDataCount = 0;
				IsComplete = true;
				yield break;
			}

			string baseUrl = BF_App.Instance.serverCdnUrl.TrimEnd('/') + "/" + TABLE_PATH;
			int version = BF_App.Instance.serverCdnVersionCode;
			bool isSameVersion = BF_PlayerPrefs.GetInt(KEY_DATA_VERSION, -1) == version;

			string[] list = new string[1];
			yield return owner.StartCoroutine(Download(baseUrl + LIST_FILE, list));

			List<string> files = new List<string>();
			float totalBytes = 0f;
			foreach (string line in list[0].Split('\n'))
			{
				string[] cells = line.Trim().Split('\t');
				if (cells[0].Length == 0)
					continue;
				if (isSameVersion && BF_PlayerPrefs.GetString(GetKey(cells[0]), string.Empty).Length > 0)
					continue;
				files.Add(cells[0]);
				if (cells.Length > 1)
					totalBytes += float.Parse(cells[1], CultureInfo.InvariantCulture);
			}

			progress.SetUpdateBarMaxCount(files.Count, totalBytes);
			totalUpdateDataCount = files.Count;
			// The title screen opens the progress popup on the next frame.
			yield return null;

			if (_settings.eFileAccess == FileAccess.Explicit)
			{
				while (!BF_App.Instance.isStartUpdateData)
					yield return null;
			}

			string[] text = new string[1];
			foreach (string file in files)
			{
				yield return owner.StartCoroutine(Download(baseUrl + file, text));
				BF_PlayerPrefs.SetString(GetKey(file), text[0]);
				progress.AddUpdateCount();
			}

			BF_PlayerPrefs.SetInt(KEY_DATA_VERSION, version);
			BF_PlayerPrefs.Save();
			IsComplete = true;
		}

		/// <summary>
		/// Puts the text at url into result[0]; while the server cannot be reached, the player is
		/// told so and it tries again.
		/// </summary>
		IEnumerator Download(string url, string[] result)
		{
			while (true)
			{
				using (UnityWebRequest request = UnityWebRequest.Get(url))
				{
					yield return request.SendWebRequest();
					if (!(request.isNetworkError || request.isHttpError))
					{
						result[0] = request.downloadHandler.text;
						yield break;
					}
					BF_Log.Error("XUpdate: " + url + ": " + request.error);
				}
				yield return BF_Util.SetNetworkErrorResult();
			}
		}

		static string GetKey(string fileName)
		{
			return Path.GetFileNameWithoutExtension(fileName).ToLower();
		}
	}
}

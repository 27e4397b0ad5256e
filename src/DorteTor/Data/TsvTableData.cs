using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
	/// <summary>
	/// Core of the TSV table loader: the cell parsers the LoadXxx parts use and the completion
	/// count that TableData polls.
	/// </summary>
	public partial class TsvTableData : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Reads the file's lines and hands them to callback. TableData overrides this for its
		/// Resources, prefs and absolute-path modes; this base version reads a local file.
		/// </summary>
		protected virtual IEnumerator LoadData(string path, Action<string[]> callback)
		{
			callback(File.ReadAllText(path).Split('\n'));
			yield break;
		}

		/// <summary>
		/// Parses one cell. The cell is trimmed first, so the '\r' that a CRLF line leaves on its
		/// last cell is dropped. A cell the parser cannot read is logged and gives default(T).
		/// </summary>
		protected T Parsing<T>(string value, Func<string, T> parser)
		{
			var cell = value.Trim();
			try
			{
				return parser(cell);
			}
			catch (Exception e) when (e is FormatException || e is OverflowException)
			{
				Debug.LogWarningFormat("[Parsing: {0}, {1}] 잘못된 데이타로 읽을 수 없습니다.", typeof(T).Name, cell);
				return default(T);
			}
		}

		/// <summary>
		/// Parses a '|'-separated cell, "1|2|3" giving three elements; each element goes through
		/// Parsing.
		/// </summary>
		protected T[] ParsingList<T>(string value, Func<string, T> parser)
		{
			return value.Trim().Split('|').Select(v => Parsing(v, parser)).ToArray();
		}

		protected string[] ParsingStringList(string value)
		{
			return value.Trim().Split('|');
		}

		/// <summary>
		/// Accepts a member name or its number.
		/// </summary>
		protected T ParsingEnum<T>(string value) where T : struct
		{
			T result;
			if (false == Enum.TryParse(value.Trim(), out result))
				Debug.LogWarningFormat("[Parsing: {0}, {1}] 잘못된 데이타로 읽을 수 없습니다.", typeof(T).Name, value.Trim());
			return result;
		}

		/// <summary>
		/// "None" means no date.
		/// </summary>
		protected DateTime? ParsingDateTime(string value)
		{
			var cell = value.Trim();
			if (cell == "None")
				return null;

			return Parsing(cell, v => (DateTime?)DateTime.Parse(v));
		}

		/// <summary>
		/// Each LoadXxx reports here once, after its last row.
		/// </summary>
		protected void CompletedTableLoad(string tableName)
		{
			LoadedCount++;
		}

		public bool IsComplete()
		{
			return LoadedCount >= NumberOfTable;
		}
	}
}

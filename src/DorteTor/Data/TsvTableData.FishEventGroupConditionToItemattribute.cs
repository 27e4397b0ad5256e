/*
 * Reads a set of tab-separated text tables into per-table dictionaries keyed by each row's Index,
 * and exposes them through read-only lookup methods. Each loader is a coroutine that builds a file
 * path under basePath and yields on LoadData until the file's lines arrive through a callback. It
 * then skips the header line, splits each remaining line on tabs, and drops with a warning any
 * line whose column count differs from that table's fixed width. Each accepted row is parsed
 * column by column into a row object and given a PostProcess pass over its raw cells. The row is
 * then stored in this class's dictionary and registered with its row type's Manager, and after all
 * rows CompletedTableLoad receives the table name. The getters only read those dictionaries, so
 * they reflect only rows a loader has already stored.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
	/// <summary>
	/// TsvTableData 테이블 데이타 로더입니다.
	/// </summary>
	public partial class TsvTableData : MonoBehaviour
	{

		#region Function To Read TSV

		#region FishEventGroupCondition
		/// <summary>
		/// FishEventGroupCondition 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadFishEventGroupCondition(string basePath)
		{
			// The file name is fixed per table; Path.Combine adds a directory separator between
			// basePath and the name only when basePath does not already end with one.
			string filePath = Path.Combine(basePath, "FishEventGroupCondition.txt");
			// Starts as null and is filled only by the LoadData callback, so the loop below
			// depends on that callback having run before the coroutine resumes.
			string[] rowDatas = null;

			// The coroutine suspends here, and the lambda writes into the captured rowDatas local,
			// which is how the read lines come back to this method.
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			// Skip(1) drops the header line, and Select pairs each remaining line with a
			// zero-based position used only in the warning; an empty or header-only file yields no
			// rows and goes straight to CompletedTableLoad.
			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				// Split keeps empty fields, so an empty cell still occupies its column; a trailing
				// tab adds one extra field, e.g. 1, 2, 3, 4, 5 followed by a tab splits into 6
				// parts and fails the width check below.
				var data = rowData.Value.Split('\t');
				// Rows must have exactly five columns; a blank line splits into one empty field
				// and is rejected here too, so no later data[n] access can run past the end of the
				// array.
				if (data.Length != 5)
				{
					// The reported row is one-based and counts the header line: the first data
					// line has position 0 and is reported as row 2, the tenth as row 11.
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// Columns map by position, so reordering the file's columns means changing these
				// indexes; Parsing and ParsingList receive the raw cell plus a parse function, and
				// AddRate is read as a list from the single cell in column 4.
				var item = new tb_FishEventGroupCondition()
				{
				Index = Parsing(data[0], int.Parse),
				CondType = Parsing(data[1], int.Parse),
				MinValue = Parsing(data[2], float.Parse),
				MaxValue = Parsing(data[3], float.Parse),
				AddRate = ParsingList(data[4], int.Parse),
				};
				// PostProcess runs after every positional field is set and receives the whole
				// split row, so it can use both the assigned fields and any raw column.
				item.PostProcess(data);
				// The indexer overwrites, so if two rows share an Index the later row replaces the
				// earlier one in this dictionary.
				FishEventGroupCondition[item.Index] = item;
				// The same object goes to the row type's Manager as well, so this dictionary and
				// the Manager hold one shared instance per row.
				tb_FishEventGroupCondition.Manager.Add(item.Index, item);
			}

			// Called once per load even when every row was rejected, so completion reporting does
			// not depend on how many rows were accepted.
			CompletedTableLoad("FishEventGroupCondition");
		}

		/// <summary>
		/// Raw FishEventGroupCondition 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_FishEventGroupCondition> GetFishEventGroupConditionRaw()
		{
			// Returns the dictionary itself, not a copy, so anything a caller adds or removes
			// changes what every later lookup sees.
			return FishEventGroupCondition;
		}
		/// <summary>
		/// FishEventGroupCondition 갯수를 가져옵니다.
		/// </summary>
		public int GetFishEventGroupConditionCount()
		{
			// Counts stored rows after duplicate Index overwrites, not lines in the file: data
			// lines with Indexes 1, 1 and 2 give a count of 2.
			return FishEventGroupCondition.Count;
		}
		/// <summary>
		/// FishEventGroupCondition 데이타를 가져옵니다.
		/// </summary>
		public tb_FishEventGroupCondition GetFishEventGroupCondition(int index)
		{
			// A missing index yields null instead of a KeyNotFoundException, so callers must
			// null-check the result.
			return FishEventGroupCondition.ContainsKey(index) ? FishEventGroupCondition[index] : null;
		}
		#endregion
		#region FishEventList
		/// <summary>
		/// FishEventList 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadFishEventList(string basePath)
		{
			string filePath = Path.Combine(basePath, "FishEventList.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Fifteen columns: Index, Name, three more event fields, then five AbilityType and
				// AbilityValue pairs in adjacent cells, 5 and 6 through 13 and 14.
				if (data.Length != 15)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// Name is the raw cell text with no parsing; the object built here is
				// tb_FishEventListEx, while registration below goes through
				// tb_FishEventList.Manager.
				var item = new tb_FishEventListEx()
				{
				Index = Parsing(data[0], int.Parse),
				Name = data[1],
				EventType = Parsing(data[2], int.Parse),
				EventLevel = Parsing(data[3], int.Parse),
				MaxAbilityCount = Parsing(data[4], int.Parse),
				AbilityType1 = Parsing(data[5], int.Parse),
				AbilityValue1 = Parsing(data[6], float.Parse),
				AbilityType2 = Parsing(data[7], int.Parse),
				AbilityValue2 = Parsing(data[8], float.Parse),
				AbilityType3 = Parsing(data[9], int.Parse),
				AbilityValue3 = Parsing(data[10], float.Parse),
				AbilityType4 = Parsing(data[11], int.Parse),
				AbilityValue4 = Parsing(data[12], float.Parse),
				AbilityType5 = Parsing(data[13], int.Parse),
				AbilityValue5 = Parsing(data[14], float.Parse),
				};
				item.PostProcess(data);
				// The dictionary is typed on the Ex row, and the same instance is passed to
				// tb_FishEventList.Manager on the next line.
				FishEventList[item.Index] = item;
				tb_FishEventList.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("FishEventList");
		}

		/// <summary>
		/// Raw FishEventList 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_FishEventListEx> GetFishEventListRaw()
		{
			return FishEventList;
		}
		/// <summary>
		/// FishEventList 갯수를 가져옵니다.
		/// </summary>
		public int GetFishEventListCount()
		{
			return FishEventList.Count;
		}
		/// <summary>
		/// FishEventList 데이타를 가져옵니다.
		/// </summary>
		public tb_FishEventListEx GetFishEventList(int index)
		{
			// Same null-on-missing rule as the other getters, returning the Ex row type stored by
			// LoadFishEventList.
			return FishEventList.ContainsKey(index) ? FishEventList[index] : null;
		}
		#endregion
		#region FishRarityRate
		/// <summary>
		/// FishRarityRate 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadFishRarityRate(string basePath)
		{
			string filePath = Path.Combine(basePath, "FishRarityRate.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// This check only counts cells; whether each cell's text actually parses as a
				// number is left to Parsing.
				if (data.Length != 8)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// All eight fields, including Rate, LimitRate and their Read counterparts, are
				// parsed with int.Parse.
				var item = new tb_FishRarityRate()
				{
				Index = Parsing(data[0], int.Parse),
				StageIndex = Parsing(data[1], int.Parse),
				FishRarity = Parsing(data[2], int.Parse),
				FishIndex = Parsing(data[3], int.Parse),
				Rate = Parsing(data[4], int.Parse),
				LimitRate = Parsing(data[5], int.Parse),
				RateRead = Parsing(data[6], int.Parse),
				LimitRateRead = Parsing(data[7], int.Parse),
				};
				item.PostProcess(data);
				FishRarityRate[item.Index] = item;
				tb_FishRarityRate.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("FishRarityRate");
		}

		/// <summary>
		/// Raw FishRarityRate 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_FishRarityRate> GetFishRarityRateRaw()
		{
			return FishRarityRate;
		}
		/// <summary>
		/// FishRarityRate 갯수를 가져옵니다.
		/// </summary>
		public int GetFishRarityRateCount()
		{
			return FishRarityRate.Count;
		}
		/// <summary>
		/// FishRarityRate 데이타를 가져옵니다.
		/// </summary>
		public tb_FishRarityRate GetFishRarityRate(int index)
		{
			return FishRarityRate.ContainsKey(index) ? FishRarityRate[index] : null;
		}
		#endregion
		#region FishRarityRateSub
		/// <summary>
		/// FishRarityRateSub 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadFishRarityRateSub(string basePath)
		{
			string filePath = Path.Combine(basePath, "FishRarityRateSub.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Same eight-column width as FishRarityRate, but the layout differs, so a file of
				// one kind passes the other's width check and is read into the wrong fields.
				if (data.Length != 8)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// FishIndex sits in column 5 here but in column 3 in FishRarityRate, and MinCount
				// and MaxCount take columns 3 and 4.
				var item = new tb_FishRarityRateSub()
				{
				Index = Parsing(data[0], int.Parse),
				StageIndex = Parsing(data[1], int.Parse),
				GroupType = Parsing(data[2], int.Parse),
				MinCount = Parsing(data[3], int.Parse),
				MaxCount = Parsing(data[4], int.Parse),
				FishIndex = Parsing(data[5], int.Parse),
				Rate = Parsing(data[6], int.Parse),
				RateRead = Parsing(data[7], int.Parse),
				};
				item.PostProcess(data);
				// Same overwrite-on-duplicate rule as the other tables, keyed on this table's own
				// Index column.
				FishRarityRateSub[item.Index] = item;
				tb_FishRarityRateSub.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("FishRarityRateSub");
		}

		/// <summary>
		/// Raw FishRarityRateSub 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_FishRarityRateSub> GetFishRarityRateSubRaw()
		{
			return FishRarityRateSub;
		}
		/// <summary>
		/// FishRarityRateSub 갯수를 가져옵니다.
		/// </summary>
		public int GetFishRarityRateSubCount()
		{
			return FishRarityRateSub.Count;
		}
		/// <summary>
		/// FishRarityRateSub 데이타를 가져옵니다.
		/// </summary>
		public tb_FishRarityRateSub GetFishRarityRateSub(int index)
		{
			return FishRarityRateSub.ContainsKey(index) ? FishRarityRateSub[index] : null;
		}
		#endregion
		#region FishScale
		/// <summary>
		/// FishScale 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadFishScale(string basePath)
		{
			string filePath = Path.Combine(basePath, "FishScale.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Five columns mixing types: Length and WaterParticleIndex are parsed as int, the
				// two scale columns as float.
				if (data.Length != 5)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				var item = new tb_FishScale()
				{
				Index = Parsing(data[0], int.Parse),
				Length = Parsing(data[1], int.Parse),
				FightingScale = Parsing(data[2], float.Parse),
				ResultScale = Parsing(data[3], float.Parse),
				WaterParticleIndex = Parsing(data[4], int.Parse),
				};
				item.PostProcess(data);
				// Stored by Index as in every other table; FishScale rows share no dictionary with
				// any other table.
				FishScale[item.Index] = item;
				tb_FishScale.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("FishScale");
		}

		/// <summary>
		/// Raw FishScale 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_FishScale> GetFishScaleRaw()
		{
			return FishScale;
		}
		/// <summary>
		/// FishScale 갯수를 가져옵니다.
		/// </summary>
		public int GetFishScaleCount()
		{
			return FishScale.Count;
		}
		/// <summary>
		/// FishScale 데이타를 가져옵니다.
		/// </summary>
		public tb_FishScale GetFishScale(int index)
		{
			return FishScale.ContainsKey(index) ? FishScale[index] : null;
		}
		#endregion
		#region FishTank
		/// <summary>
		/// FishTank 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadFishTank(string basePath)
		{
			string filePath = Path.Combine(basePath, "FishTank.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// FishTank shares the fifteen-column width with FishEventList, so this count alone
				// does not tell the two layouts apart.
				if (data.Length != 15)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// Columns 4 to 7 are lists parsed from single cells, column 12 goes through
				// ParsingEnum into FishTankBuffType, and columns 1 and 14 are kept as raw text.
				var item = new tb_FishTank()
				{
				Index = Parsing(data[0], int.Parse),
				FishtankName = data[1],
				BuyItemIndex = Parsing(data[2], int.Parse),
				BuyCost = Parsing(data[3], int.Parse),
				FishtankSlot = ParsingList(data[4], int.Parse),
				BuySlotItemIndex = ParsingList(data[5], int.Parse),
				BuySlotCost = ParsingList(data[6], int.Parse),
				SetFishIndex = ParsingList(data[7], int.Parse),
				SetRewardTime = Parsing(data[8], int.Parse),
				SetRewardItemIndex = Parsing(data[9], int.Parse),
				SetRewardItemCount = Parsing(data[10], int.Parse),
				MaxFishGrowthTime = Parsing(data[11], int.Parse),
				FishtankBuffType = ParsingEnum<FishTankBuffType>(data[12]),
				FishtankBuffValue = Parsing(data[13], int.Parse),
				EventName = data[14],
				};
				item.PostProcess(data);
				// Overwrites any earlier FishTank row with the same Index before the Manager
				// registration below.
				FishTank[item.Index] = item;
				tb_FishTank.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("FishTank");
		}

		/// <summary>
		/// Raw FishTank 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_FishTank> GetFishTankRaw()
		{
			return FishTank;
		}
		/// <summary>
		/// FishTank 갯수를 가져옵니다.
		/// </summary>
		public int GetFishTankCount()
		{
			return FishTank.Count;
		}
		/// <summary>
		/// FishTank 데이타를 가져옵니다.
		/// </summary>
		public tb_FishTank GetFishTank(int index)
		{
			return FishTank.ContainsKey(index) ? FishTank[index] : null;
		}
		#endregion
		#region Global
		/// <summary>
		/// Global 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadGlobal(string basePath)
		{
			string filePath = Path.Combine(basePath, "Global.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Three columns; DefaultValue is parsed as float and IsPercent as int, not bool.
				if (data.Length != 3)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				var item = new tb_Global()
				{
				Index = Parsing(data[0], int.Parse),
				DefaultValue = Parsing(data[1], float.Parse),
				IsPercent = Parsing(data[2], int.Parse),
				};
				item.PostProcess(data);
				// Rows are keyed by their own Index column, so a lookup uses the value in column
				// 0, not the line's position in the file.
				Global[item.Index] = item;
				tb_Global.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("Global");
		}

		/// <summary>
		/// Raw Global 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_Global> GetGlobalRaw()
		{
			return Global;
		}
		/// <summary>
		/// Global 갯수를 가져옵니다.
		/// </summary>
		public int GetGlobalCount()
		{
			return Global.Count;
		}
		/// <summary>
		/// Global 데이타를 가져옵니다.
		/// </summary>
		public tb_Global GetGlobal(int index)
		{
			// Returns null for an Index absent from the file or dropped by the width check.
			return Global.ContainsKey(index) ? Global[index] : null;
		}
		#endregion
		#region GradeShop
		/// <summary>
		/// GradeShop 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadGradeShop(string basePath)
		{
			string filePath = Path.Combine(basePath, "GradeShop.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Nine columns, every one parsed with int.Parse, including AddRate and
				// SpecialItemIcon.
				if (data.Length != 9)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				var item = new tb_GradeShop()
				{
				Index = Parsing(data[0], int.Parse),
				GradeGroup = Parsing(data[1], int.Parse),
				AddRate = Parsing(data[2], int.Parse),
				ItemType = Parsing(data[3], int.Parse),
				ItemIndex = Parsing(data[4], int.Parse),
				ItemCount = Parsing(data[5], int.Parse),
				CostIndex = Parsing(data[6], int.Parse),
				CostCount = Parsing(data[7], int.Parse),
				SpecialItemIcon = Parsing(data[8], int.Parse),
				};
				item.PostProcess(data);
				// As elsewhere, a repeated Index leaves only the last such row in GradeShop.
				GradeShop[item.Index] = item;
				tb_GradeShop.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("GradeShop");
		}

		/// <summary>
		/// Raw GradeShop 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_GradeShop> GetGradeShopRaw()
		{
			return GradeShop;
		}
		/// <summary>
		/// GradeShop 갯수를 가져옵니다.
		/// </summary>
		public int GetGradeShopCount()
		{
			return GradeShop.Count;
		}
		/// <summary>
		/// GradeShop 데이타를 가져옵니다.
		/// </summary>
		public tb_GradeShop GetGradeShop(int index)
		{
			return GradeShop.ContainsKey(index) ? GradeShop[index] : null;
		}
		#endregion
		#region Help
		/// <summary>
		/// Help 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadHelp(string basePath)
		{
			string filePath = Path.Combine(basePath, "Help.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Three columns; Name is the raw cell and HelpDetailCount an int.
				if (data.Length != 3)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				var item = new tb_Help()
				{
				Index = Parsing(data[0], int.Parse),
				Name = data[1],
				HelpDetailCount = Parsing(data[2], int.Parse),
				};
				item.PostProcess(data);
				Help[item.Index] = item;
				tb_Help.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("Help");
		}

		/// <summary>
		/// Raw Help 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_Help> GetHelpRaw()
		{
			return Help;
		}
		/// <summary>
		/// Help 갯수를 가져옵니다.
		/// </summary>
		public int GetHelpCount()
		{
			return Help.Count;
		}
		/// <summary>
		/// Help 데이타를 가져옵니다.
		/// </summary>
		public tb_Help GetHelp(int index)
		{
			// Same null-on-missing rule; callers get no distinction between a missing row and a
			// rejected one.
			return Help.ContainsKey(index) ? Help[index] : null;
		}
		#endregion
		#region InventorySlot
		/// <summary>
		/// InventorySlot 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadInventorySlot(string basePath)
		{
			string filePath = Path.Combine(basePath, "InventorySlot.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Six columns, three of them list cells.
				if (data.Length != 6)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// AddSlotCount, CostIndex and Cost are each parsed from one cell into a separate
				// list; nothing here checks that the three lists have equal lengths.
				var item = new tb_InventorySlot()
				{
				Index = Parsing(data[0], int.Parse),
				DefaultSlotCount = Parsing(data[1], int.Parse),
				MaxSlotCount = Parsing(data[2], int.Parse),
				AddSlotCount = ParsingList(data[3], int.Parse),
				CostIndex = ParsingList(data[4], int.Parse),
				Cost = ParsingList(data[5], int.Parse),
				};
				item.PostProcess(data);
				InventorySlot[item.Index] = item;
				tb_InventorySlot.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("InventorySlot");
		}

		/// <summary>
		/// Raw InventorySlot 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_InventorySlot> GetInventorySlotRaw()
		{
			return InventorySlot;
		}
		/// <summary>
		/// InventorySlot 갯수를 가져옵니다.
		/// </summary>
		public int GetInventorySlotCount()
		{
			return InventorySlot.Count;
		}
		/// <summary>
		/// InventorySlot 데이타를 가져옵니다.
		/// </summary>
		public tb_InventorySlot GetInventorySlot(int index)
		{
			// Returns the stored tb_InventorySlot or null, with the same lookup rule as the other
			// tables.
			return InventorySlot.ContainsKey(index) ? InventorySlot[index] : null;
		}
		#endregion
		#region Item
		/// <summary>
		/// Item 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadItem(string basePath)
		{
			string filePath = Path.Combine(basePath, "Item.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Item rows are the widest at 55 columns, indexes 0 to 54; adding a column to the
				// file makes every row fail this check until the number and the mappings below are
				// updated.
				if (data.Length != 55)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// Column 6 uses ParsingStringList for text items, and columns 15, 16 and 18 use
				// ParsingList with int.Parse. Column 19 uses ParsingList with double.Parse, which
				// makes SubOption1 the only double-valued field in this table.
				var item = new tb_ItemEx()
				{
				Index = Parsing(data[0], int.Parse),
				ItemName = data[1],
				ItemType = Parsing(data[2], int.Parse),
				ItemSetType = Parsing(data[3], int.Parse),
				MeshType = Parsing(data[4], int.Parse),
				PartsType = Parsing(data[5], int.Parse),
				LineColor = ParsingStringList(data[6]),
				ItemLevel = Parsing(data[7], int.Parse),
				Durability = Parsing(data[8], int.Parse),
				ItemStack = Parsing(data[9], int.Parse),
				BuyCoinCost = Parsing(data[10], int.Parse),
				BuyCoralCost = Parsing(data[11], int.Parse),
				DurabilityRepair = Parsing(data[12], int.Parse),
				DurabilitySales = Parsing(data[13], int.Parse),
				SalesCost = Parsing(data[14], int.Parse),
				CostCoin = ParsingList(data[15], int.Parse),
				CostPearl = ParsingList(data[16], int.Parse),
				MainOption1 = Parsing(data[17], int.Parse),
				MainOption2 = ParsingList(data[18], int.Parse),
				SubOption1 = ParsingList(data[19], double.Parse),
				Rarity = Parsing(data[20], int.Parse),
				Atk = Parsing(data[21], int.Parse),
				Str = Parsing(data[22], int.Parse),
				CriRate = Parsing(data[23], int.Parse),
				CriDmg = Parsing(data[24], int.Parse),
				AddDmg = Parsing(data[25], int.Parse),
				FeverDmg = Parsing(data[26], int.Parse),
				FeverCriRate = Parsing(data[27], int.Parse),
				FeverCriDmg = Parsing(data[28], int.Parse),
				RareRate = Parsing(data[29], int.Parse),
				BigFishRate = Parsing(data[30], int.Parse),
				LineLength = Parsing(data[31], int.Parse),
				Elasticity = Parsing(data[32], int.Parse),
				AddExpIncrease = Parsing(data[33], int.Parse),
				AddCoinIncrease = Parsing(data[34], int.Parse),
				GrowthTimeDec = Parsing(data[35], int.Parse),
				AccuracyRate = Parsing(data[36], int.Parse),
				BleedingRateDecResit = Parsing(data[37], int.Parse),
				StunRateDecResit = Parsing(data[38], int.Parse),
				SlowRateDecResit = Parsing(data[39], int.Parse),
				WeakRateDecResit = Parsing(data[40], int.Parse),
				BleedingTimeDecResit = Parsing(data[41], int.Parse),
				StunTimeDecResit = Parsing(data[42], int.Parse),
				SlowTimeDecResit = Parsing(data[43], int.Parse),
				WeakTimeDecResit = Parsing(data[44], int.Parse),
				FeverGaugeDecResit = Parsing(data[45], int.Parse),
				ResurrectionRateDec = Parsing(data[46], int.Parse),
				HpRecoveryDec = Parsing(data[47], int.Parse),
				NormalFeverIncrease = Parsing(data[48], int.Parse),
				HighFeverIncrease = Parsing(data[49], int.Parse),
				DamageIncrease = Parsing(data[50], int.Parse),
				DragLength = Parsing(data[51], int.Parse),
				FinalPinDmgIncrease = Parsing(data[52], int.Parse),
				ReinforceType = Parsing(data[53], int.Parse),
				TierMatch = Parsing(data[54], int.Parse),
				};
				// PostProcess on the Ex row gets all 55 raw cells after the positional fields are
				// filled.
				item.PostProcess(data);
				// Stored as tb_ItemEx in this dictionary but registered through tb_Item.Manager on
				// the next line.
				Item[item.Index] = item;
				tb_Item.Manager.Add(item.Index, item);
			}

			CompletedTableLoad("Item");
		}

		/// <summary>
		/// Raw Item 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_ItemEx> GetItemRaw()
		{
			return Item;
		}
		/// <summary>
		/// Item 갯수를 가져옵니다.
		/// </summary>
		public int GetItemCount()
		{
			return Item.Count;
		}
		/// <summary>
		/// Item 데이타를 가져옵니다.
		/// </summary>
		public tb_ItemEx GetItem(int index)
		{
			// Returns the Ex row type, or null when no row with that Index was stored.
			return Item.ContainsKey(index) ? Item[index] : null;
		}
		#endregion
		#region Itemattribute
		/// <summary>
		/// Itemattribute 파일을 읽습니다.
		/// </summary>
		/// <param name="basePath">BasePath</param>
		protected virtual IEnumerator LoadItemattribute(string basePath)
		{
			string filePath = Path.Combine(basePath, "Itemattribute.txt");
			string[] rowDatas = null;

			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var data = rowData.Value.Split('\t');
				// Five columns, all parsed as int.
				if (data.Length != 5)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
					continue;
				}

				// ReinforceMin and ReinforceMax come from separate cells; nothing here checks that
				// the minimum does not exceed the maximum.
				var item = new tb_Itemattribute()
				{
				Index = Parsing(data[0], int.Parse),
				ReinforceMin = Parsing(data[1], int.Parse),
				ReinforceMax = Parsing(data[2], int.Parse),
				RepairType = Parsing(data[3], int.Parse),
				Durability = Parsing(data[4], int.Parse),
				};
				item.PostProcess(data);
				// The same overwrite-on-duplicate rule applies to Itemattribute.
				Itemattribute[item.Index] = item;
				tb_Itemattribute.Manager.Add(item.Index, item);
			}

			// The table name passed here is spelled exactly as the file name, without the
			// extension.
			CompletedTableLoad("Itemattribute");
		}

		/// <summary>
		/// Raw Itemattribute 데이타를 가져옵니다.
		/// </summary>
		public Dictionary<int, tb_Itemattribute> GetItemattributeRaw()
		{
			return Itemattribute;
		}
		/// <summary>
		/// Itemattribute 갯수를 가져옵니다.
		/// </summary>
		public int GetItemattributeCount()
		{
			return Itemattribute.Count;
		}
		/// <summary>
		/// Itemattribute 데이타를 가져옵니다.
		/// </summary>
		public tb_Itemattribute GetItemattribute(int index)
		{
			// Same null-on-missing lookup as every other table loaded by this class.
			return Itemattribute.ContainsKey(index) ? Itemattribute[index] : null;
		}
		#endregion

		#endregion
	}
}

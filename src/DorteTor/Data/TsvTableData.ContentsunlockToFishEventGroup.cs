/*
 * Loads a set of tab-separated game tables, one coroutine per table, and gives read access to each
 * of them. Every loader builds a file path under basePath, waits on LoadData for the file's lines,
 * skips the header line, splits each remaining line on tabs and drops any line whose field count
 * differs from that table's fixed width. Each accepted line becomes a record keyed by its first
 * column. The split fields are passed to the record's PostProcess, and the record is then stored
 * both in this class's dictionary for that table and in the record type's static Manager.
 * CompletedTableLoad is called with the table name once the loop ends. The Get methods only read
 * the dictionaries that the loaders fill, so they see no rows until the matching loader has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

namespace DorteTor.Data {
	public partial class TsvTableData : MonoBehaviour {

		/// <summary>
		/// Coroutine for the Contentsunlock table, which has four integer columns. The other
		/// loaders below follow the same steps and differ only in file name, column count and field
		/// types.
		/// </summary>
		protected virtual IEnumerator LoadContentsunlock(string basePath)
		{
			// Path.Combine adds a directory separator between basePath and the file name when
			// basePath lacks one.
			var filePath = Path.Combine(basePath, "Contentsunlock.txt");
			// Filled by the callback below. LoadData is yielded, so this coroutine resumes only
			// after it ends, and the callback must have run by then. If it has not, rowDatas is
			// still null and Skip throws ArgumentNullException.
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			// Skip(1) drops the header line. Select numbers the remaining lines from 0, so the
			// file line number of a row is Index + 2.
			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				// "\t"[0] is the tab character. A blank line splits into one field and is rejected
				// below. A line with a trailing tab gains an extra empty field and is also
				// rejected.
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 4)
				{
					// The reported row counts the header as row 1. For example, the third data
					// line has Index 2 and is reported as row 4.
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_Contentsunlock
				{
                    Index = Parsing(datas[0], int.Parse),
                    ContentsCode = Parsing(datas[1], int.Parse),
                    ContentsUnlockCondType = Parsing(datas[2], int.Parse),
                    ContentsUnlockCondCount = Parsing(datas[3], int.Parse),
                };
                // Runs after the initializer has set every typed field, and receives the full
                // split row so it can use the raw column text.
                raw.PostProcess(datas);
                // The indexer replaces any earlier row with the same Index, so with duplicates the
                // last line in the file wins in this dictionary.
                Contentsunlock[raw.Index] = raw;
                tb_Contentsunlock.Manager.Add(raw.Index, raw);
            }

            // Called even when every row was rejected, so finishing the load does not mean the
            // table holds rows.
            CompletedTableLoad("Contentsunlock");
		}

        /// <summary>
        /// Returns the same dictionary instance the loader fills, not a copy. Changes made by the
        /// caller are seen by every other lookup.
        /// </summary>
        public Dictionary<int, tb_Contentsunlock> GetContentsunlockRaw()
        {
            return Contentsunlock;
        }

        /// <summary>
        /// Counts distinct Index keys after duplicates have been collapsed. Returns 0 before
        /// LoadContentsunlock has run.
        /// </summary>
        public int GetContentsunlockCount()
        {
            return Contentsunlock.Count;
        }

        /// <summary>
        /// Returns null for a missing index instead of throwing, so callers must check for null.
        /// </summary>
        public tb_Contentsunlock GetContentsunlock(int index)
        {
            return Contentsunlock.ContainsKey(index)? Contentsunlock[index] : null;
        }

		/// <summary>
		/// Same steps as LoadContentsunlock for DailySupplies, which needs exactly six integer
		/// columns per row.
		/// </summary>
		protected virtual IEnumerator LoadDailySupplies(string basePath)
		{
			var filePath = Path.Combine(basePath, "DailySupplies.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 6)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_DailySupplies
				{
                    Index = Parsing(datas[0], int.Parse),
                    ProductId = Parsing(datas[1], int.Parse),
                    DayCount = Parsing(datas[2], int.Parse),
                    SuppliesItemType = Parsing(datas[3], int.Parse),
                    SuppliesItem = Parsing(datas[4], int.Parse),
                    SuppliesCount = Parsing(datas[5], int.Parse),
                };
                raw.PostProcess(datas);
                // A duplicate Index overwrites the earlier record here, as in the other tables.
                DailySupplies[raw.Index] = raw;
                tb_DailySupplies.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("DailySupplies");
		}

        public Dictionary<int, tb_DailySupplies> GetDailySuppliesRaw()
        {
            return DailySupplies;
        }

        public int GetDailySuppliesCount()
        {
            return DailySupplies.Count;
        }

        public tb_DailySupplies GetDailySupplies(int index)
        {
            // Returns null when the index is absent.
            return DailySupplies.ContainsKey(index)? DailySupplies[index] : null;
        }

		/// <summary>
		/// Loads Definedvalue, which has five columns. Column 1 is kept as raw text and the other
		/// four are parsed as integers.
		/// </summary>
		protected virtual IEnumerator LoadDefinedvalue(string basePath)
		{
			var filePath = Path.Combine(basePath, "Definedvalue.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				// Rows with more or fewer than five fields are logged and skipped.
				if (datas.Length != 5)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_Definedvalue
				{
                    Index = Parsing(datas[0], int.Parse),
                    GlobalVariableName = datas[1],
                    Field1 = Parsing(datas[2], int.Parse),
                    Field2 = Parsing(datas[3], int.Parse),
                    Field3 = Parsing(datas[4], int.Parse),
                };
                raw.PostProcess(datas);
                Definedvalue[raw.Index] = raw;
                tb_Definedvalue.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("Definedvalue");
		}

        public Dictionary<int, tb_Definedvalue> GetDefinedvalueRaw()
        {
            return Definedvalue;
        }

        public int GetDefinedvalueCount()
        {
            return Definedvalue.Count;
        }

        public tb_Definedvalue GetDefinedvalue(int index)
        {
            return Definedvalue.ContainsKey(index)? Definedvalue[index] : null;
        }

		/// <summary>
		/// Loads EventDef, which has five columns. Only Index is parsed. The id and both date
		/// columns are kept as raw strings, so no date format is checked in this method.
		/// </summary>
		protected virtual IEnumerator LoadEventDef(string basePath)
		{
			var filePath = Path.Combine(basePath, "EventDef.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 5)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_EventDef
				{
                    Index = Parsing(datas[0], int.Parse),
                    EventId = datas[1],
                    EventStartDate = datas[2],
                    EventEndDate = datas[3],
                    EventAttendanceId = datas[4],
                };
                raw.PostProcess(datas);
                EventDef[raw.Index] = raw;
                tb_EventDef.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("EventDef");
		}

        public Dictionary<int, tb_EventDef> GetEventDefRaw()
        {
            return EventDef;
        }

        public int GetEventDefCount()
        {
            return EventDef.Count;
        }

        public tb_EventDef GetEventDef(int index)
        {
            return EventDef.ContainsKey(index)? EventDef[index] : null;
        }

		/// <summary>
		/// Loads EventAttendance, which has eight columns. Column 1 is kept as text and the other
		/// seven are parsed as integers.
		/// </summary>
		protected virtual IEnumerator LoadEventAttendance(string basePath)
		{
			var filePath = Path.Combine(basePath, "EventAttendance.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				// Width check for this table. A row with seven or nine fields is skipped as a
				// whole rather than partly filled.
				if (datas.Length != 8)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_EventAttendance
				{
                    Index = Parsing(datas[0], int.Parse),
                    EventAttendanceId = datas[1],
                    AttendanceCountType = Parsing(datas[2], int.Parse),
                    AttendanceCount = Parsing(datas[3], int.Parse),
                    RewardBg = Parsing(datas[4], int.Parse),
                    RewardType = Parsing(datas[5], int.Parse),
                    RewardIndex = Parsing(datas[6], int.Parse),
                    RewardCount = Parsing(datas[7], int.Parse),
                };
                raw.PostProcess(datas);
                EventAttendance[raw.Index] = raw;
                tb_EventAttendance.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("EventAttendance");
		}

        public Dictionary<int, tb_EventAttendance> GetEventAttendanceRaw()
        {
            return EventAttendance;
        }

        public int GetEventAttendanceCount()
        {
            return EventAttendance.Count;
        }

        public tb_EventAttendance GetEventAttendance(int index)
        {
            return EventAttendance.ContainsKey(index)? EventAttendance[index] : null;
        }

		/// <summary>
		/// Loads ExternalUrl, which has four columns. Everything after Index is stored as raw text.
		/// </summary>
		protected virtual IEnumerator LoadExternalUrl(string basePath)
		{
			var filePath = Path.Combine(basePath, "ExternalUrl.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 4)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_ExternalUrl
				{
                    Index = Parsing(datas[0], int.Parse),
                    Info = datas[1],
                    Android = datas[2],
                    Ios = datas[3],
                };
                raw.PostProcess(datas);
                ExternalUrl[raw.Index] = raw;
                tb_ExternalUrl.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("ExternalUrl");
		}

        public Dictionary<int, tb_ExternalUrl> GetExternalUrlRaw()
        {
            return ExternalUrl;
        }

        public int GetExternalUrlCount()
        {
            return ExternalUrl.Count;
        }

        public tb_ExternalUrl GetExternalUrl(int index)
        {
            return ExternalUrl.ContainsKey(index)? ExternalUrl[index] : null;
        }

		/// <summary>
		/// Loads FinalPinCombo, which has four columns. FinalPinDamageInc, in column 2, is parsed
		/// with float.Parse and the rest with int.Parse.
		/// </summary>
		protected virtual IEnumerator LoadFinalPinCombo(string basePath)
		{
			var filePath = Path.Combine(basePath, "FinalPinCombo.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 4)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_FinalPinCombo
				{
                    Index = Parsing(datas[0], int.Parse),
                    ComboCount = Parsing(datas[1], int.Parse),
                    FinalPinDamageInc = Parsing(datas[2], float.Parse),
                    FinalPinResetTime = Parsing(datas[3], int.Parse),
                };
                raw.PostProcess(datas);
                FinalPinCombo[raw.Index] = raw;
                tb_FinalPinCombo.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("FinalPinCombo");
		}

        public Dictionary<int, tb_FinalPinCombo> GetFinalPinComboRaw()
        {
            return FinalPinCombo;
        }

        public int GetFinalPinComboCount()
        {
            return FinalPinCombo.Count;
        }

        public tb_FinalPinCombo GetFinalPinCombo(int index)
        {
            return FinalPinCombo.ContainsKey(index)? FinalPinCombo[index] : null;
        }

		/// <summary>
		/// Loads FinalPinInfo, which has eight columns. Each row becomes a tb_FinalPinInfoEx, the
		/// type held in the FinalPinInfo dictionary.
		/// </summary>
		protected virtual IEnumerator LoadFinalPinInfo(string basePath)
		{
			var filePath = Path.Combine(basePath, "FinalPinInfo.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 8)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				// Columns 3 to 7 are parsed as floats and columns 0 to 2 as integers.
				var raw = new tb_FinalPinInfoEx
				{
                    Index = Parsing(datas[0], int.Parse),
                    GroupType = Parsing(datas[1], int.Parse),
                    Result = Parsing(datas[2], int.Parse),
                    MinRange = Parsing(datas[3], float.Parse),
                    MaxRange = Parsing(datas[4], float.Parse),
                    PinDamageMultiple = Parsing(datas[5], float.Parse),
                    TensionDecRate = Parsing(datas[6], float.Parse),
                    CoolTime = Parsing(datas[7], float.Parse),
                };
                raw.PostProcess(datas);
                FinalPinInfo[raw.Index] = raw;
                // Registration goes through tb_FinalPinInfo.Manager, while the dictionary above
                // holds the tb_FinalPinInfoEx record.
                tb_FinalPinInfo.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("FinalPinInfo");
		}

        /// <summary>
        /// The dictionary's value type is tb_FinalPinInfoEx, so callers get that type directly.
        /// </summary>
        public Dictionary<int, tb_FinalPinInfoEx> GetFinalPinInfoRaw()
        {
            return FinalPinInfo;
        }

        public int GetFinalPinInfoCount()
        {
            return FinalPinInfo.Count;
        }

        /// <summary>
        /// Returns null when the index is absent.
        /// </summary>
        public tb_FinalPinInfoEx GetFinalPinInfo(int index)
        {
            return FinalPinInfo.ContainsKey(index)? FinalPinInfo[index] : null;
        }

		/// <summary>
		/// Loads the Fish table, the widest one here, with 73 columns at indexes 0 to 72. Each row
		/// is built into a tb_FishEx.
		/// </summary>
		protected virtual IEnumerator LoadFish(string basePath)
		{
			var filePath = Path.Combine(basePath, "Fish.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				// Any row with a count other than 73, for example 72 after a cell has been
				// removed, is rejected whole. So a column added to or removed from the file needs
				// this number and the initializer to change together.
				if (datas.Length != 73)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				// Columns 2 (FishName) and 18 (Code) stay as raw text. Columns 61 to 65 and 72 go
				// through ParsingList, so one cell can hold several integers. All other columns
				// are single integers.
				var raw = new tb_FishEx
				{
                    Index = Parsing(datas[0], int.Parse),
                    FishLevel = Parsing(datas[1], int.Parse),
                    FishName = datas[2],
                    Rarity = Parsing(datas[3], int.Parse),
                    Boss = Parsing(datas[4], int.Parse),
                    FishType = Parsing(datas[5], int.Parse),
                    Predator = Parsing(datas[6], int.Parse),
                    MinLength = Parsing(datas[7], int.Parse),
                    MaxLength = Parsing(datas[8], int.Parse),
                    Exp = Parsing(datas[9], int.Parse),
                    Coin = Parsing(datas[10], int.Parse),
                    MaxGrowthCoin = Parsing(datas[11], int.Parse),
                    BookX = Parsing(datas[12], int.Parse),
                    BookY = Parsing(datas[13], int.Parse),
                    BookSize = Parsing(datas[14], int.Parse),
                    BookPopX = Parsing(datas[15], int.Parse),
                    BookPopY = Parsing(datas[16], int.Parse),
                    BookPopSize = Parsing(datas[17], int.Parse),
                    Code = datas[18],
                    Viewhp = Parsing(datas[19], int.Parse),
                    Viewstr = Parsing(datas[20], int.Parse),
                    Viewdex = Parsing(datas[21], int.Parse),
                    RankPoint = Parsing(datas[22], int.Parse),
                    RetryType = Parsing(datas[23], int.Parse),
                    LandingRewardRate = Parsing(datas[24], int.Parse),
                    LandingRewardType = Parsing(datas[25], int.Parse),
                    LandingRewardCount = Parsing(datas[26], int.Parse),
                    GroupEventType = Parsing(datas[27], int.Parse),
                    ResurrectionCount = Parsing(datas[28], int.Parse),
                    PartnerFightingPoint = Parsing(datas[29], int.Parse),
                    PartnerFishbowlPoint = Parsing(datas[30], int.Parse),
                    Dp = Parsing(datas[31], int.Parse),
                    DpPer = Parsing(datas[32], int.Parse),
                    Str = Parsing(datas[33], int.Parse),
                    Dex = Parsing(datas[34], int.Parse),
                    Hp = Parsing(datas[35], int.Parse),
                    CriRateDec = Parsing(datas[36], int.Parse),
                    CriDmgDec = Parsing(datas[37], int.Parse),
                    AddDmgDec = Parsing(datas[38], int.Parse),
                    FeverDmgDec = Parsing(datas[39], int.Parse),
                    FeverCriRateDec = Parsing(datas[40], int.Parse),
                    FeverCriDmgDec = Parsing(datas[41], int.Parse),
                    ElasticityDec = Parsing(datas[42], int.Parse),
                    EvasionRate = Parsing(datas[43], int.Parse),
                    BleedingRateDec = Parsing(datas[44], int.Parse),
                    StunRateDec = Parsing(datas[45], int.Parse),
                    SlowRateDec = Parsing(datas[46], int.Parse),
                    WeakRateDec = Parsing(datas[47], int.Parse),
                    BleedingTimeDec = Parsing(datas[48], int.Parse),
                    StunTimeDec = Parsing(datas[49], int.Parse),
                    SlowTimeDec = Parsing(datas[50], int.Parse),
                    WeakTimeDec = Parsing(datas[51], int.Parse),
                    FeverGaugeDec = Parsing(datas[52], int.Parse),
                    ResurrectionRate = Parsing(datas[53], int.Parse),
                    HpRecovery = Parsing(datas[54], int.Parse),
                    NormalFeverDec = Parsing(datas[55], int.Parse),
                    HighFeverDec = Parsing(datas[56], int.Parse),
                    DamageDec = Parsing(datas[57], int.Parse),
                    MoveSpeed = Parsing(datas[58], int.Parse),
                    FinalPinDmgDec = Parsing(datas[59], int.Parse),
                    AngryCount = Parsing(datas[60], int.Parse),
                    ConditionEventGroup = ParsingList(datas[61], int.Parse),
                    MissionIndex = ParsingList(datas[62], int.Parse),
                    MissionItemDropRate = ParsingList(datas[63], int.Parse),
                    MinMissionItemDropCount = ParsingList(datas[64], int.Parse),
                    MaxMissionItemDropCount = ParsingList(datas[65], int.Parse),
                    PartnerFishingTime = Parsing(datas[66], int.Parse),
                    SkipCost = Parsing(datas[67], int.Parse),
                    MaxGrowthType = Parsing(datas[68], int.Parse),
                    MaxGrowthNumber = Parsing(datas[69], int.Parse),
                    MaxGrowthTime = Parsing(datas[70], int.Parse),
                    PresentAffection = Parsing(datas[71], int.Parse),
                    EventRateChange = ParsingList(datas[72], int.Parse),
                };
                // Receives the full 73-field row after the typed fields have been set.
                raw.PostProcess(datas);
                Fish[raw.Index] = raw;
                // Registers with tb_Fish.Manager, while the Fish dictionary holds the tb_FishEx
                // record.
                tb_Fish.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("Fish");
		}

        public Dictionary<int, tb_FishEx> GetFishRaw()
        {
            return Fish;
        }

        public int GetFishCount()
        {
            return Fish.Count;
        }

        /// <summary>
        /// Returns null when no fish has this index.
        /// </summary>
        public tb_FishEx GetFish(int index)
        {
            return Fish.ContainsKey(index)? Fish[index] : null;
        }

		/// <summary>
		/// Loads FishAddLength, which has five integer columns.
		/// </summary>
		protected virtual IEnumerator LoadFishAddLength(string basePath)
		{
			var filePath = Path.Combine(basePath, "FishAddLength.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				// Five fields are required. A blank or short line is logged and skipped.
				if (datas.Length != 5)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				var raw = new tb_FishAddLength
				{
                    Index = Parsing(datas[0], int.Parse),
                    GroupIndex = Parsing(datas[1], int.Parse),
                    Percent = Parsing(datas[2], int.Parse),
                    Rarity = Parsing(datas[3], int.Parse),
                    TransformRate = Parsing(datas[4], int.Parse),
                };
                raw.PostProcess(datas);
                FishAddLength[raw.Index] = raw;
                tb_FishAddLength.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("FishAddLength");
		}

        public Dictionary<int, tb_FishAddLength> GetFishAddLengthRaw()
        {
            return FishAddLength;
        }

        public int GetFishAddLengthCount()
        {
            return FishAddLength.Count;
        }

        public tb_FishAddLength GetFishAddLength(int index)
        {
            return FishAddLength.ContainsKey(index)? FishAddLength[index] : null;
        }

		/// <summary>
		/// Loads FishEventCondition, which has eight columns. The value and time bounds and
		/// FishEventRate are floats, and Index, CondType and FishEventIndex are integers.
		/// </summary>
		protected virtual IEnumerator LoadFishEventCondition(string basePath)
		{
			var filePath = Path.Combine(basePath, "FishEventCondition.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 8)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				// MinValue/MaxValue and MinTime/MaxTime are stored as read. This method does not
				// check that a minimum is below its maximum.
				var raw = new tb_FishEventConditionEx
				{
                    Index = Parsing(datas[0], int.Parse),
                    CondType = Parsing(datas[1], int.Parse),
                    MinValue = Parsing(datas[2], float.Parse),
                    MaxValue = Parsing(datas[3], float.Parse),
                    MinTime = Parsing(datas[4], float.Parse),
                    MaxTime = Parsing(datas[5], float.Parse),
                    FishEventIndex = Parsing(datas[6], int.Parse),
                    FishEventRate = Parsing(datas[7], float.Parse),
                };
                raw.PostProcess(datas);
                FishEventCondition[raw.Index] = raw;
                tb_FishEventCondition.Manager.Add(raw.Index, raw);
            }

            CompletedTableLoad("FishEventCondition");
		}

        public Dictionary<int, tb_FishEventConditionEx> GetFishEventConditionRaw()
        {
            return FishEventCondition;
        }

        public int GetFishEventConditionCount()
        {
            return FishEventCondition.Count;
        }

        public tb_FishEventConditionEx GetFishEventCondition(int index)
        {
            return FishEventCondition.ContainsKey(index)? FishEventCondition[index] : null;
        }

		/// <summary>
		/// Loads FishEventGroup, which has five columns. Every column after Index is a list.
		/// FishEventIndex and FishEventRate are integer lists, and MinTime and MaxTime are float
		/// lists.
		/// </summary>
		protected virtual IEnumerator LoadFishEventGroup(string basePath)
		{
			var filePath = Path.Combine(basePath, "FishEventGroup.txt");
			string[] rowDatas = null;
			yield return LoadData(filePath, result =>
			{
				rowDatas = result;
			});

			foreach (var data in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var datas = data.Value.Split("\t"[0]);
				if (datas.Length != 5)
				{
					UnityEngine.Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, data.Index + 2);
					continue;
				}

				// Nothing here checks that the four lists have the same length, so any code that
				// reads them index by index has to handle lists of different lengths.
				var raw = new tb_FishEventGroup
				{
                    Index = Parsing(datas[0], int.Parse),
                    FishEventIndex = ParsingList(datas[1], int.Parse),
                    FishEventRate = ParsingList(datas[2], int.Parse),
                    MinTime = ParsingList(datas[3], float.Parse),
                    MaxTime = ParsingList(datas[4], float.Parse),
                };
                raw.PostProcess(datas);
                // Same storage order as the other tables: the dictionary first, then the Manager,
                // both keyed by Index.
                FishEventGroup[raw.Index] = raw;
                tb_FishEventGroup.Manager.Add(raw.Index, raw);
            }

            // This is the last table in this part of the class, and its completion is reported
            // under the name "FishEventGroup".
            CompletedTableLoad("FishEventGroup");
		}

        public Dictionary<int, tb_FishEventGroup> GetFishEventGroupRaw()
        {
            return FishEventGroup;
        }

        public int GetFishEventGroupCount()
        {
            return FishEventGroup.Count;
        }

        /// <summary>
        /// Returns null when the index is absent, like every other Get method here.
        /// </summary>
        public tb_FishEventGroup GetFishEventGroup(int index)
        {
            return FishEventGroup.ContainsKey(index)? FishEventGroup[index] : null;
        }

	}
}

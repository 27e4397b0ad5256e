/*
 * Reads tab-separated table files into per-table dictionaries keyed by each row's first column,
 * and exposes them through lookup methods. Each Load coroutine waits on LoadData, which returns
 * the file's lines through a callback. It then skips the header line, splits each remaining line
 * on tabs, and rejects rows with the wrong column count. Accepted rows are converted into typed
 * row objects, given their raw cells through PostProcess, and then stored in the table's
 * dictionary and in the row type's Manager registry. When a table's loop finishes,
 * CompletedTableLoad is called with that table's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using System;
using System.Xml.Serialization;

namespace DorteTor.Data
{
	public partial class TsvTableData : MonoBehaviour
	{

		/// <summary>
		/// Loads the rank reward table from seven columns. The last three columns are parsed as
		/// lists, so one row can carry several reward entries, presumably matched by position
		/// across the type, index and count lists.
		/// </summary>
		protected virtual IEnumerator LoadRankReward(string basePath)
		{
			var filePath = Path.Combine(basePath, "RankReward.txt");


			string[] rowDatas = null;
			// Yielding the LoadData enumerator suspends this coroutine until the load finishes.
			// The callback fills rowDatas before the loop reads it, so the loop must stay after
			// this yield.
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			// Skip(1) drops the header line. Select pairs each remaining line with a zero-based
			// index, which is used only to report the file row number in warnings.
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				// Each tab adds one cell, so a line with six tabs gives seven cells. An empty line
				// splits into one empty cell and fails the length check below.
				var unitRow = dataSet.Value.Split('\t');
				// A row must have exactly seven cells. A row with an extra trailing tab or a
				// missing cell is logged and skipped rather than parsed.
				if(unitRow.Length != 7)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// Each cell is converted by position, so the column order in RankReward.txt must
				// match these assignments. Scalar cells go through Parsing with int.Parse; list
				// cells go through ParsingList.
				var rowDataClass = new tb_RankReward()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					RankType = Parsing<int>(unitRow[1], int.Parse),
					MinRank = Parsing<int>(unitRow[2], int.Parse),
					MaxRank = Parsing<int>(unitRow[3], int.Parse),
					RewardType = ParsingList<int>(unitRow[4], int.Parse),
					RewardIndex = ParsingList<int>(unitRow[5], int.Parse),
					RewardCount = ParsingList<int>(unitRow[6], int.Parse),
				};

				// PostProcess runs after every field is set and receives the raw cells, so it can
				// derive extra values from them before the row is stored.
				rowDataClass.PostProcess(unitRow);
				// The indexer assignment overwrites an earlier row with the same Index. The
				// dictionary therefore keeps the last such row in the file.
				RankReward[rowDataClass.Index] = rowDataClass;
				// The same object is also registered under its Index in the row type's static
				// Manager, so that registry and the dictionary share one instance per row.
				tb_RankReward.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			// This is reached only after the loop ends, so it signals completion even when every
			// row was skipped or the file had only a header.
			CompletedTableLoad("RankReward");           
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Changes made by callers are seen by every later
		/// lookup here.
		/// </summary>
		public Dictionary<int, tb_RankReward> GetRankRewardRaw()
		{
			return RankReward;
		}

		public int GetRankRewardCount()
		{
			return RankReward.Count;
		}

		/// <summary>
		/// Returns null for an unknown index instead of throwing, so callers must check the result.
		/// </summary>
		public tb_RankReward GetRankReward(int index)
		{
			return RankReward.ContainsKey(index) ? RankReward[index] : null;
		}


		/// <summary>
		/// Loads the retry table from four columns. Cost index, cost count and the DecState column
		/// are each parsed as a list of ints.
		/// </summary>
		protected virtual IEnumerator LoadRetry(string basePath)
		{
			var filePath = Path.Combine(basePath, "Retry.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				// Exactly four cells are accepted. Because the last three cells are lists, the
				// number of list items does not change this count.
				if(unitRow.Length != 4)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				var rowDataClass = new tb_Retry()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					CostIndex = ParsingList<int>(unitRow[1], int.Parse),
					CostCount = ParsingList<int>(unitRow[2], int.Parse),
					DecState = ParsingList<int>(unitRow[3], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				Retry[rowDataClass.Index] = rowDataClass;
				tb_Retry.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("Retry");           
		}

		/// <summary>
		/// Returns the live dictionary that LoadRetry fills; it is empty until that coroutine has
		/// run.
		/// </summary>
		public Dictionary<int, tb_Retry> GetRetryRaw()
		{
			return Retry;
		}

		public int GetRetryCount()
		{
			return Retry.Count;
		}

		public tb_Retry GetRetry(int index)
		{
			// A missing key yields null, so an absent retry row and an unloaded table look the
			// same to callers.
			return Retry.ContainsKey(index) ? Retry[index] : null;
		}


		/// <summary>
		/// Loads the shop table, the widest table in this group after the status effect table, with
		/// 25 columns.
		/// </summary>
		protected virtual IEnumerator LoadShop(string basePath)
		{
			var filePath = Path.Combine(basePath, "Shop.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				// The 25-cell check guards the fixed positions used below, including index 24 for
				// the in-app id.
				if(unitRow.Length != 25)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// ProductName and InappId keep their raw cell text. ShopType goes through
				// ParsingEnum, and the start and end dates go through ParsingDateTime. Every other
				// cell is an int.
				var rowDataClass = new tb_Shop()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					ItemGroup = Parsing<int>(unitRow[1], int.Parse),
					ProductName = unitRow[2],
					ItemType = Parsing<int>(unitRow[3], int.Parse),
					ItemIndex = Parsing<int>(unitRow[4], int.Parse),
					ItemCount = Parsing<int>(unitRow[5], int.Parse),
					ShopType = ParsingEnum<ShopType>(unitRow[6]),
					OpenLevel = Parsing<int>(unitRow[7], int.Parse),
					PartnerIndex = Parsing<int>(unitRow[8], int.Parse),
					PartnerLevelLimit = Parsing<int>(unitRow[9], int.Parse),
					StartDate = ParsingDateTime(unitRow[10]),
					EndDate = ParsingDateTime(unitRow[11]),
					BuyResetType = Parsing<int>(unitRow[12], int.Parse),
					BuyType = Parsing<int>(unitRow[13], int.Parse),
					BuyLimitCount = Parsing<int>(unitRow[14], int.Parse),
					CostType = Parsing<int>(unitRow[15], int.Parse),
					CostTypeCount = Parsing<int>(unitRow[16], int.Parse),
					CostIndex1 = Parsing<int>(unitRow[17], int.Parse),
					CostCount1 = Parsing<int>(unitRow[18], int.Parse),
					CostIndex2 = Parsing<int>(unitRow[19], int.Parse),
					CostCount2 = Parsing<int>(unitRow[20], int.Parse),
					CostIndex3 = Parsing<int>(unitRow[21], int.Parse),
					CostCount3 = Parsing<int>(unitRow[22], int.Parse),
					TierMatch = Parsing<int>(unitRow[23], int.Parse),
					InappId = unitRow[24],
				};

				rowDataClass.PostProcess(unitRow);
				Shop[rowDataClass.Index] = rowDataClass;
				tb_Shop.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("Shop");           
		}

		/// <summary>
		/// Returns the live shop dictionary keyed by the Index column.
		/// </summary>
		public Dictionary<int, tb_Shop> GetShopRaw()
		{
			return Shop;
		}

		public int GetShopCount()
		{
			return Shop.Count;
		}

		public tb_Shop GetShop(int index)
		{
			return Shop.ContainsKey(index) ? Shop[index] : null;
		}


		/// <summary>
		/// Loads shop categories from six columns. The event match and banner URL columns become
		/// string lists through ParsingStringList.
		/// </summary>
		protected virtual IEnumerator LoadShopCategory(string basePath)
		{
			var filePath = Path.Combine(basePath, "ShopCategory.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				if(unitRow.Length != 6)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// Sort is read from the last column, index 5. Inserting a column before it would
				// shift every later position and break the six-cell check.
				var rowDataClass = new tb_ShopCategory()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					Bg = Parsing<int>(unitRow[1], int.Parse),
					Tack = Parsing<int>(unitRow[2], int.Parse),
					EventMatch = ParsingStringList(unitRow[3]),
					BannerMatchUrl = ParsingStringList(unitRow[4]),
					Sort = Parsing<int>(unitRow[5], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				ShopCategory[rowDataClass.Index] = rowDataClass;
				tb_ShopCategory.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("ShopCategory");           
		}

		public Dictionary<int, tb_ShopCategory> GetShopCategoryRaw()
		{
			return ShopCategory;
		}

		public int GetShopCategoryCount()
		{
			return ShopCategory.Count;
		}

		public tb_ShopCategory GetShopCategory(int index)
		{
			// Returns null when no category row has this index.
			return ShopCategory.ContainsKey(index) ? ShopCategory[index] : null;
		}


		/// <summary>
		/// Loads tab categories from eight columns. The layout repeats the shop category columns
		/// shifted by one, plus a ShopIndex link and a separation group number.
		/// </summary>
		protected virtual IEnumerator LoadTapCategory(string basePath)
		{
			var filePath = Path.Combine(basePath, "TapCategory.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				if(unitRow.Length != 8)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// ShopIndex sits at cell 1, so Bg through Sort are one position later than in
				// LoadShopCategory.
				var rowDataClass = new tb_TapCategory()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					ShopIndex = Parsing<int>(unitRow[1], int.Parse),
					Bg = Parsing<int>(unitRow[2], int.Parse),
					Tack = Parsing<int>(unitRow[3], int.Parse),
					EventMatch = ParsingStringList(unitRow[4]),
					BannerMatchUrl = ParsingStringList(unitRow[5]),
					Sort = Parsing<int>(unitRow[6], int.Parse),
					ProductSeparationGroupMatch = Parsing<int>(unitRow[7], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				TapCategory[rowDataClass.Index] = rowDataClass;
				tb_TapCategory.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("TapCategory");           
		}

		public Dictionary<int, tb_TapCategory> GetTapCategoryRaw()
		{
			return TapCategory;
		}

		public int GetTapCategoryCount()
		{
			return TapCategory.Count;
		}

		public tb_TapCategory GetTapCategory(int index)
		{
			return TapCategory.ContainsKey(index) ? TapCategory[index] : null;
		}


		/// <summary>
		/// Loads separation categories, with five integer columns per row.
		/// </summary>
		protected virtual IEnumerator LoadSeparationCategory(string basePath)
		{
			var filePath = Path.Combine(basePath, "SeparationCategory.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				if(unitRow.Length != 5)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// All five cells go through Parsing with int.Parse, including the condition table
				// and field columns, which are held only as numbers.
				var rowDataClass = new tb_SeparationCategory()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					GroupIndex = Parsing<int>(unitRow[1], int.Parse),
					SeparationConditionTable = Parsing<int>(unitRow[2], int.Parse),
					SeparationConditionField = Parsing<int>(unitRow[3], int.Parse),
					SeparationCode = Parsing<int>(unitRow[4], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				SeparationCategory[rowDataClass.Index] = rowDataClass;
				tb_SeparationCategory.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("SeparationCategory");           
		}

		public Dictionary<int, tb_SeparationCategory> GetSeparationCategoryRaw()
		{
			return SeparationCategory;
		}

		public int GetSeparationCategoryCount()
		{
			return SeparationCategory.Count;
		}

		public tb_SeparationCategory GetSeparationCategory(int index)
		{
			return SeparationCategory.ContainsKey(index) ? SeparationCategory[index] : null;
		}


		/// <summary>
		/// Loads the product list from 24 columns. Cells 22 and 23 are kept as raw strings.
		/// </summary>
		protected virtual IEnumerator LoadProductList(string basePath)
		{
			var filePath = Path.Combine(basePath, "ProductList.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				if(unitRow.Length != 24)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// BuyEventMatch at cell 12 is the only list column here. It is parsed with
				// ParsingStringList, while every other non-string cell is a single int.
				var rowDataClass = new tb_ProductList()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					ShopIndex = Parsing<int>(unitRow[1], int.Parse),
					TapIndex = Parsing<int>(unitRow[2], int.Parse),
					TapSort = Parsing<int>(unitRow[3], int.Parse),
					ProductTack = Parsing<int>(unitRow[4], int.Parse),
					ItemType = Parsing<int>(unitRow[5], int.Parse),
					ItemIndex = Parsing<int>(unitRow[6], int.Parse),
					ItemCount = Parsing<int>(unitRow[7], int.Parse),
					ItemBonus = Parsing<int>(unitRow[8], int.Parse),
					PartnerLimit = Parsing<int>(unitRow[9], int.Parse),
					BuyType = Parsing<int>(unitRow[10], int.Parse),
					BuyLimitCount = Parsing<int>(unitRow[11], int.Parse),
					BuyEventMatch = ParsingStringList(unitRow[12]),
					TierMatch = Parsing<int>(unitRow[13], int.Parse),
					CostTypeCount = Parsing<int>(unitRow[14], int.Parse),
					CostType = Parsing<int>(unitRow[15], int.Parse),
					CostIndex = Parsing<int>(unitRow[16], int.Parse),
					CostCount = Parsing<int>(unitRow[17], int.Parse),
					SaleType = Parsing<int>(unitRow[18], int.Parse),
					SaleCostType = Parsing<int>(unitRow[19], int.Parse),
					SaleCostIndex = Parsing<int>(unitRow[20], int.Parse),
					SaleCostCount = Parsing<int>(unitRow[21], int.Parse),
					InappId = unitRow[22],
					EventName = unitRow[23],
				};

				rowDataClass.PostProcess(unitRow);
				ProductList[rowDataClass.Index] = rowDataClass;
				tb_ProductList.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("ProductList");           
		}

		/// <summary>
		/// Returns the live product dictionary keyed by the Index column.
		/// </summary>
		public Dictionary<int, tb_ProductList> GetProductListRaw()
		{
			return ProductList;
		}

		public int GetProductListCount()
		{
			return ProductList.Count;
		}

		public tb_ProductList GetProductList(int index)
		{
			return ProductList.ContainsKey(index) ? ProductList[index] : null;
		}


		/// <summary>
		/// Loads stack boost ranges, with four integer columns per row.
		/// </summary>
		protected virtual IEnumerator LoadStackBoostInfo(string basePath)
		{
			var filePath = Path.Combine(basePath, "StackBoostInfo.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				if(unitRow.Length != 4)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// The row is built as tb_StackBoostInfoEx, the type the dictionary and getters
				// use.
				var rowDataClass = new tb_StackBoostInfoEx()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					StackCountMin = Parsing<int>(unitRow[1], int.Parse),
					StackCountMax = Parsing<int>(unitRow[2], int.Parse),
					DamageRatio = Parsing<int>(unitRow[3], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				StackBoostInfo[rowDataClass.Index] = rowDataClass;
				// Registration goes to tb_StackBoostInfo.Manager, not a Manager on the Ex type,
				// while the dictionary entry above holds the Ex object.
				tb_StackBoostInfo.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("StackBoostInfo");           
		}

		public Dictionary<int, tb_StackBoostInfoEx> GetStackBoostInfoRaw()
		{
			return StackBoostInfo;
		}

		public int GetStackBoostInfoCount()
		{
			return StackBoostInfo.Count;
		}

		public tb_StackBoostInfoEx GetStackBoostInfo(int index)
		{
			return StackBoostInfo.ContainsKey(index) ? StackBoostInfo[index] : null;
		}


		/// <summary>
		/// Loads stages from 18 columns, mixing raw strings, int lists and a double list.
		/// </summary>
		protected virtual IEnumerator LoadStage(string basePath)
		{
			var filePath = Path.Combine(basePath, "Stage.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				// The 18-cell check protects the fixed positions below, up to UpdateType at index
				// 17.
				if(unitRow.Length != 18)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// MapName, StageName, Flag and EventName keep their raw text. MapPointPosition is
				// a double list and FishIndex is an int list. The reward fields here are single
				// ints, unlike the reward lists in the rank reward table.
				var rowDataClass = new tb_Stage()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					MapName = unitRow[1],
					StageName = unitRow[2],
					MapId = Parsing<int>(unitRow[3], int.Parse),
					CheckStageEnd = Parsing<int>(unitRow[4], int.Parse),
					StageId = Parsing<int>(unitRow[5], int.Parse),
					StageType = Parsing<int>(unitRow[6], int.Parse),
					Flag = unitRow[7],
					FishIndex = ParsingList<int>(unitRow[8], int.Parse),
					CostHook = Parsing<int>(unitRow[9], int.Parse),
					MapPointPosition = ParsingList<double>(unitRow[10], double.Parse),
					TierMatch = Parsing<int>(unitRow[11], int.Parse),
					FinalFinGroupMatch = Parsing<int>(unitRow[12], int.Parse),
					RewardType = Parsing<int>(unitRow[13], int.Parse),
					RewardIndex = Parsing<int>(unitRow[14], int.Parse),
					RewardCount = Parsing<int>(unitRow[15], int.Parse),
					EventName = unitRow[16],
					UpdateType = Parsing<int>(unitRow[17], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				Stage[rowDataClass.Index] = rowDataClass;
				tb_Stage.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("Stage");           
		}

		public Dictionary<int, tb_Stage> GetStageRaw()
		{
			return Stage;
		}

		public int GetStageCount()
		{
			return Stage.Count;
		}

		public tb_Stage GetStage(int index)
		{
			// Returns null when the stage index is absent.
			return Stage.ContainsKey(index) ? Stage[index] : null;
		}


		/// <summary>
		/// Loads stage penalties from nine integer columns, each row covering a level range given
		/// by MinLevel and MaxLevel.
		/// </summary>
		protected virtual IEnumerator LoadStagePenality(string basePath)
		{
			var filePath = Path.Combine(basePath, "StagePenality.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				if(unitRow.Length != 9)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// The seven reduction fields follow the two level bounds in file order, from cell
				// 3 to cell 8.
				var rowDataClass = new tb_StagePenality()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					MinLevel = Parsing<int>(unitRow[1], int.Parse),
					MaxLevel = Parsing<int>(unitRow[2], int.Parse),
					CoinDec = Parsing<int>(unitRow[3], int.Parse),
					XpDec = Parsing<int>(unitRow[4], int.Parse),
					RankpointDec = Parsing<int>(unitRow[5], int.Parse),
					FightingAffectionDec = Parsing<int>(unitRow[6], int.Parse),
					FishPresentAffectionDec = Parsing<int>(unitRow[7], int.Parse),
					FishbowlPointDec = Parsing<int>(unitRow[8], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				StagePenality[rowDataClass.Index] = rowDataClass;
				tb_StagePenality.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("StagePenality");           
		}

		public Dictionary<int, tb_StagePenality> GetStagePenalityRaw()
		{
			return StagePenality;
		}

		public int GetStagePenalityCount()
		{
			return StagePenality.Count;
		}

		public tb_StagePenality GetStagePenality(int index)
		{
			return StagePenality.ContainsKey(index) ? StagePenality[index] : null;
		}


		/// <summary>
		/// Loads status effect definitions, the widest table here, with 35 columns.
		/// </summary>
		protected virtual IEnumerator LoadStatusEffectDef(string basePath)
		{
			var filePath = Path.Combine(basePath, "StatusEffectDef.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				// Exactly 35 cells are required, matching positions 0 through 34 used below.
				if(unitRow.Length != 35)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// Time is the only float column and StatusEffectId the only raw string. The rest
				// are ints, and their order must match the file's columns exactly. The row is
				// built as tb_StatusEffectDefEx but registered on tb_StatusEffectDef.Manager.
				var rowDataClass = new tb_StatusEffectDefEx()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					StatusEffectId = unitRow[1],
					StatusEffectType = Parsing<int>(unitRow[2], int.Parse),
					Ratio = Parsing<int>(unitRow[3], int.Parse),
					Time = Parsing<float>(unitRow[4], float.Parse),
					Damage = Parsing<int>(unitRow[5], int.Parse),
					Dp = Parsing<int>(unitRow[6], int.Parse),
					DpPer = Parsing<int>(unitRow[7], int.Parse),
					Str = Parsing<int>(unitRow[8], int.Parse),
					Dex = Parsing<int>(unitRow[9], int.Parse),
					Hp = Parsing<int>(unitRow[10], int.Parse),
					CritRateDec = Parsing<int>(unitRow[11], int.Parse),
					CritDmgDec = Parsing<int>(unitRow[12], int.Parse),
					AddDmgDec = Parsing<int>(unitRow[13], int.Parse),
					FeverDmgDec = Parsing<int>(unitRow[14], int.Parse),
					FeverCritRateDec = Parsing<int>(unitRow[15], int.Parse),
					FeverCritDmgDec = Parsing<int>(unitRow[16], int.Parse),
					ElasticityDec = Parsing<int>(unitRow[17], int.Parse),
					EvasionRate = Parsing<int>(unitRow[18], int.Parse),
					BleedingRateDec = Parsing<int>(unitRow[19], int.Parse),
					StunRateDec = Parsing<int>(unitRow[20], int.Parse),
					SlowRateDec = Parsing<int>(unitRow[21], int.Parse),
					WeakRateDec = Parsing<int>(unitRow[22], int.Parse),
					BleedingTimeDec = Parsing<int>(unitRow[23], int.Parse),
					StunTimeDec = Parsing<int>(unitRow[24], int.Parse),
					SlowTimeDec = Parsing<int>(unitRow[25], int.Parse),
					WeakTimeDec = Parsing<int>(unitRow[26], int.Parse),
					FeverPointDec = Parsing<int>(unitRow[27], int.Parse),
					LandingDec = Parsing<int>(unitRow[28], int.Parse),
					ResitenerativePower = Parsing<int>(unitRow[29], int.Parse),
					NomalFeverPointDec = Parsing<int>(unitRow[30], int.Parse),
					HighFeverPointDec = Parsing<int>(unitRow[31], int.Parse),
					DamageDec = Parsing<int>(unitRow[32], int.Parse),
					FishMoveSpeed = Parsing<int>(unitRow[33], int.Parse),
					FinalPinDmgDec = Parsing<int>(unitRow[34], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				StatusEffectDef[rowDataClass.Index] = rowDataClass;
				tb_StatusEffectDef.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("StatusEffectDef");           
		}

		public Dictionary<int, tb_StatusEffectDefEx> GetStatusEffectDefRaw()
		{
			return StatusEffectDef;
		}

		public int GetStatusEffectDefCount()
		{
			return StatusEffectDef.Count;
		}

		public tb_StatusEffectDefEx GetStatusEffectDef(int index)
		{
			return StatusEffectDef.ContainsKey(index) ? StatusEffectDef[index] : null;
		}


		/// <summary>
		/// Loads supply boxes from four columns. Each row maps one item index to parallel lists of
		/// rate types and drop indices.
		/// </summary>
		protected virtual IEnumerator LoadSupplyBox(string basePath)
		{
			var filePath = Path.Combine(basePath, "SupplyBox.txt");


			string[] rowDatas = null;
			yield return LoadData(filePath,(result) => { rowDatas = result; } );
			foreach (var dataSet in rowDatas.Skip(1).Select((v, i) => new {Value = v, Index = i}))
			{
				var unitRow = dataSet.Value.Split('\t');
				if(unitRow.Length != 4)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, dataSet.Index + 2);
					continue;
				}

				// RateType and DropIndex are separate lists parsed independently, so nothing here
				// checks that they have the same length.
				var rowDataClass = new tb_SupplyBox()
				{
					Index = Parsing<int>(unitRow[0], int.Parse),
					ItemIndex = Parsing<int>(unitRow[1], int.Parse),
					RateType = ParsingList<int>(unitRow[2], int.Parse),
					DropIndex = ParsingList<int>(unitRow[3], int.Parse),
				};

				rowDataClass.PostProcess(unitRow);
				SupplyBox[rowDataClass.Index] = rowDataClass;
				tb_SupplyBox.Manager.Add(rowDataClass.Index, rowDataClass);
			}

			CompletedTableLoad("SupplyBox");           
		}

		public Dictionary<int, tb_SupplyBox> GetSupplyBoxRaw()
		{
			return SupplyBox;
		}

		public int GetSupplyBoxCount()
		{
			return SupplyBox.Count;
		}

		/// <summary>
		/// Returns null when no supply box row has this index.
		/// </summary>
		public tb_SupplyBox GetSupplyBox(int index)
		{
			return SupplyBox.ContainsKey(index) ? SupplyBox[index] : null;
		}
	}
}

/*
 * Coroutines that read eight tab-separated table files under basePath into this class's
 * dictionaries. Each loader yields on LoadData, which hands the file's lines to a callback. It
 * then turns each accepted line into a typed row and tells CompletedTableLoad the table is done.
 * The getters below read those dictionaries after loading: the single-row lookups return null for
 * a missing index, and the Raw getters hand out the dictionary itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DorteTor.Data 
{
	/// <summary>
	/// The T-U tables, loaded like the other parts: header skipped, exact width, PostProcess,
	/// stored by Index and registered with the row type's Manager.
	/// </summary>
	public partial class TsvTableData : MonoBehaviour 
	{
		/// <summary>
		///  TensionDamage 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadTensionDamage(string basePath)
		{
			// Path.Combine adds the platform separator only when basePath does not already end in
			// one.
			string filePath = Path.Combine(basePath, "TensionDamage.txt");
			string[] rowDatas = null;
			
			// The callback stores the file's lines in rowDatas; the loop below reads rowDatas only
			// after this yield returns, so it relies on the callback having run by then.
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				// Each line must split into exactly 7 cells. A blank line splits into one empty
				// cell and is skipped here with a warning, as is a line with an extra trailing
				// tab.
				if (values.Length != 7)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// Cells map to columns by position, so this order must match the file's column
				// order.
				var row = new tb_TensionDamage()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					DamagePinGroup = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					PositionOrder = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					PositionRate = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					LinePositionX = Parsing<float>(values[ 4], (v) => float.Parse(v)), 
					LinePositionY = Parsing<float>(values[ 5], (v) => float.Parse(v)), 
					LineRotationZ = Parsing<float>(values[ 6], (v) => float.Parse(v)), 
				};

				// PostProcess gets the row with its typed columns already set, plus the raw cells.
				// It runs before the row is stored, so anything it fills is in place before any
				// lookup can find the row.
				row.PostProcess(values);
				// The indexer overwrites, so when two lines share an Index the dictionary keeps
				// the later one.
				TensionDamage[row.Index] = row;
				tb_TensionDamage.Manager.Add(row.Index, row);
			}
			
			// Reached after every line has been read or skipped; a file holding only the header
			// still completes, with an empty table.
			CompletedTableLoad("TensionDamage");
		}
		
		/// <summary>
		/// Returns the dictionary itself, not a copy, so changes a caller makes show up in every
		/// later lookup.
		/// </summary>
		public Dictionary<int, tb_TensionDamage> GetTensionDamageRaw()
		{
			return TensionDamage;
		}
		

		/// <summary>
		///  Tier 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadTier(string basePath)
		{
			string filePath = Path.Combine(basePath, "Tier.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				if (values.Length != 6)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				var row = new tb_Tier()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					UnlockLv = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					UnlockCostIndex = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					UnlockCostCount = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					UnlockBan = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
					StagePenaltyLevel = Parsing<int>(values[ 5], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				Tier[row.Index] = row;
				tb_Tier.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("Tier");
		}
		
		public tb_Tier GetTier(int index)
		{
			// Returns null for an index with no row, including one whose line was skipped for its
			// width, so callers must check the result.
			return Tier.ContainsKey(index) ? Tier[index] : null;
		}
		

		/// <summary>
		///  TutorialIntro 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadTutorialIntro(string basePath)
		{
			string filePath = Path.Combine(basePath, "TutorialIntro.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				if (values.Length != 9)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// BgAni and NpcAni are copied as raw text; an empty cell gives an empty string,
				// not null.
				var row = new tb_TutorialIntro()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					StoryId = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					TutorialChapterIndex = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					MakerId = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					BgAni = (values[ 4]), 
					NpcAni = (values[ 5]), 
					NpcFace = Parsing<int>(values[ 6], (v) => int.Parse(v)), 
					DelayStoryText = Parsing<float>(values[ 7], (v) => float.Parse(v)), 
					DelayNextButton = Parsing<float>(values[ 8], (v) => float.Parse(v)), 
				};

				row.PostProcess(values);
				TutorialIntro[row.Index] = row;
				tb_TutorialIntro.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("TutorialIntro");
		}
		
		public Dictionary<int, tb_TutorialIntro> GetTutorialIntroRaw()
		{
			return TutorialIntro;
		}
		

		/// <summary>
		///  TutorialChapter 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadTutorialChapter(string basePath)
		{
			string filePath = Path.Combine(basePath, "TutorialChapter.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				// A line whose last cells are empty still passes, as long as the tabs before them
				// are present.
				if (values.Length != 15)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// NextStepConditionType stays a plain int here; the value 0 matches
				// eNextStepConditionType.Null, a step with no condition to go on.
				var row = new tb_TutorialChapter()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					StoryId = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					TutorialChapterIndex = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					StepGroupIndex = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					LastStory = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
					ChatImageId = Parsing<int>(values[ 5], (v) => int.Parse(v)), 
					ChatImageAni = (values[ 6]), 
					NpcAni = (values[ 7]), 
					NpcFace = Parsing<int>(values[ 8], (v) => int.Parse(v)), 
					TutorialObjectType = Parsing<int>(values[ 9], (v) => int.Parse(v)), 
					TutorialObjectName = (values[ 10]), 
					TutorialObjectAni = (values[ 11]), 
					NextStepConditionType = Parsing<int>(values[ 12], (v) => int.Parse(v)), 
					NextStepConditionCount = Parsing<int>(values[ 13], (v) => int.Parse(v)), 
					NextStepGroupIndex = Parsing<int>(values[ 14], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				TutorialChapter[row.Index] = row;
				tb_TutorialChapter.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("TutorialChapter");
		}
		
		public Dictionary<int, tb_TutorialChapter> GetTutorialChapterRaw()
		{
			return TutorialChapter;
		}
		

		/// <summary>
		///  TutorialReward 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadTutorialReward(string basePath)
		{
			string filePath = Path.Combine(basePath, "TutorialReward.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				if (values.Length != 6)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// RewardType, RewardIndex and RewardCount are read with ParsingList into lists,
				// while the other columns use single-value parsing.
				var row = new tb_TutorialReward()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					TutorialIndex = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					RewardType = ParsingList<int>(values[ 2], (v) => int.Parse(v)), 
					RewardIndex = ParsingList<int>(values[ 3], (v) => int.Parse(v)), 
					RewardCount = ParsingList<int>(values[ 4], (v) => int.Parse(v)), 
					EventName = (values[ 5]), 
				};

				row.PostProcess(values);
				TutorialReward[row.Index] = row;
				tb_TutorialReward.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("TutorialReward");
		}
		
		public tb_TutorialReward GetTutorialReward(int index)
		{
			// Looks up by the row's own Index, not by its TutorialIndex column.
			return TutorialReward.ContainsKey(index) ? TutorialReward[index] : null;
		}
		

		/// <summary>
		///  UserGradeExpList 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadUserGradeExpList(string basePath)
		{
			string filePath = Path.Combine(basePath, "UserGradeExpList.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				if (values.Length != 5)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// Description and Action stay as text; only Count and Exp are parsed as numbers.
				var row = new tb_UserGradeExpList()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					Description = (values[ 1]), 
					Action = (values[ 2]), 
					Count = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					Exp = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				UserGradeExpList[row.Index] = row;
				tb_UserGradeExpList.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("UserGradeExpList");
		}
		

		/// <summary>
		///  UserGradeLevel 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadUserGradeLevel(string basePath)
		{
			string filePath = Path.Combine(basePath, "UserGradeLevel.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				if (values.Length != 5)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// Exp and TotalExp each come straight from their own cells; the loader derives
				// neither one from the other.
				var row = new tb_UserGradeLevel()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					UsergradeLevel = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					UsergradeNumber = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					Exp = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					TotalExp = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				UserGradeLevel[row.Index] = row;
				tb_UserGradeLevel.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("UserGradeLevel");
		}
		

		/// <summary>
		///  UserGradeModelMatch 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadUserGradeModelMatch(string basePath)
		{
			string filePath = Path.Combine(basePath, "UserGradeModelMatch.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				// With only 2 cells, a line lacking the tab between them fails this check and is
				// skipped.
				if (values.Length != 2)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				var row = new tb_UserGradeModelMatch()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					UsergradeLv = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				UserGradeModelMatch[row.Index] = row;
				tb_UserGradeModelMatch.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("UserGradeModelMatch");
		}
		
		public Dictionary<int, tb_UserGradeModelMatch> GetUserGradeModelMatchRaw()
		{
			return UserGradeModelMatch;
		}
		
		public int GetUserGradeModelMatchCount()
		{
			// Counts the stored rows, after skips and overwrites. For example, 10 data lines with
			// one blank and two sharing an Index give 8.
			return UserGradeModelMatch.Count;
		}
		
		public tb_UserGradeModelMatch GetUserGradeModelMatch(int index)
		{
			// The ContainsKey check turns a missing index into null instead of the
			// KeyNotFoundException the indexer would throw.
			return UserGradeModelMatch.ContainsKey(index) ? UserGradeModelMatch[index] : null;
		}
	}
}

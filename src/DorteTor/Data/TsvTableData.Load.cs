/*
 * Loads tab-separated table files from a base directory into dictionaries, one per table, keyed by
 * each row's first column, and exposes them through raw, count and lookup accessors. Load starts
 * one coroutine per table. Each coroutine builds its file path and yields on LoadData until the
 * file's lines come back through a callback. It then skips the header line and parses every
 * remaining line whose field count matches the table's column count. Each parsed row is stored
 * both in this component's dictionary and in the row type's static Manager, and the coroutine ends
 * by calling CompletedTableLoad with the table's name. The coroutines resume independently across
 * frames, so a table's accessors return empty or null results until that table's own coroutine has
 * finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DorteTor.Data 
{
	public partial class TsvTableData : MonoBehaviour 
	{
		/// <summary>
		/// Each table has one dictionary, keyed by the row's Index column. They are created empty
		/// with the component and are only filled by the matching Load coroutine, so before loading
		/// they give zero counts and null lookups rather than throwing.
		/// </summary>
		protected Dictionary<int, tb_BasicAttendance> BasicAttendance = new Dictionary<int, tb_BasicAttendance>();
		/// <summary>
		/// Some tables, this one included, store an Ex-named row class. The loader constructs that
		/// same Ex type, so the dictionary's element type and the type built in the loader must be
		/// changed together.
		/// </summary>
		protected Dictionary<int, tb_CharacterInfoEx> CharacterInfo = new Dictionary<int, tb_CharacterInfoEx>();
		protected Dictionary<int, tb_Collection> Collection = new Dictionary<int, tb_Collection>();
		protected Dictionary<int, tb_ContentstutorialContents> ContentstutorialContents = new Dictionary<int, tb_ContentstutorialContents>();
		protected Dictionary<int, tb_Contentsunlock> Contentsunlock = new Dictionary<int, tb_Contentsunlock>();
		protected Dictionary<int, tb_DailySupplies> DailySupplies = new Dictionary<int, tb_DailySupplies>();
		protected Dictionary<int, tb_Definedvalue> Definedvalue = new Dictionary<int, tb_Definedvalue>();
		protected Dictionary<int, tb_EventDef> EventDef = new Dictionary<int, tb_EventDef>();
		protected Dictionary<int, tb_EventAttendance> EventAttendance = new Dictionary<int, tb_EventAttendance>();
		protected Dictionary<int, tb_ExternalUrl> ExternalUrl = new Dictionary<int, tb_ExternalUrl>();
		protected Dictionary<int, tb_FinalPinCombo> FinalPinCombo = new Dictionary<int, tb_FinalPinCombo>();
		protected Dictionary<int, tb_FinalPinInfoEx> FinalPinInfo = new Dictionary<int, tb_FinalPinInfoEx>();
		protected Dictionary<int, tb_FishEx> Fish = new Dictionary<int, tb_FishEx>();
		protected Dictionary<int, tb_FishAddLength> FishAddLength = new Dictionary<int, tb_FishAddLength>();
		protected Dictionary<int, tb_FishEventConditionEx> FishEventCondition = new Dictionary<int, tb_FishEventConditionEx>();
		protected Dictionary<int, tb_FishEventGroup> FishEventGroup = new Dictionary<int, tb_FishEventGroup>();
		protected Dictionary<int, tb_FishEventGroupCondition> FishEventGroupCondition = new Dictionary<int, tb_FishEventGroupCondition>();
		protected Dictionary<int, tb_FishEventListEx> FishEventList = new Dictionary<int, tb_FishEventListEx>();
		protected Dictionary<int, tb_FishRarityRate> FishRarityRate = new Dictionary<int, tb_FishRarityRate>();
		protected Dictionary<int, tb_FishRarityRateSub> FishRarityRateSub = new Dictionary<int, tb_FishRarityRateSub>();
		protected Dictionary<int, tb_FishScale> FishScale = new Dictionary<int, tb_FishScale>();
		protected Dictionary<int, tb_FishTank> FishTank = new Dictionary<int, tb_FishTank>();
		protected Dictionary<int, tb_Global> Global = new Dictionary<int, tb_Global>();
		protected Dictionary<int, tb_GradeShop> GradeShop = new Dictionary<int, tb_GradeShop>();
		protected Dictionary<int, tb_Help> Help = new Dictionary<int, tb_Help>();
		protected Dictionary<int, tb_InventorySlot> InventorySlot = new Dictionary<int, tb_InventorySlot>();
		protected Dictionary<int, tb_ItemEx> Item = new Dictionary<int, tb_ItemEx>();
		protected Dictionary<int, tb_Itemattribute> Itemattribute = new Dictionary<int, tb_Itemattribute>();
		protected Dictionary<int, tb_ItemDrop> ItemDrop = new Dictionary<int, tb_ItemDrop>();
		protected Dictionary<int, tb_ItemReinforceEx> ItemReinforce = new Dictionary<int, tb_ItemReinforceEx>();
		protected Dictionary<int, tb_ItemSetOptionEx> ItemSetOption = new Dictionary<int, tb_ItemSetOptionEx>();
		protected Dictionary<int, tb_ItemTradeEx> ItemTrade = new Dictionary<int, tb_ItemTradeEx>();
		protected Dictionary<int, tb_LengthAddReward> LengthAddReward = new Dictionary<int, tb_LengthAddReward>();
		protected Dictionary<int, tb_Mastercup> Mastercup = new Dictionary<int, tb_Mastercup>();
		protected Dictionary<int, tb_MastercupReward> MastercupReward = new Dictionary<int, tb_MastercupReward>();
		protected Dictionary<int, tb_MastercupTime> MastercupTime = new Dictionary<int, tb_MastercupTime>();
		protected Dictionary<int, tb_MissionGroup> MissionGroup = new Dictionary<int, tb_MissionGroup>();
		protected Dictionary<int, tb_MissionStage> MissionStage = new Dictionary<int, tb_MissionStage>();
		protected Dictionary<int, tb_MissionDaily> MissionDaily = new Dictionary<int, tb_MissionDaily>();
		protected Dictionary<int, tb_MissionAchieve> MissionAchieve = new Dictionary<int, tb_MissionAchieve>();
		protected Dictionary<int, tb_MissionSudden> MissionSudden = new Dictionary<int, tb_MissionSudden>();
		protected Dictionary<int, tb_MissionSuddenFirstRate> MissionSuddenFirstRate = new Dictionary<int, tb_MissionSuddenFirstRate>();
		protected Dictionary<int, tb_MissionSuddenSecond> MissionSuddenSecond = new Dictionary<int, tb_MissionSuddenSecond>();
		protected Dictionary<int, tb_MissionPlatformAchieve> MissionPlatformAchieve = new Dictionary<int, tb_MissionPlatformAchieve>();
		protected Dictionary<int, tb_MissionItem> MissionItem = new Dictionary<int, tb_MissionItem>();
		protected Dictionary<int, tb_MissionStageStory> MissionStageStory = new Dictionary<int, tb_MissionStageStory>();
		protected Dictionary<int, tb_MissionSuddenStory> MissionSuddenStory = new Dictionary<int, tb_MissionSuddenStory>();
		protected Dictionary<int, tb_Partner> Partner = new Dictionary<int, tb_Partner>();
		protected Dictionary<int, tb_PartnerCheerEx> PartnerCheer = new Dictionary<int, tb_PartnerCheerEx>();
		protected Dictionary<int, tb_PartnerItemEx> PartnerItem = new Dictionary<int, tb_PartnerItemEx>();
		protected Dictionary<int, tb_PartnerSkillActiveEx> PartnerSkillActive = new Dictionary<int, tb_PartnerSkillActiveEx>();
		protected Dictionary<int, tb_PartnerSkillActiveBuffEx> PartnerSkillActiveBuff = new Dictionary<int, tb_PartnerSkillActiveBuffEx>();
		protected Dictionary<int, tb_PartnerSkillAutoEx> PartnerSkillAuto = new Dictionary<int, tb_PartnerSkillAutoEx>();
		protected Dictionary<int, tb_PartnerSkillAutoBuffEx> PartnerSkillAutoBuff = new Dictionary<int, tb_PartnerSkillAutoBuffEx>();
		protected Dictionary<int, tb_PartnerSkillPassiveEx> PartnerSkillPassive = new Dictionary<int, tb_PartnerSkillPassiveEx>();
		protected Dictionary<int, tb_PartnerStatusEx> PartnerStatus = new Dictionary<int, tb_PartnerStatusEx>();
		protected Dictionary<int, tb_PartnerFishing> PartnerFishing = new Dictionary<int, tb_PartnerFishing>();
		protected Dictionary<int, tb_PartnerInfo> PartnerInfo = new Dictionary<int, tb_PartnerInfo>();
		protected Dictionary<int, tb_PartnerFishBowl> PartnerFishBowl = new Dictionary<int, tb_PartnerFishBowl>();
		protected Dictionary<int, tb_PartnerFishBowlAdd> PartnerFishBowlAdd = new Dictionary<int, tb_PartnerFishBowlAdd>();
		protected Dictionary<int, tb_Partnerlevelupnoti> Partnerlevelupnoti = new Dictionary<int, tb_Partnerlevelupnoti>();
		protected Dictionary<int, tb_Parts> Parts = new Dictionary<int, tb_Parts>();
		protected Dictionary<int, tb_Pool> Pool = new Dictionary<int, tb_Pool>();
		protected Dictionary<int, tb_PredationInfo> PredationInfo = new Dictionary<int, tb_PredationInfo>();
		protected Dictionary<int, tb_RankReward> RankReward = new Dictionary<int, tb_RankReward>();
		protected Dictionary<int, tb_Retry> Retry = new Dictionary<int, tb_Retry>();
		protected Dictionary<int, tb_Shop> Shop = new Dictionary<int, tb_Shop>();
		protected Dictionary<int, tb_ShopCategory> ShopCategory = new Dictionary<int, tb_ShopCategory>();
		protected Dictionary<int, tb_TapCategory> TapCategory = new Dictionary<int, tb_TapCategory>();
		protected Dictionary<int, tb_SeparationCategory> SeparationCategory = new Dictionary<int, tb_SeparationCategory>();
		protected Dictionary<int, tb_ProductList> ProductList = new Dictionary<int, tb_ProductList>();
		protected Dictionary<int, tb_StackBoostInfoEx> StackBoostInfo = new Dictionary<int, tb_StackBoostInfoEx>();
		protected Dictionary<int, tb_Stage> Stage = new Dictionary<int, tb_Stage>();
		protected Dictionary<int, tb_StagePenality> StagePenality = new Dictionary<int, tb_StagePenality>();
		protected Dictionary<int, tb_StatusEffectDefEx> StatusEffectDef = new Dictionary<int, tb_StatusEffectDefEx>();
		protected Dictionary<int, tb_SupplyBox> SupplyBox = new Dictionary<int, tb_SupplyBox>();
		protected Dictionary<int, tb_TensionDamage> TensionDamage = new Dictionary<int, tb_TensionDamage>();
		protected Dictionary<int, tb_Tier> Tier = new Dictionary<int, tb_Tier>();
		protected Dictionary<int, tb_TutorialIntro> TutorialIntro = new Dictionary<int, tb_TutorialIntro>();
		protected Dictionary<int, tb_TutorialChapter> TutorialChapter = new Dictionary<int, tb_TutorialChapter>();
		protected Dictionary<int, tb_TutorialReward> TutorialReward = new Dictionary<int, tb_TutorialReward>();
		protected Dictionary<int, tb_UserGradeExpList> UserGradeExpList = new Dictionary<int, tb_UserGradeExpList>();
		protected Dictionary<int, tb_UserGradeLevel> UserGradeLevel = new Dictionary<int, tb_UserGradeLevel>();
		protected Dictionary<int, tb_UserGradeModelMatch> UserGradeModelMatch = new Dictionary<int, tb_UserGradeModelMatch>();
		
		/// <summary>
		/// None of the loaders in this file assign this value; they only report completion through
		/// CompletedTableLoad.
		/// </summary>
		protected int LoadedCount { get; private set; }
		/// <summary>
		/// This value, 84, equals the number of dictionaries declared above and the number of
		/// coroutines Load starts. Adding or removing a table means changing this value together
		/// with the field list and the Load method.
		/// </summary>
		protected int NumberOfTable = 84;
		
		/// <summary>
		/// Starts every table coroutine on this component and returns at once without waiting for
		/// any of them. basePath is the directory that each loader combines with its own file name.
		/// Each coroutine runs synchronously up to its first yield inside this call, then resumes
		/// on its own schedule, so the order in which tables finish depends on LoadData, not on the
		/// order listed here. Unity only runs StartCoroutine while the component's GameObject is
		/// active.
		/// </summary>
		public void Load(string basePath)
		{
			// No loader here reads another table, so this start order carries no dependency
			// between tables.
			StartCoroutine(LoadBasicAttendance(basePath)); 
			StartCoroutine(LoadCharacterInfo(basePath)); 
			StartCoroutine(LoadCollection(basePath)); 
			StartCoroutine(LoadContentstutorialContents(basePath)); 
			StartCoroutine(LoadContentsunlock(basePath)); 
			StartCoroutine(LoadDailySupplies(basePath)); 
			StartCoroutine(LoadDefinedvalue(basePath)); 
			StartCoroutine(LoadEventDef(basePath)); 
			StartCoroutine(LoadEventAttendance(basePath)); 
			StartCoroutine(LoadExternalUrl(basePath)); 
			StartCoroutine(LoadFinalPinCombo(basePath)); 
			StartCoroutine(LoadFinalPinInfo(basePath)); 
			StartCoroutine(LoadFish(basePath)); 
			StartCoroutine(LoadFishAddLength(basePath)); 
			StartCoroutine(LoadFishEventCondition(basePath)); 
			StartCoroutine(LoadFishEventGroup(basePath)); 
			StartCoroutine(LoadFishEventGroupCondition(basePath)); 
			StartCoroutine(LoadFishEventList(basePath)); 
			StartCoroutine(LoadFishRarityRate(basePath)); 
			StartCoroutine(LoadFishRarityRateSub(basePath)); 
			StartCoroutine(LoadFishScale(basePath)); 
			StartCoroutine(LoadFishTank(basePath)); 
			StartCoroutine(LoadGlobal(basePath)); 
			StartCoroutine(LoadGradeShop(basePath)); 
			StartCoroutine(LoadHelp(basePath)); 
			StartCoroutine(LoadInventorySlot(basePath)); 
			StartCoroutine(LoadItem(basePath)); 
			StartCoroutine(LoadItemattribute(basePath)); 
			StartCoroutine(LoadItemDrop(basePath)); 
			StartCoroutine(LoadItemReinforce(basePath)); 
			StartCoroutine(LoadItemSetOption(basePath)); 
			StartCoroutine(LoadItemTrade(basePath)); 
			StartCoroutine(LoadLengthAddReward(basePath)); 
			StartCoroutine(LoadMastercup(basePath)); 
			StartCoroutine(LoadMastercupReward(basePath)); 
			StartCoroutine(LoadMastercupTime(basePath)); 
			StartCoroutine(LoadMissionGroup(basePath)); 
			StartCoroutine(LoadMissionStage(basePath)); 
			StartCoroutine(LoadMissionDaily(basePath)); 
			StartCoroutine(LoadMissionAchieve(basePath)); 
			StartCoroutine(LoadMissionSudden(basePath)); 
			StartCoroutine(LoadMissionSuddenFirstRate(basePath)); 
			StartCoroutine(LoadMissionSuddenSecond(basePath)); 
			StartCoroutine(LoadMissionPlatformAchieve(basePath)); 
			StartCoroutine(LoadMissionItem(basePath)); 
			StartCoroutine(LoadMissionStageStory(basePath)); 
			StartCoroutine(LoadMissionSuddenStory(basePath)); 
			StartCoroutine(LoadPartner(basePath)); 
			StartCoroutine(LoadPartnerCheer(basePath)); 
			StartCoroutine(LoadPartnerItem(basePath)); 
			StartCoroutine(LoadPartnerSkillActive(basePath)); 
			StartCoroutine(LoadPartnerSkillActiveBuff(basePath)); 
			StartCoroutine(LoadPartnerSkillAuto(basePath)); 
			StartCoroutine(LoadPartnerSkillAutoBuff(basePath)); 
			StartCoroutine(LoadPartnerSkillPassive(basePath)); 
			StartCoroutine(LoadPartnerStatus(basePath)); 
			StartCoroutine(LoadPartnerFishing(basePath)); 
			StartCoroutine(LoadPartnerInfo(basePath)); 
			StartCoroutine(LoadPartnerFishBowl(basePath)); 
			StartCoroutine(LoadPartnerFishBowlAdd(basePath)); 
			StartCoroutine(LoadPartnerlevelupnoti(basePath)); 
			StartCoroutine(LoadParts(basePath)); 
			StartCoroutine(LoadPool(basePath)); 
			StartCoroutine(LoadPredationInfo(basePath)); 
			StartCoroutine(LoadRankReward(basePath)); 
			StartCoroutine(LoadRetry(basePath)); 
			StartCoroutine(LoadShop(basePath)); 
			StartCoroutine(LoadShopCategory(basePath)); 
			StartCoroutine(LoadTapCategory(basePath)); 
			StartCoroutine(LoadSeparationCategory(basePath)); 
			StartCoroutine(LoadProductList(basePath)); 
			StartCoroutine(LoadStackBoostInfo(basePath)); 
			StartCoroutine(LoadStage(basePath)); 
			StartCoroutine(LoadStagePenality(basePath)); 
			StartCoroutine(LoadStatusEffectDef(basePath)); 
			StartCoroutine(LoadSupplyBox(basePath)); 
			StartCoroutine(LoadTensionDamage(basePath)); 
			StartCoroutine(LoadTier(basePath)); 
			StartCoroutine(LoadTutorialIntro(basePath)); 
			StartCoroutine(LoadTutorialChapter(basePath)); 
			StartCoroutine(LoadTutorialReward(basePath)); 
			StartCoroutine(LoadUserGradeExpList(basePath)); 
			StartCoroutine(LoadUserGradeLevel(basePath)); 
			StartCoroutine(LoadUserGradeModelMatch(basePath)); 
		}
		
		/// <summary>
		///  BasicAttendance 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadBasicAttendance(string basePath)
		{
			// Path.Combine adds a directory separator only when basePath does not already end with
			// one, so basePath works with or without a trailing slash.
			string filePath = Path.Combine(basePath, "BasicAttendance.txt");
			// This is set only inside the LoadData callback. The loop below relies on that
			// callback having run by the time the yield resumes.
			string[] rowDatas = null;
			
			// Yielding the enumerator returned by LoadData suspends this coroutine until that
			// inner routine finishes. The lines are handed back through the callback because a
			// coroutine cannot return a value.
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			// Skip(1) drops the header line, and Select pairs each remaining line with a
			// zero-based index that is used only in the warning. There is no further yield after
			// this point, so the whole table is parsed and stored within a single resume step.
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				// Fields are split on tabs only, with no quoting. A tab inside a text value
				// therefore adds an extra field and makes the row fail the count check below.
				var values = iter.Value.Split('\t');
				// A row must have exactly this table's column count, 7. A blank line splits into a
				// single empty field, fails this check, and is reported as a warning instead of
				// being parsed.
				if (values.Length != 7)
				{
					// Index + 2 turns the zero-based data index into the file's one-based line
					// number, counting the header line. For example, the first data row has index
					// 0 and is reported as row 2.
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// Numeric columns go through Parsing with int.Parse as the converter, while
				// BasicAttendanceId keeps the raw string. Positions 0 to 6 must match the file's
				// column order exactly.
				var row = new tb_BasicAttendance()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					BasicAttendanceId = (values[ 1]), 
					AttendanceCount = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					RewardBg = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					RewardType = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
					RewardIndex = Parsing<int>(values[ 5], (v) => int.Parse(v)), 
					RewardCount = Parsing<int>(values[ 6], (v) => int.Parse(v)), 
				};

				// PostProcess receives every raw field after the typed properties are set and
				// before the row is stored or registered.
				row.PostProcess(values);
				// The indexer overwrites on a repeated key, so when two rows share an Index this
				// dictionary keeps the later row.
				BasicAttendance[row.Index] = row;
				// The same row instance is also registered with the row type's static Manager. How
				// Manager handles a repeated Index is decided by Manager.Add.
				tb_BasicAttendance.Manager.Add(row.Index, row);
			}
			
			// This is reached once per table after the loop, even when every row was skipped for a
			// bad field count.
			CompletedTableLoad("BasicAttendance");
		}
		
		/// <summary>
		/// Returns the live dictionary, not a copy, so any change the caller makes is seen by every
		/// other accessor of this table.
		/// </summary>
		public Dictionary<int, tb_BasicAttendance> GetBasicAttendanceRaw()
		{
			return BasicAttendance;
		}
		
		/// <summary>
		/// Counts stored rows only. Rows skipped for a bad field count are not included, and rows
		/// sharing an Index count once. The value is 0 until this table's loader has run.
		/// </summary>
		public int GetBasicAttendanceCount()
		{
			return BasicAttendance.Count;
		}
		
		/// <summary>
		/// Looks up by the Index column and returns null for a missing key instead of throwing
		/// KeyNotFoundException.
		/// </summary>
		public tb_BasicAttendance GetBasicAttendance(int index)
		{
			return BasicAttendance.ContainsKey(index) ? BasicAttendance[index] : null;
		}
		
		
		/// <summary>
		///  CharacterInfo 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadCharacterInfo(string basePath)
		{
			// CharacterInfo follows the same path, yield, skip and store steps as BasicAttendance;
			// only the file name, column count and row type differ.
			string filePath = Path.Combine(basePath, "CharacterInfo.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				// A CharacterInfo row needs exactly 38 fields, positions 0 through 37, and every
				// one is parsed as an int. A row with 37 or 39 fields is skipped entirely with a
				// warning.
				if (values.Length != 38)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// The row is built as tb_CharacterInfoEx, which matches the element type of this
				// component's CharacterInfo dictionary.
				var row = new tb_CharacterInfoEx()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					Level = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					Exp = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					TotalExp = Parsing<int>(values[ 3], (v) => int.Parse(v)), 
					GetCoin = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
					MaxFishingHook = Parsing<int>(values[ 5], (v) => int.Parse(v)), 
					Atk = Parsing<int>(values[ 6], (v) => int.Parse(v)), 
					Str = Parsing<int>(values[ 7], (v) => int.Parse(v)), 
					CriRate = Parsing<int>(values[ 8], (v) => int.Parse(v)), 
					CriDmg = Parsing<int>(values[ 9], (v) => int.Parse(v)), 
					AddDmg = Parsing<int>(values[ 10], (v) => int.Parse(v)), 
					FeverDmg = Parsing<int>(values[ 11], (v) => int.Parse(v)), 
					FeverCriRate = Parsing<int>(values[ 12], (v) => int.Parse(v)), 
					FeverCriDmg = Parsing<int>(values[ 13], (v) => int.Parse(v)), 
					RareRate = Parsing<int>(values[ 14], (v) => int.Parse(v)), 
					BigFishRate = Parsing<int>(values[ 15], (v) => int.Parse(v)), 
					LineLength = Parsing<int>(values[ 16], (v) => int.Parse(v)), 
					Elasticity = Parsing<int>(values[ 17], (v) => int.Parse(v)), 
					AddExpIncrease = Parsing<int>(values[ 18], (v) => int.Parse(v)), 
					AddCoinIncrease = Parsing<int>(values[ 19], (v) => int.Parse(v)), 
					GrowthTimeDec = Parsing<int>(values[ 20], (v) => int.Parse(v)), 
					AccuracyRate = Parsing<int>(values[ 21], (v) => int.Parse(v)), 
					BleedingRateDecResit = Parsing<int>(values[ 22], (v) => int.Parse(v)), 
					StunRateDecResit = Parsing<int>(values[ 23], (v) => int.Parse(v)), 
					SlowRateDecResit = Parsing<int>(values[ 24], (v) => int.Parse(v)), 
					WeakRateDecResit = Parsing<int>(values[ 25], (v) => int.Parse(v)), 
					BleedingTimeDecResit = Parsing<int>(values[ 26], (v) => int.Parse(v)), 
					StunTimeDecResit = Parsing<int>(values[ 27], (v) => int.Parse(v)), 
					SlowTimeDecResit = Parsing<int>(values[ 28], (v) => int.Parse(v)), 
					WeakTimeDecResit = Parsing<int>(values[ 29], (v) => int.Parse(v)), 
					FeverGaugeDecResit = Parsing<int>(values[ 30], (v) => int.Parse(v)), 
					ResurrectionRateDec = Parsing<int>(values[ 31], (v) => int.Parse(v)), 
					HpRecoveryDec = Parsing<int>(values[ 32], (v) => int.Parse(v)), 
					NormalFeverIncrease = Parsing<int>(values[ 33], (v) => int.Parse(v)), 
					HighFeverIncrease = Parsing<int>(values[ 34], (v) => int.Parse(v)), 
					DamageIncrease = Parsing<int>(values[ 35], (v) => int.Parse(v)), 
					DragLength = Parsing<int>(values[ 36], (v) => int.Parse(v)), 
					FinalPinDmgIncrease = Parsing<int>(values[ 37], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				CharacterInfo[row.Index] = row;
				// Registration goes to tb_CharacterInfo's Manager rather than an Ex-named one,
				// while the dictionary above holds the Ex instance. Both references point to the
				// same object.
				tb_CharacterInfo.Manager.Add(row.Index, row);
			}
			
			CompletedTableLoad("CharacterInfo");
		}
		
		/// <summary>
		/// Returns the live dictionary of Ex rows, shared with every other caller.
		/// </summary>
		public Dictionary<int, tb_CharacterInfoEx> GetCharacterInfoRaw()
		{
			return CharacterInfo;
		}
		
		public int GetCharacterInfoCount()
		{
			return CharacterInfo.Count;
		}
		
		/// <summary>
		/// Returns null both for an index absent from the file and for any lookup made before this
		/// table has loaded.
		/// </summary>
		public tb_CharacterInfoEx GetCharacterInfo(int index)
		{
			return CharacterInfo.ContainsKey(index) ? CharacterInfo[index] : null;
		}
		
		
		/// <summary>
		///  Collection 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadCollection(string basePath)
		{
			string filePath = Path.Combine(basePath, "Collection.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				// Collection rows need 7 fields. FishIndex in column 3 is the only list-valued
				// column among the tables in this file.
				if (values.Length != 7)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// FishIndex is parsed by ParsingList with int.Parse applied per element, so a
				// single tab field yields a list of ints. CollectionName is kept as the raw
				// string.
				var row = new tb_Collection()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					CollectionName = (values[ 1]), 
					CollectionType = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					FishIndex = ParsingList<int>(values[ 3], (v) => int.Parse(v)), 
					RewardType = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
					RewardId = Parsing<int>(values[ 5], (v) => int.Parse(v)), 
					RewardCnt = Parsing<int>(values[ 6], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				// Keyed by the parsed Index rather than file position, so a later row with the
				// same Index replaces the earlier one in this dictionary.
				Collection[row.Index] = row;
				tb_Collection.Manager.Add(row.Index, row);
			}
			
			// The name passed here matches the file stem used in filePath, which keeps completion
			// reports aligned with the file that was read.
			CompletedTableLoad("Collection");
		}
		
		public Dictionary<int, tb_Collection> GetCollectionRaw()
		{
			return Collection;
		}
		
		public int GetCollectionCount()
		{
			return Collection.Count;
		}
		
		/// <summary>
		/// A null result means the index is absent or not yet loaded, so callers need a null check
		/// before reading reward fields.
		/// </summary>
		public tb_Collection GetCollection(int index)
		{
			return Collection.ContainsKey(index) ? Collection[index] : null;
		}
		
		
		/// <summary>
		///  ContentstutorialContents 테이블 로딩
		/// </summary>
		protected virtual IEnumerator LoadContentstutorialContents(string basePath)
		{
			// Loads ContentstutorialContents.txt from basePath, using the same header skip and
			// field-count rule as the other loaders.
			string filePath = Path.Combine(basePath, "ContentstutorialContents.txt");
			string[] rowDatas = null;
			
			yield return LoadData(filePath, (result) => 
			{
				rowDatas = result;
			});
			
			foreach (var iter in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var values = iter.Value.Split('\t');
				// Exactly 5 fields. NpcAni in column 3 stays as text, while the other four columns
				// are ints.
				if (values.Length != 5)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, iter.Index + 2);
					continue;
				}
				
				// Column positions 0 to 4 map in order to Index, ContentsType, StoryId, NpcAni and
				// NpcFace.
				var row = new tb_ContentstutorialContents()
				{
					Index = Parsing<int>(values[ 0], (v) => int.Parse(v)), 
					ContentsType = Parsing<int>(values[ 1], (v) => int.Parse(v)), 
					StoryId = Parsing<int>(values[ 2], (v) => int.Parse(v)), 
					NpcAni = (values[ 3]), 
					NpcFace = Parsing<int>(values[ 4], (v) => int.Parse(v)), 
				};

				row.PostProcess(values);
				// Stored under the parsed Index from column 0, not under the row's position in the
				// file. Gaps or reordering of indexes in the file therefore do not affect lookups.
				ContentstutorialContents[row.Index] = row;
				tb_ContentstutorialContents.Manager.Add(row.Index, row);
			}
			
			// Reports completion only after every row has been processed, so once this runs the
			// table's dictionary and Manager are fully populated.
			CompletedTableLoad("ContentstutorialContents");
		}
		
		public Dictionary<int, tb_ContentstutorialContents> GetContentstutorialContentsRaw()
		{
			return ContentstutorialContents;
		}
		
		public int GetContentstutorialContentsCount()
		{
			return ContentstutorialContents.Count;
		}
		
		/// <summary>
		/// ContainsKey followed by the indexer performs two hash lookups. The result is null for
		/// any index not present in the file.
		/// </summary>
		public tb_ContentstutorialContents GetContentstutorialContents(int index)
		{
			return ContentstutorialContents.ContainsKey(index) ? ContentstutorialContents[index] : null;
		}
		
	}
}

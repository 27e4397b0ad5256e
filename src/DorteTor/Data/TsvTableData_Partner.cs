/*
 * Loads five partner tables from tab-separated text files into typed records, with one Unity
 * coroutine per table and getters to read the results. Each loader builds a path under the same
 * base folder and waits on LoadData, which hands back the file's lines through a callback. It then
 * skips the header line, rejects any line whose column count is wrong, and parses the remaining
 * columns by fixed position. Each record runs PostProcess before it is stored both in this
 * component's dictionary and in its type's Manager. Once every line has been handled,
 * CompletedTableLoad is called with the table's name, and the getters below each loader read only
 * from that dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;


namespace DorteTor.Data
{
	public partial class TsvTableData : MonoBehaviour
	{

		/// <summary>
		/// Coroutine that fills PartnerItem from PartnerItem.txt. It must be run by a coroutine
		/// runner such as StartCoroutine; calling it without iterating does nothing.
		/// </summary>
		protected virtual IEnumerator LoadPartnerItem(string basePath)
		{
			// Path.Combine inserts a separator only when basePath lacks one, so a base of "Tables"
			// or "Tables/" both yield a file inside that folder.
			var filePath = Path.Combine(basePath, "PartnerItem.txt");

			string[] rowDatas = null;
			// Yielding the LoadData enumerator suspends this loader until LoadData finishes. The
			// lambda is the only place rowDatas gets set, so the loop below relies on the callback
			// having run by the time the yield resumes.
			yield return LoadData(filePath, (result) => { rowDatas = result; });

			// Skip(1) drops the header line, and Select numbers the remaining lines from 0.
			// Skipped lines keep their number, so the numbers stay aligned with the file.
			foreach (var v in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var colDatas = v.Value.Split('\t');
				// Split keeps empty fields, so the column count is the tab count plus one: a valid
				// row here has 48 tabs. A row with an extra trailing tab gives 50 and is skipped,
				// and a blank line splits into 1 field and is skipped too.
				if (colDatas.Length != 49)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, v.Index + 2);
					continue;
				}

				var row = new tb_PartnerItemEx();

				// Columns are read strictly by position, so inserting or reordering a column in
				// the file shifts every later field and breaks this mapping and the 49 check
				// together.
				row.Index = Parsing<int>(colDatas[0], int.Parse);
				row.ItemSalesPossible = Parsing<int>(colDatas[1], int.Parse);
				// The two type columns go through ParsingEnum rather than int parsing, so the file
				// holds values that must map to PartnerItemType and PartnerPartsType.
				row.ItemType = ParsingEnum<PartnerItemType>(colDatas[2]);
				row.ItemPartsType = ParsingEnum<PartnerPartsType>(colDatas[3]);
				row.ItemIcon = Parsing<int>(colDatas[4], int.Parse);
				row.ResourceId = Parsing<int>(colDatas[5], int.Parse);
				row.Rarity = Parsing<int>(colDatas[6], int.Parse);
				row.BuyCoinIndex = Parsing<int>(colDatas[7], int.Parse);
				row.BuyCost = Parsing<int>(colDatas[8], int.Parse);
				row.SalesCostIndex = Parsing<int>(colDatas[9], int.Parse);
				row.SalesCost = Parsing<int>(colDatas[10], int.Parse);
				row.ItemStack = Parsing<int>(colDatas[11], int.Parse);
				row.PartnerMatch = Parsing<int>(colDatas[12], int.Parse);
				row.GetExp = Parsing<int>(colDatas[13], int.Parse);
				row.RemainTime = Parsing<int>(colDatas[14], int.Parse);
				// Columns 15 to 46 form a block of 32 stat fields (Atk through
				// FinalPinDmgIncrease). The same names appear in the same order in both skill
				// tables, starting at column 29 for active skills and column 30 for auto skills.
				row.Atk = Parsing<int>(colDatas[15], int.Parse);
				row.Str = Parsing<int>(colDatas[16], int.Parse);
				row.CritRate = Parsing<int>(colDatas[17], int.Parse);
				row.CritDmg = Parsing<int>(colDatas[18], int.Parse);
				row.AddDmg = Parsing<int>(colDatas[19], int.Parse);
				row.FeverDmg = Parsing<int>(colDatas[20], int.Parse);
				row.FeverCritRate = Parsing<int>(colDatas[21], int.Parse);
				row.FeverCritDmg = Parsing<int>(colDatas[22], int.Parse);
				row.RareRate = Parsing<int>(colDatas[23], int.Parse);
				row.BigFishRate = Parsing<int>(colDatas[24], int.Parse);
				row.LineLength = Parsing<int>(colDatas[25], int.Parse);
				row.Elasticity = Parsing<int>(colDatas[26], int.Parse);
				row.AddExpIncrease = Parsing<int>(colDatas[27], int.Parse);
				row.AddCoinIncrease = Parsing<int>(colDatas[28], int.Parse);
				row.GrowthTimeDec = Parsing<int>(colDatas[29], int.Parse);
				row.AccuracyRate = Parsing<int>(colDatas[30], int.Parse);
				row.BleedingRateDecResit = Parsing<int>(colDatas[31], int.Parse);
				row.StunRateDecResit = Parsing<int>(colDatas[32], int.Parse);
				row.SlowRateDecResit = Parsing<int>(colDatas[33], int.Parse);
				row.WeakRateDecResit = Parsing<int>(colDatas[34], int.Parse);
				row.BleedingTimeDecResit = Parsing<int>(colDatas[35], int.Parse);
				row.StunTimeDecResit = Parsing<int>(colDatas[36], int.Parse);
				row.SlowTimeDecResit = Parsing<int>(colDatas[37], int.Parse);
				row.WeakTimeDecResit = Parsing<int>(colDatas[38], int.Parse);
				row.FeverPointDecResit = Parsing<int>(colDatas[39], int.Parse);
				row.ResurrectionRateDec = Parsing<int>(colDatas[40], int.Parse);
				row.ResitenerativePowerDec = Parsing<int>(colDatas[41], int.Parse);
				row.NormalFeverPointIncrease = Parsing<int>(colDatas[42], int.Parse);
				row.HighFeverPointIncrease = Parsing<int>(colDatas[43], int.Parse);
				row.DamageIncrease = Parsing<int>(colDatas[44], int.Parse);
				row.FishDragLength = Parsing<int>(colDatas[45], int.Parse);
				row.FinalPinDmgIncrease = Parsing<int>(colDatas[46], int.Parse);
				row.ViewOnOff = Parsing<int>(colDatas[47], int.Parse);
				// The last column is stored as the raw string, including an empty string when the
				// field is blank.
				row.EventName = colDatas[48];

				// 확장 데이타를 파싱합니다.
				row.PostProcess(colDatas);

				// The indexer overwrites an earlier row with the same Index instead of failing, so
				// the last duplicate in the file wins here. This entry is written before
				// Manager.Add runs, so it is in place however Manager treats a repeated key.
				PartnerItem[row.Index] = row;
				tb_PartnerItem.Manager.Add(row.Index, row);
			}

			// Runs after the loop even when every line was rejected or the file had only a header,
			// so completion is reported for an empty table as well.
			CompletedTableLoad("PartnerItem");
		}
		/// <summary>
		/// Returns the live dictionary itself, so a caller that adds or removes entries changes
		/// what every other getter sees.
		/// </summary>
		public Dictionary<int, tb_PartnerItemEx> GetPartnerItemRaw() { return PartnerItem; }
		/// <summary>
		/// Counts only rows that passed the column check, so it can be lower than the number of
		/// data lines in the file.
		/// </summary>
		public int GetPartnerItemCount() { return PartnerItem.Count; }
		/// <summary>
		/// Gives null for an unknown index rather than throwing, so callers must check the result.
		/// </summary>
		public tb_PartnerItemEx GetPartnerItem(int index) { return PartnerItem.ContainsKey(index) ? PartnerItem[index] : null; }

		/// <summary>
		/// Coroutine that fills PartnerSkillActive from PartnerSkillActive.txt, with the same load,
		/// validate, parse and register sequence as the item loader.
		/// </summary>
		protected virtual IEnumerator LoadPartnerSkillActive(string basePath)
		{
			var filePath = Path.Combine(basePath, "PartnerSkillActive.txt");

			string[] rowDatas = null;
			yield return LoadData(filePath, (result) => { rowDatas = result; });

			foreach (var v in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var colDatas = v.Value.Split('\t');
				// A valid row has 62 columns: 22 identity and material fields, 7 skill fields, the
				// 32 shared stats and the event name.
				if (colDatas.Length != 62)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, v.Index + 2);
					continue;
				}

				var row = new tb_PartnerSkillActiveEx();

				row.Index = Parsing<int>(colDatas[0], int.Parse);
				// A skill row carries both SkillId and SkillLv, and it is keyed by its own Index
				// column, so separate levels of one skill are separate entries.
				row.SkillId = Parsing<int>(colDatas[1], int.Parse);
				row.SkillLv = Parsing<int>(colDatas[2], int.Parse);
				row.PartnerIdx = Parsing<int>(colDatas[3], int.Parse);
				row.SkillType = Parsing<int>(colDatas[4], int.Parse);
				row.SkillCostType = Parsing<int>(colDatas[5], int.Parse);
				row.SkillCostCount = Parsing<int>(colDatas[6], int.Parse);
				// Five material slots follow, each taking three adjacent columns as Type, Id and
				// Count. Slot n starts at column 7 + 3(n-1), so slot 1 uses 7 to 9 and slot 5 uses
				// 19 to 21.
				row.SkillMaterial1Type = Parsing<int>(colDatas[7], int.Parse);
				row.SkillMaterial1Id = Parsing<int>(colDatas[8], int.Parse);
				row.SkillMaterial1Count = Parsing<int>(colDatas[9], int.Parse);
				row.SkillMaterial2Type = Parsing<int>(colDatas[10], int.Parse);
				row.SkillMaterial2Id = Parsing<int>(colDatas[11], int.Parse);
				row.SkillMaterial2Count = Parsing<int>(colDatas[12], int.Parse);
				row.SkillMaterial3Type = Parsing<int>(colDatas[13], int.Parse);
				row.SkillMaterial3Id = Parsing<int>(colDatas[14], int.Parse);
				row.SkillMaterial3Count = Parsing<int>(colDatas[15], int.Parse);
				row.SkillMaterial4Type = Parsing<int>(colDatas[16], int.Parse);
				row.SkillMaterial4Id = Parsing<int>(colDatas[17], int.Parse);
				row.SkillMaterial4Count = Parsing<int>(colDatas[18], int.Parse);
				row.SkillMaterial5Type = Parsing<int>(colDatas[19], int.Parse);
				row.SkillMaterial5Id = Parsing<int>(colDatas[20], int.Parse);
				row.SkillMaterial5Count = Parsing<int>(colDatas[21], int.Parse);
				// Only the active table has SkillMatchgame and FeverCost (column 28). The auto
				// table reads no columns under these names.
				row.SkillMatchgame = Parsing<int>(colDatas[22], int.Parse);
				row.Icon = Parsing<int>(colDatas[23], int.Parse);
				row.SkillStatuseffect = Parsing<int>(colDatas[24], int.Parse);
				row.SkillStatuseffect2 = Parsing<int>(colDatas[25], int.Parse);
				row.Damage = Parsing<int>(colDatas[26], int.Parse);
				row.Time = Parsing<int>(colDatas[27], int.Parse);
				row.FeverCost = Parsing<int>(colDatas[28], int.Parse);
				row.Atk = Parsing<int>(colDatas[29], int.Parse);
				row.Str = Parsing<int>(colDatas[30], int.Parse);
				row.CritRate = Parsing<int>(colDatas[31], int.Parse);
				row.CritDmg = Parsing<int>(colDatas[32], int.Parse);
				row.AddDmg = Parsing<int>(colDatas[33], int.Parse);
				row.FeverDmg = Parsing<int>(colDatas[34], int.Parse);
				row.FeverCritRate = Parsing<int>(colDatas[35], int.Parse);
				row.FeverCritDmg = Parsing<int>(colDatas[36], int.Parse);
				row.RareRate = Parsing<int>(colDatas[37], int.Parse);
				row.BigFishRate = Parsing<int>(colDatas[38], int.Parse);
				row.LineLength = Parsing<int>(colDatas[39], int.Parse);
				row.Elasticity = Parsing<int>(colDatas[40], int.Parse);
				row.AddExpIncrease = Parsing<int>(colDatas[41], int.Parse);
				row.AddCoinIncrease = Parsing<int>(colDatas[42], int.Parse);
				row.GrowthTimeDec = Parsing<int>(colDatas[43], int.Parse);
				row.AccuracyRate = Parsing<int>(colDatas[44], int.Parse);
				row.BleedingRateDecResit = Parsing<int>(colDatas[45], int.Parse);
				row.StunRateDecResit = Parsing<int>(colDatas[46], int.Parse);
				row.SlowRateDecResit = Parsing<int>(colDatas[47], int.Parse);
				row.WeakRateDecResit = Parsing<int>(colDatas[48], int.Parse);
				row.BleedingTimeDecResit = Parsing<int>(colDatas[49], int.Parse);
				row.StunTimeDecResit = Parsing<int>(colDatas[50], int.Parse);
				row.SlowTimeDecResit = Parsing<int>(colDatas[51], int.Parse);
				row.WeakTimeDecResit = Parsing<int>(colDatas[52], int.Parse);
				row.FeverPointDecResit = Parsing<int>(colDatas[53], int.Parse);
				row.ResurrectionRateDec = Parsing<int>(colDatas[54], int.Parse);
				row.ResitenerativePowerDec = Parsing<int>(colDatas[55], int.Parse);
				row.NormalFeverPointIncrease = Parsing<int>(colDatas[56], int.Parse);
				row.HighFeverPointIncrease = Parsing<int>(colDatas[57], int.Parse);
				row.DamageIncrease = Parsing<int>(colDatas[58], int.Parse);
				row.FishDragLength = Parsing<int>(colDatas[59], int.Parse);
				row.FinalPinDmgIncrease = Parsing<int>(colDatas[60], int.Parse);
				// Column 61 is the final column, which is why the valid count here is 62.
				row.EventName = colDatas[61];

				// 확장 데이타를 파싱합니다.
				row.PostProcess(colDatas);

				// Stored in the local dictionary first and then in tb_PartnerSkillActive.Manager,
				// so both lookups refer to the same row object.
				PartnerSkillActive[row.Index] = row;
				tb_PartnerSkillActive.Manager.Add(row.Index, row);
			}

			CompletedTableLoad("PartnerSkillActive");
		}
		public Dictionary<int, tb_PartnerSkillActiveEx> GetPartnerSkillActiveRaw() { return PartnerSkillActive; }
		public int GetPartnerSkillActiveCount() { return PartnerSkillActive.Count; }
		public tb_PartnerSkillActiveEx GetPartnerSkillActive(int index) { return PartnerSkillActive.ContainsKey(index) ? PartnerSkillActive[index] : null; }

		/// <summary>
		/// Coroutine that fills PartnerSkillActiveBuff from PartnerSkillActiveBuff.txt, a table of
		/// modifiers tied to active skills.
		/// </summary>
		protected virtual IEnumerator LoadPartnerSkillActiveBuff(string basePath)
		{
			var filePath = Path.Combine(basePath, "PartnerSkillActiveBuff.txt");

			string[] rowDatas = null;
			yield return LoadData(filePath, (result) => { rowDatas = result; });

			foreach (var v in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var colDatas = v.Value.Split('\t');
				// Valid rows have 13 columns, columns 0 to 12, with the event name last.
				if (colDatas.Length != 13)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, v.Index + 2);
					continue;
				}

				var row = new tb_PartnerSkillActiveBuffEx();

				row.Index = Parsing<int>(colDatas[0], int.Parse);
				row.SkillId = Parsing<int>(colDatas[1], int.Parse);
				// A buff row holds SkillId, TargerSkillId and CondSkillLv as plain integers. The
				// loader does not check them against the skill tables, and load order between the
				// tables does not matter here.
				row.TargerSkillId = Parsing<int>(colDatas[2], int.Parse);
				row.CondSkillLv = Parsing<int>(colDatas[3], int.Parse);
				row.PartnerIdx = Parsing<int>(colDatas[4], int.Parse);
				row.Icon = Parsing<int>(colDatas[5], int.Parse);
				row.DamageIncPer = Parsing<int>(colDatas[6], int.Parse);
				row.StatuseffectDamageInc = Parsing<int>(colDatas[7], int.Parse);
				row.StatuseffectDamageRatioInc = Parsing<int>(colDatas[8], int.Parse);
				// This is the only float column in the table; all other numeric columns in the row
				// are parsed as int.
				row.StatuseffectDamageTimeInc = Parsing<float>(colDatas[9], float.Parse);
				row.StatuseffectAddId = Parsing<int>(colDatas[10], int.Parse);
				row.ActivebuffskillEffectInc = Parsing<int>(colDatas[11], int.Parse);
				row.EventName = colDatas[12];

				// 확장 데이타를 파싱합니다.
				row.PostProcess(colDatas);

				// Buff rows are keyed by their own Index column, not by SkillId, so several buffs
				// can point at the same skill.
				PartnerSkillActiveBuff[row.Index] = row;
				tb_PartnerSkillActiveBuff.Manager.Add(row.Index, row);
			}

			CompletedTableLoad("PartnerSkillActiveBuff");
		}
		public Dictionary<int, tb_PartnerSkillActiveBuffEx> GetPartnerSkillActiveBuffRaw() { return PartnerSkillActiveBuff; }
		public int GetPartnerSkillActiveBuffCount() { return PartnerSkillActiveBuff.Count; }
		public tb_PartnerSkillActiveBuffEx GetPartnerSkillActiveBuff(int index) { return PartnerSkillActiveBuff.ContainsKey(index) ? PartnerSkillActiveBuff[index] : null; }

		/// <summary>
		/// Coroutine that fills PartnerSkillAuto from PartnerSkillAuto.txt. Its layout follows the
		/// active skill table with a few columns swapped.
		/// </summary>
		protected virtual IEnumerator LoadPartnerSkillAuto(string basePath)
		{
			var filePath = Path.Combine(basePath, "PartnerSkillAuto.txt");

			string[] rowDatas = null;
			yield return LoadData(filePath, (result) => { rowDatas = result; });

			foreach (var v in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var colDatas = v.Value.Split('\t');
				// The count is 63 where the active table has 62. This table adds SkillPartnerLv
				// and two time columns, and leaves out SkillMatchgame and FeverCost: 62 - 2 + 3 =
				// 63.
				if (colDatas.Length != 63)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, v.Index + 2);
					continue;
				}

				var row = new tb_PartnerSkillAutoEx();

				row.Index = Parsing<int>(colDatas[0], int.Parse);
				row.SkillId = Parsing<int>(colDatas[1], int.Parse);
				row.SkillLv = Parsing<int>(colDatas[2], int.Parse);
				row.PartnerIdx = Parsing<int>(colDatas[3], int.Parse);
				// SkillPartnerLv at column 4 pushes every later field one column right compared
				// with the active table, so material slot 1 starts at column 8 here instead of 7.
				row.SkillPartnerLv = Parsing<int>(colDatas[4], int.Parse);
				row.SkillType = Parsing<int>(colDatas[5], int.Parse);
				row.SkillCostType = Parsing<int>(colDatas[6], int.Parse);
				row.SkillCostCount = Parsing<int>(colDatas[7], int.Parse);
				row.SkillMaterial1Type = Parsing<int>(colDatas[8], int.Parse);
				row.SkillMaterial1Id = Parsing<int>(colDatas[9], int.Parse);
				row.SkillMaterial1Count = Parsing<int>(colDatas[10], int.Parse);
				row.SkillMaterial2Type = Parsing<int>(colDatas[11], int.Parse);
				row.SkillMaterial2Id = Parsing<int>(colDatas[12], int.Parse);
				row.SkillMaterial2Count = Parsing<int>(colDatas[13], int.Parse);
				row.SkillMaterial3Type = Parsing<int>(colDatas[14], int.Parse);
				row.SkillMaterial3Id = Parsing<int>(colDatas[15], int.Parse);
				row.SkillMaterial3Count = Parsing<int>(colDatas[16], int.Parse);
				row.SkillMaterial4Type = Parsing<int>(colDatas[17], int.Parse);
				row.SkillMaterial4Id = Parsing<int>(colDatas[18], int.Parse);
				row.SkillMaterial4Count = Parsing<int>(colDatas[19], int.Parse);
				row.SkillMaterial5Type = Parsing<int>(colDatas[20], int.Parse);
				row.SkillMaterial5Id = Parsing<int>(colDatas[21], int.Parse);
				row.SkillMaterial5Count = Parsing<int>(colDatas[22], int.Parse);
				// SkillTimeMin and SkillTimeMax are the only float columns in this table, placed
				// where the active table has SkillMatchgame. float.Parse used this way reads the
				// decimal separator of the current culture.
				row.SkillTimeMin = Parsing<float>(colDatas[23], float.Parse);
				row.SkillTimeMax = Parsing<float>(colDatas[24], float.Parse);
				row.Icon = Parsing<int>(colDatas[25], int.Parse);
				row.SkillStatusEffect = Parsing<int>(colDatas[26], int.Parse);
				row.SkillStatusEffect2 = Parsing<int>(colDatas[27], int.Parse);
				row.Damage = Parsing<int>(colDatas[28], int.Parse);
				row.Time = Parsing<int>(colDatas[29], int.Parse);
				row.Atk = Parsing<int>(colDatas[30], int.Parse);
				row.Str = Parsing<int>(colDatas[31], int.Parse);
				row.CritRate = Parsing<int>(colDatas[32], int.Parse);
				row.CritDmg = Parsing<int>(colDatas[33], int.Parse);
				row.AddDmg = Parsing<int>(colDatas[34], int.Parse);
				row.FeverDmg = Parsing<int>(colDatas[35], int.Parse);
				row.FeverCritRate = Parsing<int>(colDatas[36], int.Parse);
				row.FeverCritDmg = Parsing<int>(colDatas[37], int.Parse);
				row.RareRate = Parsing<int>(colDatas[38], int.Parse);
				row.BigFishRate = Parsing<int>(colDatas[39], int.Parse);
				row.LineLength = Parsing<int>(colDatas[40], int.Parse);
				row.Elasticity = Parsing<int>(colDatas[41], int.Parse);
				row.AddExpIncrease = Parsing<int>(colDatas[42], int.Parse);
				row.AddCoinIncrease = Parsing<int>(colDatas[43], int.Parse);
				row.GrowthTimeDec = Parsing<int>(colDatas[44], int.Parse);
				row.AccuracyRate = Parsing<int>(colDatas[45], int.Parse);
				row.BleedingRateDecResit = Parsing<int>(colDatas[46], int.Parse);
				row.StunRateDecResit = Parsing<int>(colDatas[47], int.Parse);
				row.SlowRateDecResit = Parsing<int>(colDatas[48], int.Parse);
				row.WeakRateDecResit = Parsing<int>(colDatas[49], int.Parse);
				row.BleedingTimeDecResit = Parsing<int>(colDatas[50], int.Parse);
				row.StunTimeDecResit = Parsing<int>(colDatas[51], int.Parse);
				row.SlowTimeDecResit = Parsing<int>(colDatas[52], int.Parse);
				row.WeakTimeDecResit = Parsing<int>(colDatas[53], int.Parse);
				row.FeverPointDecResit = Parsing<int>(colDatas[54], int.Parse);
				row.ResurrectionRateDec = Parsing<int>(colDatas[55], int.Parse);
				row.ResitenerativePowerDec = Parsing<int>(colDatas[56], int.Parse);
				row.NormalFeverPointIncrease = Parsing<int>(colDatas[57], int.Parse);
				row.HighFeverPointIncrease = Parsing<int>(colDatas[58], int.Parse);
				row.DamageIncrease = Parsing<int>(colDatas[59], int.Parse);
				row.FishDragLength = Parsing<int>(colDatas[60], int.Parse);
				row.FinalPinDmgIncrease = Parsing<int>(colDatas[61], int.Parse);
				row.EventName = colDatas[62];

				// 확장 데이타를 파싱합니다.
				row.PostProcess(colDatas);

				PartnerSkillAuto[row.Index] = row;
				// Every row that passes the 63-column check is registered both here and in
				// tb_PartnerSkillAuto.Manager, in the same order as the other tables.
				tb_PartnerSkillAuto.Manager.Add(row.Index, row);
			}

			CompletedTableLoad("PartnerSkillAuto");
		}
		public Dictionary<int, tb_PartnerSkillAutoEx> GetPartnerSkillAutoRaw() { return PartnerSkillAuto; }
		public int GetPartnerSkillAutoCount() { return PartnerSkillAuto.Count; }
		public tb_PartnerSkillAutoEx GetPartnerSkillAuto(int index) { return PartnerSkillAuto.ContainsKey(index) ? PartnerSkillAuto[index] : null; }

		/// <summary>
		/// Coroutine that fills PartnerSkillAutoBuff from PartnerSkillAutoBuff.txt, laid out like
		/// the active buff table plus a time range.
		/// </summary>
		protected virtual IEnumerator LoadPartnerSkillAutoBuff(string basePath)
		{
			var filePath = Path.Combine(basePath, "PartnerSkillAutoBuff.txt");

			string[] rowDatas = null;
			yield return LoadData(filePath, (result) => { rowDatas = result; });

			foreach (var v in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
			{
				var colDatas = v.Value.Split('\t');
				// A valid row has 15 columns: the 13 of the active buff layout plus MinTimeDe and
				// MaxTimeDe.
				if (colDatas.Length != 15)
				{
					Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, v.Index + 2);
					continue;
				}

				var row = new tb_PartnerSkillAutoBuffEx();

				row.Index = Parsing<int>(colDatas[0], int.Parse);
				row.SkillId = Parsing<int>(colDatas[1], int.Parse);
				row.TargerSkillId = Parsing<int>(colDatas[2], int.Parse);
				row.CondSkillLv = Parsing<int>(colDatas[3], int.Parse);
				row.PartnerIdx = Parsing<int>(colDatas[4], int.Parse);
				row.Icon = Parsing<int>(colDatas[5], int.Parse);
				// The two inserted float columns at 6 and 7 push the rest of the layout two places
				// right, so DamageIncPer is at column 8 here but at column 6 in the active buff
				// table.
				row.MinTimeDe = Parsing<float>(colDatas[6], float.Parse);
				row.MaxTimeDe = Parsing<float>(colDatas[7], float.Parse);
				row.DamageIncPer = Parsing<int>(colDatas[8], int.Parse);
				row.StatuseffectDamageInc = Parsing<int>(colDatas[9], int.Parse);
				row.StatuseffectDamageRatioInc = Parsing<int>(colDatas[10], int.Parse);
				row.StatuseffectDamageTimeInc = Parsing<float>(colDatas[11], float.Parse);
				row.StatuseffectAddId = Parsing<int>(colDatas[12], int.Parse);
				row.ActivebuffskillEffectInc = Parsing<int>(colDatas[13], int.Parse);
				row.EventName = colDatas[14];

				// 확장 데이타를 파싱합니다.
				row.PostProcess(colDatas);

				// Duplicate Index values in this file overwrite earlier ones in the local
				// dictionary, as in every loader here.
				PartnerSkillAutoBuff[row.Index] = row;
				tb_PartnerSkillAutoBuff.Manager.Add(row.Index, row);
			}

			// The string passed is the table name, which matches the file name without its
			// extension.
			CompletedTableLoad("PartnerSkillAutoBuff");
		}
		/// <summary>
		/// Same live-dictionary getter as for the other tables. The dictionary stays empty until
		/// this table's coroutine has run.
		/// </summary>
		public Dictionary<int, tb_PartnerSkillAutoBuffEx> GetPartnerSkillAutoBuffRaw() { return PartnerSkillAutoBuff; }
		/// <summary>
		/// Reflects rows actually stored, after rejects and overwrites. For example, 10 data lines
		/// with one bad row and one repeated Index give 8.
		/// </summary>
		public int GetPartnerSkillAutoBuffCount() { return PartnerSkillAutoBuff.Count; }
		/// <summary>
		/// Null means either that the index is absent or that this table has not been loaded yet;
		/// the two cases cannot be told apart here.
		/// </summary>
		public tb_PartnerSkillAutoBuffEx GetPartnerSkillAutoBuff(int index) { return PartnerSkillAutoBuff.ContainsKey(index) ? PartnerSkillAutoBuff[index] : null; }
	}
}

/*
 * Loads PartnerStatus.txt into tb_PartnerStatusEx records keyed by Index, one per 45-cell row, and
 * stores them in the PartnerStatus dictionary and in tb_PartnerStatus.Manager. Each row pairs a
 * partner index and level with experience values and the same 32 stat columns the passive-skill
 * table uses. It then has one double-valued column, two fishing-effect pairs, and an item type,
 * index and count. The getters return the Ex records from the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public partial class TsvTableData
    {

        protected virtual IEnumerator LoadPartnerStatus(string basePath)
        {
            var filePath = Path.Combine(basePath, "PartnerStatus.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                // All 45 columns are numeric (44 int and one double), so exactly 45 cells are
                // required. Even an extra empty cell from a trailing tab rejects the row.
                if (cells.Length != 45) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                // Cells 5 to 36 are the stat block in the same order as cells 23 to 54 of
                // PartnerSkillPassive, an offset of 18; e.g. Atk is cell 5 here and cell 23 there.
                // Cell 37, PartnerGetSp, is the only column parsed with double.Parse. Cells 38 to
                // 41 are two Type/Per pairs, and cells 42 to 44 are an item type, index and count.
                var data = new tb_PartnerStatusEx
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    PartnerIdx = Parsing<int>(cells[1], int.Parse),
                    PartnerLevel = Parsing<int>(cells[2], int.Parse),
                    Exp = Parsing<int>(cells[3], int.Parse),
                    TotalExp = Parsing<int>(cells[4], int.Parse),
                    Atk = Parsing<int>(cells[5], int.Parse),
                    Str = Parsing<int>(cells[6], int.Parse),
                    CritRate = Parsing<int>(cells[7], int.Parse),
                    CritDmg = Parsing<int>(cells[8], int.Parse),
                    AddDmg = Parsing<int>(cells[9], int.Parse),
                    FeverDmg = Parsing<int>(cells[10], int.Parse),
                    FeverCritRate = Parsing<int>(cells[11], int.Parse),
                    FeverCritDmg = Parsing<int>(cells[12], int.Parse),
                    RareRate = Parsing<int>(cells[13], int.Parse),
                    BigFishRate = Parsing<int>(cells[14], int.Parse),
                    LineLength = Parsing<int>(cells[15], int.Parse),
                    Elasticity = Parsing<int>(cells[16], int.Parse),
                    AddExpIncrease = Parsing<int>(cells[17], int.Parse),
                    AddCoinIncrease = Parsing<int>(cells[18], int.Parse),
                    GrowthTimeDec = Parsing<int>(cells[19], int.Parse),
                    AccuracyRate = Parsing<int>(cells[20], int.Parse),
                    BleedingRateDecResit = Parsing<int>(cells[21], int.Parse),
                    StunRateDecResit = Parsing<int>(cells[22], int.Parse),
                    SlowRateDecResit = Parsing<int>(cells[23], int.Parse),
                    WeakRateDecResit = Parsing<int>(cells[24], int.Parse),
                    BleedingTimeDecResit = Parsing<int>(cells[25], int.Parse),
                    StunTimeDecResit = Parsing<int>(cells[26], int.Parse),
                    SlowTimeDecResit = Parsing<int>(cells[27], int.Parse),
                    WeakTimeDecResit = Parsing<int>(cells[28], int.Parse),
                    FeverPointDecResit = Parsing<int>(cells[29], int.Parse),
                    ResurrectionRateDec = Parsing<int>(cells[30], int.Parse),
                    ResitenerativePowerDec = Parsing<int>(cells[31], int.Parse),
                    NormalFeverPointIncrease = Parsing<int>(cells[32], int.Parse),
                    HighFeverPointIncrease = Parsing<int>(cells[33], int.Parse),
                    DamageIncrease = Parsing<int>(cells[34], int.Parse),
                    FishDragLength = Parsing<int>(cells[35], int.Parse),
                    FinalPinDmgIncrease = Parsing<int>(cells[36], int.Parse),
                    PartnerGetSp = Parsing<double>(cells[37], double.Parse),
                    PartnerFishingEffect1Type = Parsing<int>(cells[38], int.Parse),
                    PartnerFishingEffect1Per = Parsing<int>(cells[39], int.Parse),
                    PartnerFishingEffect2Type = Parsing<int>(cells[40], int.Parse),
                    PartnerFishingEffect2Per = Parsing<int>(cells[41], int.Parse),
                    ItemType = Parsing<int>(cells[42], int.Parse),
                    ItemIndex = Parsing<int>(cells[43], int.Parse),
                    ItemCount = Parsing<int>(cells[44], int.Parse)
                };

                data.PostProcess(cells);
				PartnerStatus[data.Index] = data;
                // As with the passive-skill table, the Ex instance is what gets registered,
                // through tb_PartnerStatus.Manager, under the same Index used for the dictionary.
                tb_PartnerStatus.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("PartnerStatus");
        }

        /// <summary>
        /// PartnerStatus 전체 데이타를 가져옵니다. (<int, tb_PartnerStatusEx>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_PartnerStatusEx> GetPartnerStatusRaw()
        {
            return PartnerStatus;
        }

        /// <summary>
        /// PartnerStatus 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartnerStatusCount()
        {
            return PartnerStatus.Count;
        }

        /// <summary>
        /// PartnerStatus 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_PartnerStatusEx GetPartnerStatus(int index)
        {
            // A missing index yields null. If the file repeats an Index, the record from the later
            // row is returned.
            return PartnerStatus.ContainsKey(index) ? PartnerStatus[index] : null;
        }
    }
}

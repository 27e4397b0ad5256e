/*
 * Loads PartnerSkillPassive.txt, the widest table here at 56 columns, into
 * tb_PartnerSkillPassiveEx records stored by Index. Each row carries id and level columns, a cost
 * type and count, five material slots, a block of 32 integer stat columns and a trailing event
 * name. The Ex records go into the PartnerSkillPassive dictionary and are also registered with
 * tb_PartnerSkillPassive.Manager under the same key. The getters in this file return the Ex type.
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

        protected virtual IEnumerator LoadPartnerSkillPassive(string basePath)
        {
            var filePath = Path.Combine(basePath, "PartnerSkillPassive.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                // The count must be exactly 56 because cells 0 to 54 are parsed as integers and
                // cell 55 is taken as text. A row missing only its last column is rejected, not
                // padded.
                if (cells.Length != 56) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                // Builds the Ex record from fixed cell positions. The five material slots each
                // take a Type, Id, Count triple starting at cell 8, so slot n begins at 8 + 3(n -
                // 1); e.g. slot 3 uses cells 14, 15 and 16. Cells 23 to 54 hold the stat columns.
                // Cell 55, EventName, is kept as raw text.
                var data = new tb_PartnerSkillPassiveEx
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    SkillId = Parsing<int>(cells[1], int.Parse),
                    SkillLv = Parsing<int>(cells[2], int.Parse),
                    PartnerIdx = Parsing<int>(cells[3], int.Parse),
                    SkillCondLvl = Parsing<int>(cells[4], int.Parse),
                    Icon = Parsing<int>(cells[5], int.Parse),
                    SkillCostType = Parsing<int>(cells[6], int.Parse),
                    SkillCostCount = Parsing<int>(cells[7], int.Parse),
                    SkillMaterial1Type = Parsing<int>(cells[8], int.Parse),
                    SkillMaterial1Id = Parsing<int>(cells[9], int.Parse),
                    SkillMaterial1Count = Parsing<int>(cells[10], int.Parse),
                    SkillMaterial2Type = Parsing<int>(cells[11], int.Parse),
                    SkillMaterial2Id = Parsing<int>(cells[12], int.Parse),
                    SkillMaterial2Count = Parsing<int>(cells[13], int.Parse),
                    SkillMaterial3Type = Parsing<int>(cells[14], int.Parse),
                    SkillMaterial3Id = Parsing<int>(cells[15], int.Parse),
                    SkillMaterial3Count = Parsing<int>(cells[16], int.Parse),
                    SkillMaterial4Type = Parsing<int>(cells[17], int.Parse),
                    SkillMaterial4Id = Parsing<int>(cells[18], int.Parse),
                    SkillMaterial4Count = Parsing<int>(cells[19], int.Parse),
                    SkillMaterial5Type = Parsing<int>(cells[20], int.Parse),
                    SkillMaterial5Id = Parsing<int>(cells[21], int.Parse),
                    SkillMaterial5Count = Parsing<int>(cells[22], int.Parse),
                    Atk = Parsing<int>(cells[23], int.Parse),
                    Str = Parsing<int>(cells[24], int.Parse),
                    CritRate = Parsing<int>(cells[25], int.Parse),
                    CritDmg = Parsing<int>(cells[26], int.Parse),
                    AddDmg = Parsing<int>(cells[27], int.Parse),
                    FeverDmg = Parsing<int>(cells[28], int.Parse),
                    FeverCritRate = Parsing<int>(cells[29], int.Parse),
                    FeverCritDmg = Parsing<int>(cells[30], int.Parse),
                    RareRate = Parsing<int>(cells[31], int.Parse),
                    BigFishRate = Parsing<int>(cells[32], int.Parse),
                    LineLength = Parsing<int>(cells[33], int.Parse),
                    Elasticity = Parsing<int>(cells[34], int.Parse),
                    AddExpIncrease = Parsing<int>(cells[35], int.Parse),
                    AddCoinIncrease = Parsing<int>(cells[36], int.Parse),
                    GrowthTimeDec = Parsing<int>(cells[37], int.Parse),
                    AccuracyRate = Parsing<int>(cells[38], int.Parse),
                    BleedingRateDecResit = Parsing<int>(cells[39], int.Parse),
                    StunRateDecResit = Parsing<int>(cells[40], int.Parse),
                    SlowRateDecResit = Parsing<int>(cells[41], int.Parse),
                    WeakRateDecResit = Parsing<int>(cells[42], int.Parse),
                    BleedingTimeDecResit = Parsing<int>(cells[43], int.Parse),
                    StunTimeDecResit = Parsing<int>(cells[44], int.Parse),
                    SlowTimeDecResit = Parsing<int>(cells[45], int.Parse),
                    WeakTimeDecResit = Parsing<int>(cells[46], int.Parse),
                    FeverPointDecResit = Parsing<int>(cells[47], int.Parse),
                    ResurrectionRateDec = Parsing<int>(cells[48], int.Parse),
                    ResitenerativePowerDec = Parsing<int>(cells[49], int.Parse),
                    NormalFeverPointIncrease = Parsing<int>(cells[50], int.Parse),
                    HighFeverPointIncrease = Parsing<int>(cells[51], int.Parse),
                    DamageIncrease = Parsing<int>(cells[52], int.Parse),
                    FishDragLength = Parsing<int>(cells[53], int.Parse),
                    FinalPinDmgIncrease = Parsing<int>(cells[54], int.Parse),
                    EventName = cells[55]
                };

                data.PostProcess(cells);
				// A repeated Index overwrites here without warning, so the last row in the file
				// with that Index is the one the getters return.
				PartnerSkillPassive[data.Index] = data;
                // The registered object is the tb_PartnerSkillPassiveEx instance, addressed
                // through tb_PartnerSkillPassive.Manager with the same Index key as the
                // dictionary.
                tb_PartnerSkillPassive.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("PartnerSkillPassive");
        }

        /// <summary>
        /// PartnerSkillPassive 전체 데이타를 가져옵니다. (<int, tb_PartnerSkillPassiveEx>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_PartnerSkillPassiveEx> GetPartnerSkillPassiveRaw()
        {
            return PartnerSkillPassive;
        }

        /// <summary>
        /// PartnerSkillPassive 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartnerSkillPassiveCount()
        {
            return PartnerSkillPassive.Count;
        }

        /// <summary>
        /// PartnerSkillPassive 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_PartnerSkillPassiveEx GetPartnerSkillPassive(int index)
        {
            // Returns the Ex record, or null for an unknown index. The count getter above counts
            // distinct Index values, not rows in the file.
            return PartnerSkillPassive.ContainsKey(index) ? PartnerSkillPassive[index] : null;
        }
    }
}

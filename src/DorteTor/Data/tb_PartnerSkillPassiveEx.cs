/*
 * In PostProcess, each passive skill row gets a 33-slot float ability array and three aligned
 * five-element material arrays taken from the numbered type, id and count fields. The store looks
 * a row up by partner, skill id and skill level, or by key, returning null on a miss.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_PartnerSkillPassiveEx : tb_PartnerSkillPassive
    {
        public float[] Ability;
        public int[] MaterialTypes;
        public int[] MaterialIds;
        public int[] MaterialCounts;

        public override void PostProcess(string[] rawData)
        {
            Ability = new float[33];
            for (int i = 1;
                i < Ability.Length;
                ++i)
            {
                // Slot i reads rawData[22 + i], covering rawData[23] to rawData[54] for slots 1 to
                // 32; slot 0 is left at 0.
                Ability[i] = float.Parse(rawData[22 + i]);
                if (false == CheckIntegerValueForAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }

            // Index k of MaterialTypes, MaterialIds and MaterialCounts refers to one material, so
            // keep the three arrays in step.
            MaterialTypes = new int[] { SkillMaterial1Type, SkillMaterial2Type, SkillMaterial3Type, SkillMaterial4Type, SkillMaterial5Type };
            MaterialIds = new int[] { SkillMaterial1Id, SkillMaterial2Id, SkillMaterial3Id, SkillMaterial4Id, SkillMaterial5Id };
            MaterialCounts = new int[] { SkillMaterial1Count, SkillMaterial2Count, SkillMaterial3Count, SkillMaterial4Count, SkillMaterial5Count };
        }
    }

    public class tb_PartnerSkillPassiveManager : Dictionary<int, tb_PartnerSkillPassiveEx>
    {
        public tb_PartnerSkillPassiveEx GetItem(int partnerIndex, int skillId, int skillLv)
        {
            var linq = this.Values.Where(x =>
                x.SkillId == skillId &&
                x.PartnerIdx == partnerIndex &&
                x.SkillLv == skillLv
                ).ToArray();
            // When more than one row matches, the first in enumeration order is used.
            return linq.Length > 0 ? linq[0] : null;
        }

        public tb_PartnerSkillPassiveEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

/*
 * In PostProcess, active skill rows gain a 33-slot float ability array read from the raw columns.
 * They also gain three five-element arrays that gather the numbered material type, id and count
 * fields. The store finds a row by partner, skill id and level, or by key, and returns null on a
 * miss.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_PartnerSkillActiveEx : tb_PartnerSkillActive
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
                // Slot i reads rawData[28 + i], so slots 1 to 32 use rawData[29] to rawData[60];
                // slot 0 is never set and stays 0.
                Ability[i] = float.Parse(rawData[28 + i]);
                if (false == CheckIntegerValueForAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }

            // Position k in MaterialTypes, MaterialIds and MaterialCounts describes the same
            // material, so read all three arrays with the same index.
            MaterialTypes = new int[] { SkillMaterial1Type, SkillMaterial2Type, SkillMaterial3Type, SkillMaterial4Type, SkillMaterial5Type };
            MaterialIds = new int[] { SkillMaterial1Id, SkillMaterial2Id, SkillMaterial3Id, SkillMaterial4Id, SkillMaterial5Id };
            MaterialCounts = new int[] { SkillMaterial1Count, SkillMaterial2Count, SkillMaterial3Count, SkillMaterial4Count, SkillMaterial5Count };
        }
    }

    public class tb_PartnerSkillActiveManager : Dictionary<int, tb_PartnerSkillActiveEx>
    {
        public tb_PartnerSkillActiveEx GetItem(int partnerIndex, int skillId, int skllLv)
        {
            var linq = this.Values.Where(x =>
                x.SkillId == skillId &&
                x.PartnerIdx == partnerIndex &&
                x.SkillLv == skllLv
                ).ToArray();
            // When several rows match all three keys, the first in enumeration order is returned.
            return linq.Length > 0 ? linq[0] : null;
        }

        public tb_PartnerSkillActiveEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

/*
 * In PostProcess, auto skill rows get a 33-slot float ability array from the raw columns and three
 * five-element arrays built from the numbered material fields. The store matches a row on partner,
 * skill id and level, or on key, and returns null when no row fits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_PartnerSkillAutoEx : tb_PartnerSkillAuto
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
                // Slot i reads rawData[29 + i], so slot 1 uses rawData[30] and slot 32 uses
                // rawData[61]; slot 0 keeps its default 0.
                Ability[i] = float.Parse(rawData[29 + i]);
                if (false == CheckIntegerValueForAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }

            // The three material arrays line up by position, so entry 2 of each describes the
            // third material.
            MaterialTypes = new int[] { SkillMaterial1Type, SkillMaterial2Type, SkillMaterial3Type, SkillMaterial4Type, SkillMaterial5Type };
            MaterialIds = new int[] { SkillMaterial1Id, SkillMaterial2Id, SkillMaterial3Id, SkillMaterial4Id, SkillMaterial5Id };
            MaterialCounts = new int[] { SkillMaterial1Count, SkillMaterial2Count, SkillMaterial3Count, SkillMaterial4Count, SkillMaterial5Count };
        }
    }

    public class tb_PartnerSkillAutoManager : Dictionary<int, tb_PartnerSkillAutoEx>
    {
        public tb_PartnerSkillAutoEx GetItem(int partnerIndex, int skillId, int skllLv)
        {
            var linq = this.Values.Where(x =>
                x.SkillId == skillId &&
                x.PartnerIdx == partnerIndex &&
                x.SkillLv == skllLv
                ).ToArray();
            // Several matches are possible, and only the first in enumeration order is returned.
            return linq.Length > 0 ? linq[0] : null;
        }

        public tb_PartnerSkillAutoEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

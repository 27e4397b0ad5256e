/*
 * PostProcess fills slots 1 to 5 of a six-slot ability array for each active buff row. The store
 * finds a row by skill id or by key, returning null on a miss.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_PartnerSkillActiveBuffEx : tb_PartnerSkillActiveBuff
    {
        public float[] Ability;

        public override void PostProcess(string[] rawData)
        {
            Ability = new float[6];
            for (int i = 1;
                i < Ability.Length;
                ++i)
            {
                // Slot i reads rawData[5 + i], so rawData[6] to rawData[10]. Values the check does
                // not mark as integers are divided by 100, turning 250 into 2.5.
                Ability[i] = float.Parse(rawData[5 + i]);

                if (false == CheckIntegerValueForActiveBuffAbility(i))
                    Ability[i] /= 100.0f;
            }
        }
    }

    public class tb_PartnerSkillActiveBuffManager : Dictionary<int, tb_PartnerSkillActiveBuffEx>
    {
        public tb_PartnerSkillActiveBuffEx GetItemBySkillId(int skillId)
        {
            var linq = this.Values.Where(x => x.SkillId == skillId).ToArray();
            // Returns the first match in enumeration order, or null when nothing matches.
            return linq.Length > 0 ? linq[0] : null;
        }

        public tb_PartnerSkillActiveBuffEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

/*
 * In PostProcess, each auto buff row gets a seven-value ability array, stored in slots 1 to 7 of
 * an eight-slot float array. The store looks rows up by skill id or by key, giving null when
 * nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_PartnerSkillAutoBuffEx : tb_PartnerSkillAutoBuff
    {
        public float[] Ability;

        public override void PostProcess(string[] rawData)
        {
            Ability = new float[8];
            for (int i = 1;
                i < Ability.Length;
                ++i)
            {
                // Slot i reads rawData[5 + i], so rawData[6] to rawData[12]. Non-integer abilities
                // are divided by 100, so 75 becomes 0.75.
                Ability[i] = float.Parse(rawData[5 + i]);

                if (false == CheckIntegerValueForAutoBuffAbility(i))
                    Ability[i] /= 100.0f;
            }
        }
    }

    public class tb_PartnerSkillAutoBuffManager : Dictionary<int, tb_PartnerSkillAutoBuffEx>
    {
        public tb_PartnerSkillAutoBuffEx GetItemBySkillId(int skillId)
        {
            var linq = this.Values.Where(x => x.SkillId == skillId).ToArray();
            // Returns the first matching row in enumeration order, or null.
            return linq.Length > 0 ? linq[0] : null;
        }

        public tb_PartnerSkillAutoBuffEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

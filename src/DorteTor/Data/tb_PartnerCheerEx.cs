using System.Collections.Generic;
using System.Linq;

namespace DorteTor.Data
{
    public class tb_PartnerCheerEx : tb_PartnerCheer
    {
        public float[] Ability;
        public int[] MaterialTypes;
        public int[] MaterialIds;
        public int[] MaterialCounts;

        /// <summary>
        /// Slots 1 to 32 read raw columns 22 to 53 (Atk to FinalPinDmgIncrease); slot 0 stays 0.
        /// </summary>
        public override void PostProcess(string[] rawData)
        {
            Ability = new float[33];
            for (int i = 1; i < Ability.Length; ++i)
            {
                Ability[i] = float.Parse(rawData[21 + i]);
                if (false == CheckIntegerValueForAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }

            // Parallel arrays of the five material slots.
            MaterialTypes = new int[] { CheerMaterial1Type, CheerMaterial2Type, CheerMaterial3Type, CheerMaterial4Type, CheerMaterial5Type };
            MaterialIds = new int[] { CheerMaterial1Id, CheerMaterial2Id, CheerMaterial3Id, CheerMaterial4Id, CheerMaterial5Id };
            MaterialCounts = new int[] { CheerMaterial1Count, CheerMaterial2Count, CheerMaterial3Count, CheerMaterial4Count, CheerMaterial5Count };
        }
    }

    public class tb_PartnerCheerManager : Dictionary<int, tb_PartnerCheerEx>
    {
        /// <summary>
        /// The row of this cheer at this level, or null (e.g. the level after the last one).
        /// </summary>
        public tb_PartnerCheerEx GetItem(int cheerId, int level)
        {
            return this.Values.FirstOrDefault(x => x.CheerId == cheerId && x.CheerLv == level);
        }

        public tb_PartnerCheerEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

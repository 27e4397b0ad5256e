/*
 * PostProcess fills a float ability array from the raw row. Slot i reads rawData[14 + i], so slots
 * 1 to 32 come from rawData[15] to rawData[46], and slot 0 stays 0.
 */
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_PartnerItemEx : tb_PartnerItem
    {
        public float[] Ability;

        public override void PostProcess(string[] rawData)
        {
            Ability = new float[33];
            for (int i = 1;
                i < Ability.Length;
                ++i)
            {
                Ability[i] = float.Parse(rawData[14 + i]);
                if (false == CheckIntegerValueForAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }
        }
    }
}

/*
 * PostProcess fills slots 1 to 29 of a 30-slot float ability array from rawData[6] onward. It
 * scales down the values that the fish ability check does not mark as integers.
 */
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_StatusEffectDefEx : tb_StatusEffectDef
    {
        public float[] Ability;

        public override void PostProcess(string[] rawData)
        {
            Ability = new float[30];
            for (int i = 1;
               i < Ability.Length;
               ++i)
            {
                Ability[i] = float.Parse(rawData[5 + i]);
                if (false == CheckIntegerValueForFishAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }
        }
    }
}

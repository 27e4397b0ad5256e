namespace DorteTor.Data
{
    public class tb_ItemEx : tb_Item
    {
        /// <summary> Indexed by eAbilityType; slot 0 stays 0. </summary>
        public float[] Ability;

        /// <summary>
        /// Slots 1 to 32 read raw columns 21 to 52 (Atk to FinalPinDmgIncrease); percent abilities
        /// become fractions.
        /// </summary>
        public override void PostProcess(string[] rawData)
        {
            Ability = new float[33];
            for (int i = 1; i < Ability.Length; ++i)
            {
                Ability[i] = float.Parse(rawData[20 + i]);
                if (false == CheckIntegerValueForAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }
        }
    }
}

namespace DorteTor.Data
{
    public class tb_FishEx : tb_Fish
    {
        /// <summary> Indexed by eFishAbilityType; slot 0 stays 0. </summary>
        public float[] Ability;

        /// <summary>
        /// Slots 1 to 29 read raw columns 31 to 59 (Dp to FinalPinDmgDec); rates become fractions,
        /// amounts stay as they are.
        /// </summary>
        public override void PostProcess(string[] rawData)
        {
            Ability = new float[30];
            for (int i = 1; i < Ability.Length; ++i)
            {
                Ability[i] = float.Parse(rawData[30 + i]);
                if (false == CheckIntegerValueForFishAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }
        }
    }
}

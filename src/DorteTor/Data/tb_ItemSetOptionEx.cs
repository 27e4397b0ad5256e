namespace DorteTor.Data
{
    public class tb_ItemSetOptionEx : tb_ItemSetOption
    {
        /// <summary> The five numbered options as parallel arrays; the first OptionAbilityCount are in use. </summary>
        public int[] OptionAbilityType_Normalized;
        /// <summary> Percent abilities as fractions (15 becomes 0.15), like tb_ItemEx.Ability. </summary>
        public float[] OptionAbilityValue_Normalized;

        public override void PostProcess(string[] rawData)
        {
            OptionAbilityType_Normalized = new int[] { OptionAbilityType1, OptionAbilityType2, OptionAbilityType3, OptionAbilityType4, OptionAbilityType5 };
            int[] values = new int[] { OptionAbilityValue1, OptionAbilityValue2, OptionAbilityValue3, OptionAbilityValue4, OptionAbilityValue5 };

            OptionAbilityValue_Normalized = new float[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                OptionAbilityValue_Normalized[i] = values[i];
                if (false == CheckIntegerValueForAbility(OptionAbilityType_Normalized[i]))
                    OptionAbilityValue_Normalized[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }
        }
    }
}

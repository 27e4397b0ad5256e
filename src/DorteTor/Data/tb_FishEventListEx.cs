namespace DorteTor.Data
{
    public class tb_FishEventListEx : tb_FishEventList
    {
        /// <summary> The five numbered ability slots as parallel arrays; unused slots are None. </summary>
        public BaseFrame.BF_Enum.eFishAbilityType[] AbilityType_Normalized;
        /// <summary> Kept in percent; FishEventData divides by 100 when it reads them. </summary>
        public float[] AbilityValue_Normalized;

        public override void PostProcess(string[] rawData)
        {
            AbilityType_Normalized = new BaseFrame.BF_Enum.eFishAbilityType[]
            {
                (BaseFrame.BF_Enum.eFishAbilityType)AbilityType1, (BaseFrame.BF_Enum.eFishAbilityType)AbilityType2,
                (BaseFrame.BF_Enum.eFishAbilityType)AbilityType3, (BaseFrame.BF_Enum.eFishAbilityType)AbilityType4,
                (BaseFrame.BF_Enum.eFishAbilityType)AbilityType5,
            };
            AbilityValue_Normalized = new float[] { AbilityValue1, AbilityValue2, AbilityValue3, AbilityValue4, AbilityValue5 };
        }
    }
}

using UnityEngine;


namespace DorteTor.Data
{
    /// <summary>
    /// There are no explicit values: None is 0 and the default, and inserting a member renumbers
    /// those after it.
    /// </summary>
    public enum FishTankBuffType
	{
        None,
        GrowthSpeedIncrease,        // 성장속도 증가
        GainCurrencyIncrease,       // 재화량 증가
        SpecialCurrency             // 특수 재화 획득
	}
}

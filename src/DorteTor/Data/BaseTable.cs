using System;
using BaseFrame;

namespace DorteTor.Data
{
    /// <summary>
    /// Base of every table row. The loaders call PostProcess with the raw cells after the typed
    /// columns are set; Ex rows override it to build their normalised fields.
    /// </summary>
    [Serializable]
    public class BaseTable
    {
        public virtual void PostProcess(string[] rawData)
        {
        }

        /// <summary>
        /// Abilities kept as plain numbers; every other ability is a percent that the Ex rows
        /// divide into a fraction (ItemData.CheckPercentAbilityType shows the same split).
        /// </summary>
        protected static bool CheckIntegerValueForAbility(int abilityType)
        {
            switch ((BF_Enum.eAbilityType)abilityType)
            {
                case BF_Enum.eAbilityType.Atk:
                case BF_Enum.eAbilityType.Str:
                case BF_Enum.eAbilityType.AddDamage:
                case BF_Enum.eAbilityType.LineLength:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Fish stats used as amounts (defence, power, dex, hp, move speed) rather than rates.
        /// </summary>
        protected static bool CheckIntegerValueForFishAbility(int abilityType)
        {
            switch ((BF_Enum.eFishAbilityType)abilityType)
            {
                case BF_Enum.eFishAbilityType.Dp:
                case BF_Enum.eFishAbilityType.Str:
                case BF_Enum.eFishAbilityType.Dex:
                case BF_Enum.eFishAbilityType.Hp:
                case BF_Enum.eFishAbilityType.MoveSpeed:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The buff values that the skill detail screen shows as they are (ids and counts); the
        /// others it shows times 100.
        /// </summary>
        protected static bool CheckIntegerValueForAutoBuffAbility(int abilityType)
        {
            switch ((BF_Enum.eAutoBuffAbilityType)abilityType)
            {
                case BF_Enum.eAutoBuffAbilityType.StatusEffectUnLock:
                case BF_Enum.eAutoBuffAbilityType.AutoIncreaseSpeed:
                case BF_Enum.eAutoBuffAbilityType.DecreaseSpawnReduction:
                case BF_Enum.eAutoBuffAbilityType.IncreaseSpawnLucky:
                case BF_Enum.eAutoBuffAbilityType.IgnoreHidden:
                    return true;
            }
            return false;
        }

        protected static bool CheckIntegerValueForActiveBuffAbility(int abilityType)
        {
            switch ((BF_Enum.eActiveBuffAbilityType)abilityType)
            {
                case BF_Enum.eActiveBuffAbilityType.StatusEffectUnLock:
                case BF_Enum.eActiveBuffAbilityType.subtractSpawnReduction:
                case BF_Enum.eActiveBuffAbilityType.ignoreFreezeChance:
                    return true;
            }
            return false;
        }
    }
}

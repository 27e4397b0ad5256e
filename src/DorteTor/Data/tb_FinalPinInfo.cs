/*
 * Defines a final pin row with a group type, a result, a float range from MinRange to MaxRange,
 * and multiplier, tension and cooldown values; its static Objects and Manager share one store.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_FinalPinInfo : BaseTable
    {
        #region Base Data
        public int Index;
        public int GroupType;
        public int Result;
        public float MinRange;
        public float MaxRange;
        public float PinDamageMultiple;
        public float TensionDecRate;
        public float CoolTime;
        #endregion
        #region Static Method and variable
        public static Dictionary<int, tb_FinalPinInfoEx>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_FinalPinInfoManager Manager = new tb_FinalPinInfoManager();
        #endregion
    }
}

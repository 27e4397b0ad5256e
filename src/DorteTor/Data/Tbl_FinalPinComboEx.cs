/*
 * Defines a final pin combo row, a combo count with a float damage increase and an integer reset
 * time, plus a static int-keyed store whose lookup returns null for unknown keys.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_FinalPinCombo : BaseTable
    {
        #region Base Data
        public int Index;
        public int ComboCount;
        /// <summary>
        /// This is the only float column in the row; the others are whole numbers.
        /// </summary>
        public float FinalPinDamageInc;
        public int FinalPinResetTime;
        #endregion

        #region Static Method and variable
        public static Dictionary<int, tb_FinalPinCombo>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_FinalPinComboManager Manager = new tb_FinalPinComboManager();
        #endregion
    }

    public class tb_FinalPinComboManager : Dictionary<int, tb_FinalPinCombo>
    {
        public tb_FinalPinCombo GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

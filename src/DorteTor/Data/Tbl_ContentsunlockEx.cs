/*
 * Defines a content unlock row, a content code paired with a condition type and the count that
 * condition needs, plus a static int-keyed store whose lookup returns null for unknown keys.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_Contentsunlock : BaseTable
    {
        #region Base Data
        public int Index;
        public int ContentsCode;
        public int ContentsUnlockCondType;
        public int ContentsUnlockCondCount;
        #endregion
        #region Static Method and variable
        /// <summary>
        /// Objects reads through to Manager, so both always show the same rows.
        /// </summary>
        public static Dictionary<int, tb_Contentsunlock>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_ContentsunlockManager Manager = new tb_ContentsunlockManager();
        #endregion
    }

    public class tb_ContentsunlockManager : Dictionary<int, tb_Contentsunlock>
    {
        public tb_Contentsunlock GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

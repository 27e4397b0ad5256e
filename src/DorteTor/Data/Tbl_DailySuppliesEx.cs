/*
 * Defines a daily supplies row that gives, for a product and day count, one supplied item by type,
 * id and count. The rows sit in a static int-keyed store whose lookup answers null when the key is
 * absent.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_DailySupplies : BaseTable
    {
        #region Base Data
        public int Index;
        public int ProductId;
        public int DayCount;
        public int SuppliesItemType;
        public int SuppliesItem;
        public int SuppliesCount;
        #endregion

        #region Static Method and variable
        public static Dictionary<int, tb_DailySupplies>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_DailySuppliesManager Manager = new tb_DailySuppliesManager();
        #endregion
    }

    public class tb_DailySuppliesManager : Dictionary<int, tb_DailySupplies>
    {
        public tb_DailySupplies GetItemByIndex(int index)
        {
            // This makes two lookups, ContainsKey and then the indexer, so a missing key gives
            // null.
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

/*
 * Defines pool settings rows that name a prefab by Category, Path, PrefabName and ParentName and
 * carry preload and limit counts. All rows live in one shared static int-keyed map, Objects
 * exposes its live values, and GetItemByIndex returns null rather than throwing on an unknown key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_Pool : BaseTable
    {
        //INDEX CATEGORY PATH PREFAB_NAME PRELOAD_AMOUNT LIMIT_INSTANCES LIMIT_AMOUNT LIMIT_FIFO PARENT_NAME 
        public int Index;
        public string Category;
        public string Path;
        public string PrefabName;
        public int PreloadAmount;
        public int LimitInstances;
        public int LimitAmount;
        /// <summary>
        /// LimitFIFO is an int, not a bool, so any test of it compares numbers.
        /// </summary>
        public int LimitFIFO;
        public string ParentName;

        public static Dictionary<int, tb_Pool>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PoolManager Manager = new tb_PoolManager();
    }

    public class tb_PoolManager : Dictionary<int, tb_Pool>
    {
        public tb_Pool GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
}

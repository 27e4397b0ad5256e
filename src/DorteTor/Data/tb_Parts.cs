/*
 * Holds parts rows of Index, Name and Type in one shared static int-keyed map, read through the
 * live Objects view or by key with GetItemByIndex, which returns null for a missing key.
 */
using System.Collections.Generic;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_Parts : BaseTable
    {
        //INDEX	NAME	TYPE 
        public int Index;
        public string Name;
        public int Type;

        public static Dictionary<int, tb_Parts>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartsManager Manager = new tb_PartsManager();
    }

    public class tb_PartsManager : Dictionary<int, tb_Parts>
    {
        public tb_Parts GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
}

/*
 * Row type that pairs an index with a user-grade level. The rows are kept in a static int-keyed
 * dictionary whose lookup returns null for a key that is not present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_UserGradeModelMatch : BaseTable
    {
        public int Index;
        public int UsergradeLv;

        public tb_UserGradeModelMatch() { }

        //attribute
        public static Dictionary<int, tb_UserGradeModelMatch>.ValueCollection Objects
        {
            // A live view over Manager's values.
            get { return Manager.Values; }
        }

        public static tb_UserGradeModelMatchManager Manager = new tb_UserGradeModelMatchManager();
    }

    public class tb_UserGradeModelMatchManager : Dictionary<int, tb_UserGradeModelMatch>
    {
        public tb_UserGradeModelMatchManager() { }

        public tb_UserGradeModelMatch GetItemByIndex(int index)
        {
            // Returns null instead of throwing.
            return ContainsKey(index) ? this[index] : null;
        }
    }

}

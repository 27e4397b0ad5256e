/*
 * Row type for user-grade experience entries: a description, an action string, a count and the
 * experience it gives. The rows are kept in a static dictionary keyed by int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_UserGradeExpList : BaseTable
    {
        public int Index;
        public String Description;
        public String Action;
        public int Count;
        public int Exp;

        public tb_UserGradeExpList() { }

        //attribute
        public static Dictionary<int, tb_UserGradeExpList>.ValueCollection Objects
        {
            // Reflects Manager directly, so it tracks later additions.
            get { return Manager.Values; }
        }

        public static tb_UserGradeExpListManager Manager = new tb_UserGradeExpListManager();
    }

    public class tb_UserGradeExpListManager : Dictionary<int, tb_UserGradeExpList>
    {
        public tb_UserGradeExpListManager() { }

        public tb_UserGradeExpList GetItemByIndex(int index)
        {
            // Returns null when no row has this key.
            return ContainsKey(index) ? this[index] : null;
        }
    }

}

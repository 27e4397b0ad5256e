/*
 * Row type for user-grade levels, holding a level, a number and per-level and total experience,
 * with rows in a static Manager dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_UserGradeLevel : BaseTable
    {
        public int Index;
        public int UsergradeLevel;
        public int UsergradeNumber;
        public int Exp;
        public int TotalExp;

        public tb_UserGradeLevel() { }

        //attribute
        public static Dictionary<int, tb_UserGradeLevel>.ValueCollection Objects
        {
            // A live view of Manager's values.
            get { return Manager.Values; }
        }

        public static tb_UserGradeLevelManager Manager = new tb_UserGradeLevelManager();
    }

}

/*
 * Adds lookups to the user grade level store. The lookup by grade level needs exactly one matching
 * row or it throws, and the lookup by key yields null on a miss.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_UserGradeLevelManager : System.Collections.Generic.Dictionary<int, tb_UserGradeLevel>
    {
        public tb_UserGradeLevel GetItemByGradeLevel(int level)
        {
            return this.Values.Single(x => x.UsergradeLevel == level);
        }

        public tb_UserGradeLevel GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

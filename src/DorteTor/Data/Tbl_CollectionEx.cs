/*
 * Defines a collection row, which lists fish indexes in an array and names one reward, together
 * with the static dictionary store that holds all rows keyed by int.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_Collection : BaseTable
    {
        #region Base Data
        public int Index;
        public string CollectionName;
        public int CollectionType; // 도감 종류
        /// <summary>
        /// This column holds an array, so one row can refer to several fish indexes rather than
        /// one.
        /// </summary>
        public int[] FishIndex;
        public int RewardType; // 부여 재화 타입
        public int RewardId;
        public int RewardCnt;

        #endregion

        #region Static Method and variable
        public static Dictionary<int, tb_Collection>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_CollectionManager Manager = new tb_CollectionManager();
        #endregion
    }

    public class tb_CollectionManager : Dictionary<int, tb_Collection>
    {
        public tb_Collection GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

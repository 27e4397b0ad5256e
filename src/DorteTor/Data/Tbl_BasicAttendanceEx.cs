/*
 * Defines one basic attendance row type and its static store, a dictionary keyed by int that holds
 * the rows; Objects exposes that store's values.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_BasicAttendance : BaseTable
    {
        #region Base Data
        public int Index;
        public string BasicAttendanceId;
        public int AttendanceCount;
        public int RewardBg;
        public int RewardType;
        public int RewardIndex;
        public int RewardCount;
        #endregion
        #region Static Method and variable
        public static Dictionary<int, tb_BasicAttendance>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_BasicAttendanceManager Manager = new tb_BasicAttendanceManager();
        #endregion
    }

    public class tb_BasicAttendanceManager : Dictionary<int, tb_BasicAttendance>
    {
        public tb_BasicAttendance GetItemByIndex(int index)
        {
            // Returns null instead of throwing when the key is absent.
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

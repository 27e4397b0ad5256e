/*
 * Defines an event attendance row tied to an event through the string EventAttendanceId, with a
 * count type, a count and one reward, plus a static dictionary of rows keyed by int.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_EventAttendance : BaseTable
    {
        #region Base Data
        public int Index;
        /// <summary>
        /// This string is not the dictionary key, so finding rows by it takes a scan of Objects.
        /// </summary>
        public string EventAttendanceId;
        public int AttendanceCountType;
        public int AttendanceCount;
        public int RewardBg;
        public int RewardType;
        public int RewardIndex;
        public int RewardCount;
        #endregion

        #region Static Method and variable
        public static Dictionary<int, tb_EventAttendance>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_EventAttendanceManager Manager = new tb_EventAttendanceManager();
        #endregion
    }

    public class tb_EventAttendanceManager : Dictionary<int, tb_EventAttendance>
    {
        public tb_EventAttendance GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

/*
 * Defines an event row whose start and end dates are kept as raw strings, plus a static int-keyed
 * store; a lookup by index yields null for a missing key.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_EventDef : BaseTable
    {
        #region Base Data
        public int Index;
        public string EventId;
        /// <summary>
        /// The date is stored unparsed, and turning it into a date is left to the reader.
        /// </summary>
        public string EventStartDate;
        public string EventEndDate;
        public string EventAttendanceId;
        #endregion
        #region Static Method and variable
        public static Dictionary<int, tb_EventDef>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_EventDefManager Manager = new tb_EventDefManager();
        #endregion
    }

    public class tb_EventDefManager : Dictionary<int, tb_EventDef>
    {
        public tb_EventDef GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

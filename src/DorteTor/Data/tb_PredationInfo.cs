/*
 * Defines predation rows of stage, radar type, rates, HP condition, cost, ticket and event
 * numbers, held in one shared static int-keyed map. Rows are read through the live Objects view,
 * or by key with GetItemByIndex, which gives null when the key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_PredationInfo : BaseTable
    {
        //INDEX STAGE_INDEX RADAR_TYPE START_RATE MAX_RATE FAIL_ADDRATE HP_CONDITION COST_INDEX COST_COUNT TICKET_INDEX TICKET_COUNT EVENT_INDEX
        public int Index;
        public int StageIndex;
        public int RadarType;
        /// <summary>
        /// StartRate, MaxRate and FailAddrate are all int, so a rate computed from them with
        /// integer division drops its fraction, and no rule combining them is defined here.
        /// </summary>
        public int StartRate;
        public int MaxRate;
        public int FailAddrate;
        public int HpCondition;
        public int CostIndex;
        public int CostCount;
        public int TicketIndex;
        public int TicketCount;
        public int EventIndex;
        
        public static Dictionary<int, tb_PredationInfo>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PredationInfoManager Manager = new tb_PredationInfoManager();
    }

    public class tb_PredationInfoManager : Dictionary<int, tb_PredationInfo>
    {
        public tb_PredationInfo GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
}

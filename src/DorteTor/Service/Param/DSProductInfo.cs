/*
 * A daily_supply_idx with begin and end dates as strings and an int remain_day.
 */
using System;


namespace DorteTor.Service.Param
{
    [Serializable]
    public class DSProductInfo
    {
        public int daily_supply_idx;
        public string supply_begin_date;
        public string supply_end_date;
        public int remain_day;
    }
}

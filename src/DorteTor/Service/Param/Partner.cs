/*
 * Holds one partner's state as plain public fields: owner and partner indices, a name with its
 * check flag, level, experience and whether it is selected.
 */
using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 파트너(Redis->라이브)
    /// </summary>
    [Serializable]
    public class Partner
    {
        public int                     idx;
        public int                     user_idx;
        public int                     partner_idx;
        public string                  name;
        public bool                    name_check;
        public int                     level;
        public int                     exp;
        public bool                    selected;
    }
}

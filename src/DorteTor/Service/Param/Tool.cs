/*
 * Records one owned equipment entry: its slot index, type and item index, equipped flag,
 * reinforcement level and durability.
 */
using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 유저 장비 보유 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class Tool
    {
        public int      idx;
        public int      item_type;
        public int      item_idx;
        public bool     is_equip;
        public int      reinforce;
        public int      durability;
    }
}

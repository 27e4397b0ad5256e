/*
 * Carries the player's account values as public fields: level and grade with their experience, bag
 * capacity and fill, friend count, currency balances, hook count with its charge timing, and
 * nickname.
 */
using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 플레이어 계정 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class Player
    {
        public int level;
        public int exp;
        public int grade;
        public int grade_exp;
        public int bag_size;
        public int bag_count;
        public int friend_count;
        public int coin;
        public int pearl;
        public int coral;
        public int hook;
        public int tier;
        public string hook_charged_time;
        public int hook_charge_remain;
        public string nickname;
    }
}

/*
 * Defines rank reward rows that give a rank type, a MinRank and MaxRank pair and the reward
 * arrays, kept in one shared static int-keyed map read through Objects or GetItemByIndex, which
 * returns null on a missing key.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_RankReward : BaseTable
    {
        //INDEX RANK_TYPE MIN_RANK MAX_RANK REWARD_TYPE REWARD_INDEX REWARD_COUNT
        public int Index;
        public int RankType;
        /// <summary>
        /// The map is keyed by int key, not by rank, so finding the reward for a rank means
        /// scanning Objects and testing RankType, MinRank and MaxRank.
        /// </summary>
        public int MinRank;
        public int MaxRank;
        /// <summary>
        /// The three reward arrays are separate, and nothing here makes them the same length.
        /// </summary>
        public int[] RewardType;
        public int[] RewardIndex;
        public int[] RewardCount;
        public static Dictionary<int, tb_RankReward>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_RankRewardManager Manager = new tb_RankRewardManager();
    }

    public class tb_RankRewardManager : Dictionary<int, tb_RankReward>
    {
        public tb_RankReward GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
}

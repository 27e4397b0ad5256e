/*
 * Serializable length-bonus row, each field an int, registered in a static Manager whose Values
 * back the Objects property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_LengthAddReward: BaseTable
    {
        public int Index;					//인덱스
		public int Percent;
		public int CoinIncrease;
		public int ExpIncrease;
		public int RankIncrease;
		public int FightingAffectionIncrease;
		public int FishPresentAffectionIncrease;
		public int FishbowlPointIncrease;

		public static Dictionary<int, tb_LengthAddReward>.ValueCollection Objects
		{
			// Returns a live view rather than a snapshot of the rows.
			get { return Manager.Values; }
		}
		public static tb_LengthAddRewardManager Manager = new tb_LengthAddRewardManager();
    }
}

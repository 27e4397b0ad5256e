using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// The chance of one fish appearing at one stage. Rarity is 1 for low, 2 for mid and 3 for
    /// high.
    /// </summary>
    [System.Serializable]
    public class tb_FishRarityRate: BaseTable
    {
        public int Index;					//인덱스
		public int StageIndex;					//낚시터 인덱스
		public int FishRarity;					//물고기 희귀도 [_FishRarity	_설명] 1	하급 2	중급 3	상급
		public int FishIndex;					//물고기 인덱스
		/// <summary>
		/// By the existing note, the share of an entry is its LimitRate divided by the sum over its
		/// group. For example, entries of 10 and 30 give 25% and 75%.
		/// </summary>
		public int Rate;					//확률 [상급등장률 = LimitRate/Sum(LimitRate)]
		/// <summary>
		/// A value of -1 means no limit, so it must not be treated as a weight when summing.
		/// </summary>
		public int LimitRate;					//접속횟수제한 확률 (-1이면 무한)
		/// <summary>
		/// The Read fields are described as read-only display copies of Rate and LimitRate.
		/// </summary>
		public int RateRead;					//확률_읽기용
		public int LimitRateRead;					//접속횟수제한 확률_읽기용

		public static Dictionary<int, tb_FishRarityRate>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_FishRarityRateManager Manager = new tb_FishRarityRateManager();
    }
	

	// 매니저   
	public class tb_FishRarityRateManager : Dictionary<int, tb_FishRarityRate>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_FishRarityRate GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// The per-stage chance of a fish in a group. GroupType is 1 for common fish and 2 for special
    /// fish.
    /// </summary>
    [System.Serializable]
    public class tb_FishRarityRateSub: BaseTable
    {
        public int Index;					//인덱스
		public int StageIndex;					//낚시터 인덱스
		public int GroupType;					//그룹타입 1 : 막물고기 2: 특수물고기
		public int MinCount;					//최소 등장횟수
		/// <summary>
		/// A value of -1 means no upper bound on appearances. Any comparison against this field has
		/// to handle -1 before comparing.
		/// </summary>
		public int MaxCount;					//최대 등장횟수 (-1이면 무한)
		public int FishIndex;					//물고기 인덱스
		public int Rate;					//확률
		public int RateRead;					//확률(읽기용)

		public static Dictionary<int, tb_FishRarityRateSub>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_FishRarityRateSubManager Manager = new tb_FishRarityRateSubManager();
    }
	

	// 매니저   
	public class tb_FishRarityRateSubManager : Dictionary<int, tb_FishRarityRateSub>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_FishRarityRateSub GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

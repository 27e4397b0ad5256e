using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// The reward for a rank band from MinRank to MaxRank in one tournament.
    /// </summary>
    [System.Serializable]
    public class tb_MastercupReward: BaseTable
    {
        public int Index;					// 인덱스
		public int MastercupId;					// 마스터컵 ID와 사용법은 동일합니다. 이 테이블의 각 행의 마스터컵 ID는 보상을 받는 시간(MastercupTime테이블의 Time)을 리스트로 가지며, 마스터컵 타입의 인원에 맞춰서 보상이 지급됩니다.
		public int EndCheck;					// 보상 순위 그룹의 종료 여부 1이면 종료
		/// <summary>
		/// Per the existing note, only type 1, rank within a job, needs to be handled so far.
		/// </summary>
		public int RankType;					// 순위 에 적용되는 방식의 타입 0: 전체 순위  1: 직업 내 순위 2: 최고 레코드 순위 ( 각 직업과 상관 없으며, 현재까지는 타입 1이 아닐 경우 고려하지 않아도 되므로 2가 이상한 것이 있으면 알려주세요.
		public int MinRank;					// 순위 하한선(최소 순위)
		public int MaxRank;					// 순위 상한선 (최종 순위)
		/// <summary>
		/// RewardType, RewardIndex and RewardCount are parallel, so keep their lengths equal.
		/// </summary>
		public int[] RewardType;					// 복수 리스트. 보상 타입 리스트
		public int[] RewardIndex;					// 복수 리스트. 보상 아이템의 인덱스 ITEM 테이블 참조
		public int[] RewardCount;					// 복수 리스트. 보상 아이템의 수량

		public static Dictionary<int, tb_MastercupReward>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_MastercupRewardManager Manager = new tb_MastercupRewardManager();
    }
	

	// 매니저   
	public class tb_MastercupRewardManager : Dictionary<int, tb_MastercupReward>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_MastercupReward GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

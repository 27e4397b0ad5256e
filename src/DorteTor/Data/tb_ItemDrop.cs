using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// One drop entry. Entries are grouped by reward group and by rate group, and the EndCheck
    /// flags mark where a group ends.
    /// </summary>
    [System.Serializable]
    public class tb_ItemDrop: BaseTable
    {
        public int Index;					//인덱스
		public int RewardGroupType;					//보상 종류
		public int ItemType;					//종류
		public int EndCheck;					//종류
		public int RateGroupType;					//확률그룹 종류
		public int RateGroupEndCheck;					//확률그룹 종료 여부
		public int DropItemIndex;					//획득 아이템 ITEM 테이블에 index 참조
		/// <summary>
		/// The drop count is drawn between DropItemMinCount and DropItemMaxCount, so keep Min no
		/// greater than Max.
		/// </summary>
		public int DropItemMinCount;					//획득 아이템 수량 최소
		public int DropItemMaxCount;					//획득 아이템 수량 최대
		public int DropRate;					//획득 아이템 확률
		public int DropRateAdd;					//획득 아이템 추가 확률
		public int ItemAttribute;					//아이템 속성

		public static Dictionary<int, tb_ItemDrop>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_ItemDropManager Manager = new tb_ItemDropManager();
    }
	

	// 매니저   
	public class tb_ItemDropManager : Dictionary<int, tb_ItemDrop>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_ItemDrop GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// A trade or craft recipe. It produces ItemIndex for Cost and up to eight materials.
    /// </summary>
    [System.Serializable]
    public class tb_ItemTrade: BaseTable
    {
        public int Index;
		public string ItemName;					//아이템 이름
		public int TabType;					//카테고리 타입
		public int TabTypeEndGroup;					//카테고리 그룹
		public int ItemType;					//거래 아이템 타입
		public int ItemIndex;					//거래 아이템 인덱스
		public int CostIndex;					//거래 가격
		public int Cost;					//거래 가격
		/// <summary>
		/// MaxNeedItemCount tells how many of the eight numbered material triples are in use.
		/// Triples past that count are not meant to be read.
		/// </summary>
		public int MaxNeedItemCount;					//최대 재료 갯수
		public int NeedItemType1;					//재료 아이템 타입
		public int NeedItemIndex1;					//재료 아이템 인덱스
		public int NeedItemCount1;					//재료 아이템 수량
		public int NeedItemType2;					//재료 아이템 타입
		public int NeedItemIndex2;					//재료 아이템 인덱스
		public int NeedItemCount2;					//재료 아이템 수량
		public int NeedItemType3;					//재료 아이템 타입
		public int NeedItemIndex3;					//재료 아이템 인덱스
		public int NeedItemCount3;					//재료 아이템 수량
		public int NeedItemType4;					//재료 아이템 타입
		public int NeedItemIndex4;					//재료 아이템 인덱스
		public int NeedItemCount4;					//재료 아이템 수량
		public int NeedItemType5;					//재료 아이템 타입
		public int NeedItemIndex5;					//재료 아이템 인덱스
		public int NeedItemCount5;					//재료 아이템 수량
		public int NeedItemType6;					//재료 아이템 타입
		public int NeedItemIndex6;					//재료 아이템 인덱스
		public int NeedItemCount6;					//재료 아이템 수량
		public int NeedItemType7;					//재료 아이템 타입
		public int NeedItemIndex7;					//재료 아이템 인덱스
		public int NeedItemCount7;					//재료 아이템 수량
		public int NeedItemType8;					//재료 아이템 타입
		public int NeedItemIndex8;					//재료 아이템 인덱스
		public int NeedItemCount8;					//재료 아이템 수량
		public int TierMatch;

		public static Dictionary<int, tb_ItemTradeEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// Manager stores tb_ItemTradeEx values.
		/// </summary>
		public static tb_ItemTradeManager Manager = new tb_ItemTradeManager();
    }
	

	// 매니저   
	public class tb_ItemTradeManager : Dictionary<int, tb_ItemTradeEx>
    {
        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        public tb_ItemTradeEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) == true ? this[index] : null;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// One entry for sale in the grade shop. AddRate is the added weight for this entry within its
    /// GradeGroup.
    /// </summary>
    [System.Serializable]
    public class tb_GradeShop: BaseTable
    {
        public int Index;					//인덱스
		public int GradeGroup;					//그룹 등급
		public int AddRate;					//추가 확률
		public int ItemType;					//판매 아이템 타입
		public int ItemIndex;					//판매 아이템 인덱스
		public int ItemCount;					//판매 아이템 갯수
		public int CostIndex;					//가격 아이템 타입
		public int CostCount;					//가격 아이템 갯수
		public int SpecialItemIcon;					//강조 보상 

		public static Dictionary<int, tb_GradeShop>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_GradeShopManager Manager = new tb_GradeShopManager();
    }
	

	// 매니저   
	public class tb_GradeShopManager : Dictionary<int, tb_GradeShop>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_GradeShop GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

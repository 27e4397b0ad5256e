using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// One fish tank design. Its slot arrays run in parallel.
    /// </summary>
    [System.Serializable]
    public class tb_FishTank: BaseTable
    {
        public int Index;					//인덱스
		public string FishtankName;					//어항 이름
		public int BuyItemIndex;					//어항 구매 재화 타입
		public int BuyCost;					//어항 가격
		public int[] FishtankSlot;					//초기 어항 슬롯
		/// <summary>
		/// BuySlotItemIndex and BuySlotCost pair up by position, giving the currency and the price
		/// for each slot purchase.
		/// </summary>
		public int[] BuySlotItemIndex;					//어항 슬롯 구매 재화 타입
		public int[] BuySlotCost;					//어항 슬롯 증가 금액
		public int[] SetFishIndex;					//어항 물고기 인덱스
		/// <summary>
		/// Every SetRewardTime, the tank produces SetRewardItemCount of SetRewardItemIndex.
		/// </summary>
		public int SetRewardTime;					//어항 보상 생성 시간
		public int SetRewardItemIndex;					//어항 보상 아이템 인덱스
		public int SetRewardItemCount;					//어항 보상 아이템 수량
		public int MaxFishGrowthTime;
		public FishTankBuffType FishtankBuffType;					//어항 버프 타입
		public int FishtankBuffValue;					//어항 버프 수치
		public string EventName;

		public static Dictionary<int, tb_FishTank>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_FishTankManager Manager = new tb_FishTankManager();
    }
	

	// 매니저   
	public class tb_FishTankManager : Dictionary<int, tb_FishTank>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_FishTank GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// Rules for inventory expansion. The slot count starts at DefaultSlotCount and is capped at
    /// MaxSlotCount.
    /// </summary>
    [System.Serializable]
    public class tb_InventorySlot: BaseTable
    {
        public int Index;					//인덱스
		public int DefaultSlotCount;					//기본 슬롯 갯수
		public int MaxSlotCount;					//최대치 슬롯 갯수
		/// <summary>
		/// AddSlotCount, CostIndex and Cost are parallel. Entry i describes one expansion step with
		/// its currency and price, so keep their lengths equal.
		/// </summary>
		public int[] AddSlotCount;					//복수의 가격 리스트1
		public int[] CostIndex;					//복수의 Index 리스트1
		public int[] Cost;					//복수의 가격 리스트1

		public static Dictionary<int, tb_InventorySlot>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_InventorySlotManager Manager = new tb_InventorySlotManager();
    }
	

	// 매니저   
	public class tb_InventorySlotManager : Dictionary<int, tb_InventorySlot>
    {
        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        public tb_InventorySlot GetItemByIndex(int index)
        {
            return this.ContainsKey(index) == true ? this[index] : null;
        }
    }
}

/*
 * Row type for the shop table, listing a product, its purchase limits and up to three cost
 * index/count fields. A static int-keyed dictionary stores the rows and offers a null-returning
 * lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_Shop : BaseTable
	{
		public int Index;
		public int ItemGroup;
		public string ProductName;
		public int ItemType;
		public int ItemIndex;
		public int ItemCount;
		public ShopType ShopType;
		public int OpenLevel;
		public int PartnerIndex;
		public int PartnerLevelLimit;
		/// <summary>
		/// Nullable dates stay null unless a value is assigned.
		/// </summary>
		public DateTime? StartDate = null;
		public DateTime? EndDate = null;
		public int BuyResetType;
		public int BuyType;
		public int BuyLimitCount;
		public int CostType;
		public int CostTypeCount;
		public int CostIndex1;
		public int CostCount1;
		public int CostIndex2;
		public int CostCount2;
		public int CostIndex3;
		public int CostCount3;
		public int TierMatch;
		public string InappId;

		public tb_Shop() { }

		//attribute
		public static Dictionary<int, tb_Shop>.ValueCollection Objects
		{
			// A live view over Manager's values, not a copy.
			get { return Manager.Values; }
		}

		public static tb_ShopManager Manager = new tb_ShopManager();
	}

	public class tb_ShopManager : Dictionary<int, tb_Shop>
	{
		public tb_ShopManager() { }

		public tb_Shop GetItemByIndex(int index)
		{
			// Returns null when the key is absent.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}

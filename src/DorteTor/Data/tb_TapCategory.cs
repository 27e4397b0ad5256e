/*
 * Row type for shop tabs, linking a ShopIndex and a separation group to background, sort and match
 * data. The rows are kept in a static int-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_TapCategory : BaseTable
	{
		public int Index;
		public int ShopIndex;
		public int Bg;
		public int Tack;
		public String[] EventMatch;
		public String[] BannerMatchUrl;
		public int Sort;
		public int ProductSeparationGroupMatch;

		public tb_TapCategory() { }

		//attribute
		public static Dictionary<int, tb_TapCategory>.ValueCollection Objects
		{
			// Reflects Manager directly, so it changes as rows are added.
			get { return Manager.Values; }
		}

		public static tb_TapCategoryManager Manager = new tb_TapCategoryManager();
	}

	public class tb_TapCategoryManager : Dictionary<int, tb_TapCategory>
	{
		public tb_TapCategoryManager() { }

		public tb_TapCategory GetItemByIndex(int index)
		{
			// Returns null for an unknown key.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}

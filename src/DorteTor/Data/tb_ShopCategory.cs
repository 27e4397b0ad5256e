/*
 * Row type for shop categories, with string arrays for event and banner matches and a sort value.
 * The rows sit in a static int-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_ShopCategory : BaseTable
	{
		public int Index;
		public int Bg;
		public int Tack;
		public String[] EventMatch;
		public String[] BannerMatchUrl;
		public int Sort;

		public tb_ShopCategory() { }

		//attribute
		public static Dictionary<int, tb_ShopCategory>.ValueCollection Objects
		{
			// A live view of Manager's values.
			get { return Manager.Values; }
		}

		public static tb_ShopCategoryManager Manager = new tb_ShopCategoryManager();
	}

	public class tb_ShopCategoryManager : Dictionary<int, tb_ShopCategory>
	{
		public tb_ShopCategoryManager() { }

		public tb_ShopCategory GetItemByIndex(int index)
		{
			// Returns null for a key that is not present.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}

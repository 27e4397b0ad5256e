/*
 * Plain data holders for shop screens: category index arrays, per-product purchase counts and
 * events, and a UI bundle pairing a product row with shop or partner item rows.
 */
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service.Param;

namespace DorteTor
{
	public class ShopInfomationDecs
	{
		public int[] shopCategoryIdx;
		public int[] tapCategoryIdx;
		public List<ShopProductInfo> shopProductInfo;
		public List<Event> eventType;
	}

	public class ShopProductInfo
	{
		public int productIndex;
		public int buyCnt;
	}

	public class ItemUIDesc
	{
		//Common
		public tb_ProductList ProductList;

		//SHop
		public tb_Item ItemList;

		//PartnerList
		public tb_PartnerItemEx PartnerItemList;
	}
}

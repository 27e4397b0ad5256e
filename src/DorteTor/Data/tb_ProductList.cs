/*
 * Defines shop product rows: shop and tab placement, the item given, buy limits, a regular cost
 * and a sale cost, an in-app id and an event name. The rows sit in one shared static int-keyed
 * map, read through the live Objects view or with GetItemByIndex, which returns null for an
 * unknown key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_ProductList : BaseTable
    {
        //INDEX SHOP_INDEX TAP_INDEX TAP_SORT PRODUCT_TACK ITEM_TYPE ITEM_INDEX ITEM_COUNT ITEM_BONUS PARTNER_LIMIT BUY_TYPE BUY_LIMIT_COUNT BUY_EVENT_MATCH TIER_MATCH COST_TYPE_COUNT COST_TYPE COST_INDEX COST_COUNT SALE_TYPE SALE_COST_TYPE SALE_COST_INDEX SALE_COST_COUNT INAPP_ID EVENT_NAME  
        public int Index;
        public int ShopIndex;
        public int TapIndex;
        public int TapSort;
        public int ProductTack;
        public int ItemType;
        public int ItemIndex;
        public int ItemCount;
        public int ItemBonus;
        public int PartnerLimit;
        public int BuyType;
        public int BuyLimitCount;
        /// <summary>
        /// BuyEventMatch is the only array field here, a string array that stays null until
        /// assigned, so reading it needs a null check.
        /// </summary>
        public string[] BuyEventMatch;
        public int TierMatch;
        public int CostTypeCount;
        public int CostType;
        public int CostIndex;
        public int CostCount;
        public int SaleType;
        public int SaleCostType;
        public int SaleCostIndex;
        public int SaleCostCount;
        /// <summary>
        /// InappId and EventName are strings and stay null until assigned.
        /// </summary>
        public string InappId;
        public string EventName;
        
        public static Dictionary<int, tb_ProductList>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_ProductListManager Manager = new tb_ProductListManager();
    }

    public class tb_ProductListManager : Dictionary<int, tb_ProductList>
    {
        public tb_ProductList GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
}

/*
 * Shows a product's price in a list of serialized price slots and records whether the player can
 * afford it. The product overload decides how many cost types apply and forwards only single-cost
 * products to the amount overload, which fills slot 0 and stores the result in IsBuyable. Cash
 * prices come from the platform store catalogue by in-app id. Other currencies are checked against
 * the player's held count and tinted red when short.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	using Data;

	public class ShopProductPrice : MonoBehaviour
	{
		[SerializeField]
		private List<PriceGroup> _priceList;

		public bool IsBuyable{ get; private set; }

		public void SetPrice(tb_ProductList product)
		{
			int _count = 0;

			// 다중 화폐 구분
			if( product.CostTypeCount == 1 ) _count = 1;
			else if( product.CostType == 2 ) 
			{
				// With CostType 2, the count is capped by the slot count, so 3 cost types and 2
				// slots give 2. Only a count of exactly 1 draws a price below, and any other count
				// leaves the slots and IsBuyable as they were.
				_count = Mathf.Min(_priceList.Count, product.CostTypeCount);
			}

			if( _count == 1 )
			{
				// Any nonzero SaleType counts as a sale. The sale cost becomes the shown amount
				// and the regular cost goes into the previous-amount text.
				bool isSale = product.SaleType == 0 ? false : true;
				int originAmount = isSale ? product.SaleCostCount : 0;
				SetPrice( product.CostIndex, product.CostCount, originAmount, product.Index );
			}
		}

		public void SetPrice(int costIndex, int costAmount, int saleAmount, int productIndex)
		{
			IsBuyable = SetPrice(0, (BF_Enum.eConsumeItem)costIndex, costAmount, saleAmount, productIndex);
		}

		private bool SetPrice(int index, BF_Enum.eConsumeItem consume, int price, int salePrice, int productIndex)
		{
			// The public overloads reach only slot 0, so the list needs at least one entry.
			PriceGroup _group = _priceList[index];
			bool isNotEnoughCurrency = false;
			string costString = string.Empty;
			if (consume == BF_Enum.eConsumeItem.Cash)
			{
				_group.Amount.color = Color.white;
				_group.Icon.gameObject.SetActive(false);

				// Cash never sets the shortage flag, so IsBuyable is true for cash products.
				string inappId = tb_ProductList.Manager.GetItemByIndex(productIndex).InappId;
				// The store price is looked up by the product's in-app id; when it is not in the
				// loaded store catalogue, the raw number is shown.
				costString = PlatformService.Instance.Iap.Products.SingleOrDefault(x => x.Id == inappId)?.LocalizedPrice ?? costString;
			}
			else
			{
				int amount = GameIoc.PlayerViewModel.GetConsumeItemCount(consume);
				// When there is a sale price, the check uses it: holding 80 with cost 100 and sale
				// 70 counts as enough.
				if (salePrice == 0)
					isNotEnoughCurrency = amount < price;
				else
					isNotEnoughCurrency = amount < salePrice;

				_group.Amount.color = isNotEnoughCurrency ? Color.red : Color.white;
				_group.Icon.gameObject.SetActive(true);
				_group.Icon.spriteName = ResourceHelper.ItemSpriteName((int)consume);
			}

			_group.Amount.gameObject.SetActive(true);

			if (salePrice == 0)
			{
				// costString is filled only for cash products found in the store catalogue, so
				// every other case shows the raw price number.
				_group.Amount.text = costString == string.Empty ? price.ToString() : costString;

				if (_group.prevSaleAmount != null)
				{
					_group.prevSaleAmount.gameObject.SetActive(false);
				}
			}
			else
			{
				if (_group.prevSaleAmount != null)
				{
					_group.prevSaleAmount.gameObject.SetActive(true);
					_group.prevSaleAmount.text = price.ToString();
				}
				_group.Amount.text = salePrice.ToString();
			}

			// Returns true unless the held count fell below the price that was checked.
			return !isNotEnoughCurrency;
		}

		[System.Serializable]
		public class PriceGroup
		{
			public AtlasImage Icon;
			public Text Amount;
			public Text prevSaleAmount;
			public GameObject Object;
		}
	}
}

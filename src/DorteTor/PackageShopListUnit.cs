/*
 * Fills one row of the package shop list from a product record and its item record. It sets a
 * sprite named after the product index, a rarity background, a durability count, the price through
 * ShopProductPrice, and the tier lock from the product. The ability text and both arrows are
 * hidden on every Setup. Setup has to run before the info button is pressed, because OnBtnSelect
 * reads both stored records to open the supply box popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	using Data;
	using BaseFrame;

	public class PackageShopListUnit : BaseShopListUnit
	{
		[SerializeField]
		private AtlasImage icon;
		[SerializeField]
		private RawImage iconBg;
		[SerializeField]
		private Text textName;
		[SerializeField]
		private Text textAbility;
		[SerializeField]
		private ShopProductPrice _shopProductPrice;
		[SerializeField]
		private Text textDurability;
		[SerializeField]
		private Image[] iconAbilityArrow;
		[SerializeField]
		private Button _infoButton;

		private tb_ProductList _shopRecord;
		private tb_Item _itemRecord;

		private void Awake()
		{
			// Adding the listener in Awake rather than in Setup registers it once per instance,
			// however many times Setup runs on a reused row.
			_infoButton.onClick.AddListener(OnBtnSelect);
		}

		public void Setup(tb_ProductList shopRecord, tb_Item itemRecord)
		{
			_shopRecord = shopRecord;
			_itemRecord = itemRecord;

			// The sprite name comes from the product index, not the item index: product 12 looks
			// up "PackageShop_12".
			icon.spriteName = string.Format("PackageShop_{0}", shopRecord.Index);
			iconBg.texture = BF_App.Instance.GetTextureIcon(BaseFrame.BF_Enum.eIconType.ItemRarity_Bg, _itemRecord.Rarity);
			// A durability of 0 or below leaves the label empty, and a durability of 3 shows "x3".
			textDurability.text = itemRecord.Durability > 0 ? string.Format("x{0}", itemRecord.Durability) : string.Empty;

			// These are hidden on each Setup so a reused row keeps no ability line or arrow from
			// an earlier product.
			this.textAbility.gameObject.SetActive(false);
			this.iconAbilityArrow[0].gameObject.SetActive(false);
			this.iconAbilityArrow[1].gameObject.SetActive(false);

			_shopProductPrice.SetPrice(_shopRecord);
			SetTierLock(_shopRecord.TierMatch);
		}

		/// <summary>
		/// Builds the main ability line for an item. The name and value are read from item data by
		/// type and index, and the comparison value picks which arrow to show.
		/// </summary>
		private void SetAbility(tb_Item tbItem)
		{
			var ability = BF_DataManager.Instance.itemData.GetItemMainSubAbilityName(BaseFrame.BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType);
			var value = BF_DataManager.Instance.itemData.GetItemMainSubAbility(BaseFrame.BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType, tbItem.Index);
			this.iconAbilityArrow[0].gameObject.SetActive(false);
			this.iconAbilityArrow[1].gameObject.SetActive(false);

			// 추가 비교 능력치
			float fCompareAbility = BF_DataManager.Instance.itemData.GetCompareEquipItemMainSubAbility(BaseFrame.BF_Enum.eItemAbilityMainSubType.Main, tbItem);
			// A positive comparison shows arrow 1 and a negative one shows arrow 0. Exactly zero
			// leaves both arrows hidden.
			if (0 < fCompareAbility)
			{
				this.iconAbilityArrow[1].gameObject.SetActive(true);
			}
			else
			{
				if (fCompareAbility < 0)
				{
					this.iconAbilityArrow[0].gameObject.SetActive(true);
				}
			}

			string strUnit = string.Empty;
			if (BF_DataManager.Instance.itemData.CheckPercentMainSubAbility(BaseFrame.BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType))
			{
				// Percent abilities hold fractions, so 0.15 becomes 15 and is shown as "15%".
				value *= 100f;
				strUnit = "%";
			}
			else
			{
				if (tbItem.ItemType == 4)
				{
					if (BF_DataManager.Instance.distanceUnitType == BaseFrame.BF_Enum.eUnitType.m)
					{
						strUnit = BaseFrame.BF_Enum.eUnitType.m.ToString();
					}
					else
					{
						// For feet, the value is scaled by 100, converted to yards and truncated
						// to a whole number. Any other unit type adds no suffix.
						if (BF_DataManager.Instance.distanceUnitType == BaseFrame.BF_Enum.eUnitType.ft)
						{
							value = (int)BF_Util.ConvertUnit(value * 100f, BaseFrame.BF_Enum.eUnitType.yd);
							strUnit = BaseFrame.BF_Enum.eUnitType.yd.ToString();
						}
					}
				}
			}

			// The text below is written even when hidden, and it is shown only for repairable or
			// capsule items.
			bool isVisible = ItemData.IsRepairableItem(tbItem.ItemType, tbItem.Index) || ItemData.IsCapsuleItem(tbItem.ItemType);
			this.textAbility.gameObject.SetActive(isVisible);
			this.textAbility.text = string.Format("{0} {1}{2}", ability, value, strUnit);
		}

		public void OnBtnSelect()
		{
			// The popup gets the preview list built from the item index along with both stored
			// records.
			var param = FlowNavigationHelper.SpawnParam();
			param["list"] = GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().CreateSupplyPreviewItems(_itemRecord.Index);
			param["item_record"] = _itemRecord;
			param["shop_record"] = _shopRecord;
			FlowNavigationHelper.PushPopup(ePopupUi.Popup_SupplyBoxInfo, param);
		}
	}
}

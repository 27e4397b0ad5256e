/*
 * Fills one partner shop row from one of two sources: a shop product with a partner item record,
 * or a grade shop entry owned by the user. Each Setup stores its own state. When the info button
 * is pressed, the popup mode depends on that state: a non-null product record opens the regular
 * shop, and otherwise a stored user grade item opens the grade shop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	using Data;
	using Service.Param;
	using BaseFrame;

	public class PartnerShopListUnit : BaseShopListUnit
	{
		[SerializeField]
		private AtlasImage icon;
		[SerializeField]
		private RawImage iconBg;
		[SerializeField]
		private RawImage iconFrame;

		[SerializeField]
		private Text textName;
		[SerializeField]
		private Text textAddExp;

		[SerializeField]
		private ShopProductPrice _shopProductPrice;

		[SerializeField]
		Button _infoButton;

		private tb_ProductList _shopRecord;
		private tb_PartnerItemEx _partnerItemRecord;

		private UserGradeItem _userGradeItem;
		private GradeShopViewModel.GradeShopDesc _gradeShopDesc;

		private void Awake()
		{
			_infoButton.onClick.AddListener(OnBtnSelect);
		}

		public void Setup(tb_ProductList shopRecord, tb_PartnerItemEx partnerItem)
		{
			_shopRecord = shopRecord;
			_partnerItemRecord = partnerItem;

			iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, _partnerItemRecord.Rarity);
			iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, _partnerItemRecord.Rarity);
			icon.spriteName = ResourceHelper.ItemSpriteName((int)_partnerItemRecord.ItemType, _partnerItemRecord.Index);

			textName.text = _partnerItemRecord.GetName();
			textAddExp.text = string.Format("{0}", _partnerItemRecord.GetExp);

			_shopProductPrice.SetPrice(_shopRecord);
			SetTierLock(_shopRecord.TierMatch);
		}

		public void Setup(UserGradeItem gradeItem)
		{
			tb_GradeShop gradeShop = tb_GradeShop.Manager.GetItemByIndex(gradeItem.grade_shop_idx);
			// Clearing the product record is what sends the info button to the grade shop branch.
			// The other Setup does not clear _userGradeItem, which is why the product branch is
			// tested first.
			_shopRecord = null;
			_userGradeItem = gradeItem;
			icon.spriteName = ResourceHelper.ItemSpriteName(gradeShop.ItemType, gradeShop.ItemIndex);
			var pi = tb_PartnerItem.Manager.GetItemByIndex(gradeShop.ItemIndex);
			textName.text = pi.GetName();
			// Grade shop prices pass no sale amount and product index 0, so no previous price is
			// shown.
			_shopProductPrice.SetPrice(gradeShop.CostIndex, gradeShop.CostCount, 0, 0);
			SetGrade(gradeShop, gradeItem);

			// This descriptor is handed to the info popup in grade shop mode. It pairs the grade
			// shop row's cost with the user's purchase key and grade shop index.
			_gradeShopDesc = new GradeShopViewModel.GradeShopDesc
			{
				ItemType = gradeShop.ItemType,
				CostIndex = gradeShop.CostIndex,
				CostAmount = gradeShop.CostCount,
				ItemKey = _userGradeItem.gs_purchase_key,
				ItemIndex = _userGradeItem.grade_shop_idx,
			};
		}

		private void OnBtnSelectFromPartnerItemUnit()
		{
			var popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);

			// A row set up from a grade item has a null product record here, so it falls through
			// to the grade shop branch.
			if (_shopRecord != null)
				popup.Open(_shopRecord, _partnerItemRecord, eCommonItemInfo_ButtonType.Shop, null);
			else if (_userGradeItem != null)
				popup.Open(_gradeShopDesc, _partnerItemRecord, eCommonItemInfo_ButtonType.GradeShop, null);
		}

		public void OnBtnSelect()
		{
			OnBtnSelectFromPartnerItemUnit();
		}
	}
}

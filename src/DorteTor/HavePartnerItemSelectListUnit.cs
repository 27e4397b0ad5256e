/*
 * Fills one partner-item row in the selection popup from a PartnerItemPair, reading its table
 * record for the rarity textures, sprite, name and description. Unlike the regular item row, it
 * shows no reinforcement, durability or tier.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class HavePartnerItemSelectListUnit : MonoBehaviour
	{
		[SerializeField] private AtlasImage icon;
		[SerializeField] private Text textName;
		[SerializeField] private Text textExplain;

		[SerializeField] private RawImage iconBg;           // 아이템 희귀도 배경
		[SerializeField] private RawImage iconFrame;          // 아이템 희귀도 프레임
		[SerializeField] private RawImage iconGrade;          // 아이템 희귀도 등급

		private Popup_HaveItemSelectList popupItemTradeChoiceUi;
		private PartnerItemPair itemInfo;
		private tb_PartnerItemEx tbPartnerItem;
		private Color textColor;
		private bool isSelected;
		private int count;

		public void Init(Popup_HaveItemSelectList _popupItemTradeChoiceUi, PartnerItemPair _itemInfo, int _count)
		{
			popupItemTradeChoiceUi = _popupItemTradeChoiceUi;
			itemInfo = _itemInfo;
			count = _count;

			// All displayed data comes from the pair's Record; no table lookup is made.
			tbPartnerItem = itemInfo.Record;

			this.iconBg.gameObject.SetActive(false);
			this.iconFrame.gameObject.SetActive(false);

			this.iconBg.gameObject.SetActive(true);
			this.iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbPartnerItem.Rarity);

			this.iconFrame.gameObject.SetActive(true);
			this.iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, tbPartnerItem.Rarity);

			this.iconGrade.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, tbPartnerItem.Rarity);

			icon.spriteName = ResourceHelper.PartnerItemSpriteName(tbPartnerItem.Index);
			textName.text = tbPartnerItem.GetName();
			textExplain.text = tbPartnerItem.GetDesc();
		}

		public void OnBtnDetailInfo()
		{
			var popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
			// The detail popup is opened with the record's index rather than with an ItemInfo.
			popup.Open(tbPartnerItem.Index, eCommonItemInfo_ButtonType.Normal, null);
		}

		public void OnBtnChoice()
		{
			// The pair goes in the second argument with a null item, the reverse of the regular
			// item row.
			popupItemTradeChoiceUi.ChoiceFromSlot(null, itemInfo);
		}
	}
}

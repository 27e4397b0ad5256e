/*
 * One required-ingredient row in the item trade popup. Init stores the requirement and loads
 * either partner-item or regular-item table data, depending on whether the type reaches
 * MIN_PARTNER_ITEM_TYPE. It then sets the icon and the rarity background and frame. Material and
 * Partner_Gift rows show a have/need count and set isEnableTrade. All other types need the player
 * to choose a specific owned item in a select popup, with a blind shown until that is done.
 * IsEnableTrade merges both modes. The selection callback updates this row, passes the choice to
 * needItemInfoUi, and asks the trade popup to check its condition again.
 */
using UnityEngine;
using UnityEngine.UI;

using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;

using Object = UnityEngine.Object;

namespace DorteTor
{
	public class ItemTradeNeedItemListUnit : MonoBehaviour
	{
		[SerializeField]
		private RawImage			iconBg = null;
		
		[SerializeField]
		private AtlasImage			icon = null;
		
		[SerializeField]
		private RawImage			iconFrame = null;
		
		[SerializeField]
		private Image				reinforceBg = null;
		
		[SerializeField]
		private Text				textReinforceCount = null;
		
		[SerializeField]
		private Text				txtCount = null;

		[SerializeField]
		private GameObject			choiceItemBlind = null;
		
		[SerializeField]
		private Button				btnItemChoice = null;

		ItemTrade_NeedItemInfo		needItemInfoUi = null;
		tb_Item						tbItem = null;
		tb_PartnerItemEx			tbPartnerItem = null;
		/// <summary>
		/// Picks the rarity background and frame textures in Init.
		/// </summary>
		int							itemRarity = 0;
		
		int							needItemType = 0;
		int							needItemIndex = 0;
		int							needItemCount = 0;
		int							count = 0;
		
		ItemInfo					choiceItemInfo = null;
		PartnerItemPair				choicePartnerItemInfo = null;
		
		[HideInInspector]
		public bool					isEnableTrade = false;
		
		public void Init(ItemTrade_NeedItemInfo _needItemInfoUi, int _needItemType, int _needItemIndex, int _needItemCount, int _count)
		{
			needItemInfoUi	= _needItemInfoUi;
			needItemType	= _needItemType;
			needItemIndex	= _needItemIndex;
			needItemCount	= _needItemCount;
			count			= _count;
			
			// Clears a choice left over from an earlier use of this row.
			choiceItemInfo				= null;
			choicePartnerItemInfo		= null;
			
			// tbPartnerItem is set only in this branch. The partner-type cases in SetCountInfo
			// read its ItemStack, so they depend on this branch having run.
			if(BF_Define.MIN_PARTNER_ITEM_TYPE <= _needItemType)
			{
				tbPartnerItem			= TableData.Instance.GetPartnerItem(needItemIndex);
				itemRarity				= tbPartnerItem.Rarity;
				
				icon.atlas				= SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
				icon.spriteName			= ResourceHelper.PartnerItemSpriteName(needItemIndex);
			}
			else
			{
				tbItem					= TableData.Instance.GetItem(needItemIndex);
				itemRarity				= tbItem.Rarity;
				
				icon.atlas				= SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
				icon.spriteName			= ResourceHelper.ItemSpriteName(needItemIndex);
			}
			
			iconBg.texture				= BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, itemRarity);
			iconFrame.texture			= BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, itemRarity);
			
			btnItemChoice.gameObject.SetActive(ExistChoiceAbleItem());
			
			// The count starts out for a single trade.
			SetCountInfo(1);
			SetNeedChoiceItemInfo();
		}
		
		public bool ExistChoiceAbleItem()
		{
			bool rtn = true;
			
			// Only Material and Partner_Gift return false; every other type needs a chosen item.
			switch((BF_Enum.eItemType)needItemType)
			{
				// 한개만 있는 재료류
				case BF_Enum.eItemType.Material :
				case BF_Enum.eItemType.Partner_Gift :
					rtn = false;
					break;
			}
			
			return rtn;
		}
		
		private void SetNeedChoiceItemInfo()
		{
			// x.xx 강화 표시
			reinforceBg.gameObject.SetActive(false);
			textReinforceCount.text = string.Empty;
			
			// The blind stays on until a regular or partner item has been chosen. Non-choosable
			// rows never show it.
			if (ExistChoiceAbleItem())
			{
				if (choiceItemInfo != null)
				{
					choiceItemBlind.SetActive(false);
					
					// x.xx 강화 표시
					reinforceBg.gameObject.SetActive(0 < choiceItemInfo.reinforceCount);
					
					textReinforceCount.text = string.Empty;
					// Example: reinforceCount 3 shows "+3". A count of 0 keeps both the badge and
					// the text hidden.
					if(0 < choiceItemInfo.reinforceCount)
					{
						// ex) +1
						textReinforceCount.text = string.Format("+{0}", choiceItemInfo.reinforceCount);
					}
				}
				else if(choicePartnerItemInfo != null)
				{
					choiceItemBlind.SetActive(false);
				}
				else
				{
					choiceItemBlind.SetActive(true);
				}
			}
			else
			{
				choiceItemBlind.SetActive(false);
			}
		}
		
		public void SetCountInfo(int _tradeItemCount)
		{
			// Types that no case handles keep an owned count of 0.
			int haveItemCount = 0;
			
			// 장착 아이템은 아이템별 수량 체크, 보유량 표시
			switch((BF_Enum.eItemType)needItemType)
			{
				case BF_Enum.eItemType.Rod :
					haveItemCount = GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Rod, needItemIndex);
					break;
				case BF_Enum.eItemType.Reel :
					haveItemCount = GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Reel, needItemIndex);
					break;
				case BF_Enum.eItemType.Lure :
					haveItemCount = GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Lure, needItemIndex);
					break;
				case BF_Enum.eItemType.Line :
					haveItemCount = GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Line, needItemIndex);
					break;
				case BF_Enum.eItemType.Material :
					haveItemCount = GameIoc.InventoryViewModel.GetStackItemCount(needItemIndex);
					break;
				
				// 여러벌 보유가 불가능한 동료품
				case BF_Enum.eItemType.Partner_Body :
				case BF_Enum.eItemType.Partner_Head :
				case BF_Enum.eItemType.Partner_Face :
				case BF_Enum.eItemType.Partner_Top :
				case BF_Enum.eItemType.Partner_Arm :

				case BF_Enum.eItemType.Partner_Unlock :
				case BF_Enum.eItemType.Partner_DateItem :
				case BF_Enum.eItemType.Partner_Gift :
				case BF_Enum.eItemType.Partner_BuffUnlock :
				case BF_Enum.eItemType.Partner_SkillUnlock :
				case BF_Enum.eItemType.Partner_Hair :

					PartnerItemPair[] havePartnerItemArr = GameIoc.PartnerViewModel.GetPartnerItems(needItemIndex);
				
					// Example: with ItemStack 10 and a first entry of count 7, owned is 7. With
					// ItemStack 1 and three entries, owned is 3. No entries leaves 0.
					if(0 < havePartnerItemArr.Length)
					{
						if(1 < tbPartnerItem.ItemStack)
						{
							// 수량이 있는 경우 보유 수량
							haveItemCount = havePartnerItemArr[0].Item.count;
						}
						else
						{
							// 수량이 없는 경우 보유한 동료품 수량
							haveItemCount = havePartnerItemArr.Length;
						}
					}
				
					break;
			}
			
			// 요구 되는 수량
			int needCount = needItemCount * _tradeItemCount;
			
			// Example: needItemCount 2 and trade count 3 give a need of 6. Owning 5 sets false and
			// shows "5/6" in red; owning 6 shows it in yellow.
			isEnableTrade = (needCount <= haveItemCount);
			
			// 요구 수량에 만족하는지 체크
			string colorCode = isEnableTrade ? "#F0C129" : "#FF0000";
			
			string haveColor = string.Format("<color={0}>", colorCode);
			
			// 보유량 / 요구량
			txtCount.text = string.Format("{0}{1}</color>/{2}", haveColor, haveItemCount, needCount);
			
			// 선택 아이템 획득 불가능인 경우에만 표시
			txtCount.gameObject.SetActive(!ExistChoiceAbleItem());
		}

		/// <summary>
		/// Checks a trade count without changing the display. It counts only Material and
		/// Partner_Gift; for Partner_Gift it uses the first entry's count whatever the ItemStack.
		/// Any other type counts as 0 owned, so it passes only when the need is 0 or less.
		/// </summary>
		public bool CheckEnbaleTradeItemCount(int _tradeItemCount)
		{
			int haveCount = 0;
			
			switch((BF_Enum.eItemType)needItemType)
			{
				case BF_Enum.eItemType.Material :
					// 재료
					haveCount = GameIoc.InventoryViewModel.GetStackItemCount(needItemIndex);
					break;
					
				case BF_Enum.eItemType.Partner_Gift :
					
					PartnerItemPair[] havePartnerItemArr = GameIoc.PartnerViewModel.GetPartnerItems(needItemIndex);
					
					if(0 < havePartnerItemArr.Length)
					{
						haveCount = havePartnerItemArr[0].Item.count;
					}

					break;
			}
			
			// 요구 되는 수량
			int needCount = needItemCount * _tradeItemCount;
			
			// 요구 수량에 만족하는지 체크
			return needCount <= haveCount;
		}
		
		public bool IsEnableTrade()
		{
			bool rtn = false;
			
			if(ExistChoiceAbleItem())
			{
				rtn = choiceItemInfo != null || choicePartnerItemInfo != null;
			}
			else
			{
				rtn = isEnableTrade;
			}
			
			return rtn;
		}
		
		#region USER_INTERFACE
		public void OnBtnItemInfo()
		{
			Popup_CommonItemInfo popupCommonItemInfo = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo, null);
			
			// Shows the chosen regular item in detail. Otherwise, including when a partner item
			// was chosen, it shows the table entry for needItemIndex.
			if(ExistChoiceAbleItem() && choiceItemInfo != null)
			{
				popupCommonItemInfo.Open(choiceItemInfo, eCommonItemInfo_ButtonType.Normal, null);
			}
			else
			{
				popupCommonItemInfo.Open(needItemIndex, eCommonItemInfo_ButtonType.Normal, null);
			}
		}

		public void OnBtnChoiceItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			Popup_HaveItemSelectList popupHaveItemSelectList = FlowNavigationHelper.PushPopup<Popup_HaveItemSelectList>(ePopupUi.Popup_HaveItemSelectList, null);
			
			popupHaveItemSelectList.Open(PopupHaveItemSelectListUiType.itemTrade, needItemType, needItemIndex, null, CallBackSelectChoiceItem);
		}
		
		/// <summary>
		/// The row's blind and badge are updated first, then the parent gets the choice, and only
		/// then is the whole trade checked again.
		/// </summary>
		void CallBackSelectChoiceItem(ItemInfo _itemInfo, PartnerItemPair _partnerItemInfo)
		{
			choiceItemInfo			= _itemInfo;
			choicePartnerItemInfo	= _partnerItemInfo;
			
			SetNeedChoiceItemInfo();
			needItemInfoUi.SetChoiceItemInfo(choiceItemInfo, choicePartnerItemInfo);
			
			needItemInfoUi.popupItemTradeUi.CheckTradeCondition();
		}
		#endregion
	}
}

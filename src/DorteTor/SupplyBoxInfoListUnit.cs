/*
 * Shows one reward row in the supply box preview: item icon, name, rarity background, a mark for
 * guaranteed items, and a label. The label shows either the drop chance or the amount range,
 * depending on isActive. isActive is set from the popup's IsRateText stream in Setup and from
 * RateToggleMessage broadcasts received since Awake. A broadcast can redraw the label only after
 * Setup, because the row finds its drop table record through index. The detail button opens the
 * common item info popup for the row's item.
 */
using BaseFrame;
using DorteTor.Data;
using UniRx;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Assertions;

using static BaseFrame.BF_Enum;

namespace DorteTor
{
	public class SupplyBoxInfoListUnit : MonoBehaviour
	{
		[SerializeField]
		private AtlasImage _itemImage;
		[SerializeField] 
		private Text _nameLabel;
		[SerializeField]
		private Text _countLabel;
		[SerializeField]
		private Image _confirmationMarkImage;
		[SerializeField]
		private RawImage _itemBg;
		[SerializeField]
		private Button _detailInfoBtn;

		/// <summary>
		/// Index of the tb_ItemDrop record for this row. 0 means Setup has not run, and broadcasts
		/// are then ignored.
		/// </summary>
		int index;
		int itemIndex;
		bool isActive;

		IDisposable rateDispose;

		public void Awake()
		{
			// The subscription is tied to this unit's lifetime, so it stays active while the unit
			// sits in a pool and ends when the unit is destroyed.
			MessageBroker.Default.Receive<RateToggleMessage>()
				.Subscribe(msg =>
				{
					SetRateToggleActive(msg);
				})
				.AddTo(this);
		}

		public void OnSpawned()
		{
			
		}

		public void OnDespawned()
		{
			// Cleared so a reused row starts in amount mode until Setup subscribes again.
			isActive = false;
		}

		void SetRateToggleActive(RateToggleMessage msg)
		{
			isActive = msg.isActive;

			if (index == 0)
			{
				return;
			}

			// The preview description is found again from the drop record's reward group and item
			// index, because the message carries only the on or off state.
			var itemdropRecord = tb_ItemDrop.Objects.SingleOrDefault(x => x.Index == index);
			var itemDesc = GameIoc.SupplyBoxViewModel.PreviewSupplyDesc.Find(x => x.RewardType == itemdropRecord.RewardGroupType && x.ItemIndex == itemdropRecord.DropItemIndex);
			if (itemDesc == null)
			{
				return;
			}
			SetRateActiveText(itemDesc);
		}

		public void Setup(SupplyBoxPreviewItemDesc itemDesc, Popup_SupplyBoxInfo vc)
		{
			// Drops the subscription from a previous use of this pooled row before subscribing to
			// the new popup.
			rateDispose.DisposeSafe();
			rateDispose = vc.IsRateText
				.Subscribe(value => {
					isActive = value;
				});
				// SingleOrDefault throws when more than one record matches the reward group and
				// item index.
				index = tb_ItemDrop.Objects.SingleOrDefault(y => y.RewardGroupType == itemDesc.RewardType && y.DropItemIndex == itemDesc.ItemIndex).Index;
			itemIndex = itemDesc.ItemIndex;

			var atlas = ResourceHelper.ItemSpriteAtlas(itemDesc.ItemType);
			var spriteName = ResourceHelper.ItemSpriteName(itemDesc.ItemType, itemDesc.ItemIndex);
			var itemName = ResourceHelper.ItemName(itemDesc.ItemType, itemDesc.ItemIndex);

			_itemImage.atlas = atlas;
			_itemImage.spriteName = spriteName;
			_nameLabel.text = itemName;

			// Item types from 31 up take their rarity from the partner item table; lower types use
			// the item table.
			if (itemDesc.ItemType >= 31)
			{
				var info_data = tb_PartnerItem.Manager.GetItemByIndex(itemDesc.ItemIndex);
				_itemBg.texture = BF_App.Instance.GetTextureIcon(eIconType.ItemRarity_Bg, info_data.Rarity);
			}
			else
			{
				var info_data = tb_Item.Manager.GetItemByIndex(itemDesc.ItemIndex);
				_itemBg.texture = BF_App.Instance.GetTextureIcon(eIconType.ItemRarity_Bg, info_data.Rarity);
			}

			_confirmationMarkImage.gameObject.SetActive(itemDesc.RateType == eSupplyBoxRateType.Confirmation);

			// Listeners are cleared first so repeated Setup calls leave a single handler.
			_detailInfoBtn.onClick.RemoveAllListeners();
			_detailInfoBtn.onClick.AddListener(ButtonDetailInfo);

			SetRateActiveText(itemDesc);
		}

		public void SetRateActiveText(SupplyBoxPreviewItemDesc itemDesc)
		{
			if (isActive)
			{
				// Confirmation items always show 100%. Group 1 rates show dropRate scaled by
				// DEFALUT_CALCULRATE_RATE_PER as a percent with up to three decimals.
				if (itemDesc.RateType == eSupplyBoxRateType.Confirmation)
				{
					_countLabel.text = "100%";
				}
				else if (itemDesc.rateGroupType == 1)
				{
					_countLabel.text = string.Format("{0:0.###}%", (itemDesc.dropRate * BF_Define.DEFALUT_CALCULRATE_RATE_PER) * 100.0f);
				}
				else
				{
					// 아이템 소스파일에서 카운팅 누적 확률의 가장 큰 수치를 가져온다...
					var maxValue = tb_ItemDrop.Objects.Where(x => x.RewardGroupType == itemDesc.RewardType && x.RateGroupType == 1).Max(y => y.DropRateAdd);

					// 랜덤으로 가져오는 확률 값을 구한다
					var rateValue = BF_Define.DEFALUT_CALCULRATE_RATE - maxValue;
					// If DEFALUT_CALCULRATE_RATE minus the largest cumulative rate were 400,
					// rateCalculate would be 0.4, which then scales this item's own scaled drop
					// rate.
					var rateCalculate = rateValue * 0.001f;

					// 랜덤 확률 배율을 더해 최종값을 구한다.
					var totalValue = rateCalculate * (itemDesc.dropRate * BF_Define.DEFALUT_CALCULRATE_RATE_PER);

					_countLabel.text = string.Format("{0:0.###}%", totalValue);
				}
			}
			else if (itemDesc.RateType == eSupplyBoxRateType.Random)
			{
				// Random items show a single amount bare and a range in parentheses. Other rate
				// types put both forms in parentheses.
				if (itemDesc.MinAmount == itemDesc.MaxAmount)
				{
					_countLabel.text = string.Format("{0}", itemDesc.MinAmount);
				}
				else
				{
					_countLabel.text = string.Format("({0} ~ {1})", itemDesc.MinAmount, itemDesc.MaxAmount);
				}
			}
			else
			{
				if (itemDesc.MinAmount == itemDesc.MaxAmount)
				{
					_countLabel.text = string.Format("({0})", itemDesc.MinAmount);
				}
				else
				{
					_countLabel.text = string.Format("({0} ~ {1})", itemDesc.MinAmount, itemDesc.MaxAmount);
				}
			}
		}

		public void ButtonDetailInfo()
		{
			var commonItemInfo = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo, null);
			commonItemInfo.Open(itemIndex, eCommonItemInfo_ButtonType.Normal, null);
		}
	}
}

/*
 * Confirmation popup for selling fish from a tank, showing a title, the fish name or a count
 * sentence, and one price row per currency. Both public Open overloads build that name and pass it
 * to a private Open that fills the labels and price rows before Show. Ok runs the callback and
 * then pops; the other three buttons only pop.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class Popup_FishTankSellFish : PopupViewController
	{
		[SerializeField] private Text _titleLabel;
		[SerializeField] private Text _nameLabel;
		[SerializeField] private Text _sellInfoLabel;
		[SerializeField] private Button _okButton;
		[SerializeField] private Button _cancelButton;
		[SerializeField] private Button _blindCloseButton;
		[SerializeField] private Button _closeButton;
		[SerializeField] private List<ShopProductPrice.PriceGroup> _priceList;

		private Action _didOk;
		
		private void Awake()
		{
			_okButton.onClick.AddListener(OnBtnOk);
			_cancelButton.onClick.AddListener(OnBtnCancel);
			_blindCloseButton.onClick.AddListener(OnBtnCancel);
			_closeButton.onClick.AddListener(OnBtnCancel);
		}

		public void Open(eFishTankSellType sellType, int sellFishCount, FishSaleProceeds[] saleProceedses, Action didOk = null)
		{
			// 타이틀
			var titleString = string.Empty;
			// Any other sell type leaves the name empty.
			if (sellType == eFishTankSellType.AllMaxFish)
			{
				// 수족관 육성도 MAX인 물고기를 {}마리 판매합니다.
				var str = BF_Localization.Instance.GetText("FishTank_Max_Fish_X_Count", eTextCategory.FishTank);
				titleString = string.Format(str, sellFishCount);
			}
			else if (sellType == eFishTankSellType.AllFish)
			{
				// 선택된 수족관의 물고기{}마리를 판매합니다.
				var str = BF_Localization.Instance.GetText("FishTank_Fish_X_Count", eTextCategory.FishTank);
				titleString = string.Format(str, sellFishCount);
			}
			
			Open(titleString, saleProceedses, didOk);
		}

		public void Open(int fishIndex, FishSaleProceeds[] saleProceedses, Action didOk = null)
		{
			var fishRecord = Data.tb_Fish.Manager.GetItemByIndex(fishIndex);
			Open(fishRecord.GetName(), saleProceedses, didOk);
		}

		private void Open(string name, FishSaleProceeds[] saleProceedses, Action didOk = null)
		{
			// 수족관 물고기 판매 타이틀
			_titleLabel.text = BF_Localization.Instance.GetText("FishTank_FishSell", eTextCategory.FishTank);
			
			// 물고기 이름
			_nameLabel.text = name;
			
			// 판매하시겠습니까? 라벨
			_sellInfoLabel.text = BF_Localization.Instance.GetText("Common_Question_Sell", eTextCategory.Common);
			
			// 판매 금액
			_priceList.ForEach(x => x.Object.SetActive(false));
			// One price row per proceeds entry: with 2 entries and 3 rows, the third stays hidden
			// after the reset above. _priceList must hold at least as many rows as there are
			// entries.
			for (int i = 0; i < saleProceedses.Length; i++)
			{
				var priceGroup = _priceList[i];
				var saleProceeds = saleProceedses[i];
				priceGroup.Object.SetActive(true);
				priceGroup.Icon.spriteName = ResourceHelper.ItemSpriteName(saleProceeds.CurrencyIndex);	
				priceGroup.Amount.text = BF_Util.GetThousandCommaText(saleProceeds.CurrencyAmount);
			}
			
			_didOk = didOk;
			
			Show();
		}

		private void OnBtnCancel()
		{
			FlowNavigationHelper.Pop(this);
		}

		private void OnBtnOk()
		{
			// The callback runs before the popup leaves the navigation stack.
			_didOk.CallSafe();
			FlowNavigationHelper.Pop(this);
		}
	}
}

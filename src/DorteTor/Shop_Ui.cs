/*
 * Drives the shop screen. Four major buttons choose a shop type, and each type has its own tab
 * group with a tab button and a recycled scroll list whose row count comes from the shop view
 * model. Show reads the starting type, tab and close callback from parameters, registers for
 * refresh messages, measures the button spacing, then calls SetData. Every change of type or tab
 * goes through SetData, which moves the selection mark, activates one tab group and rebuilds its
 * list. Hide unregisters, calls the close callback and returns to the item shop at tab 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DG.Tweening;

namespace DorteTor
{
	using Data;

	public partial class Shop_Ui : BaseFrame.ViewController
	{
		[Serializable]
		class MajorButtonGroup
		{
			public RectTransform GroupTransform;

			public Button ItemShop;
			public Button Currency;
			public Button Partner;
			public Button Package;
			public RectTransform SelectMark;
		}

		[Serializable]
		class TabGroup
		{
			public GameObject GroupObject;
			public LoopHorizontalScrollRect ScrollRect;
			public BaseFrame.EasyTabButton TabButton;
		}

		[SerializeField]
		private MajorButtonGroup _majorButtonGroup;
		[SerializeField]
		private TabGroup _itemTab;
		[SerializeField]
		private TabGroup _currencyTab;
		[SerializeField]
		private TabGroup _parentTab;
		[SerializeField]
		private TabGroup _packageTab;

		[Space]
		[SerializeField]
		private Text _tabName;
		[SerializeField]
		private Text _textSpeech;

		/// <summary>
		/// Comes from the "did_ok" parameter and is invoked in Hide when the screen closes.
		/// </summary>
		private Action m_didOk;

		ShopType nowShopType;
		int nowListType;

		/// <summary>
		/// Vertical distance between neighbouring major buttons. It is measured once in Show, and
		/// the selection mark is placed at multiples of it.
		/// </summary>
		float selectMenuMarkGapY;
		ShopViewModel _shopViewModel;

		private void Awake()
		{
			_majorButtonGroup.ItemShop.onClick.AddListener(() => OnBtnSetShopType(ShopType.Item));
			_majorButtonGroup.Currency.onClick.AddListener(() => OnBtnSetShopType(ShopType.Currency));
			_majorButtonGroup.Partner.onClick.AddListener(() => OnBtnSetShopType(ShopType.PartnerItem));
			_majorButtonGroup.Package.onClick.AddListener(() => OnBtnSetShopType(ShopType.Package));
		}

		public override void OnForeground(string closedName)
		{
			base.OnForeground(closedName);
			SetUiTitle();
		}

		private void SetUiTitle()
		{
			BF_UiManager.Instance.topInfo.SetTopMenuTitle(BF_Localization.Instance.GetText("Common_Shop", eTextCategory.Common));
		}

		public override void Show(BaseFrame.Parameters parameters)
		{
			base.Show(parameters);
			SetUiTitle();

			nowShopType = parameters.GetValueOrDefault<ShopType>("shop_type", ShopType.Item);
			nowListType = parameters.GetValueOrDefault<int>("tab_type", 0);
			m_didOk = parameters.GetValueOrDefault<Action>("did_ok");

			_shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();

			// Any RefreshShopMessage reloads the list for the current type and tab. Hide removes
			// this registration.
			GameMessenger.Instance.Register<ShopViewController.RefreshShopMessage>(this, (msg) =>
			{
				RefreshShopList();
			});

			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
			_shopViewModel.Initialize();

			// The layout is rebuilt first so that the anchored positions read below reflect the
			// final layout.
			LayoutRebuilder.ForceRebuildLayoutImmediate(_majorButtonGroup.GroupTransform);
			var item_pos = _majorButtonGroup.ItemShop.rectTransform().anchoredPosition;
			var currency_pos = _majorButtonGroup.Currency.rectTransform().anchoredPosition;
			// For example, the item button at y -40 and the currency button at y -140 give a gap
			// of -100.
			this.selectMenuMarkGapY = currency_pos.y - item_pos.y;

			SetData();
			_textSpeech.text = BF_Singleton<BaseFrame.BF_Localization>.Instance.GetText("Shop_Npc_Text", BaseFrame.eTextCategory.Shop);
		}

		private void PlayMajorButtonAnimation()
		{
			var item_pos = _majorButtonGroup.ItemShop.rectTransform().anchoredPosition;

			// The mark sits at the item button plus one gap per enum step. With a gap of -100 and
			// a type value of 3, it moves to the item y minus 200 over 0.1 seconds, so the type
			// with value 1 lines up with the item button.
			_majorButtonGroup.SelectMark.DOAnchorPosY(item_pos.y + this.selectMenuMarkGapY * ((int)nowShopType - 1), 0.1f);
		}

		void SetData()
		{
			PlayMajorButtonAnimation();

			switch( nowShopType )
			{
			case ShopType.Item:
				_tabName.text = BF_Localization.Instance.GetText("Shop_Menu_Item", eTextCategory.Shop);
				_itemTab.TabButton.SetActive(nowListType);
				break;
			case ShopType.Currency:
				_tabName.text = BF_Localization.Instance.GetText("Shop_Menu_Currency", eTextCategory.Shop);
				_currencyTab.TabButton.SetActive(nowListType);
				break;
			case ShopType.PartnerItem:
				_tabName.text = BF_Localization.Instance.GetText("Shop_Menu_Partner", eTextCategory.Shop);
				_parentTab.TabButton.SetActive(nowListType);
				break;
			case ShopType.Package:
				_tabName.text = BF_Localization.Instance.GetText("Shop_Menu_Package", eTextCategory.Shop);
				_packageTab.TabButton.SetActive(nowListType);
				break;
			}

			// For the four listed types, exactly one group ends up active.
			_itemTab.GroupObject.SetActive(nowShopType == ShopType.Item);
			_currencyTab.GroupObject.SetActive(nowShopType == ShopType.Currency);
			_parentTab.GroupObject.SetActive(nowShopType == ShopType.PartnerItem);
			_packageTab.GroupObject.SetActive(nowShopType == ShopType.Package);

			RefreshShopList();
		}

		private void RefreshShopList()
		{
			// ListUp prepares the view model's list for this type and tab and returns the row
			// count. Each scroll rect needs that count before it refills cells from index 0.
			var totalCount = _shopViewModel.ListUp(nowShopType, nowListType);

			switch( nowShopType )
			{
			case ShopType.Item:
				_itemTab.ScrollRect.totalCount = totalCount;
				// When the view model reports nothing for this type, the cells are cleared instead
				// of refilled.
				if( _shopViewModel.IsHaveItem() )
				{
					_itemTab.ScrollRect.RefillCells(0);
				}
				else
				{
					_itemTab.ScrollRect.ClearCells();
				}
				break;
			case ShopType.Currency:
				_currencyTab.ScrollRect.totalCount = totalCount;
				if( _shopViewModel.IsHaveCurrency() )
				{
					_currencyTab.ScrollRect.RefillCells(0);
				}
				else
				{
					_currencyTab.ScrollRect.ClearCells();
				}
				break;
			case ShopType.PartnerItem:
				_parentTab.ScrollRect.totalCount = totalCount;
				if( _shopViewModel.IsHavePartner() )
				{
					_parentTab.ScrollRect.RefillCells(0);
				}
				else
				{
					_parentTab.ScrollRect.ClearCells();
				}
				break;
			case ShopType.Package:
				_packageTab.ScrollRect.totalCount = totalCount;
				if( _shopViewModel.IsHavePackage() )
				{
					_packageTab.ScrollRect.RefillCells(0);
				}
				else
				{
					_packageTab.ScrollRect.ClearCells();
				}
				break;
			}
		}

		public void OnBtnSetListType(int _listType)
		{
			// Reselecting the current tab does nothing: no sound plays and nothing is rebuilt.
			if (nowListType == _listType)
				return;

			BF_Sound.Instance.PlayEffect(BaseFrame.BF_Enum.eSound.FX_BT_Tab);
			nowListType = _listType;
			SetData();
		}

		/// <summary>
		/// Unlike the button handlers, this sets both values with no equality check and no sound,
		/// so it always rebuilds.
		/// </summary>
		public void SetShopTypeFromTopInfo(ShopType _shopType, int listType)
		{
			nowShopType = _shopType;
			nowListType = listType;
			SetData();
		}

		public void OnBtnSetShopType(ShopType value)
		{
			if (nowShopType == value)
				return;

			BF_Sound.Instance.PlayEffect(BaseFrame.BF_Enum.eSound.FX_BT_Tab);
			// Changing the type resets the tab to 0, because tab indexes belong to one type's tab
			// group.
			nowListType = 0;
			nowShopType = value;
			SetData();
		}

		public void OnBtnInventory()
		{
			// The shop is popped first. The inventory page is pushed only if no inventory
			// controller is found after that, and its list type is reset to 0 before the push.
			FlowNavigationHelper.Pop(this);

			Inventory_Ui inventoryviewController = FlowNavigationHelper.GetPageViewController<Inventory_Ui>(ePageUi.Inventory_Ui);
			if (inventoryviewController == null)
			{
				BF_DataManager.Instance.selectInventoryListType = 0;
				FlowNavigationHelper.PushPage(ePageUi.Inventory_Ui);
			}
		}

		public override void Hide()
		{
			// Unregistering first stops refresh messages from reaching the hidden screen. The
			// close callback then runs, and the type and tab go back to the item shop at tab 0.
			GameMessenger.Instance.Unregister(this);
			UnityExtension.CallSafe(m_didOk);
			nowShopType = ShopType.Item;
			nowListType = 0;
			BF_UiManager.Instance.topInfo.SetTopMenuTitle(string.Empty);
			base.Hide();
		}

		public void OnBtnPlayerInfo()
		{
			BF_Sound.Instance.PlayUiButtonSound();
		}
	}
}

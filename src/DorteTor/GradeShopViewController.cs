/*
 * Shows the grade shop popup: on Show it reads the shared GradeShopViewModel's item list into a
 * recycling scroll list and starts a countdown label and a refresh-count label. Each row's cell
 * prefab and setup come from the shop type of that row's table entry. Refresh and purchase
 * requests go through the model. When one succeeds, the model replaces its list or marks the
 * bought row sold out, and the view then refills or redraws its cells. Subscriptions opened in
 * Show are held under this view in DisposableManager and released together in Hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using static BaseFrame.BF_Enum;
using DorteTor.Service;
using DorteTor.Service.Param;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace DorteTor
{
	public class GradeShopViewController : PopupViewController
	{
		[SerializeField] LoopScrollRect _scrollRect;
		[SerializeField] RectTransform _scrollContent;

		[SerializeField] Text _remainingTimeLabel;
		[SerializeField] AtlasImage _currencyImage;
		[SerializeField] Text _currencyAmountLabel;
		[SerializeField] Text _refreshCountLabel;

		[SerializeField] Button _refreshButton;
		[SerializeField] Button _blindCloseButton;
		[SerializeField] Button _closeButton;

		GradeShopViewModel _gradeShopVm;
		const string ITEM_SHOP_LIST_UNIT_NAME = "ItemShopListUnit";
		const string PARTNER_SHOP_LIST_UNIT_NAME = "PartnerShopListUnit";
		const string COIN_SHOP_LIST_UNIT_NAME = "CoinShopListUnit";

		/// <summary>
		/// These button and scroll callbacks are wired once and are not registered with
		/// DisposableManager, so they stay alive across Show and Hide.
		/// </summary>
		void Awake()
		{
			_blindCloseButton
				.OnClickAsObservable()
				.Subscribe(_ => FlowNavigationHelper.Pop(this));
			_closeButton
				.OnClickAsObservable()
				.Subscribe(_ => FlowNavigationHelper.Pop(this));
			_refreshButton
				.OnClickAsObservable()
				.Subscribe(_ => OnClickReset());

			_scrollRect.prefabNameFunc = OnPrefabName;
			_scrollRect.initializeCellFunc = OnInitializeCell;
		}

		public override void Show(Parameters parameters)
		{
			base.Show(parameters);

			//튜토리얼 컨텐츠 해금 체크
			BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial( (int)eRelease_Type.GradeShop );

			_gradeShopVm = GameIoc.ViewModel.GetInstance<GradeShopViewModel>();
			// totalCount must be set before RefillCells so the list builds one cell per grade
			// item; an empty list builds no cells.
			_scrollRect.totalCount = _gradeShopVm.GradeItems.Count;
			_scrollRect.RefillCells();

			_currencyImage.spriteName = ResourceHelper.CoinShopSpriteName(_gradeShopVm.CurrencyIndex);
			_currencyAmountLabel.text = _gradeShopVm.CurrencyAmount.ToString();

			UpdateRemainingTime();

			// Every subscription is keyed to this view so Hide can dispose them together; without
			// that, a second Show would stack a second timer and message handler.
			DisposableManager.Add(this, Observable
				.Interval(TimeSpan.FromSeconds(1))
				.Subscribe(_ => UpdateRemainingTime()));
			// Subscribing writes the current count at once and again on each change; with a
			// maximum of 5 and a reset_count of 2, the label would read (3/5).
			DisposableManager.Add(this, _gradeShopVm.RefreshRemainingCount
				.Subscribe(x => _refreshCountLabel.text = string.Format("({0}/{1})", x, BF_Define.GRADE_SHOP_REFRESH_MAX)));
			DisposableManager.Add(this, MessageBroker.Default
				.Receive<PurchaseItemMessage>()
				.Subscribe(OnPurchaseItem));
		}

		public override void Hide()
		{
			base.Hide();
			DisposableManager.Dispose(this);
		}

		void UpdateRemainingTime()
		{
			var nowTime = BF_Util.GetNowDateTime(true);
			// The target is the time the model parsed from the last list or refresh response.
			var lastReset = _gradeShopVm.GetRemainingTime();
			// A wait of a day or more shows all its hours, and a past target gives negative numbers.
			var remaining = lastReset - nowTime;

			// Seconds are dropped: a gap of 1 hour 5 minutes 40 seconds shows 01:05.
			_remainingTimeLabel.text = string.Format("{0:00}:{1:00}", (int)remaining.TotalHours, remaining.Minutes);
		}

		void OnClickReset()
		{
			// The confirm popup receives the model's currency index and amount as the cost; the
			// refresh request is sent only from the did_ok callback.
			var parameters = FlowNavigationHelper.SpawnParam();
			parameters["desc"] = BF_Singleton<BF_Localization>.Instance.GetText("Popup_GradeShop_Reset", eTextCategory.Popup);
			parameters["title"] = BF_Singleton<BF_Localization>.Instance.GetText("Popup_GradeShop_Title", eTextCategory.Popup);
			parameters["ok"] = BF_Singleton<BF_Localization>.Instance.GetText("Common_Ok", eTextCategory.Common);
			parameters["cancel"] = BF_Singleton<BF_Localization>.Instance.GetText("Common_Cancel", eTextCategory.Common);
			parameters["currency_index"] = _gradeShopVm.CurrencyIndex;
			parameters["currency_amount"] = _gradeShopVm.CurrencyAmount;
			parameters["did_ok"] = new Action(OnConfirmConsumption);
			FlowNavigationHelper.PushPopup(ePopupUi.Popup_ConfirmConsumption, parameters);
		}

		void OnConfirmConsumption()
		{
			// On success the count is read again and every cell is rebuilt, because the new list
			// may differ in length and content.
			_gradeShopVm.RequestRefresh().OnSuccessContinueWith(() =>
			{
				_scrollRect.totalCount = _gradeShopVm.GradeItems.Count;
				_scrollRect.RefillCells();
			});
		}

		/// <summary>
		/// 상점 아이템 구매
		/// </summary>
		/// <param name="msg">아이템 Msg</param>
		void OnPurchaseItem(PurchaseItemMessage msg)
		{
			// An item type that maps to none of the three handled shop types sends no request;
			// ItemIndex is sent as grade_shop_idx.
			var vm = GameIoc.ViewModel.GetInstance<GradeShopViewModel>();
			var itemType = ResourceHelper.ItemTypeToShopType((eItemType)msg.ItemType);

			switch (itemType)
			{
				case ShopType.Currency:
					vm.RequestBuyCurrencyItem(msg.ItemKey, msg.ItemIndex).OnSuccessContinueWith(OnBuyComplete);
					break;
				case ShopType.Item:
					vm.RequestBuyItem(msg.ItemKey, msg.ItemIndex).OnSuccessContinueWith(OnBuyComplete);
					break;
				case ShopType.PartnerItem:
					vm.RequestBuyPartnerItem(msg.ItemKey, msg.ItemIndex).OnSuccessContinueWith(OnBuyComplete);
					break;
			}
		}

		/// <summary>
		/// RefreshCells redraws the existing cells without changing the count, which is enough
		/// because a purchase only sets is_soldout on one row.
		/// </summary>
		void OnBuyComplete()
		{
			string text = BF_Singleton<BF_Localization>.Instance.GetText("Common_Success_Buy", eTextCategory.Common);
			BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, text);

			_scrollRect.RefreshCells();
		}

		/// <summary>
		/// The prefab name depends on the table row of the item at this index; -1 and any unmatched
		/// shop type fall back to the item unit.
		/// </summary>
		string OnPrefabName(int index)
		{
			if (index == -1)
			{
				return ITEM_SHOP_LIST_UNIT_NAME;
			}

			var userGradeItem = _gradeShopVm.GradeItems[index];
			switch (GetShopType(userGradeItem.grade_shop_idx))
			{
				case ShopType.Currency:
					return COIN_SHOP_LIST_UNIT_NAME;
				case ShopType.Item:
					return ITEM_SHOP_LIST_UNIT_NAME;
				case ShopType.PartnerItem:
					return PARTNER_SHOP_LIST_UNIT_NAME;
			}

			return ITEM_SHOP_LIST_UNIT_NAME;
		}

		/// <summary>
		/// Must match OnPrefabName, because each shop type's prefab must carry the list unit
		/// component that Setup is called on; -1 gets no setup.
		/// </summary>
		void OnInitializeCell(Transform go, int index)
		{
			if (index == -1)
			{
				return;
			}

			var userGradeItem = _gradeShopVm.GradeItems[index];
			switch (GetShopType(userGradeItem.grade_shop_idx))
			{
				case ShopType.Currency:
					go.GetComponent<CoinShopListUnit>().Setup(userGradeItem);
					break;
				case ShopType.Item:
					go.GetComponent<ItemShopListUnit>().Setup(userGradeItem);
					break;
				case ShopType.PartnerItem:
					go.GetComponent<PartnerShopListUnit>().Setup(userGradeItem);
					break;
			}
		}

		ShopType GetShopType(int gradeShopIndex)
		{
			var gradeShopTable = tb_GradeShop.Manager.GetItemByIndex(gradeShopIndex);
			return ResourceHelper.ItemTypeToShopType((eItemType)gradeShopTable.ItemType);
		}

		/// <summary>
		/// Arrives through MessageBroker.Default while the view is shown; ItemKey is matched
		/// against gs_purchase_key.
		/// </summary>
		public struct PurchaseItemMessage
		{
			public int ItemKey;
			public int ItemIndex;
			public int ItemType; // ItemType
		}
	}

	public class GradeShopViewModel
	{
		public class GradeGroupDesc
		{
			public int Id;
			public int LimitGradeLevel;
		}

		public class GradeShopDesc
		{
			public int CostIndex;
			public int CostAmount;
			public int ItemKey;
			public int ItemType;
			public int ItemIndex;
			public int ItemCount;
		}

		List<UserGradeItem> _gradeItems;
		List<GradeGroupDesc> _gradeGroups;
		DateTime _lastSyncTime;

		public List<UserGradeItem> GradeItems { get { return _gradeItems; } }
		/// <summary>
		/// Each read wraps the same counter in a new read-only property, so subscribers see changes
		/// but cannot set the value.
		/// </summary>
		public ReadOnlyReactiveProperty<int> RefreshRemainingCount { get { return _refreshRemainingCount.ToReadOnlyReactiveProperty(); } }
		public int CurrencyIndex { get; private set; }
		public int CurrencyAmount { get; private set; }

		IntReactiveProperty _refreshRemainingCount;

		public GradeShopViewModel()
		{
			_refreshRemainingCount = new IntReactiveProperty(BF_Define.GRADE_SHOP_REFRESH_MAX);
			_gradeItems = new List<UserGradeItem>();
			_gradeGroups = new List<GradeGroupDesc>();

			// Rows with Index 4 through 7 become groups numbered from 1 in table order, each
			// taking LimitGradeLevel from Field2; rows 4, 5, 6, 7 give Ids 1 to 4.
			_gradeGroups = tb_Definedvalue.Objects.Where(x => 4 <= x.Index && x.Index <= 7)
				.Select((x, idx) => new GradeGroupDesc {
				Id = idx + 1, LimitGradeLevel = x.Field2
			}).ToList();

			// Single needs exactly one row with Index 2, otherwise construction throws; Field1
			// gives the currency index and Field2 the amount shown as the refresh cost.
			var currencyItemType = tb_Definedvalue.Objects.Single(x => x.Index == 2);
			CurrencyIndex = currencyItemType.Field1;
			CurrencyAmount = currencyItemType.Field2;
		}

		public WaitForResponse RequestList()
		{
			var service = ReadGradeItemService.Spawn();
			return service.Request().OnSuccess((res) =>
			{
				// The list is cleared and refilled in place, so the reference handed out by
				// GradeItems keeps showing current items.
				_gradeItems.Clear();
				_gradeItems.AddRange(res.user_grade_item_list);

				_lastSyncTime = BF_Util.GetDateTimeCheck(res.time);
				_refreshRemainingCount.Value = BF_Define.GRADE_SHOP_REFRESH_MAX - res.reset_count;
			});
		}

		public WaitForResponse RequestRefresh()
		{
			var service = GradeShopRefreshService.Spawn();
			return service.Request().OnSuccess((res) =>
				{
					GameIoc.PlayerViewModel.UpdatePlayer(res.player);

					_gradeItems.Clear();
					_gradeItems.AddRange(res.user_grade_item_list);

					_lastSyncTime = BF_Util.GetDateTimeCheck(res.time);
					_refreshRemainingCount.Value = BF_Define.GRADE_SHOP_REFRESH_MAX - res.reset_count;
				});
		}

		public WaitForResponse RequestBuyCurrencyItem(int itemKey, int itemIndex)
		{
			var service = BuyGradeCurrencyItemService.Spawn();
			service.Context.gs_purchase_key = itemKey;
			service.Context.grade_shop_idx = itemIndex;
			return service.Request().OnSuccess((res) =>
				{
					GameIoc.PlayerViewModel.UpdatePlayer(res.player);
					// Single needs exactly one loaded item with this purchase key; it is marked
					// sold out in place, and the view's RefreshCells then shows it.
					var item = _gradeItems.Single(x => x.gs_purchase_key == itemKey);
					item.is_soldout = true;
				});
		}

		public WaitForResponse RequestBuyItem(int itemKey, int itemIndex)
		{
			var service = BuyGradeItemService.Spawn();
			service.Context.gs_purchase_key = itemKey;
			service.Context.grade_shop_idx = itemIndex;
			return service.Request().OnSuccess((res) =>
				{
					GameIoc.PlayerViewModel.UpdatePlayer(res.player);
					var item = _gradeItems.Single(x => x.gs_purchase_key == itemKey);
					item.is_soldout = true;
				});
		}

		public WaitForResponse RequestBuyPartnerItem(int itemKey, int itemIndex)
		{
			var service = BuyGradePartnerItemService.Spawn();
			service.Context.gs_purchase_key = itemKey;
			service.Context.grade_shop_idx = itemIndex;
			return service.Request().OnSuccess((res) =>
				{
					GameIoc.PlayerViewModel.UpdatePlayer(res.player);
					var item = _gradeItems.Single(x => x.gs_purchase_key == itemKey);
					item.is_soldout = true;
				});
		}

		public int GetGradeGroupId(int gradeLevel)
		{
			return _gradeGroups.SingleOrDefault(x => gradeLevel <= x.LimitGradeLevel).Id;
		}

		public GradeGroupDesc GetGradeGroupDesc(int gradeGroupId)
		{
			return _gradeGroups.SingleOrDefault(x => gradeGroupId == x.Id);
		}

		/// <summary>
		/// True when the user's level reaches the group's limit: limit 10 with level 12 gives true,
		/// with level 9 false.
		/// </summary>
		public bool IsUseableGradeGroup(int gradeGroupId, int userGradeLevel)
		{
			// This matches the group with the given Id.
			var groupDesc = _gradeGroups.SingleOrDefault(x => gradeGroupId == x.Id);
			return groupDesc.LimitGradeLevel <= userGradeLevel;
		}

		public DateTime GetRemainingTime()
		{
			return _lastSyncTime;
		}
	}

}

/*
 * Runs the shop screen. On Show it reads the shop and tab selection from the parameters. When
 * shown as a popup it first fetches shop info in a coroutine; otherwise it goes straight to Init
 * and SetData. SetData rebuilds the shop-category toggles, and ShopCategoryToggleEvent sets the
 * banner and rebuilds the tab toggles. TabCategoryToggleVc.OnToggle reports a switched-on tab to
 * TabCategoryToggleEvent, which fills the product scroll list and the limited-sale countdown. Hide
 * unregisters the refresh message, clears both toggle lists, runs the did_ok callback and resets
 * the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DorteTor
{
	public partial class ShopViewController : ViewController
	{
		[SerializeField]
		private ToggleGroup _shopCateTg;

		/// <summary>
		/// Parent of the shop-category toggles. Child i is the toggle for list entry i, and
		/// GetChild calls in this class depend on that match.
		/// </summary>
		[SerializeField]
		private RectTransform _shopCateContent;

		/// <summary>
		/// Template cloned once per shop category; each clone is activated after parenting.
		/// </summary>
		[SerializeField]
		private GameObject _shopCateUnit;

		[SerializeField]
		private Text _shopName;

		[SerializeField]
		private Text _limitTime;

		[SerializeField]
		private Image _shopCateImg;

		[SerializeField]
		private ToggleGroup _tabCateTg;

		[SerializeField]
		private RectTransform _tabCateContent;

		[SerializeField]
		private GameObject _tabCateUnit;

		[SerializeField]
		private LoopHorizontalScrollRect _itemScrollRect;

		[SerializeField]
		private Dropdown _dropDown;

		[SerializeField]
		private Button _cautionBtn;

		[SerializeField]
		private GameObject _cancelPaymentObj;

		/// <summary>
		/// Callback taken from the "did_ok" parameter and invoked from Hide.
		/// </summary>
		private Action _didOk;

		private ShopViewModel _shopViewModel;

		/// <summary>
		/// Holds a tb_ShopCategory Index when set from parameters or SetShopTypeFromTopInfo.
		/// SetShopCategoryUnit turns it into a position in the category list unless _isRefresh is
		/// set.
		/// </summary>
		private int _nowShopIndex;

		private int _nowTabIndex;

		private Vector3 ray;

		private Vector3 hitInfo;

		/// <summary>
		/// True when the stored indexes are already list positions, so the Index-to-position lookup
		/// is skipped.
		/// </summary>
		private bool _isRefresh;

		private void Awake()
		{
			// The scroll rect calls OnInitializeItemCell for each cell it fills.
			_itemScrollRect.initializeCellFunc = OnInitializeItemCell;
			_cautionBtn.onClick.AddListener(Button_OpendetailCaution);
		}

		public override void OnForeground(string closedName)
		{
			base.OnForeground(closedName);
			SetUiTitle();
		}

		private void SetUiTitle()
		{
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(BF_Singleton<BF_Localization>.Instance.GetText("Common_Shop"));
		}

		private void SetUiSound(bool _onOff)
		{
			// Music is touched only in the InGame scene. Both showing and hiding stop the current
			// track, and showing then plays the selected partner's theme.
			if (SceneManager.GetActiveScene().name == eScene.InGame.ToString())
			{
				BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();
				if (_onOff)
				{
					BF_Singleton<BF_Sound>.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
				}
			}
		}

		public override void Show(Parameters parameters)
		{
			base.Show(parameters);
			// A default of 0 is used as position 0 directly, because the lookup in
			// SetShopCategoryUnit runs only for non-zero values.
			_nowShopIndex = parameters.GetValueOrDefault("shop_type", 0);
			_nowTabIndex = parameters.GetValueOrDefault("tab_type", 0);
			_didOk = parameters.GetValueOrDefault("did_ok", (Action)null);
			// As a popup, shop info must arrive from the server before anything is built.
			bool valueOrDefault = parameters.GetValueOrDefault("IsPopup", false);
			if (valueOrDefault)
			{
				StartCoroutine(RequestShopInfo());
			}
			else
			{
				Init();
				SetData();
			}
		}

		private void Init()
		{
			SetUiTitle();
			SetUiSound(_onOff: true);
			ClearShopCategoryList();
			ClearTabCategoryList();
			_shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();
			// Paired with Unregister in Hide, so each Show/Hide cycle registers once.
			GameMessenger.Instance.Register<RefreshShopMessage>(this, delegate
			{
				RefreshShopList();
			});
			base.transform.localScale = Vector3.one;
			base.transform.localPosition = Vector3.zero;
			_shopViewModel.Initialize();
		}

		private void SetData()
		{
			_isRefresh = false;
			SetShopCategoryUnit();
		}

		private void SetShopCategoryUnit()
		{
			ClearShopCategoryList();
			List<tb_ShopCategory> ShopCategoryList = _shopViewModel.GetShopCategoryList();
			// Turns an Index into a position. For example, shop_type 3 with category Indexes [1,
			// 3, 5] gives position 1.
			if (_nowShopIndex != 0 && !_isRefresh)
			{
				int num = ShopCategoryList.FindIndex((tb_ShopCategory x) => x.Index == _nowShopIndex);
				_nowShopIndex = num;
			}
			// With no categories no toggle is built and nothing is selected.
			if (ShopCategoryList.Count == 0)
			{
				return;
			}
			for (int i = 0; i < ShopCategoryList.Count; i++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(_shopCateUnit);
				gameObject.transform.SetParentLocalReset(_shopCateContent.transform);
				gameObject.SetActive(true);
				gameObject.GetComponent<ShopCategoryToggleVc>().SetInfo(i, this, ShopCategoryList[i].Index);
				// Each new toggle starts off, so only the one chosen below ends up on.
				_shopCateContent.GetChild(i).GetComponent<ShopCategoryToggleVc>().SetToggle(active: false);
			}
			_shopCateContent.GetChild(_nowShopIndex).GetComponent<ShopCategoryToggleVc>().SetToggle(active: true);
		}

		public void ShopCategoryToggleEvent(int index)
		{
			// Switching to another shop, or a negative tab from a failed FindIndex, restarts at
			// the first tab. Re-selecting the same shop keeps the current tab.
			if (index != _nowShopIndex || _nowTabIndex < 0)
			{
				_nowTabIndex = 0;
			}
			_nowShopIndex = index;
			// The text key uses the category's table Index stored on the toggle, not its list
			// position.
			_shopName.text = BF_Singleton<BF_Localization>.Instance.GetText($"Shop_Category_{_shopCateContent.GetChild(_nowShopIndex).GetComponent<ShopCategoryToggleVc>().CateIndex}", eTextCategory.Shop);
			int shopCategoryIndex = _shopViewModel.GetShopCategoryIndex(_nowShopIndex);
			_shopCateImg.gameObject.SetActive(value: true);
			_shopCateImg.sprite = Resources.Load<Sprite>($"Texture/shop/img_banner_{shopCategoryIndex}");
			SetTapCategoryUnit();
		}

		private void SetTapCategoryUnit()
		{
			ClearTabCategoryList();
			List<tb_TapCategory> TabCategoryList = _shopViewModel.GetTabCategoryList(_nowShopIndex);
			// Same Index-to-position conversion as for shop categories, applied to the tabs of the
			// current shop.
			if (_nowTabIndex != 0 && !_isRefresh)
			{
				int num = TabCategoryList.FindIndex((tb_TapCategory x) => x.Index == _nowTabIndex);
				_nowTabIndex = num;
			}
			if (TabCategoryList.Count == 0)
			{
				return;
			}
			for (int i = 0; i < TabCategoryList.Count; i++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(_tabCateUnit);
				gameObject.transform.SetParentLocalReset(_tabCateContent.transform);
				gameObject.SetActive(true);
				gameObject.GetComponent<TabCategoryToggleVc>().SetInfo(i, this, TabCategoryList[i].Index);
				_tabCateContent.GetChild(i).GetComponent<TabCategoryToggleVc>().SetToggle(active: false);
			}
			_tabCateContent.GetChild(_nowTabIndex).GetComponent<TabCategoryToggleVc>().SetToggle(active: true);
		}

		public void TabCategoryToggleEvent(int index)
		{
			_nowTabIndex = index;
			// Clears the cells, sets the count for this shop and tab, then refills so each cell
			// index is initialised again.
			_itemScrollRect.ClearCells();
			_itemScrollRect.totalCount = _shopViewModel.GetShopProductCnt(_nowShopIndex, _nowTabIndex);
			_itemScrollRect.RefillCells();
			// The countdown targets the latest end date among limited-sale events whose id is also
			// one of this tab's event products. For example, matches ending in 2 and 5 days give 5
			// days.
			List<DorteTor.Service.Param.Event> LimitSaleTime = _shopViewModel.GetLimitSaleTime();
			List<string> EventProduct = _shopViewModel.GetEventProduct(_nowTabIndex);
			DateTime now = new DateTime(2000, 1, 1);
			List<string> list = new List<string>();
			foreach (DorteTor.Service.Param.Event i in LimitSaleTime)
			{
				// Find yields null when the event is not one of this tab's products.
				string productEventId = EventProduct.Find((string x) => x == i.event_id);
				if (productEventId != null)
				{
					list.Add(productEventId);
				}
			}
			// With no matching event the year 2000 is used, which is in the past, so the label
			// ends up empty.
			now = ((list.Count == 0) ? new DateTime(2000, 1, 1) : list.Max((string z) => LimitSaleTime.Find((DorteTor.Service.Param.Event k) => k.event_id == z).event_end_date.GetDateTimeCheck()));
			DateTime nowDateTime = BF_Time.GetNowDateTime();
			TimeSpan timeSpan = now - nowDateTime;
			// An end time already reached shows no countdown.
			if (timeSpan.TotalSeconds <= 0.0)
			{
				_limitTime.text = string.Empty;
			}
			else
			{
				int days = timeSpan.Days;
				int hours = timeSpan.Hours;
				// Under one day it shows hours and minutes (0d 5h 30m gives 5 and 30); otherwise
				// it shows days and hours.
				if (days == 0)
				{
					int minutes = timeSpan.Minutes;
					_limitTime.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_End_Time", eTextCategory.Ranking), hours, minutes);
				}
				else
				{
					_limitTime.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_End_DayTime", eTextCategory.Ranking), days, hours);
				}
			}
			int tabIndex = _shopViewModel.GetTabIndex(_nowTabIndex);
			// The payment-cancel notice is shown only for these four tab ids, and only when the
			// language is Korean.
			if (tabIndex == 1 || tabIndex == 2 || tabIndex == 15 || tabIndex == 16)
			{
				if (BF_Singleton<BF_Localization>.Instance.GetCurrentLanguage() == "Korean")
				{
					_cancelPaymentObj.SetActive(value: true);
				}
				else
				{
					_cancelPaymentObj.SetActive(value: false);
				}
			}
			else
			{
				_cancelPaymentObj.SetActive(value: false);
			}
		}

		private void OnInitializeItemCell(Transform go, int idx)
		{
			// idx counts cells from 0 up to the totalCount set in TabCategoryToggleEvent.
			ItemUIDesc itemProductByIndex = _shopViewModel.GetItemProductByIndex(idx);
			ItemShopListUnit component = go.GetComponent<ItemShopListUnit>();
			component.Setup(itemProductByIndex.ProductList, itemProductByIndex.ItemList, itemProductByIndex.PartnerItemList);
		}

		private void RefreshShopList()
		{
			// Rebuilds with the current positions kept as they are, skipping Index lookup.
			_isRefresh = true;
			SetShopCategoryUnit();
		}

		private void ClearShopCategoryList()
		{
			// Children are copied first because destroying them changes childCount and indices.
			// DestroyImmediate empties the parent at once, so toggles instantiated straight after
			// start at child 0.
			List<Transform> list = new List<Transform>(_shopCateContent.childCount);
			for (int i = 0; i < _shopCateContent.childCount; i++)
			{
				list.Add(_shopCateContent.GetChild(i));
			}
			foreach (Transform item in list)
			{
				UnityEngine.Object.DestroyImmediate(item.gameObject);
			}
		}

		private void ClearTabCategoryList()
		{
			List<Transform> list = new List<Transform>(_tabCateContent.childCount);
			for (int i = 0; i < _tabCateContent.childCount; i++)
			{
				list.Add(_tabCateContent.GetChild(i));
			}
			foreach (Transform item in list)
			{
				UnityEngine.Object.DestroyImmediate(item.gameObject);
			}
		}

		public void OnBtnInventory()
		{
			// Pops the shop, then pushes the inventory with list type 0 only if it is not already
			// open.
			FlowNavigationHelper.Pop(this);
			Inventory_Ui pageViewController = FlowNavigationHelper.GetPageViewController<Inventory_Ui>(ePageUi.Inventory_Ui);
			if (pageViewController == null)
			{
				BF_Singleton<BF_DataManager>.Instance.selectInventoryListType = 0;
				FlowNavigationHelper.PushPage(ePageUi.Inventory_Ui);
			}
		}

		public void SetShopTypeFromTopInfo(ShopType _shopType, int listType)
		{
			// The ShopType value and listType are treated as table Indexes and converted to
			// positions by SetData, since it clears _isRefresh.
			_nowShopIndex = (int)_shopType;
			_nowTabIndex = listType;
			SetData();
		}

		private IEnumerator RequestShopInfo()
		{
			WaitForResponse waitFor = GameIoc.ViewModel.GetInstance<ShopViewModel>().RequestShopInfo();
			yield return waitFor;
			// On failure nothing is built.
			if (waitFor.IsSuccess())
			{
				Init();
				SetData();
			}
		}

		public override void Hide()
		{
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(string.Empty);
			SetUiSound(_onOff: false);
			ClearShopCategoryList();
			ClearTabCategoryList();
			GameMessenger.Instance.Unregister(this);
			_didOk.CallSafe();
			// Cleared so the next Show starts from its own parameters.
			_nowShopIndex = 0;
			_nowTabIndex = 0;
			base.Hide();
		}

		public void Button_OpendetailCaution()
		{
			// Opens a fixed web page in the external browser.
			string url = "http://www.gamepublisher.example/refundkr.html";
			Application.OpenURL(url);
		}
	}
}

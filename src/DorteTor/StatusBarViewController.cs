/*
 * Drives the top status bar: level, experience gauge, three animated currency counters, hook count
 * with a recharge countdown, and grade badge. BindingReactive subscribes each label to its
 * reactive source. Several sources share one refresh method, so a change to either a value or its
 * maximum redraws the same widgets. Currency changes go through SetAnimatingNumber, which keeps at
 * most one counting coroutine per label. Hook refreshes start a one-second UniRx timer that counts
 * down the shared recharge time in the player view model and adds a hook when it runs out;
 * OnDestroy disposes that timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using BaseFrame;
using System;
using System.Collections;
using System.Collections.Generic;
using DorteTor.Service;

using UniRx;

using DorteTor.Data;

using static BaseFrame.BF_Enum;

namespace DorteTor
{
	public class StatusBarViewController : MonoBehaviour
	{
		[SerializeField]
		private Text _playerLevelLabel;
		[SerializeField]
		private Image _expGaugeImage;
		[SerializeField]
		private Text _expLabel;

		[SerializeField]
		private Text _pearlLabel;
		[SerializeField]
		private Button _pearlButtn;

		[SerializeField]
		private Text _coinLabel;
		[SerializeField]
		private Button _coinButtn;

		[SerializeField]
		private Text _coralLabel;
		[SerializeField]
		private Button _coralButtn;

		[SerializeField]
		private Text _hookMeLabel;
		[SerializeField]
		private Text _hookLimitLabel;
		[SerializeField]
		private Text _hookTimeLabel;
		[SerializeField]
		private Button _hookButtn;

		[SerializeField]
		private Text _vipLevelLabel;
		[SerializeField]
		private RawImage _vipImage;
		[SerializeField]
		private Button _vipButton;

		/// <summary>
		/// Last value shown for each currency, used as the start point of the next count animation.
		/// </summary>
		int _previousCoral;
		int _previousCoin;
		int _previousPearl;

		/// <summary>
		/// Holds one running count coroutine per label, so a new value stops the old animation
		/// instead of letting two coroutines write the same text.
		/// </summary>
		readonly Dictionary<Text, Coroutine> _numberCoroutines = new Dictionary<Text, Coroutine>();

		private void OnDestroy()
		{
			_disposableHookCharge.DisposeSafe();
		}

		private void Start()
		{
			_hookButtn.onClick.AddListener(() =>
			{
				GotoShop(eConsumeItem.Hook);
			});
			_coinButtn.onClick.AddListener(() =>
			{
				GotoShop(eConsumeItem.Coin);
			});
			_coralButtn.onClick.AddListener(() =>
			{
				GotoShop(eConsumeItem.Coral);
			});
			_pearlButtn.onClick.AddListener(() =>
			{
				GotoShop(eConsumeItem.Pearl);
			});

			_vipButton.onClick.AddListener(OnBtnVip);
		}
		System.DateTime suspendTime;
		/// <summary>
		/// Items without a case leave tabType at 0.
		/// </summary>
		void GotoShop(eConsumeItem _itemType)
		{
			BF_Sound.Instance.PlayUiButtonSound();
			int tabType = 0;
			switch (_itemType)
			{
				case eConsumeItem.Pearl:
					tabType = (int)eCurrencyShopListType.Pearl;
					break;

				case eConsumeItem.Hook:
					tabType = (int)eCurrencyShopListType.Hook;
					break;

				case eConsumeItem.Coin:
					tabType = (int)eCurrencyShopListType.Coin;
					break;

				case eConsumeItem.Coral:
					tabType = (int)eCurrencyShopListType.Coral;
					break;
			}

			// If the shop page already exists, only its tab is switched. Otherwise shop info is
			// fetched first, and the page is pushed only if that request succeeds.
			var pageViewController = FlowNavigationHelper.GetPageViewController<ShopViewController>(ePageUi.Shop_Ui);
			if (null == pageViewController)
			{
				var param = FlowNavigationHelper.SpawnParam();
				param["shop_type"] = ShopType.Currency;
				param["tab_type"] = tabType;
				StartCoroutine(RequestShopInfo(param));
			}
			else
			{
				pageViewController.SetShopTypeFromTopInfo(ShopType.Currency, tabType);
			}
		}

		public void BindingReactive()
		{
			// Subscriptions this controller already owns are dropped first, so calling
			// BindingReactive again does not stack duplicates.
			DisposableManager.Dispose(this);

			DisposableManager.Add(this, BF_DataManager.Instance.playerData.PlayerLevel.SubscribeToText(_playerLevelLabel));
			DisposableManager.Add(this, GameIoc.PlayerViewModel.GetConsumeItemReactive(eConsumeItem.Pearl)
				.Subscribe(value => {
					SetAnimatingNumber(_pearlLabel, value, ref _previousPearl);
				}));
			DisposableManager.Add(this, GameIoc.PlayerViewModel.GetConsumeItemReactive(eConsumeItem.Coin)
				.Subscribe(value => {
					SetAnimatingNumber(_coinLabel, value, ref _previousCoin);
				}));
			DisposableManager.Add(this, GameIoc.PlayerViewModel.GetConsumeItemReactive(eConsumeItem.Coral)
				.Subscribe(value => {
					SetAnimatingNumber(_coralLabel, value, ref _previousCoral);
				}));
			// Both the hook count and the hook maximum trigger RefreshHook, which also restarts
			// the recharge timer.
			DisposableManager.Add(this, GameIoc.PlayerViewModel.GetConsumeItemReactive(eConsumeItem.Hook)
				.Subscribe(_ => {
					RefreshHook();
				}));
			DisposableManager.Add(this, GameIoc.PlayerViewModel.MaxHook
				.Subscribe(_ => {
					RefreshHook();
				}));
			DisposableManager.Add(this, BF_DataManager.Instance.playerData.PlayerExp
				.Subscribe(_ => {
					RefreshPlayerExp();
				}));
			DisposableManager.Add(this, BF_DataManager.Instance.playerData.PlayerMaxExp
				.Subscribe(_ => {
					RefreshPlayerExp();
				}));

			DisposableManager.Add(this, GameIoc.ViewModel.GetInstance<MyProfileViewModel>().Level
				.Subscribe(RefreshVip));
		}

		void SetAnimatingNumber(Text target, int amount, ref int previousAmount)
		{
			// Coroutines cannot start on an inactive object, so the value is written at once.
			if(!gameObject.activeInHierarchy)
            {
				target.text = amount.ToString();
				previousAmount = amount;
				return;
            }

			Coroutine running;
			if (_numberCoroutines.TryGetValue(target, out running) && running != null)
				StopCoroutine(running);
			_numberCoroutines[target] = StartCoroutine(CoAnimatingNumber(target, previousAmount, amount - previousAmount));

			// Updated before the animation ends, so the next change animates from the new target
			// rather than from a half-counted value.
			previousAmount = amount;
		}

		IEnumerator CoAnimatingNumber(Text target, int original, int variation)
		{
			// A zero total shows 0 at once without animating.
			if (original + variation == 0)
			{
				target.text = 0.ToString();
				yield break;
			}

			// Only increases above 60 animate. Smaller increases and all decreases jump straight
			// to the final value below.
			if (variation > 60)
			{
				float elapsedTime = 0f;
				// delta is the whole change per second, so the count runs for about one second;
				// adding 120 at 60 frames per second adds about 2 per frame.
				float delta = variation / 1f;

				int computeVar = original;

				while (elapsedTime < 1f)
				{
					computeVar = (int)(computeVar + delta * Time.deltaTime);
					target.text = computeVar.ToString();
					elapsedTime += Time.deltaTime;
					yield return null;
				}
			}

			// Always ends on the exact total, whatever the frame steps added up to.
			target.text = (original + variation).ToString();

			yield return null;
		}

		void RefreshPlayerExp()
		{
			var max = BF_DataManager.Instance.playerData.PlayerMaxExp.Value;
			var exp = BF_DataManager.Instance.playerData.GetNowPlayerExp();

			// A zero maximum leaves the gauge unchanged instead of dividing by zero.
			if (max == 0)
			{
				return;
			}

			// E.g. 250 of 1000 fills a quarter of the gauge and shows 25.0%.
			var percent = (float)exp / (float)max;
			_expGaugeImage.fillAmount = percent;
			_expLabel.text = string.Format("{0:F1}%", percent * 100);
		}

		void RefreshVip(int userGradeLevel)
		{
			var grade = tb_UserGradeLevel.Manager.GetItemByGradeLevel(userGradeLevel);
			_vipLevelLabel.text = grade.GetUserGradeNumber();

			var myProfileViewModel = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
			var gradeIndex = myProfileViewModel.GetUserGradeTitleIndex();

			_vipImage.texture = MyProfileViewModel.GetGradeTextThumbnail(gradeIndex);
		}

		public void RefreshHook()
		{
			_hookMeLabel.text = GameIoc.PlayerViewModel.GetHook().ToString();
			_hookLimitLabel.text = string.Format("/{0}", GameIoc.PlayerViewModel.MaxHook.Value);

			TryHookAutoCharge();
		}

		void SetHookChargeTime(int remainTime)
		{
			// Remaining seconds are shown as minutes and two-digit seconds, so 125 gives 2:05. At
			// the hook maximum the label shows MAX instead.
			_hookTimeLabel.text =
				GameIoc.PlayerViewModel.IsMaxHook() ? "MAX" : string.Format("{0}:{1:D2}", remainTime / 60, remainTime % 60);
		}

		private void OnBtnVip()
		{
			BF_Sound.Instance.PlayUiButtonSound();
			FlowNavigationHelper.PushPopup(ePopupUi.Popup_MyProfile, null);
		}

		IEnumerator RequestShopInfo(Parameters param)
		{
			var waitFor = GameIoc.ViewModel.GetInstance<ShopViewModel>().RequestShopInfo();
			yield return waitFor;

			if (waitFor.IsSuccess())
			{
				FlowNavigationHelper.PushPage(ePageUi.Shop_Ui, param, null);
			}
		}

		IDisposable _disposableHookCharge;

		int _hookChargeDeltaTime;

		void TryHookAutoCharge()
		{
			// At the maximum the label shows MAX and no new timer is started.
			if (GameIoc.PlayerViewModel.IsMaxHook())
			{
				SetHookChargeTime(0);
				return;
			}

			_hookChargeDeltaTime = GameIoc.PlayerViewModel.hookChargeRemainTime;
			SetHookChargeTime(_hookChargeDeltaTime);

			// Any earlier timer is disposed, so only one ticks each second.
			_disposableHookCharge.DisposeSafe();
			_disposableHookCharge = Observable.Interval(TimeSpan.FromSeconds(1))
				.Subscribe(_ => {
					UpdateHookCharge();
				});
		}

		void UpdateHookCharge()
		{
			_hookChargeDeltaTime--;
			// Both the local copy and the view model's shared counter tick down, so the remaining
			// time is kept in the view model as well.
			GameIoc.PlayerViewModel.hookChargeRemainTime--;

			SetHookChargeTime(_hookChargeDeltaTime);


			// When the countdown ends, the shared counter resets to one below HOOK_CHARGE_TIME and
			// the timer stops. One hook is then added unless the count is already at the maximum.
			if (_hookChargeDeltaTime < 1)
			{
				GameIoc.PlayerViewModel.hookChargeRemainTime = BF_Define.HOOK_CHARGE_TIME - 1;

				_disposableHookCharge.DisposeSafe();

				if (!GameIoc.PlayerViewModel.IsMaxHook())
				{
					GameIoc.PlayerViewModel.AddHook(1);
				}
			}
		}
	}
}

/*
 * Detail panel for one owned fish in a tank. Show takes the fish, its slot list unit and its tank,
 * fades the panel in, and spawns the fish model through the scroll controller. It then fills the
 * name, rarity, price and growth fields and starts watch mode on the model. While the panel is
 * shown, FixedUpdate advances the slot unit's growth timer and refreshes the price, bar and
 * remaining time once per second. The sell, move and lock buttons go through popups or a server
 * request and report success as MessageBroker messages, and Hide reverses Show. Setup hides the
 * panel and sets up the scroll controller.
 */
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using DorteTor.Service;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class FishTank_FishDetailViewController : MonoBehaviour
	{
		[SerializeField]
		private CanvasGroup _canvasGroup;
		[SerializeField]
		private Button _sellButton;
		[SerializeField]
		private Button _changeFishTankButton;
		[SerializeField]
		private Button _lockButton;
		[SerializeField]
		private Image _iconLockImage;
		[SerializeField]
		private Image _iconUnlockImage;
		[SerializeField]
		private GameObject _bossMark;
		[SerializeField]
		private GameObject _predatorMark;
		[SerializeField]
		private Text _fishNameLabel;
		[SerializeField]
		private Text _maxGrowthPriceLabel;
		[SerializeField]
		private Text _remainTimeLabel;
		[SerializeField]
		private AtlasImage _nowGrowthPriceImage;
		[SerializeField]
		private Text _nowGrowthPriceLabel;
		[SerializeField]
		private Slider _fishGrowthBar;
		[SerializeField]
		private GameObject _fishCoinInfoObject;
		[SerializeField]
		private GameObject[] _fishRarityObjects;

		[SerializeField]
		private Transform _fishParent;

		[SerializeField]
		private WatchModeViewController _watchModeVc;
		[SerializeField]
		private FishTank_FishScrollViewController _fishScrollVc;

		/// <summary>
		/// Set by Show and passed to the move popup.
		/// </summary>
		private FishTankInfo _fishTankInfo;
		/// <summary>
		/// The fish currently displayed. The growth refresh, the lock and sell buttons, and the
		/// button state all read it.
		/// </summary>
		private HaveFishInfo _haveFishInfo;
		/// <summary>
		/// Non-null once Show has run; until then FixedUpdate does nothing.
		/// </summary>
		private FishTankSlotListUnit _slotListUnit;
		private FishTankViewModel _fishTankViewModel;

		/// <summary>
		/// Published with IsBusy true when Hide starts and with false once its fade-out completes.
		/// </summary>
		public struct HideBusyMessage
		{
			public bool IsBusy;
		}

		public struct SellFishMessage
		{
			public eFishTankSellType SellType;
			public FishSaleProceeds[] SaleProceedsList;
			public int Amount;
		}

		private void Start()
		{
			_lockButton.onClick.AddListener(OnBtnLock);
			_sellButton.onClick.AddListener(OnBtnSellFish);
			_changeFishTankButton.onClick.AddListener(OnBtnChangeFishTank);
		}

		#region GrowthUpdate

		private void FixedUpdate()
		{
			if(_slotListUnit == null)
				return;
			// No timer runs while growth is disabled or already at its maximum.
			if( _slotListUnit.enableGrowth && !_slotListUnit.isMaxGrowth )				
			{
				_slotListUnit.flowTime += Time.fixedDeltaTime;
				if( _slotListUnit.flowTime >= 1 )
				{
					// Subtracting one instead of resetting keeps the overshoot, so 1.02 becomes
					// 0.02 and the ticks stay on whole seconds of fixed time.
					_slotListUnit.flowTime--;
					
					_slotListUnit.CheckGrowth();

					SetGrowthFishInfo(_haveFishInfo);
				}
			}
		}

		#endregion

		public void ShowFish(bool isShow)
		{
			_fishParent.gameObject.SetActive(isShow);
		}

		public void Setup()
		{
			_fishParent.gameObject.SetActive(false);
			gameObject.SetActive(false);
			_fishScrollVc.Setup();
		}
		
		public void Show(HaveFishInfo fishInfo, FishTankSlotListUnit slotListUnit, FishTankInfo fishTankInfo)
		{
			// Turns off fish touch handling while the panel is open; Hide publishes Enable true
			// again.
			MessageBroker.Default.Publish(new FishTank_FishTouchEvent.TouchMessage{Enable = false});
			_fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
			_slotListUnit = slotListUnit;
			_fishTankInfo = fishTankInfo;
			// On the first open the panel starts fully transparent with raycasts off and fades in
			// over 0.2 s. If it is already open, the model is swapped by leaving the current fish
			// and entering the new one, with no fade.
			if (gameObject.activeSelf == false)
			{
				_canvasGroup.alpha = 0;
				_canvasGroup.blocksRaycasts = false;
				gameObject.SetActive(true);
				_canvasGroup.DOFade(1, 0.2f).OnComplete(()=>
				{
					_canvasGroup.blocksRaycasts = true;
				});
				_fishParent.gameObject.SetActive(true);
				_fishScrollVc.EnterFish(fishInfo.fishIndex);
				ShowFish(fishInfo);
			}
			else
			{
				_canvasGroup.blocksRaycasts = false;
				_fishScrollVc.ExitFish();
				_fishScrollVc.EnterFish(fishInfo.fishIndex);
				ShowFish(fishInfo);
			}
			// Shows the back text in the top bar; Hide hides it again.
			BF_UiManager.Instance.topInfo.SetVisibleBackText(true);
		}

		private void ShowFish(HaveFishInfo fishInfo)
		{
			_canvasGroup.blocksRaycasts = true;
			_haveFishInfo = fishInfo;
			var fishTable = tb_Fish.Manager.GetItemByIndex(_haveFishInfo.fishIndex);
			
			// Needs _haveFishInfo, assigned just above, because the button state reads its lock
			// flag.
			SetLockSelectFish(_haveFishInfo.isLock);

			_bossMark.SetActive( fishTable.IsBoss() );
			_predatorMark.SetActive( fishTable.IsPredator() );
			// Turns on the first Rarity marks and hides the rest; for example, Rarity 3 turns on
			// indices 0 to 2.
			for(var i = 0; i < _fishRarityObjects.Length; i++)
			{
				_fishRarityObjects[i].SetActive( i < fishTable.Rarity );
			}
			_fishNameLabel.text = fishTable.GetName();
			var fishMaxPrice = GameIoc.ViewModel.GetInstance<FishTankViewModel>()
				.GetFishMaxGrowthCurrencyPrice( _haveFishInfo.fishIndex, _haveFishInfo.maxGrowthCoin );
			_maxGrowthPriceLabel.text = $"{fishMaxPrice}";

			SetGrowthFishInfo(_haveFishInfo);

			var rect = gameObject.transform as RectTransform;
			var uiCamera = rect.GetCanvas().worldCamera;
			// Watch mode takes the canvas's camera along with the scroll controller's model
			// transform and collider, which comes after EnterFish has run for this fish.
			_watchModeVc.StartMode(uiCamera, _fishScrollVc.RotateTransform, _fishScrollVc.GetFishCollider());
		}

		public void Hide()
		{
			MessageBroker.Default.Publish(new FishTank_FishTouchEvent.TouchMessage{Enable = true});
			// Marks the panel busy until the fade below completes.
			MessageBroker.Default.Publish(new HideBusyMessage
			{
				IsBusy = true
			});
			_fishScrollVc.DestroyFish();
			_fishParent.gameObject.SetActive(false);
			_canvasGroup.DOFade(0, 0.2f).OnComplete(() =>
			{
				_canvasGroup.blocksRaycasts = false;
				gameObject.SetActive(false);	
				MessageBroker.Default.Publish(new HideBusyMessage
				{
					IsBusy = false
				});
			});	
			// Watch mode ends right away, without waiting for the fade.
			_watchModeVc.EndMode();
			BF_UiManager.Instance.topInfo.SetVisibleBackText(false);
		}

		public void SetLockSelectFish(bool isLock)
		{
			_iconLockImage.gameObject.SetActive(isLock);
			_iconUnlockImage.gameObject.SetActive(!isLock);

			SetBottomBtnStatus();
		}

		private void SetBottomBtnStatus()
		{
			// A locked fish cannot be sold or moved to another tank.
			var interactable = !_haveFishInfo.isLock;
			_changeFishTankButton.interactable = interactable;
			_sellButton.interactable = interactable;
		}

		private void SetGrowthFishInfo(HaveFishInfo fishInfo)
		{
		    var fishSaleProceeds = _fishTankViewModel.GetFishSaleProceeds(fishInfo);
		    _nowGrowthPriceImage.spriteName = ResourceHelper.ItemSpriteName(fishSaleProceeds.CurrencyIndex);
		    _nowGrowthPriceLabel.text = BF_Util.GetThousandCommaText(fishSaleProceeds.CurrencyAmount);
			_fishGrowthBar.value = _fishTankViewModel.GetFishGrowthRate(fishInfo);
			
			if (_fishTankViewModel.IsMaxGrowthFish(fishInfo))
			{
				// At max growth the remaining time reads MAX, the coin info is hidden, and the max
				// price label shows the current sale amount.
				_remainTimeLabel.text = BF_Localization.Instance.GetText("OnlyEn_MAX", eTextCategory.OnlyEn);
				_fishCoinInfoObject.SetActive(false);
				
				_maxGrowthPriceLabel.text = BF_Util.GetThousandCommaText(fishSaleProceeds.CurrencyAmount);
			}
			else
			{
				// Whole days are folded into the hour count, so a time left of a day or more shows
				// 24 hours or more.
				var remainTime = fishInfo.maxGrowthTime - BF_Util.GetNowDateTime(true);
				// For example, 1 day 2 h 5 min 9 s left is shown as "26:05:09".
				_remainTimeLabel.text = $"{(int)remainTime.TotalHours}:{remainTime.Minutes:00}:{remainTime.Seconds:00}";
				_fishCoinInfoObject.SetActive(true);
			}
		}

		private void OnBtnSellFish()
		{			
			// The proceeds are taken at click time and passed as a one-entry array. The sell
			// request is sent only from the popup's confirm callback.
			var saleProceeds =_fishTankViewModel.GetFishSaleProceeds(_haveFishInfo);
			var popup = FlowNavigationHelper.PushPopup<Popup_FishTankSellFish>(ePopupUi.Popup_FishTankSellFish);
			popup.Open(_haveFishInfo.fishIndex, new []{saleProceeds}, () =>
			{
				_fishTankViewModel.RequestSellAquariumFish(_haveFishInfo.id).OnSuccessContinueWith(() =>
				{
					MessageBroker.Default.Publish(new FishTank_Ui.SuccessSellMessage());
				});
			});
		}

		private void OnBtnChangeFishTank()
		{
			var popup = FlowNavigationHelper.PushPopup<Popup_FishTankChange>(ePopupUi.Popup_FishTankChange);
			popup.Open(_fishTankInfo, _haveFishInfo, CallBackSuccessMoveFish);
		}

		private void OnBtnLock()
		{
			BF_Sound.Instance.PlayUiButtonSound();

			// No request is sent while offline, although the click sound still plays.
			if(!BF_App.Instance.IsConnectServer())
				return;
			var lockService = LockFishTankService.Spawn();
			lockService.Context.user_fish_idx = _haveFishInfo.id;
			// The request carries only the fish id. The lock state applied is the one the server
			// returns, and it is copied to this panel and to the fish's slot in the list.
			lockService.Request(true).OnSuccess(res =>
			{
				_haveFishInfo.isLock = res.fish.is_lock;
				SetLockSelectFish(_haveFishInfo.isLock);
				_slotListUnit.SetLockIcon(_haveFishInfo.isLock);
			});
		}
        
		/// <summary>
		/// 물고기 이동에 성공했을때 실행
		/// </summary>
		private void CallBackSuccessMoveFish()
		{
			// Tells listeners to refresh the fish list and react to the move, then shows a
			// one-button popup with the localized completion text.
			MessageBroker.Default.Publish(new FishTank_Ui.RefreshFishListMessage());
			MessageBroker.Default.Publish(new FishTank_Ui.SuccessMoveMessage());
			var messageKey = BF_Localization.Instance.GetText("FishTank_Complete_Move_Fish", eTextCategory.FishTank);
			BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, messageKey);
		}

		public void SetBottomBtnStatus(bool isActive)
		{
			// Sets both buttons directly, whatever the fish's lock flag is.
			_changeFishTankButton.interactable = isActive;
			_sellButton.interactable = isActive;
		}
	}
}

using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    /// <summary>
    /// 잠금된 셀이다.
    /// 풀어야할 티어 정보, 현재 조건을 만족하는지 여부에 따라서 표시되는 항목이 다르다.
    /// </summary>
    public partial class ListUnitTierLocked : MonoBehaviour
    {
        /// <summary>
        /// Tier records whose UnlockBan equals this value can never be unlocked with currency.
        /// </summary>
        private const int UNLOCK_BAN_OK = 1;
        /// <summary>
        /// 잠금 해제 불가능 수치
        /// 현재 잠금 해제가 불가능한 상태인지, 다음 레벨이면서 잠금 해제는 가능한 상태인지, 잠금이 전혀 풀릴 수 없는 상태인지 확인한다.
        /// </summary>
        private enum State
        {
            Unlocked, // 잠금 해제 (해당 Locked는 이미 해제되었다.)
            Unlockable, // 잠금 해제 가능 (조건은 충분하지만, 티어 단계는 만족하지 못한 상태이다)
            Locked, // 잠금 함 (조건을 만족하지 못하고 티어 단계도 되지 않은 상태)
            LastLocked, // (향후 사용) (잠금을 해제할 수 없는 마지막 티어)
        }

        public enum OwnerType
        {
            Shop,
            Stage,
            Supplybox,
            Itemtrade
        }

        [SerializeField]
        private AtlasImage _currencyIcon;

        [SerializeField]
        private Text _currencyAmount;

        [SerializeField]
        private Text _needLv;

        [SerializeField]
        private Text _needTier;
        
        [SerializeField]
        private Button _unlockButton; // 해당 버튼을 누르면 잠금 해제가 풀린다.

        private int _nextTier; // 다음에 풀릴 티어
        private OwnerType _ownerType; // Tier type
        private tb_Tier _nextTierRecord; // 다음에 풀릴 티어 레코드

        private int _currencyAmountValue;

        private readonly ReactiveProperty<State> _state = new ReactiveProperty<State>();
        // 현재 상태: 잠금 해제 가능한 상태는 Unlockable 이다.

        public ReactiveCommand UnlockCommand; // Unlocked 상태가 바인드 됨

        /// <summary>
        /// 유저의 현재 티어가 설정된 다음 티어 값보다 크다면, 잠금을 풀고, 그렇지 않다면 잠금을 해제 불가능, 풀 수 있을때, 풀수 없을때 표시 여부를 결정한다.
        /// </summary>
        public void Setup(int nextTier, OwnerType ownerType)
        {
            _nextTier = nextTier;
            _ownerType = ownerType;
            _nextTierRecord = tb_Tier.Manager.GetItemByIndex(_nextTier);
            _needLv.text = string.Format("Lv {0}", _nextTierRecord.UnlockLv);
            _needTier.text = string.Format("{0} Tier", _nextTier);

            _currencyIcon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
            _currencyIcon.spriteName = ResourceHelper.ItemSpriteName(_nextTierRecord.UnlockCostIndex);

            // The command can execute only while the state is Unlocked. It is recreated on every
            // Setup.
            UnlockCommand = _state.Select(x => x == State.Unlocked).ToReactiveCommand();

            Refresh();
        }

        /// <summary>
        /// 갱신 처리를 수행한다.
        /// </summary>
        private void Refresh()
        {
            var playerTier = BF_Singleton<BF_DataManager>.Instance.playerData.GetPlayerTier();
            var playerLevel = BF_Singleton<BF_DataManager>.Instance.playerData.PlayerLevel.Value;

            // At least the tier just below the target, so the cost interpolation has a lower level
            // bound.
            var lastUnlockTier = Mathf.Max(playerTier, _nextTier - 1); // 마지막으로 풀린 셀 정보
            var lastUnlockTierRecord = tb_Tier.Manager.GetItemByIndex(lastUnlockTier);

            // 다음 티어보다 크면 잠금을 풀어버린다.
            if( playerTier >= _nextTier )
            {
                _state.Value = State.Unlocked;
                // Restores the parent cell's info button that ItemShopListUnit disabled while this
                // overlay was active.
                if (GetComponentInParent<ItemShopListUnit>() != null)
                {
                    GetComponentInParent<ItemShopListUnit>().SetInfoButton = true;
                }
                gameObject.SetActive(false);
                return;
            }

            // 잠금 해제가 불가능한 텍스트를 추가해줌
            gameObject.SetActive(true);
            // Keeps the lock overlay drawn on top of the cell's other children.
            transform.SetAsLastSibling();

            if (_nextTierRecord.UnlockBan == UNLOCK_BAN_OK)
            {
                _currencyAmount.gameObject.SetActive(false);
                _currencyIcon.gameObject.SetActive(false);

                _state.Value = State.Locked;
            }
            else
            {
                _currencyAmount.gameObject.SetActive(true);
                _currencyIcon.gameObject.SetActive(true);
                _currencyAmount.color = Color.white;

                _currencyAmountValue = _nextTierRecord.UnlockCostCount;

                // Once the lower tier's level is reached, the cost shrinks linearly as the player
                // nears the target level. For example, target Lv 20, lower Lv 10, player Lv 15 and
                // cost 100 give 5/10*100 = 50. At Lv 20 and above it stays at 0.
                if (lastUnlockTierRecord.UnlockLv <= playerLevel)
                {
                    float amount = (float) (_nextTierRecord.UnlockLv - playerLevel) /
                                   (_nextTierRecord.UnlockLv - lastUnlockTierRecord.UnlockLv) *
                                   _nextTierRecord.UnlockCostCount;
                    _currencyAmountValue = Mathf.Max(0, Mathf.FloorToInt(amount));
                }

                // Only the tier directly after the player's current tier can be bought; further
                // tiers stay Locked.
                _state.Value = playerTier + 1 == _nextTier ? State.Unlockable : State.Locked;

                int consumeItemCount =
                    GameIoc.PlayerViewModel.GetConsumeItemCount(
                        (BF_Enum.eConsumeItem) _nextTierRecord.UnlockCostIndex);

                // Red marks that the player holds too little currency. Payment is still left to
                // the confirm popup and the server.
                if (consumeItemCount < _currencyAmountValue)
                    _currencyAmount.color = Color.red;
                _currencyAmount.text = _currencyAmountValue.ToString();
            }
        }

        /// <summary>
        /// Locked shows why the unlock is refused. Any state other than Unlockable is ignored.
        /// </summary>
        private void OnClickUnlock()
        {
            if (_state.Value == State.Locked)
            {
                string errorMessageText;
                if (_nextTierRecord.UnlockBan == UNLOCK_BAN_OK)
                {
                    errorMessageText = BF_Singleton<BF_Localization>.Instance.GetText("Tier_Unlock_Ban", eTextCategory.Tier);
                }
                else
                {
                    errorMessageText = BF_Singleton<BF_Localization>.Instance.GetText("Tier_Error_Unlock_1", eTextCategory.Tier);
                }
                BF_PopupManager.Open(ePopupType.ButtonType1, errorMessageText, string.Empty);
                return;
            }
            if (_state.Value != State.Unlockable)
            {
                return;
            }

            var tierRecord = tb_Tier.Manager.GetItemByIndex(_nextTierRecord.Index);

            var format = string.Format("Tier_Unlock_{0}", _ownerType);

            var unlockFormat = BF_Singleton<BF_Localization>.Instance.GetText(format, eTextCategory.Tier);
            var tierName = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("Tier_{0}", _nextTierRecord.Index), eTextCategory.Tier);
            var message = string.Format(unlockFormat, tierRecord.UnlockLv, tierName);

            var param = FlowNavigationHelper.SpawnParam();
            param["title"] = BF_Singleton<BF_Localization>.Instance.GetText("Common_Notify", eTextCategory.Common);
            param["desc"] = message;
            param["ok"] = BF_Singleton<BF_Localization>.Instance.GetText("Tier_Button_Unlock", eTextCategory.Tier);
            param["cancel"] = BF_Singleton<BF_Localization>.Instance.GetText("Common_Cancel", eTextCategory.Common);
            param["currency_index"] = tierRecord.UnlockCostIndex;
            // Passes the interpolated cost shown on the cell, not the record's full
            // UnlockCostCount.
            param["currency_amount"] = _currencyAmountValue;
            param["did_ok"] = new Action(OnConfirmConsumption);

            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ConfirmConsumption, param);
        }

        /// <summary>
        /// Runs after the player confirms payment. On success the player data is updated first,
        /// then TierUpMessage is published so every locked cell refreshes against the new tier.
        /// </summary>
        private void OnConfirmConsumption()
        {
            var service = TierUpService.Spawn();
            service.Request(true)
                .OnSuccess(res =>
                {
                    _state.Value = State.Unlocked;

                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                    //Tier UI RE-DRAW
                    MessageBroker.Default.Publish(new TierUpMessage());

                    Parameters param = FlowNavigationHelper.SpawnParam();

                    var title = string.Format("Tier_Unlock_Popup_Title_{0}", _nextTier);
                    var desc = string.Format("Tier_Unlock_Popup_Effect_Desc_{0}", _nextTier);

                    param["popup_type"] = "UnlockTier";
                    param["close"] = BF_Singleton<BF_Localization>.Instance.GetText(title, eTextCategory.Tier);
                    param["body"] = BF_Singleton<BF_Localization>.Instance.GetText(desc, eTextCategory.Tier);

                    FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionRewardReceiveNotify, param);
                });
        }

        private void Awake()
        {
            _unlockButton.onClick.AddListener(OnClickUnlock);
            // Every tier cell refreshes on a tier-up, including this one after its own unlock. The
            // subscription ends when this object is destroyed.
            MessageBroker.Default.Receive<TierUpMessage>().TakeUntilDestroy(this)
                .Subscribe(msg =>
                {
                    Refresh();
                });
        }
    }
}

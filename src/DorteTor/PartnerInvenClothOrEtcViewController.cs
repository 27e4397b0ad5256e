/*
 * Drives one inventory slot for a clothing or other partner item. SetInfo stores the slot, its
 * category and two callbacks, then calls Init. Init wires the main button to gift for Clothes and
 * to use for any other category, disables that button once the item is unlocked, and fills the
 * name, sprite, text, new mark and sell availability. Sell, gift and use each open the shared
 * confirmation popup; when it calls back, a coroutine sends the matching request and stops on
 * failure. On success it opens the result popup and calls the refresh callback with this slot's
 * category. Gifting also records the level beforehand, so a level-up popup can follow once the
 * result popup calls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorteTor.Data;
using UnityEngine.UI;
using System;
using BaseFrame;
using UniRx;
using UnityEngine.U2D;

namespace DorteTor
{
    public class PartnerInvenClothOrEtcViewController : MonoBehaviour
    {
        //Ref 버튼
        [Header("Button")]
        [SerializeField] private Button _giftOrUseBtn;
        [SerializeField] private Button _sellBtn;
        [SerializeField] private Button _descriptionBtn;

        //ref 정보
        [Header("Info")]
        [SerializeField] private Text _itemNameText;
        [SerializeField] private Text _itemInfoText;
        [SerializeField] private Text _giftOrUseText;
        [SerializeField] private AtlasImage _itemImage;
        [SerializeField] private GameObject _newMark;

        //변수
        private PartnerItemSlotDesc _itemInfo;
        private PartnerViewModel _partnerVm;
        private PartnerInventoryCategory _type;
        /// <summary>
        /// Called with this slot's category after any successful request, so the owner can rebuild
        /// that inventory list.
        /// </summary>
        private Action<PartnerInventoryCategory> _reflashCallback;
        /// <summary>
        /// May be null; it is invoked through CallSafe after a successful gift.
        /// </summary>
        private Action _giftObjSpawnCallback;
        /// <summary>
        /// Partner level captured just before a gift request and compared afterwards to detect a
        /// level-up.
        /// </summary>
        private int _preLevel;

        private void Awake()
        {
            _sellBtn.onClick.AddListener(ButtonSell);
            _descriptionBtn.onClick.AddListener(ButtonDescription);
        }

        public void SetInfo(PartnerItemSlotDesc itemInfo, PartnerInventoryCategory type, Action<PartnerInventoryCategory> refreshCallback, Action giftObjCallback)
        {
            _itemInfo = itemInfo;
            _type = type;
            _reflashCallback = refreshCallback;
            _giftObjSpawnCallback = giftObjCallback;

            Init();
        }

        private void Init()
        {
            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

            // Init can run again for a reused slot, so old listeners are removed before the
            // category picks the handler.
            _giftOrUseBtn.onClick.RemoveAllListeners();

            if (_type == PartnerInventoryCategory.Clothes)
            {
                _giftOrUseBtn.onClick.AddListener(ButtonGift);
                _giftOrUseText.text = BF_Localization.Instance.GetText("PartnerButton_Gift", eTextCategory.Partner);
                // An item that is already unlocked can't be gifted or used again.
                _giftOrUseBtn.interactable = !_itemInfo.Unlocked;
            }
            else
            {
                _giftOrUseBtn.onClick.AddListener(ButtonUse);
                _giftOrUseText.text = BF_Localization.Instance.GetText("PartnerButton_Use", eTextCategory.Partner);
                _giftOrUseBtn.interactable = !_itemInfo.Unlocked;
            }

            var name = _itemInfo.Item.GetName();
            _itemNameText.text = name;
            _itemImage.spriteName = ResourceHelper.PartnerItemSpriteName(_itemInfo.Item.Index);

            _itemInfoText.text = BF_Localization.Instance.GetText(string.Format("tb_PartnerItem_name_{0}", _itemInfo.Item.Index), eTextCategory.tb_PartnerItem);

            _newMark.SetActive(_itemInfo.IsNew);
            // An ItemSalesPossible of 0 disables selling; any other value allows it.
            _sellBtn.interactable = (_itemInfo.Item.ItemSalesPossible == 0) ? false : true;
        }

        public void ButtonDescription()
        {
            Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
            popup.Open(_itemInfo.Item.Index, eCommonItemInfo_ButtonType.Normal);
        }

        public void ButtonSell()
        {
            PartnerRoomPopupViewController partnerSellCheckPopup = FlowNavigationHelper.PushPopup<PartnerRoomPopupViewController>(ePopupUi.Popup_PartnerRoomItem);
            // The popup gets the item and the sell type; the type its callback returns is handed
            // on to the result popup.
            partnerSellCheckPopup.Open(_itemInfo, PartnerRoomPopupType.sell, (PartnerRoomPopupType partnerType) =>{ StartCoroutine(CallBackItemSell(partnerType));});
        }

        public void ButtonGift()
        {
            PartnerRoomPopupViewController partnerGiftCheckPopup = FlowNavigationHelper.PushPopup<PartnerRoomPopupViewController>(ePopupUi.Popup_PartnerRoomItem);
            partnerGiftCheckPopup.Open(_itemInfo, PartnerRoomPopupType.gift, (PartnerRoomPopupType partnerType) => { StartCoroutine(CallBackItemGift(partnerType)); });
        }

        public void ButtonUse()
        {
            PartnerRoomPopupViewController partnerUseCheckPopup = FlowNavigationHelper.PushPopup<PartnerRoomPopupViewController>(ePopupUi.Popup_PartnerRoomItem);
            partnerUseCheckPopup.Open(_itemInfo, PartnerRoomPopupType.use, (PartnerRoomPopupType partnerType) => { StartCoroutine(CallBackItemUse(partnerType)); });
        }

        /// <summary>
        /// Sells by unique item id; on failure the coroutine ends without a popup or refresh.
        /// </summary>
        IEnumerator CallBackItemSell(PartnerRoomPopupType type)
        {
            var wait = _partnerVm.RequestSellPartnerItem(_itemInfo.ItemUId);
            yield return wait;

            if(wait.IsSuccess() == false)
            {
                yield break;
            }

            PartnerResultPopupViewController popup = FlowNavigationHelper.PushPopup<PartnerResultPopupViewController>(ePopupUi.Popup_PartnerResultView);
            popup.Open(_itemInfo, type, null);

            // The refresh runs after the result popup is pushed, so the list behind it is rebuilt
            // while the result is showing.
            _reflashCallback.Invoke(_type);
        }

        IEnumerator CallBackItemGift(PartnerRoomPopupType type)
        {
            // Read before the request, because a successful gift may raise the level through the
            // view model.
            _preLevel = _partnerVm.SelectedPartnerLevel.Value;

            var wait = _partnerVm.RequestUnlockCostume(_itemInfo.ItemUId);
            yield return wait;

            if (wait.IsSuccess() == false)
            {
                yield break;
            }
            // On success the partner plays the joy02 animation, the gift-object callback runs, and
            // the result popup opens; the voice line and level-up check wait for that popup's
            // callback.
            MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage
            {
                AniValue = BF_Enum.eNpcAniValue.joy02
            });

            _giftObjSpawnCallback.CallSafe();

            PartnerResultPopupViewController popup = FlowNavigationHelper.PushPopup<PartnerResultPopupViewController>(ePopupUi.Popup_PartnerResultView);
            popup.Open(_itemInfo, type, () => 
            {
                PlayPartnerPartsChangeSoundAndCheckLevelUp();
            });

            _reflashCallback.Invoke(_type);
        }

        /// <summary>
        /// Opens the level-up popup only if the level rose above _preLevel; only the gift path sets
        /// _preLevel.
        /// </summary>
        private void CheckPartnerLevelUp()
        {
            if (_partnerVm.SelectedPartnerLevel.Value > _preLevel)
            {
                BF_PopupManager.PopupPartnerLevelUp();
            }
        }

        IEnumerator CallBackItemUse(PartnerRoomPopupType type)
        {
            // Use sends the item's unique id, index and PartnerMatch to unlock a partner.
            var wait = _partnerVm.RequestUnlockPartner(_itemInfo.ItemUId, _itemInfo.Item.Index, _itemInfo.Item.PartnerMatch);
            yield return wait;

            if (wait.IsSuccess() == false)
            {
                yield break;
            }

            PartnerResultPopupViewController popup = FlowNavigationHelper.PushPopup<PartnerResultPopupViewController>(ePopupUi.Popup_PartnerResultView);
            popup.Open(_itemInfo, type, null);


            _reflashCallback.Invoke(_type);
        }

        private void PlayPartnerPartsChangeSoundAndCheckLevelUp()
        {
            // The sound is looked up by name: partner index 3 gives VC_Gift_2_3, which must be an
            // eSound member, otherwise Enum.Parse throws before the level check runs.
            var PartnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var resourceName = string.Format("VC_Gift_2_{0}", PartnerIndex);
            var soundType = (BF_Enum.eSound)Enum.Parse(typeof(BF_Enum.eSound), resourceName);

            BF_Sound.Instance.PlayEffect(soundType);
            CheckPartnerLevelUp();
        }
    }
}

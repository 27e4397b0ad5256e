/*
 * Shows one gift item in the partner inventory: name, sprite, owned count, experience and new
 * mark, all filled by SetInfo through Init. Its gift button closes the inventory through the
 * supplied callback, publishes an ActivePartnerMainInteraction with only isInfo set, and pushes
 * the gift popup. The description button opens the common item info popup for the item's index.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;
using BaseFrame;
using System;
using UniRx;
using UnityEngine.U2D;

namespace DorteTor
{
    public class PartnerInvenGiftViewController : MonoBehaviour
    {
        //Ref 버튼
        [SerializeField] private Button _goGiftVc;
        [SerializeField] private Button _descriptionBtn;

        //ref 정보
        [Header("Info")]
        [SerializeField] private Text _itemNameText;
        [SerializeField] private Text _haveAmountText;
        [SerializeField] private Text _expText;
        [SerializeField] private AtlasImage _itemImage;
        [SerializeField] private GameObject _newMark;

        //변수
        private PartnerItemSlotDesc _itemInfo;
        private PartnerViewModel _partnerVm;
        private PartnerInventoryCategory _type;
        /// <summary>
        /// The owner's callback to close the inventory view; it may be null, since it is called
        /// through CallSafe.
        /// </summary>
        private Action _closeInvenViewCallback;

        // Start is called before the first frame update
        void Start()
        {
            _goGiftVc.onClick.AddListener(ButtonGoGiftView);
            _descriptionBtn.onClick.AddListener(ButtonDescription);
        }

        public void SetInfo(PartnerItemSlotDesc itemInfo, PartnerInventoryCategory type,Action callBack)
        {
            _itemInfo = itemInfo;
            _type = type;
            _closeInvenViewCallback = callBack;

            Init();
        }

        /// <summary>
        /// Public, so it can refill the view from the stored slot again; SetInfo must have run
        /// first.
        /// </summary>
        public void Init()
        {
            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

            var name = _itemInfo.Item.GetName();
            _itemNameText.text = name;

            _itemImage.spriteName = ResourceHelper.PartnerItemSpriteName(_itemInfo.Item.Index);

            // Shows the owned count only, unlike the gift popup slot, which shows chosen/owned.
            _haveAmountText.text = _itemInfo.HaveAmount.ToString();

            _expText.text = "+" + BF_Util.GetThousandCommaText(_itemInfo.Exp);

            _newMark.SetActive(_itemInfo.IsNew);
        }

        public void ButtonDescription()
        {
            Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
            popup.Open(_itemInfo.Item.Index, eCommonItemInfo_ButtonType.Normal);
        }

        public void ButtonGoGiftView()
        {
            _closeInvenViewCallback.CallSafe();
            // The inventory closes first, then the interaction state switches to the info view,
            // then the gift popup opens.
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction { isPartnerClick = false, isMainmenu = false, isInfo = true, isPartnerbowl = false, isPartnerOtion = false, isPullView = false });
            FlowNavigationHelper.PushPopup<Partner_PopupGift>(ePopupUi.Popup_PartnerGift);
        }
    }
}

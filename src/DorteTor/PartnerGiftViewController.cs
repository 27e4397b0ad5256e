/*
 * Controls one gift slot in the gift popup. SetInfo binds a PartnerItemSlotDesc, shows its name,
 * experience and sprite, and subscribes to its GiftAmount so the amount label reads chosen/owned.
 * The add and subtract buttons keep GiftAmount between 0 and HaveAmount and show the selection
 * marker while it is above zero. GiftAmount lives on the slot description, so other code holding
 * that same description sees the chosen count.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;
using UniRx;
using System;
using UnityEngine.U2D;

namespace DorteTor
{
    public class PartnerGiftViewController : MonoBehaviour
    {
        //ref
        [SerializeField] private Button _addBtn;
        [SerializeField] private Button _addAndBoxBtn;
        [SerializeField] private Button _subBtn;
        [SerializeField] private GameObject _selectObj;
        [SerializeField] private Text _itemNameText;
        [SerializeField] private Text _haveAmountText;
        [SerializeField] private Text _expText;
        [SerializeField] private Image _giftImg;
        [SerializeField] private SpriteAtlas _partnerAtlas;

        //변수
        private PartnerItemSlotDesc _giftDesc;
        private PartnerViewModel _parnterVm;
        /// <summary>
        /// Subscription to the current slot's GiftAmount; it is replaced on each SetInfo, so only
        /// the latest slot drives the label.
        /// </summary>
        private IDisposable _giftAmountDisposable;

        private void Awake()
        {
            _addBtn.onClick.AddListener(ButtonAddGiftAmount);
            // Both buttons add one gift.
            _addAndBoxBtn.onClick.AddListener(ButtonAddGiftAmount);
            _subBtn.onClick.AddListener(ButtonSubGiftAmount);
        }

        public void SetInfo(PartnerItemSlotDesc itemInfo)
        {
            _giftDesc = itemInfo;

            _giftAmountDisposable.DisposeSafe();
            // GiftAmount pushes each update and HaveAmount is read at that moment: choosing 2 of 5
            // owned shows 2/5.
            _giftAmountDisposable = _giftDesc.GiftAmount.Subscribe(x => _haveAmountText.text = x + "/" + _giftDesc.HaveAmount);

            Init();
        }

        private void Init()
        {
            _parnterVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
            SetGiftObj();
        }

        private void SetGiftObj()
        {
            // 이름
            var name = _giftDesc.Item.GetName();
            _itemNameText.text = name;

            // 경험치
            _expText.text = "+" + BF_Util.GetThousandCommaText(_giftDesc.Exp);

            var resourceName = ResourceHelper.PartnerItemSpriteName(_giftDesc.Item.Index);
            _giftImg.sprite = _partnerAtlas.GetSprite(resourceName);

            // The marker starts hidden even if the bound slot already has a GiftAmount above zero;
            // only the add button shows it again.
            _selectObj.SetActive(false);
        }

        public void ButtonAddGiftAmount()
        {
            BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);
            // Capped at HaveAmount: owning 3 with 3 already chosen leaves the amount at 3, and the
            // marker is still shown.
            _giftDesc.GiftAmount.Value = Mathf.Min(_giftDesc.GiftAmount.Value + 1, _giftDesc.HaveAmount);

            if (_giftDesc.GiftAmount.Value > 0)
            {
                _selectObj.SetActive(true);
            }
            
        }

        public void ButtonSubGiftAmount()
        {
            BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);
            // Floored at 0, and the marker hides once the amount reaches 0.
            _giftDesc.GiftAmount.Value = Mathf.Max(_giftDesc.GiftAmount.Value - 1, 0);

            if(_giftDesc.GiftAmount.Value == 0)
            {
                _selectObj.SetActive(false);
            }
        }
    }
}

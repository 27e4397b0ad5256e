/*
 * Shows one costume item row in the cloth popup, with its sprite, its localized name, a lock
 * overlay and a "Wearing" or "Try it on" label. SetInfo fills the row. Clicking it asks the owning
 * Partner_PopupCloth to deselect the previous row and then preview this item. The change button
 * then commits the item through the popup. ItemIndex exposes the resource id, while _index is used
 * only to open the item info popup.
 */
using System;
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class PartnerClothItemListUnit : MonoBehaviour
    {
        [SerializeField] private Partner_PopupCloth _clothVc;
        
        [SerializeField] private Button _selectBtn;
        [SerializeField] private Button _changeCostumeBtn;
        [SerializeField] private Button _descriptionBtn;

        [SerializeField] private AtlasImage _image;
        [SerializeField] private Text _itemInfoText;
        [SerializeField] private GameObject _selectObj;
        [SerializeField] private GameObject _wareObj;

        [SerializeField] private GameObject _lockObj;
        [SerializeField] private GameObject _conditionObj;
        [SerializeField] private Text _conditionText;
        
        private PartnerItemType _type;
        int _resourceId;
        int _index;
        private bool _isUnlocked;
        private bool _isEquip;

        public PartnerItemType Type => _type;
        public int ItemIndex => _resourceId;

        private void Awake()
        {
            _selectBtn.onClick.AddListener(ButtonSelectObj);
            _changeCostumeBtn.onClick.AddListener(ButtonChangeCostume);
            _descriptionBtn.onClick.AddListener(ButtonDescription);
        }

        /// <summary>
        /// The condition label is shown only for equipped items. For unequipped items it is left
        /// empty until the row is selected.
        /// </summary>
        public void SetInfo(PartnerItemType type, int index, int resourceId, bool isEquip, bool unLocked)
        {
            _type = type;
            _index = index;
            _resourceId = resourceId;
            _isEquip = isEquip;
            _isUnlocked = unLocked;
            _image.spriteName = ResourceHelper.PartnerItemSpriteName(_resourceId);
            _itemInfoText.text = BF_Singleton<BF_Localization>.Instance.GetText($"tb_PartnerItem_name_{resourceId}", eTextCategory.tb_PartnerItem);
            _lockObj.SetActive(!_isUnlocked);
            _conditionObj.SetActive(isEquip);
            _conditionText.text = isEquip ? BF_Singleton<BF_Localization>.Instance.GetText("PartnerCloth_Wearing", eTextCategory.Partner) : string.Empty;
        }

        /// <summary>
        /// The previous row is cleared before this row is marked, so only one selection shows. Only
        /// an item that is unlocked and not already equipped gets the change button. Both branches
        /// show the condition label, with either "Try it on" or "Wearing".
        /// </summary>
        public void ButtonSelectObj()
        {
            _clothVc.PreviousSelectActive(this);
            _selectObj.SetActive(true);
            if (!_isEquip)
            {
                _conditionObj.SetActive(true);
                _conditionText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerCloth_TryItOn", eTextCategory.Partner);
                if (_isUnlocked)
                {
                    _changeCostumeBtn.gameObject.SetActive(true);
                }
                else
                {
                    _changeCostumeBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                _conditionObj.SetActive(true);
                _conditionText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerCloth_Wearing", eTextCategory.Partner);
                _changeCostumeBtn.gameObject.SetActive(false);
            }
            
            
            _clothVc.SelectPreviewCostume(_type, _resourceId, this);
        }

        /// <summary>
        /// Only the label text changes here. _isEquip keeps the value given by SetInfo.
        /// </summary>
        public void ButtonChangeCostume()
        {
            _clothVc.ChangeCoustume(_type, _resourceId);
            _conditionText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerCloth_Wearing", eTextCategory.Partner);
        }

        public void SetPreviousSelectCancelObj()
        {
            _selectObj.SetActive(false);
            _changeCostumeBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Puts the condition label back to the state SetInfo gave it once a preview is abandoned.
        /// It is visible with "Wearing" only for the equipped item.
        /// </summary>
        public void SetPreviewRevert()
        {
            _conditionObj.SetActive(_isEquip);
            if (_isEquip)
            {
                _conditionText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerCloth_Wearing", eTextCategory.Partner);
            }
        }

        /// <summary>
        /// Opens the common item info popup using the row's _index rather than its resource id.
        /// </summary>
        public void ButtonDescription()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);
            var partner = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
            partner.Open(_index, eCommonItemInfo_ButtonType.Normal);
        }
    }
}

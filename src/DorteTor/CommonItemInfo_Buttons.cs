using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
    /// <summary>
    /// Shows the action buttons of the item info view, one button set per context. Every Open
    /// variant first activates this object and hides all sets, then opens the set for its context.
    /// The array is indexed by eCommonItemInfo_ButtonType, so its order in the inspector must
    /// follow the enum's values.
    /// </summary>
    public class CommonItemInfo_Buttons : IBaseUi
    {
        [SerializeField]
        CommonItemInfo_Buttons_Base[] commonItemInfo_Buttons_Base;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        private void SetActive(bool _isActive)
        {
            this.gameObject.SetActive(_isActive);
        }

        public void InitButtons()
        {
            SetActive(true);

            // Every set is hidden so only the set opened next stays visible.
            for (int i = 0; i < commonItemInfo_Buttons_Base.Length; i++)
            {
                commonItemInfo_Buttons_Base[i].SetActive(false);
            }
        }

        public void Open(eCommonItemInfo_ButtonType _ButtonType, tb_Item _tbItem, System.Action _didOk= null)
        {
            InitButtons();
            commonItemInfo_Buttons_Base[(int)_ButtonType].Open(_tbItem, _didOk);
        }

        public void OpenFromShop(tb_ProductList _tbShop, bool _isPartnerItem, System.Action _didOk = null)
        {
            InitButtons();
            // Both shop entry points use the Shop set, through different Open overloads.
            commonItemInfo_Buttons_Base[(int)eCommonItemInfo_ButtonType.Shop].Open(_tbShop, _isPartnerItem, _didOk);
        }

        public void OpenFromInventory(tb_Item _tbItem, ItemInfo _itemInfo, System.Action _didOk = null)
        {
            InitButtons();
            commonItemInfo_Buttons_Base[(int)eCommonItemInfo_ButtonType.Inventory].Open(_tbItem, _itemInfo, _didOk);
        }

        public void OpenFromInGame(FF_InGame_Ui _inGameUi, ItemInfo _itemInfo, System.Action _didOk = null)
        {
            InitButtons();
            commonItemInfo_Buttons_Base[(int)eCommonItemInfo_ButtonType.InGame].Open(_inGameUi, _itemInfo, _didOk);
        }

        public void OpenFromGradeShop(GradeShopViewModel.GradeShopDesc gradeShopDesc, System.Action _didOk = null)
        {
            InitButtons();
            commonItemInfo_Buttons_Base[(int)eCommonItemInfo_ButtonType.Shop].Open(gradeShopDesc, _didOk);
        }
    }
}

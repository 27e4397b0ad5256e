/*
 * Shows details for either a regular item (tb_Item) or a partner item (tb_PartnerItemEx), plus
 * buttons that depend on where the popup was opened from. Every public entry point first calls
 * ResetTbData, stores its inputs in fields, then calls the private Open. That Open hides all five
 * detail sections, opens the ones that fit the item type and sets up the buttons. Integer indices
 * not found in the item table are retried as partner items. OnBtnOk is handed to the sections as
 * their completion callback.
 */
using System;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class Popup_CommonItemInfo : PopupViewController
    {
        [SerializeField] private CommonItemInfo_Info commonItemInfo_Info;//아이템 정보
        [SerializeField] private CommonItemInfo_Ability commonItemInfo_Ability;//능력치 정보
        [SerializeField] private CommonItemInfo_Set commonItemInfo_Set;//셋트 뎁스
        [SerializeField] private CommonItemInfo_PartnerItemInfo commonItemInfo_PartnerItemInfo;//파트너템 정보
        [SerializeField] private CommonItemInfo_PartnerItemAbility commonItemInfo_PartnerItemAbility;//파트너템 능력치 정보
        [SerializeField] private CommonItemInfo_Buttons commonItemInfo_Buttons;//버튼들

        /// <summary>
        /// Run by OnBtnOk before the popup is popped. ResetTbData does not clear it; each public
        /// overload sets it, directly or through the overload it calls.
        /// </summary>
        private Action m_didOk;

        private bool isPartnerItem;
        /// <summary>
        /// Quantity handed to the info section. It survives ResetTbData and is zeroed at the end of
        /// Open, so a value applies to one display only.
        /// </summary>
        private int gainItemCount;//얻는 갯수
        private Data.tb_Item tbItem;
        private ItemInfo itemInfo;
        private Data.tb_ProductList tbShop;
        private GradeShopViewModel.GradeShopDesc gradeShopDesc;
        private BaseFrame.FF_InGame_Ui inGameUi;
        private eCommonItemInfo_ButtonType eButtonType;
        private int reinforce;
        private int durability;
        private Data.tb_PartnerItemEx tbPartnerItem;

        public void OpenGainItem(int _itemIndex, int _gainItemCount, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            // The count is stored after the reset and kept by the chained Open(tb_Item...),
            // because ResetTbData leaves it alone. For example, a count of 5 reaches the info
            // section as 5.
            ResetTbData();

            gainItemCount = _gainItemCount;
            tbItem = TableData.Instance.GetItem(_itemIndex);
            // A null lookup means the index is not a regular item, so it is opened as a partner
            // item instead.
            if (tbItem == null)
            {
                OpenPartner(_itemIndex, _eButtonType, _didOk);
                return;
            }
            Open(tbItem, _eButtonType, _didOk);
        }

        public void Open(int _itemIndex, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            tbItem = TableData.Instance.GetItem(_itemIndex);
            if (tbItem == null)
            {
                OpenPartner(_itemIndex, _eButtonType, _didOk);
                return;
            }
            Open(tbItem, _eButtonType, _didOk);
        }

        public void Open(Data.tb_Item _tbItem, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            // The argument is reassigned after the reset because ResetTbData nulls tbItem. This
            // also covers the int overloads, which pass this.tbItem by value.
            tbItem = _tbItem;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            Open();
        }

        public void Open(ItemInfo _itemInfo, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            // The table row is found from the owned item's index. itemInfo is passed along to the
            // info, ability and set sections and to the in-game and inventory buttons.
            tbItem = TableData.Instance.GetItem(_itemInfo.itemIndex);
            itemInfo = _itemInfo;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            Open();
        }

        public void Open(Data.tb_ProductList _tbProduct, Data.tb_Item _tbItem, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            tbShop = _tbProduct;
            tbItem = _tbItem;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            gainItemCount = _tbProduct.ItemCount;
            Open();
        }

        public void Open(BaseFrame.FF_InGame_Ui _inGameUi, ItemInfo _itemInfo, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            inGameUi = _inGameUi;
            tbItem = TableData.Instance.GetItem(_itemInfo.itemIndex);
            itemInfo = _itemInfo;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            Open();
        }

        public void Open(GradeShopViewModel.GradeShopDesc gradeShopDesc, Data.tb_Item _tbItem, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            this.gradeShopDesc = gradeShopDesc;
            tbItem = _tbItem;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            Open();
        }

        /// <summary>
        /// 파트너 장비 오픈
        /// </summary>
        private void OpenPartner(int _itemIndex, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            tbPartnerItem = TableData.Instance.GetPartnerItem(_itemIndex);
            Open(tbPartnerItem, _eButtonType, _didOk);
        }

        /// <summary>
        /// 파트너 장비 오픈
        /// </summary>
        public void Open(Data.tb_PartnerItemEx _tbPartnerItem, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            tbPartnerItem = _tbPartnerItem;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            // Passing true selects the partner branch of the private Open.
            Open(true);
        }


        /// <summary>
        /// 상점에서 파트너 아이템 오픈
        /// </summary>
        public void Open(Data.tb_ProductList _tbShop, Data.tb_PartnerItemEx _tbPartnerItem, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            tbShop = _tbShop;
            tbPartnerItem = _tbPartnerItem;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            gainItemCount = _tbShop.ItemCount;
            Open(true);
        }

        public void Open(GradeShopViewModel.GradeShopDesc gradeShopDesc, Data.tb_PartnerItemEx _tbPartnerItem, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            this.gradeShopDesc = gradeShopDesc;
            tbPartnerItem = _tbPartnerItem;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            Open(true);
        }

        public void OpenCurrencyItem(Data.tb_ProductList shopRecord, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            tbShop = shopRecord;
            gainItemCount = shopRecord.ItemCount;
            // ItemIndex is looked up only in the regular item table; this overload has no partner
            // fallback.
            tbItem = TableData.Instance.GetItem(shopRecord.ItemIndex);
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            Open();
        }

        public void OpenCurrencyItem(GradeShopViewModel.GradeShopDesc gradeShopDesc, Data.tb_Item _tbItem, eCommonItemInfo_ButtonType _eButtonType, Action _didOk = null)
        {
            ResetTbData();

            this.gradeShopDesc = gradeShopDesc;
            tbItem = _tbItem;
            gainItemCount = gradeShopDesc.ItemCount;
            eButtonType = _eButtonType;
            m_didOk = _didOk;
            Open();
        }

        /// <summary>
        /// Clears only the item sources and the partner flag. Count, button type, callback, grade
        /// shop data and in-game UI keep their values until an overload that sets them is called.
        /// </summary>
        private void ResetTbData()
        {
            tbShop = null;
            tbItem = null;
            itemInfo = null;
            tbPartnerItem = null;

            isPartnerItem = false;
        }

        private void Open(bool _isPartnerItem = false)
        {
            isPartnerItem = _isPartnerItem;

            // All five sections start hidden so nothing from a previous item stays visible. The
            // switches below turn on only the sections that apply.
            commonItemInfo_Info.SetActive(false);
            commonItemInfo_Ability.SetActive(false);
            commonItemInfo_Set.SetActive(false);
            commonItemInfo_PartnerItemInfo.SetActive(false);
            commonItemInfo_PartnerItemAbility.SetActive(false);

            if (isPartnerItem)
            {
                // Partner clothes, hair and accessory types show info plus ability; every other
                // partner type shows info only.
                switch (tbPartnerItem.ItemType)
                {
                    case Data.PartnerItemType.Clothes:
                    case Data.PartnerItemType.AccHead:
                    case Data.PartnerItemType.AccFace:
                    case Data.PartnerItemType.AccUpperBody:
                    case Data.PartnerItemType.AccArm:
                    case Data.PartnerItemType.Hair:
                        commonItemInfo_PartnerItemInfo.Open(tbPartnerItem, OnBtnOk);
                        commonItemInfo_PartnerItemAbility.Open(tbPartnerItem);
                        break;
                    default:
                        commonItemInfo_PartnerItemInfo.Open(tbPartnerItem, OnBtnOk);
                        break;
                }
            }
            else
            {
                switch ((BaseFrame.BF_Enum.eItemType)tbItem.ItemType)
                {
                    case BaseFrame.BF_Enum.eItemType.Rod:
                    case BaseFrame.BF_Enum.eItemType.Reel:
                    case BaseFrame.BF_Enum.eItemType.Lure:
                    case BaseFrame.BF_Enum.eItemType.Line:
                        commonItemInfo_Info.Open(tbItem, itemInfo, gainItemCount, OnBtnOk);
                        commonItemInfo_Ability.Open(tbItem, itemInfo);
                        // The set section opens only for rods, reels, lures and lines whose
                        // ItemSetType is above 0.
                        if (0 < tbItem.ItemSetType)
                            commonItemInfo_Set.Open(tbItem, itemInfo);
                        break;
                    // Capsule types show info and ability but no set section.
                    case BaseFrame.BF_Enum.eItemType.DamageCapsule:
                    case BaseFrame.BF_Enum.eItemType.ExpCapsule:
                    case BaseFrame.BF_Enum.eItemType.CoinCapsule:
                    case BaseFrame.BF_Enum.eItemType.BigFishCapsule:
                        commonItemInfo_Info.Open(tbItem, itemInfo, gainItemCount, OnBtnOk);
                        commonItemInfo_Ability.Open(tbItem, itemInfo);
                        break;

                    default:
                        commonItemInfo_Info.Open(tbItem, itemInfo, gainItemCount, OnBtnOk);
                        break;
                }
            }

            // Only these five button types get a setup call; any other eButtonType makes no call
            // on commonItemInfo_Buttons.
            if (eButtonType == eCommonItemInfo_ButtonType.Shop)
                commonItemInfo_Buttons.OpenFromShop(tbShop, isPartnerItem, OnBtnOk);
            else if (eButtonType == eCommonItemInfo_ButtonType.Normal)
                commonItemInfo_Buttons.Open(eButtonType, tbItem, OnBtnOk);
            else if (eButtonType == eCommonItemInfo_ButtonType.InGame)
                commonItemInfo_Buttons.OpenFromInGame(inGameUi, itemInfo, OnBtnOk);
            else if (eButtonType == eCommonItemInfo_ButtonType.Inventory)
                commonItemInfo_Buttons.OpenFromInventory(tbItem, itemInfo, OnBtnOk);
            else if (eButtonType == eCommonItemInfo_ButtonType.GradeShop)
                commonItemInfo_Buttons.OpenFromGradeShop(gradeShopDesc, OnBtnOk);

            // Zeroed after the info section has used it, so the next display does not reuse the
            // quantity.
            gainItemCount = 0;
            Show(null);
        }

        public void OnBtnOk()
        {
            // Runs the caller's callback first, then pops the popup.
            if (m_didOk != null) m_didOk();
            FlowNavigationHelper.Pop(this);
            return;
        }
    }
}

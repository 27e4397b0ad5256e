/*
 * Lists the player's items or partner items that match a given index and lets the player pick one.
 * Open stores the request and chooses between the two lists from the item type. It then rebuilds
 * the list under content from hidden slot templates and sets the title and guide text. Each slot
 * unit is given this popup and calls ChoiceFromSlot, which passes the choice to the callback and
 * closes the popup.
 */
using System;
using BaseFrame;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class Popup_HaveItemSelectList : PopupViewController
    {
        [SerializeField] private GameObject content;
        [SerializeField] private GameObject m_itemSlotPrefeb;
        [SerializeField] private GameObject m_partnerItemSlotPrefeb;

        private List<ItemInfo> itemInfoList;
        private List<HaveItemSelectListUnit> unitList;

        private PartnerItemPair[] partnerItemInfoList;
        private List<HavePartnerItemSelectListUnit> unitPartnerItemList;

        /// <summary>
        /// Item left out of the regular list by itemUId. It may be null, in which case nothing is
        /// excluded.
        /// </summary>
        private ItemInfo reinforceItemInfo;

        private Action<ItemInfo, PartnerItemPair> didOk;

        private int itemType;
        private int itemIndex;
        private bool isPartnerItem;

        void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
            // The templates are kept inactive and only their clones are shown. ClearListChild
            // skips the templates so they survive every rebuild.
            if (m_itemSlotPrefeb.activeInHierarchy)
                m_itemSlotPrefeb.SetActive(false);
            if (m_partnerItemSlotPrefeb.activeInHierarchy)
                m_partnerItemSlotPrefeb.SetActive(false);
        }

        public void Open(PopupHaveItemSelectListUiType _uiType, int _itemType, int _itemIndex, ItemInfo _reinforceItemInfo, Action<ItemInfo, PartnerItemPair> _didOk = null)
        {
            itemType = _itemType;
            itemIndex = _itemIndex;
            reinforceItemInfo = _reinforceItemInfo;
            isPartnerItem = IsPartnerItem(itemType);
            didOk = _didOk;

            // New lists are created before SetData because ClearListChild calls Clear on both,
            // which would fail on null at the first open.
            unitPartnerItemList = new List<HavePartnerItemSelectListUnit>();
            unitList = new List<HaveItemSelectListUnit>();
            SetData();

            var title = string.Empty;
            var desc = string.Empty;
            // Only itemTrade and itemReinforce set texts; any other type leaves the title and
            // guide empty.
            if(_uiType == PopupHaveItemSelectListUiType.itemTrade)
            {
                title = BF_Localization.Instance.GetText("Itemtrade_TargetItem", eTextCategory.Itemtrade);
                desc = BF_Localization.Instance.GetText("Itemtrade_Guide", eTextCategory.Itemtrade);
            }
            else if(_uiType == PopupHaveItemSelectListUiType.itemReinforce)
            {
                title = "강화 재료 아이템 선택";
                desc = "강화에 재료로 사용될 아이템을 선택합니다." + '\n' + "강화에 재료로 사용된 아이템은 복구가 불가능합니다.";
            }
            Labels["Text_Title"].text = title;
            Labels["Text_Guide"].text = desc;

            Show();
        }

        private bool IsPartnerItem(int _itemType)
        {
            // Any type other than rod, reel, lure or line counts as a partner item, including
            // values outside the enum.
            var result = true;
            switch ((BaseFrame.BF_Enum.eItemType)_itemType)
            {
                case BaseFrame.BF_Enum.eItemType.Rod:
                case BaseFrame.BF_Enum.eItemType.Reel:
                case BaseFrame.BF_Enum.eItemType.Lure:
                case BaseFrame.BF_Enum.eItemType.Line:
                    result = false;
                    break;
            }
            return result;
        }

        public void SetData()
        {
            // Resets the content position to zero so a rebuilt list is shown from its start.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            if (isPartnerItem)
                DictionaryToPartnerItemList();
            else
                DictionaryToList();
        }

        private void DictionaryToList()
        {
            ClearListChild();

            //보유하고 있는 장비, 재료, 아이템 중에 합성할 수 있는 재료를 보여줌
            itemInfoList = GameIoc.InventoryViewModel.GetHaveItemList(itemIndex);
            // Equipped items are dropped, then the item being reinforced, matched by itemUId, so
            // it cannot be its own material. Example: five owned copies, one equipped and one the
            // target, leave three slots.
            itemInfoList = itemInfoList.FindAll(x => !x.isEquipment);

            //합성할 장비 아이템을 재료에서 제외
            if (reinforceItemInfo != null)
                itemInfoList = itemInfoList.FindAll(x => !(x.itemUId == reinforceItemInfo.itemUId));

            for (int i = 0; i < itemInfoList.Count; i++)
            {
                SetListObj(itemInfoList[i], i);
            }

            SetActiveNoListInfoText(itemInfoList.Count);
        }

        private void SetListObj(ItemInfo _tbItemTrade, int _slotIndex)
        {
            var obj = CreateChild(content, m_itemSlotPrefeb);
            obj.SetActive(true);
            obj.gameObject.name = "itemList_" + _slotIndex;

            var unit = obj.GetComponent<HaveItemSelectListUnit>();
            // The unit reads its item from itemInfoList at the slot index, which is the same
            // element passed in as _tbItemTrade.
            unit.Init(this, itemInfoList[_slotIndex], _slotIndex);

            unitList.Add(unit);
        }

        private void DictionaryToPartnerItemList()
        {
            ClearListChild();

            partnerItemInfoList = GameIoc.PartnerViewModel.GetPartnerItems(itemIndex);
            for (int i = 0; i < partnerItemInfoList.Length; i++)
            {
                SetPartnerItemListObj(partnerItemInfoList[i], i);
            }
            SetActiveNoListInfoText(partnerItemInfoList.Length);
        }

        private void SetPartnerItemListObj(PartnerItemPair _tbItemTrade, int _slotIndex)
        {
            var obj = CreateChild(content, m_partnerItemSlotPrefeb);
            obj.SetActive(true);
            obj.gameObject.name = "partnerItemList_" + _slotIndex;

            var unit = obj.GetComponent<HavePartnerItemSelectListUnit>();
            unit.Init(this, partnerItemInfoList[_slotIndex], _slotIndex);

            unitPartnerItemList.Add(unit);
        }

        private void ClearListChild()
        {
            // Unity defers Destroy to the end of the frame, so removing children while iterating
            // content.transform does not disturb the loop.
            foreach (Transform childTransform in content.transform)
            {
                if (m_itemSlotPrefeb != childTransform.gameObject && m_partnerItemSlotPrefeb != childTransform.gameObject)
                    Destroy(childTransform.gameObject);
            }

            unitList.Clear();
            unitPartnerItemList.Clear();
        }

        public void ChoiceFromSlot(ItemInfo _itemInfo, PartnerItemPair _partnerItemInfo)
        {
            // didOk is called without a null check, so Open must receive a callback whenever a
            // slot can be picked. The callback runs before the pop.
            didOk(_itemInfo, _partnerItemInfo);
            FlowNavigationHelper.Pop(this);
        }

        private void SetActiveNoListInfoText(int _listCount)
        {
            // The empty-list label is shown exactly when the count is 0.
            Labels["Text_NoListInfo"].gameObject.SetActive(_listCount == 0);
        }

        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }
    }
}

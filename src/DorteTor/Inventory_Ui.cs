/*
 * Drives the inventory window. Show registers messenger handlers, spawns a pooled rod container
 * under rodParent and checks quick-equip suggestions, then fills the tab bar, the equipped-gear
 * panel and the scrolling item list from the inventory view model. The chosen tab index is kept in
 * the shared data manager, so it persists across openings; SetData copies it into nowListType.
 * DictionaryToList then has the view model list up that tab and sizes the scroll before cells are
 * refilled or cleared. Refreshes arrive through messages, through did_ok callbacks handed to
 * popups, and on return from the shop page, while Hide unregisters this window and fires the
 * caller's did_ok callback.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using UnityEngine.SceneManagement;

namespace DorteTor
{

 public partial class Inventory_Ui : BaseFrame.IBaseUi
    {
        /// <summary>
        /// Message
        /// </summary>
        #region Message
        public struct SetTabNewMarkMessage
        {
            /// <summary>
            /// Tab index to recheck, in the same 0-5 range that SetTabNewMark accepts.
            /// </summary>
            public int tapType;
            public SetTabNewMarkMessage(int index)
            {
                tapType = index;
            }
        }

        public struct SelectItemFromUnitMessage
        {
            /// <summary>
            /// Position in the view model's current filtered list, resolved by OnBtnSelectFromUnit.
            /// </summary>
            public int index;
            public SelectItemFromUnitMessage(int index)
            {
                this.index = index;
            }
        }
        #endregion

        /// <summary>
        /// Ui variable
        /// </summary>
        #region Ui variable
        [SerializeField]
        AtlasImage[] _equipIcons = null;

        /// <summary>
        /// Refreshed once per Show, after the list and equipment panel are built.
        /// </summary>
        [SerializeField]
        private ContentsUnLockInfo contentsUnLockInfo;

        /// <summary>
        /// Its totalCount is set from the view model's filtered count in DictionaryToList before
        /// every refill.
        /// </summary>
        [SerializeField]
        private LoopHorizontalScrollRect scroll;

        /// <summary>
        /// The pooled rod container is reparented here with a local reset on each Show.
        /// </summary>
        [SerializeField]
		private Transform rodParent;

        /// <summary>
        /// Read by SetAllEquipItemInfo: index 0 for durability above 3, 1 for 3 or less, 2 for
        /// exactly 0, so at least three entries are needed.
        /// </summary>
        [SerializeField]
        private Color[] durabilityColor;
        #endregion

        /// <summary>
        /// Instance variable
        /// </summary>
        #region Instance variable
        private FF_RodContainer rodContainer;

        //인벤에서 처리한 후 호출할 콜백
        private System.Action m_didOk = null;

        /// <summary>
        /// Last item whose detail popup was opened, reused when a SelectItemMessage asks to reopen
        /// it.
        /// </summary>
        ItemInfo selectedItemInfo = null;

        private int nowListType;//리스트 타입 (전체, 장비, 파트너, 기타)

        /// <summary>
        /// Assigned in Show; the list, count and equipment methods read it, so they rely on Show
        /// having run first.
        /// </summary>
        private InventoryViewModel _inventoryViewModel;
        #endregion

        /// <summary>
        /// Prepares the button, label, sprite and texture lookups that the rest of the class
        /// indexes by name.
        /// </summary>
        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public override void OnForeground(string closedName)
        {
            // The title is set before the base call, and returning from the shop page reruns the
            // quick-equip check and reloads the list.
            SetUiTitle();

            base.OnForeground(closedName);

            // 퀵 장착
            if (closedName.Equals(ePageUi.Shop_Ui.ToString()))
            {
                CheckQuickEquipment();

                RefreshInventoryList();
            }
            
            // 윈도우 ui라면
            if (closedName.EndsWith("_Ui"))
            {
                // Any closed name ending in _Ui, such as Shop_Ui, reshows the rod container that
                // OnBackground hid.
                rodContainer.SetActive(true);
            }
        }

        public override void OnBackground(string foregroundName)
        {
            base.OnBackground(foregroundName);

            // 윈도우 ui라면
            if (foregroundName.EndsWith("_Ui"))
            {
                // Only foreground names ending in _Ui hide the rod container; other names leave it
                // shown.
                rodContainer.SetActive(false);
            }
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            // Optional callback fired in Hide; it is null when the caller supplied none.
            m_didOk = parameters.GetValueOrDefault<System.Action>("did_ok", null);

            SetUiTitle();

            SetUiSound(true);

            // Must be fetched before SetData and SetAllEquipItemInfo below, since both read it.
            _inventoryViewModel = DorteTor.GameIoc.ViewModel.GetInstance<InventoryViewModel>();
            
            // These handlers stay registered until Hide unregisters this window, and each Show
            // registers them again.
            GameMessenger.Instance.Register<RefreshAllMessage>(this, (msg) =>
            {
                RefreshInventoryAll();
            });

            // 해당 인덱스 타입 new 표시 갱신
            GameMessenger.Instance.Register<SetTabNewMarkMessage>(this, (msg) =>
            {
                SetTabNewMark(msg.tapType);
            });

            // 선택한 item 정보갱신
            GameMessenger.Instance.Register<SelectItemMessage>(this, (msg) =>
            {
                SetPopupSelectedItemInfo();
            });

            GameMessenger.Instance.Register<SelectItemFromUnitMessage>(this, (msg) =>
            {
                OnBtnSelectFromUnit(msg.index);
            });
            
            //인벤토리 컨텐츠에서 인벤토리 window를 띄울 경우 새로 생성해줌
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            // Takes a rod container from the object pool each Show and places it under rodParent
            // with its local transform reset.
            rodContainer = BF_PoolManager.Instance.SpawnObject(BF_PoolManager.ePoolMgrCategory.Object, BF_Const.eObjects.RodContainer.ToString()).GetComponent<FF_RodContainer>();
            rodContainer.SetActive(true);
            rodContainer.transform.SetParentLocalReset(rodParent);

            // 퀵 장착은 셀이 new 마크를 지우기 전에 확인한다.
            CheckQuickEquipment();

            SetData();

            SetAllEquipItemInfo();

            SetAddSlotButton();

            contentsUnLockInfo.SetData();
            
            // 튜토리얼 
            BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial(1);
        }

        private void CheckQuickEquipment()
        {
            // Asks the view model for a quick-equip candidate in slots 1 to 4.
            var item1 = GameIoc.InventoryViewModel.GetItemInfoForQuickEquipment(1);
            var item2 = GameIoc.InventoryViewModel.GetItemInfoForQuickEquipment(2);
            var item3 = GameIoc.InventoryViewModel.GetItemInfoForQuickEquipment(3);
            var item4 = GameIoc.InventoryViewModel.GetItemInfoForQuickEquipment(4);

            // One popup receives all four results, nulls included, as soon as any slot has a
            // candidate; when all four are null nothing opens.
            if (!(item1 == null && item2 == null && item3 == null && item4 == null))
            {
                var _ui = FlowNavigationHelper.PushPopup<Popup_QuickEquipment>(ePopupUi.Popup_QuickEquipment);
                _ui.Open(item1, item2, item3, item4);
            }
        }

        private void SetUiBg()
        {
            
        }

        private void SetAddSlotButton()
        {
            // Hides the add-slot button once the player owns the maximum slot count.
            Buttons["Button_AddSlot"].gameObject.SetActive(!BF_Singleton<BF_DataManager>.Instance.playerData.IsMaxInventorySlot());
        }

        private void SetAllEquipItemInfo()
        {
            for (int i = 0; i < 8; i++)
            {
                // Every one of the eight icons first gets the default sprite for type Rod+i, so
                // types with nothing equipped show a placeholder.
                _equipIcons[i].spriteName = ResourceHelper.DefaultEquipIconSpriteName((BF_Enum.eItemType)((int)BF_Enum.eItemType.Rod + i));
            }

            for (int i = 0; i < 8; i++)
            {
                // Only the first four types have reinforce badges, while durability, background
                // and frame exist for all eight; UI names are 1-based, so i=0 clears
                // Text_Durability_1.
                if (i < 4)
                {
                    Sprites["Reinforce_bg_" + (i + 1)].gameObject.SetActive(false);
                    Labels["Text_Reinforce_" + (i + 1)].text = string.Empty;
                }

                Labels["Text_Durability_" + (i + 1)].text = string.Empty;
                Textures["IconBg_" + (i + 1)].gameObject.SetActive(false);
                Textures["IconFrame_" + (i + 1)].gameObject.SetActive(false);
            }

            List<ItemInfo> itemList = _inventoryViewModel.GetEquipItemList();
            for (int i = 0; i < itemList.Count; i++)
            {
                ItemInfo _data = itemList[i];
                // itemType serves as the 1-based suffix of UI names and, minus one, as the icon
                // index; for example, itemType 3 writes _equipIcons[2] and Text_Durability_3.
                _equipIcons[_data.itemType - 1].spriteName = ResourceHelper.ItemSpriteName(_data.itemType, _data.itemIndex);

                string txtColor = string.Empty;
                // Durability 0 picks durabilityColor[2], 1 to 3 picks [1], and anything above 3
                // picks [0]; for example, durability 2 uses [1].
                if (_data.durability == 0)
                {
                    txtColor = durabilityColor[2].ToRGBHex();
                }
                else if (_data.durability <= 3)
                {
                    txtColor = durabilityColor[1].ToRGBHex();
                }
                else
                {
                    txtColor = durabilityColor[0].ToRGBHex();
                }

                // Rod, Reel, Line and Lure show reinforce level and "current/max" durability,
                // e.g. 3/10; other gear shows a count like x3.
                if (_data.itemType == (int)BF_Enum.eItemType.Rod || _data.itemType == (int)BF_Enum.eItemType.Reel ||
                    _data.itemType == (int)BF_Enum.eItemType.Line || _data.itemType == (int)BF_Enum.eItemType.Lure)
                {
                    string txtReinforce = string.Empty;
                    // The +N text and its badge appear only for a reinforceCount above zero; 0
                    // leaves the text empty and the badge hidden.
                    if (0 < _data.reinforceCount)
                    {
                        txtReinforce = string.Format("+{0}", _data.reinforceCount);
                    }
                    Sprites["Reinforce_bg_" + _data.itemType].gameObject.SetActive(0 < _data.reinforceCount);
                    Labels["Text_Reinforce_" + _data.itemType].text = txtReinforce;

                    // A maxDurability of 0 or less leaves the label as cleared by the reset loop;
                    // otherwise durability 3 of 10 renders as a coloured 3 followed by /10.
                    if (0 < _data.maxDurability)
                    {
                        Labels["Text_Durability_" + _data.itemType].text = string.Format("<color={0}>{1}</color>/{2}", txtColor, _data.durability, _data.maxDurability);
                    }
                }
                else
                {
                    if (0 < _data.maxDurability)
                    {
                        // For example, durability 5 renders as x followed by a coloured 5, with no
                        // maximum shown.
                        Labels["Text_Durability_" + _data.itemType].text = string.Format("x<color={0}>{1}</color>", txtColor, _data.durability);
                    }
                }

                // Rarity background and frame are turned on only for occupied slots, so empty
                // slots stay bare after the reset.
                Textures["IconBg_" + _data.itemType].gameObject.SetActive(true);
                Textures["IconBg_" + _data.itemType].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, _data.itemRarity);

                Textures["IconFrame_" + _data.itemType].gameObject.SetActive(true);
                Textures["IconFrame_" + _data.itemType].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, _data.itemRarity);
            }

            bool isSetItem = false;
            // Set-bonus backgrounds are checked for item types 1 to 4 only, with one lookup per
            // type whether or not that slot is equipped.
            for (int i = 0; i < 4; i++)
            {
                isSetItem = BF_Singleton<BF_DataManager>.Instance.itemData.CheckEquipItemSet((BF_Enum.eItemType)(i + 1));
                Sprites["Image_SetBg_" + (i + 1)].gameObject.SetActive(isSetItem);
            }
        }

        private void SetTotalItemCount()
        {
            var it = _inventoryViewModel.GetTotalItemCount();
            
            // Shown against the current slot capacity, for example 42/60.
            Labels["Text_TotalItemCount"].text = string.Format("{0}/{1}", it, BF_Singleton<BF_DataManager>.Instance.playerData.GetInventorySlotCount());
        }

        private void SetData()
        {
            // Six tabs, 0 to 5: the tab matching the saved list type shows its on button and the
            // others show their off button, and each tab's new mark is rechecked as well.
            for (int i = 0; i < 6; i++)
            {
                if (BF_Singleton<BF_DataManager>.Instance.selectInventoryListType == i)
                {
                    Buttons["Button_Tab_on_" + i].gameObject.SetActive(true);
                    Buttons["Button_Tab_off_" + i].gameObject.SetActive(false);
                }
                else
                {
                    Buttons["Button_Tab_on_" + i].gameObject.SetActive(false);
                    Buttons["Button_Tab_off_" + i].gameObject.SetActive(true);
                }

                SetTabNewMark(i);
            }
            
            nowListType = BF_Singleton<BF_DataManager>.Instance.selectInventoryListType;

            // Must follow the nowListType assignment above, because DictionaryToList filters by
            // it.
            DictionaryToList();

            // RefillCells(0) rebuilds the list from the top, while an empty result clears the
            // cells instead.
            if (0 < _inventoryViewModel.GetItemCount())
            {
                scroll.RefillCells(0);
            }
            else
            {
                scroll.ClearCells();
            }
        }

        /// <summary>
        /// Updates the total count label, has the view model filter by nowListType, and sets
        /// scroll.totalCount to the filtered count; the caller must refill or clear the cells
        /// afterwards.
        /// </summary>
        private void DictionaryToList()
        {
            SetTotalItemCount();
            
            _inventoryViewModel.ListUp((eInventoryListType)nowListType);

            scroll.totalCount = _inventoryViewModel.GetItemCount();
        }

        public void OnBtnSetListType(int _listType)
        {
            // Clicking the tab that is already open does nothing, not even the sound; otherwise
            // the choice is saved in the shared data manager and the whole view is rebuilt.
            if (nowListType == _listType)
            {
                return;
            }

            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tab);
            BF_Singleton<BF_DataManager>.Instance.selectInventoryListType = _listType;
            SetData();
        }

        private void RefreshTabNewMark()
        {
            for (int i = 0; i < 6; i++)
            {
                SetTabNewMark(i);
            }
        }

        public void SetTabNewMark(int _tabType)
        {
            // Tab 5 checks stack items and tab 4 capsule items, while tabs 0 to 3 check new items
            // of type tab+1; for example, tab 2 checks type 3.
            if (_tabType == 5) //뽑기
            {
                Sprites["Icon_new_" + _tabType].gameObject.SetActive(GameIoc.InventoryViewModel.IsExistNewHaveStackItem());
            }
            else if (_tabType == 4)     // 캡슐
            {
                Sprites["Icon_new_" + _tabType].gameObject.SetActive(GameIoc.InventoryViewModel.IsExistNewHaveCapsuleItem());
            }
            else
            {
                Sprites["Icon_new_" + _tabType].gameObject.SetActive(GameIoc.InventoryViewModel.IsExistNewHaveItem(_tabType + 1));
            }
        }

        /// <summary>
        /// Unlike SetData, this leaves the tab buttons and nowListType alone and only rechecks new
        /// marks and rebuilds the current tab's list.
        /// </summary>
        public void RefreshInventoryList()
        {
            // 내부 Scroll Cell(View) 다시 셋팅
            RefreshTabNewMark();
            
            DictionaryToList();

            if (0 < _inventoryViewModel.GetItemCount())
            {
                scroll.RefillCells(0);
            }
            else
            {
                scroll.ClearCells();
            }
        }

        /// <summary>
        /// Full refresh triggered by RefreshAllMessage, covering the equipped panel, then the list,
        /// then the rod container.
        /// </summary>
        public void RefreshInventoryAll()
        {
            SetAllEquipItemInfo();

            RefreshInventoryList();

            // 낚시대
            rodContainer.RefreshAll();
        }

        public void OnBtnTradeItem()
        {
            var param = FlowNavigationHelper.SpawnParam();
            // The trade popup's did_ok callback reloads the list.
            param["did_ok"] = new System.Action(RefreshInventoryList);
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemTrade, param);
        }

        public void OnBtnShop()
        {
            var param = FlowNavigationHelper.SpawnParam();
            // The shop info request runs as a coroutine; the shop page opens only on success, and
            // on failure the inventory stays as it is.
            StartCoroutine(RequestShopInfo(param));
        }

        private IEnumerator RequestShopInfo(Parameters param)
        {
            var waitFor = GameIoc.ViewModel.GetInstance<ShopViewModel>().RequestShopInfo();
            yield return waitFor;
            if (waitFor.IsSuccess())
            {
                FlowNavigationHelper.PushPage(ePageUi.Shop_Ui, param);
            }
        }

        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            // Message 서비스 종료
            GameMessenger.Instance.Unregister(this);

            SetUiSound(false);

            rodContainer.SetActive(false);

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(string.Empty);

            // The caller's callback runs before base.Hide.
            m_didOk.CallSafe();

            base.Hide();
        }

        private void SetUiTitle()
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(BF_Singleton<BF_Localization>.Instance.GetText("Common_Inventory", eTextCategory.Common));
        }

        private void SetUiSound(bool _onOff)
        {
            // 인게임이면
            if (SceneManager.GetActiveScene().name == eScene.InGame.ToString())
            {
                BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();
                
                if (_onOff)
                {
                    BF_Singleton<BF_Sound>.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
                }
            }
        }

        public void OnBtnEquipInfoItem(int _itemType)
        {
            var _item = _inventoryViewModel.GetEquipItemByType(_itemType);
            // An empty equip slot returns null, and the tap is ignored.
            if (_item != null)
            {
                SetPopupItemInfo(_item);
            }
        }

        public void OnBtnSelectFromUnit(int _listIndex)
        {
            ItemInfo selectedItem = _inventoryViewModel.GetItemByIndex(_listIndex);
            // Slot types 0 and 1 open item details and 3 opens the slot purchase; any other value,
            // including 2, is ignored.
            switch (selectedItem.inventorySlotType)
            {
                case 0:
                case 1:
                    SetPopupItemInfo(selectedItem);
                    break;
                case 3:
                    OnBtnAddSlot();
                    break;
            }
        }

        public void OnBtnAddSlot()
        {
            // 인벤토리 구매하시겠습니까?
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);

            var param = FlowNavigationHelper.SpawnParam();
            // After a successful purchase the popup calls CallBackAddSlot, which refreshes the
            // button, the count and the list.
            param["did_ok"] = new System.Action(CallBackAddSlot);
            
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_InventorySlotBuy, param);
        }

        private void CallBackAddSlot()
        {
            SetAddSlotButton();

            SetTotalItemCount();

            RefreshInventoryList();

            int _count = BF_Singleton<BF_DataManager>.Instance.playerData.GetInventorySlotAddTimes();

            //팝업 OK버튼 클릭 후 구매 성공했다는 메세지 팝업( 타이틀 없음 )
            string buyResultText = BF_Singleton<BF_Localization>.Instance.GetText("Common_Result_Buy_Slot", eTextCategory.Common);

            // Confirmation popup with the localised message and an empty title.
            BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, buyResultText, string.Empty, null);
        }

        /// <summary>
        /// 장착하고 있는 아이템의 상세창을 사용(타입으로 검색)
        /// </summary>
        private void SetPopupEquipItemInfo(int _itemType)
        {
            // Reads the equipped item through the global view model and opens details only when
            // one exists.
            var info = GameIoc.InventoryViewModel.GetEquipItemByType(_itemType);
            if (info != null) SetPopupItemInfo(info);
        }

        private void SetPopupItemInfo(ItemInfo _itemInfo)
        {
            // Remembered so that a SelectItemMessage can reopen this same item's popup.
            selectedItemInfo = _itemInfo;

            var ui = DorteTor.FlowNavigationHelper.PushPopup<DorteTor.Popup_CommonItemInfo>(DorteTor.ePopupUi.Popup_CommonItemInfo);

            // 보유한 아이템 정보 => 강화
            ui.Open(_itemInfo, eCommonItemInfo_ButtonType.Inventory);
        }

        public void SetPopupSelectedItemInfo()
        {
            // If no item has been opened yet, this passes null.
            SetPopupItemInfo(selectedItemInfo);
        }
    }
}

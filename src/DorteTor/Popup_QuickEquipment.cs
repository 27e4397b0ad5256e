/*
 * Shows a popup that previews up to four gear pieces (rod, reel, lure, line) for one-step
 * equipping, then, after confirmation, switches to a result view comparing the old and new main
 * abilities. Open stores the items in fixed slots by eRodItemType index and records their unique
 * ids, using 0 for empty slots. OnBtnQuickEquipment sends those ids to the server when connected,
 * or goes straight to SetSuccess offline. SetSuccess relies on items and itemsUid still holding
 * what Open set.
 */
using System;
using BaseFrame;
using DorteTor;
using DorteTor.Service;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
        public class Popup_QuickEquipment : PopupViewController
        {
            [SerializeField] private GameObject QuickEquipObj;
            [SerializeField] private GameObject ResultObj;
            [SerializeField] private Text textInfo;
            [SerializeField] private QuickEquipmentItemListUnit[] itemList;
            [SerializeField] private QuickEquipmentResultListUnit[] resultAbilityList;

            private Action m_didOk;
            private ItemInfo[] items = new ItemInfo[4]; // rod, reel, lure, line
            private int[] itemsUid = new int[4]; // rod, reel, lure, line

            public void Open(ItemInfo _rod, ItemInfo _reel, ItemInfo _lure, ItemInfo _line, Action _didOk = null)
            {
                QuickEquipObj.SetActive(true);
                ResultObj.SetActive(false);

                // itemList is indexed by the same slot numbers, so it needs one unit per slot.
                items[(int) eRodItemType.MATCH_ROD] = _rod;
                items[(int) eRodItemType.REEL] = _reel;
                items[(int) eRodItemType.BAIT] = _lure;
                items[(int) eRodItemType.LINE] = _line;

                int count = 0;

                for (int i = 0; i < items.Length; ++i)
                {
                    if (items[i] == null)
                    {
                        itemsUid[i] = 0;
                        itemList[i].SetActive(false);
                    }
                    else
                    {
                        itemsUid[i] = items[i].itemUId;
                        itemList[i].SetData(items[i]);
                        count++;
                    }
                }

                var textInfoFormat = BF_Singleton<BF_Localization>.Instance.GetText("Popup_ImmediateMount_Info", eTextCategory.Popup);
                // The info text receives the number of non-null items; for example, a rod and a
                // line only give 2.
                textInfo.text = string.Format(textInfoFormat, count);
                m_didOk = _didOk;
                Show(null);
            }

            public void OnBtnClose()
            {
                BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
                FlowNavigationHelper.Pop(this);
            }

            public void OnBtnQuickEquipment()
            {
                BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

                if (BF_App.Instance.IsConnectServer())
                {
                    ChangeItemService req = ChangeItemService.Spawn();

                    // The four request fields take the slot ids in slot order, and an empty slot
                    // sends 0.
                    req.Context.user_item_idx_1 = itemsUid[0];
                    req.Context.user_item_idx_2 = itemsUid[1];
                    req.Context.user_item_idx_3 = itemsUid[2];
                    req.Context.user_item_idx_4 = itemsUid[3];
                    // When connected, the result view is shown only after the request succeeds.
                    req.Request(true).OnSuccess(_ => { SetSuccess(); });
                }
                else
                {
                    SetSuccess();
                }
            }

            private void SetSuccess()
            {
                QuickEquipObj.SetActive(false);
                ResultObj.SetActive(true);

                for (int i = 0; i < resultAbilityList.Length; ++i)
                {
                    // A zero id marks an empty slot, so its result row is hidden, while each
                    // filled slot's result unit also records the new item as equipped.
                    if (itemsUid[i] == 0)
                    {
                        resultAbilityList[i].SetActive(false);
                    }
                    else
                    {
                        resultAbilityList[i].SetData(items[i]);
                    }
                }

                // Inventory views are told to refresh after the equip state changes.
                GameMessenger.Instance.Send(new Inventory_Ui.RefreshAllMessage());
            }
        }
}

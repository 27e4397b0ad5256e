/*
 * Builds the list of items required for one item trade and manages how many times the trade is
 * repeated. Init resets the trade count to 1, clears the selected item, rebuilds one slot unit for
 * each required item whose count is above zero, and sets which count buttons can be pressed. When
 * a count button changes tradeCount, the new value is pushed to every slot unit, the buttons are
 * re-evaluated, and the parent popup is told to refresh. Awake wires the buttons, but Init must
 * run before any click, because the slot list is only created there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
    public class ItemTrade_NeedItemInfo : IBaseUi
    {
        [SerializeField] private GameObject content = null;
        [SerializeField] private GameObject m_slotPrefeb = null;
        [SerializeField] private Button btnCountMin = null;
        [SerializeField] private Button btnCountSub = null;
        [SerializeField] private Button btnCountAdd = null;
        [SerializeField] private Button btnCountMax = null;

        [HideInInspector] public Popup_ItemTrade popupItemTradeUi = null;        // 부모 부모 Ui
        [HideInInspector] public tb_ItemTradeEx tbItemTrade = null;

        /// <summary>
        /// One unit per created slot, in table order; element 0 decides whether the count buttons
        /// are locked, so at least one required item with a count above zero is assumed.
        /// </summary>
        private List<ItemTradeNeedItemListUnit> itemTradeListUnitList = null;
        /// <summary>
        /// Starts at 1 in Init and Min returns it to 1; Sub is only pressable while it is above 1,
        /// which keeps it at 1 or more.
        /// </summary>
        private int tradeCount;
        // 선택된 아이템 정보
        private ItemInfo choiceItemInfo = null;
        /// <summary>
        /// Together with choiceItemInfo, this is set from outside through SetChoiceItemInfo and
        /// reset to null by each Init.
        /// </summary>
        private PartnerItemPair choicePartnerItemInfo = null;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();

            btnCountMin.onClick.AddListener(() => { OnBtnAddCount(eItemTradeCountAddType.Min); });
            btnCountSub.onClick.AddListener(() => { OnBtnAddCount(eItemTradeCountAddType.Sub); });
            btnCountAdd.onClick.AddListener(() => { OnBtnAddCount(eItemTradeCountAddType.Add); });
            btnCountMax.onClick.AddListener(() => { OnBtnAddCount(eItemTradeCountAddType.Max); });

            // The template stays hidden, so only the clones made in SetListObj are visible.
            if (m_slotPrefeb.activeInHierarchy) m_slotPrefeb.SetActive(false);
        }

        public void Init(Popup_ItemTrade _popupItemTradeUi, tb_ItemTradeEx _tbItemTrade)
        {
            popupItemTradeUi = _popupItemTradeUi;
            tbItemTrade = _tbItemTrade;

            tradeCount = 1;
            choiceItemInfo = null;
            choicePartnerItemInfo = null;
            // The list is created before SetData, because ClearListChild calls Clear on it.
            itemTradeListUnitList = new List<ItemTradeNeedItemListUnit>();

            SetData();
            // This runs after SetData, since it reads the slot units that SetData creates.
            CheckAddCountButtonStatus();
        }

        private void SetData()
        {
            // Puts the scrolling content back at its origin so a reopened list starts at the top.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            DictionaryToList();
        }

        /// <summary>
        /// 다른 교환해오는 아이템 정보
        /// </summary>
        private void DictionaryToList()
        {
            ClearListChild();
            // The three normalized arrays are read with the same index, so the type and count
            // arrays must be at least as long as the index array.
            for (int i = 0; i < tbItemTrade.NeedItemIndex_Normalized.Length; i++)
            {
                // Entries with a count of zero or less get no slot, but i is still passed on as
                // the slot index, so counts [2, 0, 5] produce slots named needItemList_0 and
                // needItemList_2.
                if (0 < tbItemTrade.NeedItemCount_Normalized[i])
                {
                    SetListObj(tbItemTrade.NeedItemType_Normalized[i], tbItemTrade.NeedItemIndex_Normalized[i],
                        tbItemTrade.NeedItemCount_Normalized[i], i);
                }
            }
        }

        /// <summary>
        /// 아이템트레이드 장비 정보, 장비 타입 / 아이템 정보(index)
        /// </summary>
        /// <param name="_needItemType"></param>
        /// <param name="_needItemIndex"></param>
        /// <param name="_needItemCount"></param>
        /// <param name="_slotIndex"></param>
        private void SetListObj(int _needItemType, int _needItemIndex, int _needItemCount, int _slotIndex)
        {
            GameObject childObj = CreateChild(content, m_slotPrefeb);
            childObj.SetActive(true);
            childObj.gameObject.name = "needItemList_" + _slotIndex;

            ItemTradeNeedItemListUnit tradeNeedItemListUnit = childObj.GetComponent<ItemTradeNeedItemListUnit>();
            // The unit receives this object so it can call back into it, for example through
            // SetChoiceItemInfo.
            tradeNeedItemListUnit.Init(this, _needItemType, _needItemIndex, _needItemCount, _slotIndex);

            itemTradeListUnitList.Add(tradeNeedItemListUnit);
        }

        private void ClearListChild()
        {
            foreach (Transform child in content.transform)
            {
                // The template can sit under content, so it is skipped while its clones are
                // destroyed.
                if (m_slotPrefeb != child.gameObject)
                {
                    Destroy(child.gameObject);
                }
            }
            // The list is emptied along with the hierarchy so that no stale units answer
            // IsEnableTrade or SetCountInfo.
            itemTradeListUnitList.Clear();
        }

        /// <summary>
        /// 트레이딩 가능한지 여뷰, 모든 미션 혹은 아이템을 완료 했는지
        /// </summary>
        public bool IsEnableTrade()
        {
            // All units must agree; one failing unit ends the loop early, and an empty list gives
            // true.
            bool result = true;

            for (int i = 0; i < itemTradeListUnitList.Count; i++)
            {
                if (itemTradeListUnitList[i].IsEnableTrade() == false)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 카운트 어드에 대한 버튼 활성/ 비활설정
        /// </summary>
        private void CheckAddCountButtonStatus()
        {
            // 선택 해야 할 아이템이 있는 경우
            if (itemTradeListUnitList[0].ExistChoiceAbleItem())
            {
                // When the first slot still needs the player to pick an item, all four count
                // buttons are locked, so the trade stays at its current count.
                btnCountMin.interactable = false;
                btnCountSub.interactable = false;
                btnCountAdd.interactable = false;
                btnCountMax.interactable = false;
            }
            else
            {
                if (tradeCount == 1)
                {
                    btnCountMin.interactable = false;
                    btnCountSub.interactable = false;
                }
                else if (1 < tradeCount)
                {
                    btnCountMin.interactable = true;
                    btnCountSub.interactable = true;
                }        

                // Add is only possible if every slot can cover one more trade, and Max uses the
                // same test because it just repeats Add.
                btnCountAdd.interactable = CheckEnableAddCountButton(tradeCount + 1);
                btnCountMax.interactable = btnCountAdd.interactable;
            }


            // The label is refreshed on every path, including the locked one.
            Labels["Text_TradeCount"].text = string.Format("{0}", tradeCount);
        }

        private bool CheckEnableAddCountButton(int _addTrardeCount)
        {
            bool result = true;

            for (int i = 0; i < itemTradeListUnitList.Count; i++)
            {
                // Any slot that cannot supply the requested count makes the whole count invalid.
                if (itemTradeListUnitList[i].CheckEnbaleTradeItemCount(_addTrardeCount) == false)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        public int GetTradeItemCount()
        {
            return tradeCount;
        }

        public void SetChoiceItemInfo(ItemInfo _choiceItemInfo, PartnerItemPair _choicePartnerItemInfo)
        {
            choiceItemInfo = _choiceItemInfo;
            choicePartnerItemInfo = _choicePartnerItemInfo;
        }

        public ItemInfo GetChoiceItemInfo()
        {
            return choiceItemInfo;
        }

        public PartnerItemPair GetChoicePartnerItemInfo()
        {
            return choicePartnerItemInfo;
        }

        /// <summary>
        /// 트레이드 횟수 변경
        /// </summary>
        /// <param name="_addType"></param>
        private void OnBtnAddCount(eItemTradeCountAddType _addType)
        {
            // The click sound plays before the count changes, whatever the type.
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);

            switch (_addType)
            {
                case eItemTradeCountAddType.Min:
                    tradeCount = 1;
                    break;
                case eItemTradeCountAddType.Sub:
                    // No lower bound is checked here; the guard is that Sub is disabled at a count
                    // of 1.
                    --tradeCount;
                    break;
                case eItemTradeCountAddType.Add:
                    ++tradeCount;
                    break;
                case eItemTradeCountAddType.Max:
                    // Adds one at a time while every slot accepts the next value; if the slots
                    // accept up to 3, the count goes 1 → 2 → 3 and stops when the check for 4
                    // fails.
                    while (CheckEnableAddCountButton(tradeCount + 1))
                    {
                        ++tradeCount;
                    }
                    break;
            }

            // Every slot gets the new count before the buttons are re-checked and the popup is
            // notified.
            for (int i = 0; i < itemTradeListUnitList.Count; i++)
            {
                itemTradeListUnitList[i].SetCountInfo(tradeCount);
            }

            CheckAddCountButtonStatus();

            popupItemTradeUi.SetAddTradeCountInfo();
        }
    }
}

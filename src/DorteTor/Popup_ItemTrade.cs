/*
 * The item trade popup lists trade entries for the current tab, lets the user pick one, shows what
 * it costs and needs, and sends the trade to the server. Show resets the tab to Rod and clears the
 * rarity filter. SetData then rebuilds the slot list from the table, applying the rarity filter
 * and the "only tradeable" flag kept in BF_DataManager. tbItemTradeList and itemTradeListUnitList
 * are filled in the same order, so nowSelectTargetItemListArrIndex indexes both. A trade runs
 * OnBtnTrade, an optional confirmation, GoItemTrade's request and then SuccessItemTrade, which
 * removes spent items locally, rebuilds the list and opens the result popup.
 */
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DG.Tweening;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using UniRx;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace DorteTor {
    /// <summary>
    /// 아이템 교환 모음 팝업
    /// </summary>
    public class Popup_ItemTrade : PopupViewController {
        /// <summary>
        /// Set from the server response in GoItemTrade and passed on to the result popup.
        /// </summary>
        private eItemTradeSuccessType itemTradeSuccessType; //결과 저장용.

        //--------------------------------------------------------------

        System.Action m_didOk;

        #region SERIALIZE FIELDS - TAB……어떤거 교환할건지 뭉텅이로.

        /// <summary>
        /// Its integer value is also the suffix of the tab button names in SetTab and the category
        /// passed to GetTbItemTradeList.
        /// </summary>
        [HideInInspector]
        public eItemTradeTabType nowItemTradeTabType;

        #endregion

        #region SERIALIZE FIELDS

        [SerializeField] GameObject content;
        /// <summary>
        /// The template stays inactive; ClearListChild skips it if it sits under content.
        /// </summary>
        [SerializeField] GameObject m_slotPrefeb;
        [SerializeField] private ItemTrade_TargetItemInfo targetItemInfo;
        [SerializeField] private ItemTrade_NeedItemInfo needItemInfo;
        [SerializeField] private GameObject tradeBtnInfo;
        [SerializeField] private GameObject sortListObj;
        [SerializeField] private AtlasImage iconTradeCost;
        
        #endregion

        //-----------------------------------------------------------

        private List<tb_ItemTradeEx> tbItemTradeList; //가지고있을 테이블정보 - 카테고리(파트너, 장비, 물고기) 나누고, 인덱스가 교환품 인덱스임 - 리스트업.
        /// <summary>
        /// Parallel to tbItemTradeList: entry i is the slot built from tbItemTradeList[i].
        /// </summary>
        private List<ItemTradeListUnit> itemTradeListUnitList;

        [HideInInspector]
        public int nowSelectTargetItemListArrIndex; //이중tbItemTradeList의 배열 번호임. 리스트상 순서가 아님. 3(Index)개의 목록 리스트 중에, 1번째 리스트라도 순서는 0부터.

        /// <summary>
        /// Hold the item received from the last trade for the result popup; both are cleared before
        /// each request.
        /// </summary>
        private Item exchangedItem;
        private PartnerInven exchangedPartnerItem;

        //--------------------------------------------------------------

        void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();

            // The template is switched off so that only its clones appear in the list; each clone
            // is activated in SetListObj.
            if (m_slotPrefeb.activeInHierarchy == true)
                m_slotPrefeb.SetActive(false);
        }

        //--------------------------------------------------------------

        public override void Show(BaseFrame.Parameters parameters)
        {
            base.Show(parameters);

            // Optional callback; it defaults to null when the caller passes none, and Hide invokes
            // it.
            m_didOk = parameters.GetValueOrDefault<System.Action>("did_ok", null);

            nowItemTradeTabType = eItemTradeTabType.Rod;
            itemTradeListUnitList = new List<ItemTradeListUnit>();
            // The rarity filter resets to "none" on every opening, while the tradeable-only flag
            // in BF_DataManager keeps its last value.
            BF_DataManager.Instance.itemTradeSortType = -1;

            // 튜토리얼 체크
            BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial(7);

            // SetSortName runs after the filter reset so the label shows the unfiltered entry.
            SetCheckImage(); //교환하기 확인용 체크박스.
            SetSortName(); //정렬용2.
            sortListObj.SetActive(false); //정렬용3.
            SetTab(); //하단의 어떤종류의 아이템을 교환할건지 체크
            // SetData comes last because it reads the tab and filter state set above.
            SetData(); //그외 리스트 등등
        }

        /// <summary>
        /// 하단 탭 표시
        /// </summary>
        void SetTab()
        {
            // There are six tabs, each with an on and an off button named by the tab's integer
            // value; only the current tab shows its on button.
            for (int index = 0; index < 6; ++index)
            {
                if ((int)nowItemTradeTabType == index)
                {
                    Buttons["Button_Tab_off_" + index].gameObject.SetActive(false);
                    Buttons["Button_Tab_on_" + index].gameObject.SetActive(true);
                }
                else
                {
                    Buttons["Button_Tab_off_" + index].gameObject.SetActive(true);
                    Buttons["Button_Tab_on_" + index].gameObject.SetActive(false);                    
                }
            }
        }

        //--------------------------------------------------------------

        /// <summary>
        /// 테이블의 데이터 쌓기 시작
        /// </summary>
        void SetData()
        {
            // The scroll content returns to the top and the selection returns to the first slot on
            // every rebuild, including after a trade.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero; //처음위치 초기화
            nowSelectTargetItemListArrIndex = 0;

            DictionaryToList(); //리스트 쌓기
        }

        /// <summary>
        /// 테이블 쌓기.
        /// </summary>
        void DictionaryToList()
        {
            // Old slots are removed and the unit list emptied before new ones are added, which
            // keeps the unit list aligned with tbItemTradeList.
            ClearListChild(); //테이블 다 쌓기 전, 오브젝트 db 초기화.


            //--- 1단계 - 교환품 리스트용 테이블 일단 정비.
            tbItemTradeList = TableData.Instance.GetTbItemTradeList((int)nowItemTradeTabType); //타입별 교환품 리스트 가져오기 - 셋트니까 인덱스 다수가 들어가있음.
            //조건에 맞게 필터링
            if (BF_DataManager.Instance.itemTradeSortType != -1)
            {
                // itemTradeSortType -1 means no rarity filter. Otherwise only entries whose traded
                // item has exactly that rarity remain, looked up in the partner table on the
                // PartnerItem tab and in the item table elsewhere.
                if(nowItemTradeTabType == eItemTradeTabType.PartnerItem)
                    tbItemTradeList = tbItemTradeList.FindAll(x => BF_DataManager.Instance.itemTradeSortType == TableData.Instance.GetPartnerItem(x.ItemIndex).Rarity); //리스트 정렬(필터링)
                else
                    tbItemTradeList = tbItemTradeList.FindAll(x => BF_DataManager.Instance.itemTradeSortType == TableData.Instance.GetItem(x.ItemIndex).Rarity); //리스트 정렬(필터링)
            }
            
            // This filter runs after the rarity filter and keeps only entries that
            // CheckEnableTradeItem approves for a single trade.
            if (BF_DataManager.Instance.isCheckEnableItemTradeList)
            {
                tbItemTradeList = tbItemTradeList.FindAll(x => CheckEnableTradeItem(x)); //교환이 가능한 항목만 보여주기
            }

            //--- 2단계 - 리스트에 실제로 넣고 실행
            int listCount = tbItemTradeList.Count;
            // Slot i gets i as its count, so clicking it later selects tbItemTradeList[i].
            for (int i = 0; i < tbItemTradeList.Count; ++i)
            {
                SetListObj(tbItemTradeList[i], i);
            }

            //리스트 수 체크해서 0이 되면 하단 팝업 비활성, 일정 수치 이상이면 하단 팝업 활성
            if(0 < listCount)
            {
                targetItemInfo.gameObject.SetActive(true);
                needItemInfo.gameObject.SetActive(true);
                tradeBtnInfo.SetActive(true);
                Labels["Text_NoListInfo"].gameObject.SetActive(false);
                Labels["Text_NeedSelectItemInfo"].gameObject.SetActive(false);

                // SetData has just set the index to 0, so the first slot is marked and its details
                // are shown.
                itemTradeListUnitList[nowSelectTargetItemListArrIndex].SetSelectMark(true);
                SetTargetItemInfo();
            }
            else
            {
                // With no entries, the detail panels and the trade button are hidden and the two
                // hint labels are shown.
                targetItemInfo.gameObject.SetActive(false);
                needItemInfo.gameObject.SetActive(false);
                tradeBtnInfo.SetActive(false);
                Labels["Text_NoListInfo"].gameObject.SetActive(true);
                Labels["Text_NeedSelectItemInfo"].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 빈 리스트에 거래할 아이템 정보 입력.
        /// </summary>
        /// <param name="_tbItemTrade">교환품 정보</param>
        /// <param name="_slotIndex">스크롤뷰 리스트 인덱스</param>
        void SetListObj(tb_ItemTradeEx _tbItemTrade, int _slotIndex)
        {
            //오브젝트 쌓음.
            var slot = IBaseUi.CreateChild(content, m_slotPrefeb);
            slot.SetActive(true);
            slot.gameObject.name = "itemList_" + _slotIndex;

            //수치 쌓기
            ItemTradeListUnit itemUnit = slot.GetComponent<ItemTradeListUnit>();
            // Init receives this popup so the slot can report clicks and tier-up refreshes back
            // here.
            itemUnit.Init(this, _tbItemTrade, _slotIndex);

            itemTradeListUnitList.Add(itemUnit);
        }

        /// <summary>
        /// content 밑의 리스트 오브젝트 삭제
        /// </summary>
        void ClearListChild()
        {
            foreach (Transform child in content.transform) //자식들을 순회하며 삭제
            {
                if (m_slotPrefeb != child.gameObject) //슬롯 보관값은 빼기
                    Destroy(child.gameObject);
            }

            itemTradeListUnitList.Clear();
        }

        /// <summary>
        /// 해당 아이템의 소지 상태를 리턴
        /// </summary>
        /// <param name="_tbItemTrade">체크할 교환품 리스트아이템</param>
        /// <returns>가능 여부</returns>
        bool CheckEnableTradeItem(tb_ItemTradeEx _tbItemTrade)
        {
            // The result starts false, so an entry with no positive need index is reported as not
            // tradeable.
            bool isEnableItemtrade = false;

            int need_Type = 0; //체크할 아이템 분류 인덱스 int
            int need_Index = 0; //체크할 아이템 인덱스 int
            int item_Count = 0; //가지고 있는 수치 체크용 변수

            //최대 4개의 아이템 소지 여부를 체크
            for (int i = 0; i < _tbItemTrade.NeedItemType_Normalized.Length; ++i)
            {
                //소지여부 체크할 아이템의 분류를 가져옴
                need_Type = _tbItemTrade.NeedItemType_Normalized[i];
                // The type, index and count arrays are read at the same position, so each must be
                // at least as long as NeedItemType_Normalized.
                need_Index = _tbItemTrade.NeedItemIndex_Normalized[i];

                // Entries with an index of 0 or below are skipped.
                if (0 < need_Index)
                {
                    #region 소지 여부 체크

                    switch ((BF_Enum.eItemType)need_Type)
                    {
                        //장비아이템일 경우
                        case BF_Enum.eItemType.Rod:
                        case BF_Enum.eItemType.Reel:
                        case BF_Enum.eItemType.Lure:
                        case BF_Enum.eItemType.Line:
                        {
                                // For equipment, the count comes from the inventory view model for
                                // this type and index.
                                item_Count = GameIoc.InventoryViewModel.GetRemovableHaveItemCount((BF_Enum.eItemType)need_Type, need_Index);
                            }
                            break;
                        //소지한 소비아이템
                        case BF_Enum.eItemType.Material:
                            {
                                // For materials, the count is the stacked count for this index.
                                item_Count = GameIoc.InventoryViewModel.GetStackItemCount(need_Index);
                            }
                            break;
                        //폰초이스요
                        case BF_Enum.eItemType.Partner_Body:
                        case BF_Enum.eItemType.Partner_Head:
                        case BF_Enum.eItemType.Partner_Face:
                        case BF_Enum.eItemType.Partner_Top:
                        case BF_Enum.eItemType.Partner_Arm:
                        case BF_Enum.eItemType.Partner_Unlock:
                        case BF_Enum.eItemType.Partner_DateItem:
                        case BF_Enum.eItemType.Partner_Gift:
                        case BF_Enum.eItemType.Partner_BuffUnlock:
                        case BF_Enum.eItemType.Partner_SkillUnlock:
                        case BF_Enum.eItemType.Partner_Hair:
                        {
                                // The partner table row decides, through ItemStack, how the owned
                                // pairs are counted below.
                                tb_PartnerItemEx tempPartnerItem = TableData.Instance.GetPartnerItem(need_Index);
                                PartnerItemPair[] havePartnersitem = GameIoc.PartnerViewModel.GetPartnerItems(need_Index);

                                // Stackable partner items report their count from the first pair;
                                // non-stackable ones count one per owned pair. With none owned,
                                // item_Count is 0.
                                if(0 < havePartnersitem.Length)
                                {
                                    if(1 < tempPartnerItem.ItemStack)
                                        item_Count = havePartnersitem[0].Item.count;
                                    else
                                        item_Count = havePartnersitem.Length;
                                }
                                else
                                    item_Count = 0;
                            }
                            break;


                        //상자는 교환품으로 나올수 없음
                        case BF_Enum.eItemType.CoinCapsule:
                        // Capsule types set no count here.
                        case BF_Enum.eItemType.ExpCapsule:
                        case BF_Enum.eItemType.BigFishCapsule:
                        case BF_Enum.eItemType.DamageCapsule:
                            break;
                    }

                    #endregion

                    //필요수치보다 높으면 true, 낮으면 false
                    isEnableItemtrade = _tbItemTrade.NeedItemCount_Normalized[i] <= item_Count;

                    // The check stops at the first requirement not met; for example, needs [3, 2]
                    // with holdings [5, 1] return false on the second entry.
                    if (isEnableItemtrade == false)
                        break;
                }                
            }

            return isEnableItemtrade;
        }

        //--------------------------------------- UI ACTION BUTTON ---------------------------------------

        /// <summary>
        /// 교환(종류 이동용) 탭 버튼 클릭시
        /// 탭에 따라서 목록 이동
        /// </summary>
        /// <param name="_tabType"></param>
        public void OnBtnItemTradeTabType(int _tabType)
        {
            // Choosing the current tab again does nothing and plays no sound.
            if ((int)nowItemTradeTabType == _tabType)
                return;
            
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tab);

            nowItemTradeTabType = (eItemTradeTabType)_tabType;
            SetTab();
            SetData();            
        }

        /// <summary>
        /// 모든 조각의 잠금 해제(다른팝업에서 조각잠금해제시 리프레시)
        /// </summary>
        public void RefreshList()
        {
            // Keeps the current tab and filters; the selection falls back to the first slot.
            SetTab();
            SetData();            
        }

        //--------------------------------------------

        public void SetTargetItemFromSlot(int _arrIndex)
        {
            // The old slot's mark is cleared before the index is overwritten; the new slot sets
            // its own mark in ItemTradeListUnit.SetSelect.
            itemTradeListUnitList[nowSelectTargetItemListArrIndex].SetSelectMark(false);
            nowSelectTargetItemListArrIndex = _arrIndex;
            SetTargetItemInfo();
        }

        void SetTargetItemInfo()
        {
            // Reads from the unit list, which holds the same row as tbItemTradeList at this index.
            tb_ItemTradeEx tempTbItemTrade = itemTradeListUnitList[nowSelectTargetItemListArrIndex].tbItemTrade;

            targetItemInfo.Init(tempTbItemTrade); //교환할 아이템 정보 쌓기
            // needItemInfo is initialised before the next calls because CheckTradeCondition and
            // SetCostInfo both read its trade count.
            needItemInfo.Init(this, tempTbItemTrade); //교환에 필요한 정보 쌓기
            CheckTradeCondition(); //교환 버튼 활성 체크

            // The currency icon comes from the row's CostIndex, the same value that
            // CheckTradeCondition casts to the consume item type.
            iconTradeCost.spriteName = ResourceHelper.ItemSpriteName(tempTbItemTrade.CostIndex); //재화 아이콘

            SetCostInfo();            
        }

        void SetCostInfo()
        {
            tb_ItemTrade tbItemTrade = tbItemTradeList[nowSelectTargetItemListArrIndex];
            int tradeItemCount = needItemInfo.GetTradeItemCount();

            // The total cost is Cost times the trade count; for example, 200 × 3 shows "600".
            Labels["Text_TradeCost"].text = string.Format("{0}", tbItemTrade.Cost * tradeItemCount);
        }

        //--------------------------------------------

        /// <summary>
        /// itemTradeCount 변경에 따른 부가정보 변경칸
        /// </summary>
        public void SetAddTradeCountInfo()
        {
            //--------------------
            SetCostInfo();
            //--------------------
            CheckTradeCondition();
        }

        /// <summary>
        /// 교환 재화의 수치가 적합한지 체크
        /// </summary>
        public void CheckTradeCondition()
        {
            bool isEnableTrade = true;
            tb_ItemTrade tbItemTrade = tbItemTradeList[nowSelectTargetItemListArrIndex];
            int tradeItemCount = needItemInfo.GetTradeItemCount();

            //1.교환 재화
            isEnableTrade = GameIoc.PlayerViewModel.CompareConsumeItemCount((BF_Enum.eConsumeItem)tbItemTrade.CostIndex, tbItemTrade.Cost * tradeItemCount);
            // The cost turns red when the player holds less than the total cost and white
            // otherwise.
            Labels["Text_TradeCost"].color = isEnableTrade ? Color.white : Color.red;

            //2.교환 조건
            if (isEnableTrade)
                isEnableTrade = needItemInfo.IsEnableTrade();

            // The trade button is enabled only when the player can pay the total and needItemInfo
            // reports its conditions as met; the second check is skipped when currency is short.
            Buttons["Button_Trade"].interactable = isEnableTrade;
        }

        //--------------------------------------------

        /// <summary>
        /// 교환 가능 항목만 보여주기
        /// </summary>
        void SetCheckImage()
        {
            // The check image mirrors the shared flag, which keeps its value between openings.
            Sprites["Image_Check"].gameObject.SetActive(BF_DataManager.Instance.isCheckEnableItemTradeList);
        }

        public void OnBtnCheckEnableTradeList()
        {
            // Toggling triggers a full rebuild, so the selection resets to the first slot.
            BF_DataManager.Instance.isCheckEnableItemTradeList = !BF_DataManager.Instance.isCheckEnableItemTradeList;
            
            SetCheckImage();
            SetData();
        }

        //--------------------------------------------
        // 정렬용 - 희귀도에 따른 정렬
        // 0원본
        // 1커먼
        // 2레어
        // 3슈퍼레어
        // 4에픽
        // 5레전드
        // 6에션트
        //--------------------------------------------
        public void OnBtnSort()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            // This only opens the dropdown; the filter changes in OnBtnSortType.
            sortListObj.SetActive(true);
        }

        public void OnBtnSortType(int _sortRarity)
        {
            // Buttons pass the rarity plus one, with 0 meaning no filter: 0 stores -1, and 3
            // stores 2 and keeps only rarity 2.
            BF_DataManager.Instance.itemTradeSortType = _sortRarity - 1;

            SetSortName();
            // Closing the list here also plays the button sound.
            OnBtnCloseSortList();
            SetData();
        }

        public void OnBtnCloseSortList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            sortListObj.SetActive(false);
        }

        void SetSortName()
        {
            //필터링 텍스트 박스
            string localStr = string.Format("Itemtrade_DropdownBox{0}", BF_DataManager.Instance.itemTradeSortType + 2); //-1인 필터링 없는 상황+2해서 0이면부터 시작
            // The key suffix is the sort type plus 2: no filter (-1) reads Itemtrade_DropdownBox1,
            // and rarity 2 reads Itemtrade_DropdownBox4.
            Labels["Text_Sort"].text = BF_Singleton<BF_Localization>.Instance.GetText(localStr, eTextCategory.Itemtrade);
        }

        //--------------------------------------------

        public void OnBtnTrade()
        {
            //교환 전 안내 팝업
            tb_ItemTradeEx tempTbItemTrade = tbItemTradeList[nowSelectTargetItemListArrIndex];
            bool isPopupOut = false;
            // Only the first need entry's type decides whether a confirmation is shown.
            int need_Type = tempTbItemTrade.NeedItemType_Normalized[0];
            switch((BF_Enum.eItemType)need_Type)
            {
                case BF_Enum.eItemType.Partner_Body:
                case BF_Enum.eItemType.Partner_Head:
                case BF_Enum.eItemType.Partner_Face:
                case BF_Enum.eItemType.Partner_Top:
                case BF_Enum.eItemType.Partner_Arm:
                case BF_Enum.eItemType.Partner_Unlock:
                case BF_Enum.eItemType.Partner_DateItem:
                case BF_Enum.eItemType.Partner_BuffUnlock:
                case BF_Enum.eItemType.Partner_SkillUnlock:
                case BF_Enum.eItemType.Partner_Hair:
                case BF_Enum.eItemType.Rod:
                case BF_Enum.eItemType.Reel:
                case BF_Enum.eItemType.Lure:
                case BF_Enum.eItemType.Line:
                    // Equipment and the listed partner types ask for confirmation first; Material,
                    // Partner_Gift and any other type trade immediately.
                    isPopupOut = true;
                break;
            }

            if(isPopupOut)
            {
                string popupText = BF_Singleton<BF_Localization>.Instance.GetText("Itemtrade_Guide", eTextCategory.Itemtrade);
                // GoItemTrade is passed as the confirmation popup's callback instead of being
                // called here.
                BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType2, popupText, string.Empty, GoItemTrade);
            }
            else
                GoItemTrade();
        }
        
        void GoItemTrade()
        {
            tb_ItemTradeEx tempTbItemTrade = tbItemTradeList[nowSelectTargetItemListArrIndex];
            // The trade count is read when the request is built.
            int tradeItemCount = needItemInfo.GetTradeItemCount();

            //choice용
            long choiceItemIdx = 0;
            int choiceType = 0; //체크할 아이템 분류 인덱스 int
            int choiceCount = 0; //체크할 아이템 개수 int

            for (int i = 0; i < tempTbItemTrade.NeedItemIndex_Normalized.Length; ++i)
            {
                //소지여부 체크할 아이템의 분류를 가져옴
                choiceType = tempTbItemTrade.NeedItemType_Normalized[i];
                choiceCount = tempTbItemTrade.NeedItemCount_Normalized[i];

                // Entries with a count of zero are skipped.
                if (0 < choiceCount)
                {
                    switch ((BF_Enum.eItemType)choiceType)
                    {
                        //장비아이템일 경우
                        case BF_Enum.eItemType.Rod:
                        case BF_Enum.eItemType.Reel:
                        case BF_Enum.eItemType.Lure:
                        case BF_Enum.eItemType.Line:
                            {
                                // For equipment, the server gets the unique id of the item picked
                                // in needItemInfo. A later matching entry overwrites an earlier
                                // one, and the id stays 0 when no entry matches.
                                choiceItemIdx = needItemInfo.GetChoiceItemInfo().itemUId;
                            }
                            break;
                            
                        //폰초이스요
                        case BF_Enum.eItemType.Partner_Body:
                        case BF_Enum.eItemType.Partner_Head:
                        case BF_Enum.eItemType.Partner_Face:
                        case BF_Enum.eItemType.Partner_Top:
                        case BF_Enum.eItemType.Partner_Arm:
                        case BF_Enum.eItemType.Partner_Unlock:
                        case BF_Enum.eItemType.Partner_DateItem:
                        case BF_Enum.eItemType.Partner_BuffUnlock:
                        case BF_Enum.eItemType.Partner_SkillUnlock:
                        case BF_Enum.eItemType.Partner_Hair:
                            {
                                // Partner types send the picked partner item's idx instead;
                                // Partner_Gift is not listed here, so it sets no choice.
                                choiceItemIdx = needItemInfo.GetChoicePartnerItemInfo().Item.idx;
                            }
                            break;
                    }
                }
            }
            
            //FLAG :실제로 교환을 요청하는 곳
            exchangedItem = null; //찜 아이템 삭제
            // Both results are cleared first so the result popup only sees what this trade
            // returned.
            exchangedPartnerItem = null; //폰찜 삭제

            var request = ExchangeItemService.Spawn();
            request.Context.item_trade_idx = tempTbItemTrade.Index;
            request.Context.item_trade_count = tradeItemCount;
            // The chosen id goes into the request; 0 means no owned item was picked.
            request.Context.user_item_idx = (int)choiceItemIdx;
            request.Request(true)
                .OnSuccess(res => {                    
                    // Player state from the response is applied before the received item is added.
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                    itemTradeSuccessType = (eItemTradeSuccessType)(res.succes_type); //일반(1), 신기록(2)

                    // A returned partner item takes precedence; the plain item is used only when
                    // no partner item came back.
                    if (res.exchange_partner_item != null)
                    {
                        exchangedPartnerItem = res.exchange_partner_item;
                        PlatformService.Facebook.LogEvent(eFacebookEventType.Item, eFacebookEventParam.Item_Trade, "itemType " + exchangedPartnerItem.item_type);
                        GameIoc.PartnerViewModel.AddItem(res.exchange_partner_item, true);
                    }
                    else if (res.exchange_item != null)
                    {
                        exchangedItem = res.exchange_item;
                        PlatformService.Facebook.LogEvent(eFacebookEventType.Item, eFacebookEventParam.Item_Trade, "itemType " + exchangedItem.item_type);
                        GameIoc.InventoryViewModel.AddItem(res.exchange_item, 1); 
                    }

                    // Runs only in the success callback, after the received item has been added to
                    // its view model.
                    SuccessItemTrade();
                });            
        }

        void SuccessItemTrade()
        {
            // The row and the count are read before SetData, which rebuilds the list and resets
            // the selection index.
            tb_ItemTradeEx tempTbItemTrade = tbItemTradeList[nowSelectTargetItemListArrIndex];
            int tradeItemCount = needItemInfo.GetTradeItemCount();
            
            //마지막으로 소모할 정보를 넣기
            int need_Type = 0; //체크할 아이템 분류 인덱스 int
            int need_Index = 0; //체크할 아이템 인덱스 int
            int need_Count = 0; //체크할 아이템 개수 수치
            for (int i = 0; i < tempTbItemTrade.NeedItemIndex_Normalized.Length; ++i)
            {
                //소지여부 체크할 아이템의 분류를 가져옴
                need_Type = tempTbItemTrade.NeedItemType_Normalized[i];
                need_Index = tempTbItemTrade.NeedItemIndex_Normalized[i];
                need_Count = tempTbItemTrade.NeedItemCount_Normalized[i];

                if (0 < need_Count)
                {
                    switch ((BF_Enum.eItemType)need_Type)
                    {
                        //상자는 교환품으로 나올수 없음
                        case BF_Enum.eItemType.CoinCapsule:
                        case BF_Enum.eItemType.ExpCapsule:
                        case BF_Enum.eItemType.BigFishCapsule:
                        case BF_Enum.eItemType.DamageCapsule:
                                break;

                        //장비아이템일 경우
                        case BF_Enum.eItemType.Rod:
                        case BF_Enum.eItemType.Reel:
                        case BF_Enum.eItemType.Lure:
                        case BF_Enum.eItemType.Line:
                            {
                                // For equipment, one picked instance is removed whatever the need
                                // count.
                                GameIoc.InventoryViewModel.RemoveHaveItem(needItemInfo.GetChoiceItemInfo(), 1);
                            }
                            break;

                        //소비아이템(재료)
                        case BF_Enum.eItemType.Material:
                            {
                                // Materials scale with the trade count; for example, a need of 5
                                // with 3 trades removes 15.
                                GameIoc.InventoryViewModel.RemoveStackItemCount(need_Index, need_Count * tradeItemCount);
                            }
                            break;

                        //폰초이스요
                        case BF_Enum.eItemType.Partner_Body:
                        case BF_Enum.eItemType.Partner_Head:
                        case BF_Enum.eItemType.Partner_Face:
                        case BF_Enum.eItemType.Partner_Top:
                        case BF_Enum.eItemType.Partner_Arm:
                        case BF_Enum.eItemType.Partner_Unlock:
                        case BF_Enum.eItemType.Partner_DateItem:
                        case BF_Enum.eItemType.Partner_Gift:
                        case BF_Enum.eItemType.Partner_BuffUnlock:
                        case BF_Enum.eItemType.Partner_SkillUnlock:
                        case BF_Enum.eItemType.Partner_Hair:
                            {
                                tb_PartnerItemEx tempPartnerItem = TableData.Instance.GetPartnerItem(need_Index);
                                PartnerItemPair[] havePartnersitem = GameIoc.PartnerViewModel.GetPartnerItems(tempPartnerItem.Index);
                                
                                if(0 < havePartnersitem.Length)
                                {
                                    // Stackable partner items lose need count × trade count, and
                                    // others lose the single picked item by idx; nothing is
                                    // removed when none are owned.
                                    if(1 < tempPartnerItem.ItemStack)
                                        GameIoc.PartnerViewModel.RemoveStackItem(need_Index, need_Count * tradeItemCount);
                                    else
                                        GameIoc.PartnerViewModel.RemoveItem(needItemInfo.GetChoicePartnerItemInfo().Item.idx);
                                }
                            }
                            break;
                    }
                }
            }

            // Updates the target panel's owned count before the list is rebuilt.
            targetItemInfo.SetHaveCount();

            // With the tradeable-only flag on, the rebuild drops this entry if
            // CheckEnableTradeItem now rejects it.
            SetData();

            //---------------------------------------------------
            // 교환 결과 팝업 표시하기 
            //---------------------------------------------------
            var resultPopup = FlowNavigationHelper.PushPopup<Popup_ItemTradeResult>(ePopupUi.Popup_ItemTradeResult);
            // The result popup picks the received item to show by tab type, so it reads
            // exchangedPartnerItem on the PartnerItem tab and exchangedItem on the others.
            resultPopup.Open(nowItemTradeTabType, itemTradeSuccessType, exchangedItem, exchangedPartnerItem);            
        }

        /// <summary>
        /// 아이템 교환 팝업 종료
        /// </summary>
        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        //--------------------------------------------------------------

        public override void Hide()
        {
            base.Hide();
            // The caller's did_ok callback runs after the base hide.
            m_didOk.CallSafe();
        }

        //--------------------------------------------------------------

        /// <summary>
        /// 폰아이템종류인가
        /// 전 항목에서 사용됨
        /// </summary>
        /// <param name="_itemType">체크할 항목</param>
        /// <returns>체크결과</returns>
        public bool IsPartnerItem(int _itemType)
        {
            // Defaults to true; only Rod, Reel, Lure, Line and Material return false, so capsules
            // and unlisted values count as partner items.
            bool isPartnerItem = true;

            switch( (BF_Enum.eItemType)_itemType )
            {
                case BF_Enum.eItemType.Rod:
                case BF_Enum.eItemType.Reel:
                case BF_Enum.eItemType.Lure:
                case BF_Enum.eItemType.Line:
                case BF_Enum.eItemType.Material:
                    isPartnerItem = false;
                    break;
            }

            return isPartnerItem;
        }
    }
}

/*
 * Each slot of the trade list shows one trade entry's tier, level and name, tinted by rarity, and
 * forwards clicks to the owning Popup_ItemTrade. Init must run first. It stores the popup, the
 * table row and the slot's position, and the popup later uses that position as the index into its
 * parallel lists. A selection click marks this slot and asks the popup to switch its target, and
 * the popup then clears the previous slot's mark. A tier-up message received by any live slot
 * makes the popup rebuild its whole list.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DorteTor.Data;

namespace DorteTor {
    /// <summary>
    /// 1칸의 스크롤뷰 리스트 체계
    /// </summary>
    public class ItemTradeListUnit : MonoBehaviour {
        #region SERIALIZE FIELDS

        [SerializeField] private Text txtTier;
        [SerializeField] private Text txtLevel;
        [SerializeField] private Text txtName;
        [SerializeField] private GameObject selectedMark;
        [SerializeField] private Button btnSelect;
        [SerializeField] private ListUnitTierLocked _tierLocked;

        #endregion

        //-----------------------------------------

        private Popup_ItemTrade popupItemTradeUi;

        [HideInInspector]
        public DorteTor.Data.tb_ItemTradeEx tbItemTrade;
        private DorteTor.Data.tb_ItemEx tbItemEx;
        private DorteTor.Data.tb_PartnerItemEx tbPartnerItemEx;
        private Color textColor;
        private bool isSelected;
        private int count;

        void Awake()
        {
            // 슬롯이 열렸을때 받는 메시지 이용
            MessageBroker.Default.Receive<ListUnitTierLocked.TierUpMessage>().TakeUntilDestroy(this).Subscribe(msg => {                
                RefreshList();
            });
        }

        //-----------------------------------------

        /// <summary>
        /// 리스트 정보 입력.
        /// </summary>
        /// <param name="_popupItemTradeUi"></param>
        /// <param name="_tbItemTrade"></param>
        /// <param name="_count">단순 리스트 카운팅용 int</param>
        public void Init(Popup_ItemTrade _popupItemTradeUi, Data.tb_ItemTradeEx _tbItemTrade, int _count)
        {
            popupItemTradeUi = _popupItemTradeUi;
            tbItemTrade = _tbItemTrade;
            // count equals this slot's position in the popup's unit list, so it doubles as the
            // selection index passed back in SetSelect.
            count = _count;

            string itemName = string.Empty;
            int itemRarity = 0;
            int itemLevel = 0;
            int itemTier = 0;

            //폰초이스요
            if (popupItemTradeUi.IsPartnerItem(tbItemTrade.ItemType))
            {
                tbPartnerItemEx = Data.TableData.Instance.GetPartnerItem(tbItemTrade.ItemIndex);
                itemName = tbPartnerItemEx.GetName();
                itemRarity = tbPartnerItemEx.Rarity;
                // Partner items have no tier and keep level 0, so their tier label is hidden and
                // the level shows as 0.
                itemTier = 0;
            }
            else
            {
                tbItemEx = Data.TableData.Instance.GetItem(tbItemTrade.ItemIndex);
                itemName = tbItemEx.GetName();
                itemRarity = tbItemEx.Rarity;
                itemLevel = tbItemEx.ItemLevel;
                itemTier = tbItemEx.TierMatch;
            }

            //티어, 레벨, 이름
            txtTier.text = string.Format("T{0}", itemTier);
            // Tier 0 hides the label; for example, TierMatch 3 shows "T3".
            txtTier.gameObject.SetActive(0 < itemTier);

            string localStr = BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_Lv.X", eTextCategory.OnlyEn);
            // The localized string is used as a format pattern, with the level as its first
            // argument.
            txtLevel.text = string.Format(localStr, itemLevel);
            txtName.text = itemName;
            
            //색정보
            string rarity_color = BF_Define.RARITY_COLOR[itemRarity];
            if (ColorUtility.TryParseHtmlString(rarity_color, out textColor))
            {
                txtTier.color = textColor;
                txtLevel.color = textColor;
                txtName.color = textColor;
            }
            
            // Slots start unmarked; the popup marks the selected one after building the list.
            SetSelectMark(false);
            //--------------------------------------
            //티어 잠금 부분
            _tierLocked.gameObject.SetActive(0 < itemTier);
            if (0 < itemTier)
            {
                _tierLocked.Setup(itemTier, ListUnitTierLocked.OwnerType.Itemtrade);
                // For tiered items the lock overlay is shown and the select button is bound to its
                // unlock command through UniRx BindTo.
                _tierLocked.UnlockCommand.BindTo(btnSelect);
            }
        }
        
        public void SetSelectMark(bool _isSelected)
        {
            selectedMark.SetActive(_isSelected);
        }

        //-----------------------------------------

        void SetSelect()
        {
            SetSelectMark(true);
            popupItemTradeUi.SetTargetItemFromSlot(count);
        }

        /// <summary>
        /// 자기자신 슬롯(리스트) 클릭시,
        /// 리스트 안에 있는 자기번호로 선택
        /// </summary>
        public void OnBtnSelect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // Clicking the slot that is already selected only plays the sound and changes nothing
            // else.
            if (popupItemTradeUi.nowSelectTargetItemListArrIndex != count)
            {
                SetSelect();
            }
        }

        //--------------------------
        // 슬롯 언락 관련 메시지 처리
        //--------------------------
        void RefreshList()
        {
            popupItemTradeUi.RefreshList();
        }
    }
}

/*
 * Runs the item reinforce popup. Show loads the item's table row and its ordered list of reinforce
 * levels, fills the info panels, and restores the last used cost tab, which BF_DataManager keeps
 * between openings. Each tab switch hides the three cost panels, takes the list row at the item's
 * current reinforce count, and lets the chosen panel fill itself. The panels call back into
 * SetBtnReinforceInteractable and SetReinforceSuccesRateInfo. OK sends a reinforce request
 * carrying the tab's extra cost. On a response it removes the spent materials locally, records a
 * success, closes this popup and opens the result popup.
 */
using System.Linq;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_ItemReinforce : PopupViewController
    {
        #region UIObj Variables

        [SerializeField]
        private ItemReinforce_ItemInfo itemReinforce_ItemInfo = null;

        [SerializeField]
        private ItemReinforce_AbilityInfo itemReinforce_AbilityInfo = null;

        [SerializeField]
        private ItemReinforceCostType_Item itemReinforceCostType_Item = null;

        [SerializeField]
        private ItemReinforceCostType_Coral itemReinforceCostType_Coral = null;

        [SerializeField]
        private ItemReinforceCostType_Coupon itemReinforceCostType_Coupon = null;

        [SerializeField]
        private Button btnReinforce = null;

        [HideInInspector]
        public ItemInfo itemInfo;

        #endregion
        private tb_ItemEx tbItem;
        /// <summary>
        /// Reinforce rows for the item's reinforce type, one per level. The row at index
        /// reinforceCount holds the cost of the next level.
        /// </summary>
        private tb_ItemReinforceEx[] tbItemReinforceList;
        private tb_ItemReinforceEx tbItemReinforce;

        /// <summary>
        /// The values double as tab indices in the button names and as cost_Type in the request, so
        /// their order matters.
        /// </summary>
        enum eItemReinforceCostType
        {
            Item,
            Coral,
            Coupon,
            Max
        }
        /// <summary>
        /// One of the eItemReinforceCostType values, held as an int.
        /// </summary>
        int nowCostType;
        int needPearl;
        int needCoin;
        int needCoral;
        /// <summary>
        /// Uid of the material item chosen in OnBtnOk, kept so that ResultReinforce can remove it
        /// afterwards.
        /// </summary>
        int selectNeedItemUid;
        
        Animator reinforceAni;
        /// <summary>
        /// Set once a result is handled, after which OnBackKey ignores the back key.
        /// </summary>
        bool isReinforceAni = false;
        bool isSuccessReinforce;

        #region BaseFrame Stuffs

        void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public override void OnBackKey() {
            if (isReinforceAni == true) {
                return;
            }

            // Tells the inventory UI to refresh its selection before closing.
            GameMessenger.Instance.Send<Inventory_Ui.SelectItemMessage>(new Inventory_Ui.SelectItemMessage());
            base.OnBackKey();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            itemInfo = parameters.GetValue<ItemInfo>(Inventory_Ui.ITEM_INFO);

            tbItem = TableData.Instance.GetItem(itemInfo.itemIndex);
            tbItemReinforceList = tb_ItemReinforce.Manager.GetItemReinforceList(tbItem.ReinforceType);
            isReinforceAni = false;
            reinforceAni = gameObject.GetComponent<Animator>();

            itemReinforce_ItemInfo.Open(tbItem, itemInfo);
            itemReinforce_AbilityInfo.Open(itemInfo, tbItemReinforceList, IsMaxReinforce());
            
            SetTabInfo(BF_DataManager.Instance.nowItemReinforceCostType);
        }
        
        bool IsMaxReinforce() {
            // Equality means every row in the list is used, so there is no next row. For example,
            // 10 rows and reinforceCount 10.
            return itemInfo.reinforceCount == tbItemReinforceList.Length;
        }
        
        #endregion

        void SetTabInfo(int _tabType) {
            nowCostType = _tabType;
            // Saved so that the next opening of this popup starts on the same tab.
            BF_DataManager.Instance.nowItemReinforceCostType = nowCostType;

            for (int i = 0; i < (int)eItemReinforceCostType.Max; i++) {
                if (nowCostType == i) {
                    // Button names are built from the tab index. For example, tab 2 shows
                    // Button_Tab_on_2 and hides Button_Tab_off_2.
                    Buttons["Button_Tab_off_" + i].gameObject.SetActive(false);
                    Buttons["Button_Tab_on_" + i].gameObject.SetActive(true);
                } else {
                    Buttons["Button_Tab_off_" + i].gameObject.SetActive(true);
                    Buttons["Button_Tab_on_" + i].gameObject.SetActive(false);
                }
            }

            // cost info.
            SetCostInfo();
        }
        void SetCostInfo() {
            // All panels are hidden first, so at max level none of them stays visible.
            itemReinforceCostType_Item.SetActive(false);
            itemReinforceCostType_Coral.SetActive(false);
            itemReinforceCostType_Coupon.SetActive(false);

            if (IsMaxReinforce()) {
                return;
            }
            // reinforceCount is below the list length here because the max case returned above.
            // For example, a count of 3 picks the row for level 4.
            tbItemReinforce = tbItemReinforceList[itemInfo.reinforceCount];
            switch (nowCostType) {
                case (int)eItemReinforceCostType.Item:
                    itemReinforceCostType_Item.SetData(tbItemReinforce);
                    SetReinforceSuccesRateInfo(itemInfo.reinforceType, itemInfo.reinforceCount);
                    break;
                case (int)eItemReinforceCostType.Coral:
                    itemReinforceCostType_Coral.SetData(tbItemReinforce);
                    SetReinforceSuccesRateInfo(itemInfo.reinforceType, itemInfo.reinforceCount);
                    break;
                case (int)eItemReinforceCostType.Coupon:
                    itemReinforceCostType_Coupon.SetData(tbItemReinforce, itemInfo);
                    // For the coupon tab this shows the plain table rate until a coupon is chosen.
                    SetReinforceSuccesRateInfo(itemInfo.reinforceType, itemInfo.reinforceCount);
                    break;
            }
        }

        public void SetBtnReinforceInteractable(bool _isInteractable) {
            btnReinforce.interactable = _isInteractable;
        }

        public void SetReinforceSuccesRateInfo(int _reinforceType, int _reinforceCount, int _couponEffect = 0) {
            // The lookup uses the level being attempted, one above the current count. For example,
            // an item at +3 looks up ReinforceLv 4.
            _reinforceCount++;
            string info = BF_Localization.Instance.GetText("Item_Reinforce_Probability", eTextCategory.Item);
            // 쿠폰 정보에 의해서 100% 떠야 함.
            float couponSuccessRate = 100.0f;
            if (_couponEffect == 0) {
                // 쿠폰 사용하지 않음.
                tb_ItemReinforceEx re = TableData.Instance.GetItemReinforceRaw().Values.ToList().Find(
                    x => x.ReinforceType == _reinforceType && x.ReinforceLv == _reinforceCount);
                // The table value is divided by 1000, so 75000 shows as 75%.
                couponSuccessRate = re.ReinforceRateTextkey / 1000f;
            }
            // Any nonzero coupon effect keeps the 100 set above.
            Labels["Text_SuccessRateInfo"].text = string.Format("{0} {1}%", info, couponSuccessRate);
        }

        public void OnBtnTab(int _tabType) {
            BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tab);
            SetTabInfo(_tabType);
        }

        public void OnBtnCancel()
        {
            OnBackKey();
        }
        
        public void OnBtnOk()
        {
          var svc = ReinforceService.Spawn();
          // The extra cost fields start at 0 and are filled only for the tab that uses them.
          svc.Context.user_item_idx = itemInfo.itemUId;
          svc.Context.cost_Type = nowCostType;
          svc.Context.cost_Item_Idx = 0;
          svc.Context.coupon_Index = 0;

          if (nowCostType == (int)eItemReinforceCostType.Item) {
            selectNeedItemUid = 0;
            if (itemReinforceCostType_Item.eNeedItemType != eItemReinforceNeedItemType.None) {
              // This is 0 when no material has been chosen yet.
              selectNeedItemUid = itemReinforceCostType_Item.ItemReinforceNeedItem[(int)itemReinforceCostType_Item.eNeedItemType].GetSelectItemUid();
              svc.Context.cost_Item_Idx = selectNeedItemUid;
            }
          } else if (nowCostType == (int)eItemReinforceCostType.Coupon) {
            svc.Context.coupon_Index = itemReinforceCostType_Coupon.selectCouponIndex;
          }

          // The server decides success. The player model is refreshed from the response before the
          // local inventory is changed.
          svc.Request(true).OnSuccess(res => {
            GameIoc.PlayerViewModel.UpdatePlayer(res.player);
            ResultReinforce(res.success);
          });
        }
        
        void ResultReinforce(bool _isSuccessReinforce) {
          isSuccessReinforce = _isSuccessReinforce;  

          if (nowCostType == (int)eItemReinforceCostType.Item) {
            if (itemReinforceCostType_Item.eNeedItemType == eItemReinforceNeedItemType.Item) {
              // Materials are removed locally whether or not the reinforce succeeded.
              GameIoc.InventoryViewModel.RemoveHaveItem(tbItemReinforce.CostItemType, selectNeedItemUid, 1);
            } else if (itemReinforceCostType_Item.eNeedItemType == eItemReinforceNeedItemType.StackItem) {
              GameIoc.InventoryViewModel.RemoveStackItemCount(tbItemReinforce.CostItemIndex, tbItemReinforce.CostItemCount);
            }
          } else if (nowCostType == (int)eItemReinforceCostType.Coupon) {
            // The coupon index serves as the stack item index, and one coupon is removed.
            GameIoc.InventoryViewModel.RemoveStackItemCount(itemReinforceCostType_Coupon.selectCouponIndex, 1);
          }
          
          if (isSuccessReinforce) {
            // Only a successful result updates the item through the inventory model before
            // itemInfo is handed to the result popup.
            GameIoc.InventoryViewModel.SetReinforceItem(itemInfo);
          }
          
          isReinforceAni = true;
          // Called directly here, so the result popup opens at once and this popup closes.
          CallBackForAnimationEvent();
          PlatformService.Facebook.LogEvent(eFacebookEventType.Item, eFacebookEventParam.Item_Reinforce, isSuccessReinforce);
        }

        public void CallBackForAnimationEvent() {
          // The result popup is pushed before this one is popped.
          PopupReinforceResult();
          FlowNavigationHelper.Pop(this);
        }

        void PopupReinforceResult() {
          var param = FlowNavigationHelper.SpawnParam();
          param["item_info"] = itemInfo;
          param["success"] = isSuccessReinforce;
          FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemReinforceResult, param);
        }
    }
}

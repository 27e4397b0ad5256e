/*
 * List entries for grade-shop items with shared lock and sold-out overlays. BaseShopListUnit keeps
 * the tier-lock banner and the grade overlay, which shows either sold out or a grade-level lock.
 * CoinShopListUnit.Setup looks up the grade-shop record by the user item's index, fills in the
 * icon, name and price, and then lets SetGrade choose the overlay. Tapping the info button
 * rebuilds a purchase description from the same record and opens the common item info popup in
 * grade-shop mode.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

using DorteTor.Data;
using DorteTor.Service.Param;


namespace DorteTor
{
    public class BaseShopListUnit : MonoBehaviour
    {
        [SerializeField]
        protected ListUnitTierLocked _tierLocked;
        [SerializeField]
        protected ListUnitGrade _grade;
        [SerializeField]
        protected AtlasImage _specialMarkImage;

        private void Awake()
        {
            _specialMarkImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the tier banner for the given tier and hides the grade overlay, so the two
        /// overlays do not show together after this call.
        /// </summary>
        protected void SetTierLock(int tier)
        {
            _tierLocked.gameObject.SetActive(true);
            _tierLocked.Setup(tier, ListUnitTierLocked.OwnerType.Shop);
            _grade.gameObject.SetActive(false);
        }

        /// <summary>
        /// Picks one of three states in priority order: sold out, then grade lock, then no overlay.
        /// Example: user grade 3 and group limit 5, not sold out, shows the lock with 5. The same
        /// item marked sold out shows sold out even though the grade is too low.
        /// </summary>
        protected void SetGrade(Data.tb_GradeShop gradeShopRecord, UserGradeItem gradeItem)
        {
            // Hides the tier banner, undoing any earlier SetTierLock.
            _tierLocked.gameObject.SetActive(false);

            GradeShopViewModel gradeViewModel = GameIoc.ViewModel.GetInstance<GradeShopViewModel>();
            MyProfileViewModel profileViewModel = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();

            int gradeLevel = profileViewModel.GetGradeLevel();

            GradeShopViewModel.GradeGroupDesc gradeGroupDesc = gradeViewModel.GetGradeGroupDesc(gradeShopRecord.GradeGroup);

            if (gradeItem.is_soldout == true) // 품절
            {
                _grade.gameObject.SetActive(true);
                _grade.SetSoldout();
            }
            else if (gradeLevel < gradeGroupDesc.LimitGradeLevel) // 잠금
            {
                _grade.gameObject.SetActive(true);
                _grade.SetLocked(gradeGroupDesc.LimitGradeLevel);
            }
            else
            {
                _grade.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unlike SetGrade, this leaves the tier banner as it is.
        /// </summary>
        protected void SetSoldout()
        {
            _grade.gameObject.SetActive(true);
            _grade.SetSoldout();
        }
    }

    /// <summary>
    /// 코인 샵.
    /// </summary>
    public class CoinShopListUnit : BaseShopListUnit
    {
        [SerializeField]
        private AtlasImage icon;

        [SerializeField]
        private Text textName;

        [SerializeField]
        private ShopProductPrice _shopProductPrice;

        [SerializeField]
        private Button _infoButton;

        private bool isLack = false;
        private Data.tb_Shop _shopRecord;
        private ShopViewModel _shopViewModel;

        /// <summary>
        /// Stored by Setup; OnBtnSelect does nothing until Setup has stored a non-null item.
        /// </summary>
        private UserGradeItem _userGradeItem;

        private void Awake()
        {
            // The info button is hooked to OnBtnSelect once, when the component wakes.
            _infoButton.onClick.AddListener(OnBtnSelect);
        }

        public void Setup(UserGradeItem gradeItem)
        {
            // 상점 정보.
            _userGradeItem = gradeItem;
            Data.tb_GradeShop gradeShopRecord = Data.tb_GradeShop.Manager.GetItemByIndex(gradeItem.grade_shop_idx);
            _shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();
            _shopRecord = null;

            // 아이템 아틀라스 이미지.
            icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
            // The sprite is chosen from both the item type and the item index of the grade-shop
            // record.
            icon.spriteName = ResourceHelper.ItemSpriteName(gradeShopRecord.ItemType, gradeShopRecord.ItemIndex);

            // 코인 이름.
            textName.text = $"{gradeShopRecord.ItemCount} {BF_Singleton<BF_Localization>.Instance.GetText("Common_ConsumeItemName_" + gradeShopRecord.ItemIndex, eTextCategory.Common)}";

            // 가격 정보.
            _shopProductPrice.SetPrice(gradeShopRecord.CostIndex, gradeShopRecord.CostCount, 0, 0);

            // 잠금, 품절 정보.
            SetGrade(gradeShopRecord, gradeItem);
        }

        public void OnBtnSelect()
        {
            if (_userGradeItem != null)
            {
                // Looks the record up again by index at tap time instead of keeping the one from
                // Setup.
                tb_GradeShop gradeShopRecord = tb_GradeShop.Manager.GetItemByIndex(_userGradeItem.grade_shop_idx);
                tb_ItemEx ItemRecord = tb_Item.Manager.GetItemByIndex(gradeShopRecord.ItemIndex);

                // ItemIndex here carries the grade-shop index, not the item table index, and
                // ItemKey is the user item's purchase key.
                GradeShopViewModel.GradeShopDesc _info = new GradeShopViewModel.GradeShopDesc()
                {
                    ItemType = gradeShopRecord.ItemType,
                    CostIndex = gradeShopRecord.CostIndex,
                    CostAmount = gradeShopRecord.CostCount,
                    ItemKey = _userGradeItem.gs_purchase_key,
                    ItemIndex = _userGradeItem.grade_shop_idx,
                    ItemCount = gradeShopRecord.ItemCount
                };

                // 터치 이벤트 정보.
                Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
                // The item record comes from the item table through the grade-shop record's
                // ItemIndex.
                popup.OpenCurrencyItem(_info, ItemRecord, eCommonItemInfo_ButtonType.GradeShop);
            }
        }

        /// <summary>
        /// Sends a shop refresh message first, then opens a one-button lobby popup with the
        /// localized success text.
        /// </summary>
        private void SuccessPurchase()
        {
            GameMessenger.Instance.Send<ShopViewController.RefreshShopMessage>(new ShopViewController.RefreshShopMessage());

            string _msg = BF_Singleton<BF_Localization>.Instance.GetText("Common_Success_Buy", eTextCategory.Common);
            BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, _msg);
        }
    }
}

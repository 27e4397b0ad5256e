/*
 * Fills one shop list cell either from a shop product record (with an item or partner record) or
 * from a user grade-shop entry, and opens the matching detail popup when its info button is
 * pressed. The product Setup sets the name, tier, limited-sale count, sold-out and partner-lock
 * overlays, rarity textures, price and an ability line, then disables the info button while any
 * lock overlay is visible. The grade Setup hides the product-only widgets and builds a description
 * for the grade-shop popup. The records left by whichever Setup ran last decide which popup
 * OnBtnSelect opens, so a Setup must run before the button is used.
 */
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service.Param;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace DorteTor
{
    public class ItemShopListUnit : BaseShopListUnit
    {
        [SerializeField] private AtlasImage icon;
        [SerializeField] private RawImage iconBg;
        [SerializeField] private RawImage iconFrame;

        [SerializeField] private RawImage gradeImage;
        [SerializeField] private AtlasImage teck;

        [SerializeField] private Text textName;
        [SerializeField] private Text textAbility;
        [SerializeField] private Text textLimitCnt;
        [SerializeField] private GameObject bgLimit;
        [SerializeField] private GameObject bgAblility;
        [SerializeField] private Text textTier;
        [SerializeField] private GameObject obtCoralObj;
        [SerializeField] private ShopProductPrice _shopProductPrice;
        [SerializeField] private Text textDurability;
        /// <summary>
        /// SetAbility shows index 1 when the item-data comparison value is positive and index 0
        /// when it is negative; every branch without an ability line hides both.
        /// </summary>
        [SerializeField] private Image[] iconAbilityArrow;
        [SerializeField] private Button _infoButton;

        // 파트너 경험치 표시 오브젝트
        [SerializeField] private GameObject expObj;
        [SerializeField] private Text textAddExp;

        // 상세정보가 있는지 구분을 위한 오브젝트 하나만 체크하면된다.
        [SerializeField] private GameObject descriptionObj;

        // 파트너 잠금 관련
        [SerializeField] private GameObject partnerLockedObj;
        [SerializeField] private Text partnerLockedName;

        // 품절
        [SerializeField] private GameObject soldOutObj;

        /// <summary>
        /// Each Setup nulls the other mode's key record (_userGradeItem or _productRecord), so
        /// OnBtnSelect, which tests them in order, follows the last Setup.
        /// </summary>
        private tb_ProductList _productRecord;
        private tb_Item _itemRecord;
        private tb_PartnerItemEx _partnerRecord;
        private UserGradeItem _userGradeItem;
        private GradeShopViewModel.GradeShopDesc _gradeShopDesc;

        #region SetUp
        #region Public UI
        public ItemShopListUnit()
        {
        }

        /// <summary>
        /// Write-only; ListUnitTierLocked finds this unit through GetComponentInParent and sets it
        /// true once the player's tier reaches the locked tier.
        /// </summary>
        public bool SetInfoButton
        {
            set { _infoButton.interactable = value; }
        }

        private void Awake()
        {
            // Added once per instance rather than in Setup, so repeated Setup calls do not stack
            // listeners.
            _infoButton.onClick.AddListener(OnBtnSelect);
        }

        public void Setup(tb_ProductList productRecord, tb_Item itemRecord, tb_PartnerItemEx partnerRecord)
        {
            obtCoralObj.SetActive(false);
            // Clearing the grade entry makes OnBtnSelect treat this cell as a product cell.
            _userGradeItem = null;

            _productRecord = productRecord;
            _itemRecord = itemRecord;
            textTier.text = "T" + _productRecord.TierMatch;

            var viewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();
            // Count reported by ShopViewModel for this product index; used only for the limit
            // counter and the sold-out check.
            var buyValidCount = viewModel.GetBuyValidCount(productRecord.Index);

            textName.text = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Shop_name_{0}", _productRecord.Index), eTextCategory.tb_Shop);

            // A positive ProductTack picks a tag sprite; zero or negative hides the tag.
            if (0 < _productRecord.ProductTack)
            {
                teck.gameObject.SetActive(true);
                teck.spriteName = ResourceHelper.TeckSpriteName(_productRecord.ProductTack);
            }
            else
            {
                teck.gameObject.SetActive(false);
            }

            // A limit of zero or less means no cap: no counter and no sold-out overlay.
            if (productRecord.BuyLimitCount <= 0)
            {
                textLimitCnt.text = string.Empty;
                bgLimit.SetActive(false);
                soldOutObj.SetActive(false);
            }
            else
            {
                string format = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("limited_sale_{0}", _productRecord.BuyType), eTextCategory.Shop);
                // For example, a count of 2 against a limit of 5 appends " 2 / 5" to the localized
                // prefix chosen by BuyType.
                string value = " " + buyValidCount + " / " + productRecord.BuyLimitCount;
                textLimitCnt.text = (format + value);
                bgLimit.SetActive(true);
                // Sold out when the count equals the limit, e.g. 5 / 5.
                bool soldOut = (buyValidCount == productRecord.BuyLimitCount) ? true : false;
                soldOutObj.SetActive(soldOut);
            }

            icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Shop);
            icon.spriteName = ResourceHelper.ShopSpriteName(_productRecord.Index);

            // A nonzero PartnerLimit names a required partner; if the player lacks it, the lock
            // overlay shows with that partner's localized name inserted into the Shop_Partner_Lock
            // format.
            if (_productRecord.PartnerLimit != 0)
            {
                bool haveCheck = GameIoc.PartnerViewModel.IshavePartnerCheck(_productRecord.PartnerLimit);
                partnerLockedObj.SetActive(!haveCheck);

                if (false == haveCheck)
                {
                    string myText = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("MissionNpc_{0}", _productRecord.PartnerLimit), eTextCategory.MissionNpc);
                    partnerLockedName.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Shop_Partner_Lock", eTextCategory.Shop), myText);
                }
            }
            else
            {
                partnerLockedObj.SetActive(false);
            }

            // activeInHierarchy also depends on the parents being active; the tier lock is set up
            // only when the partner lock is not visible, so the two overlays are not stacked.
            if (!partnerLockedObj.activeInHierarchy)
                SetTierLock(_productRecord.TierMatch);

            // Three layouts: an item with a nonzero ItemType, a partner, or anything else, which
            // still reads the item record's rarity.
            if (null != itemRecord && 0 != itemRecord.ItemType)
            {
                gradeImage.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, itemRecord.Rarity);
                iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, _itemRecord.Rarity);
                textDurability.text = 0 < _itemRecord.Durability ? string.Format("x{0}", _itemRecord.Durability) : string.Empty;

                // Item type 21 gets no ability line; the same value on the product record sends
                // OnBtnSelect to the supply-box popup.
                if (itemRecord.ItemType != 21)
                {
                    SetAbility(_itemRecord);
                }
                else
                {
                    bgAblility.SetActive(false);
                    textAbility.gameObject.SetActive(false);
                    iconAbilityArrow[0].gameObject.SetActive(false);
                    iconAbilityArrow[1].gameObject.SetActive(false);
                }

                _shopProductPrice.SetPrice(_productRecord);
                textAddExp.text = string.Empty;
                expObj.SetActive(false);
                iconFrame.gameObject.SetActive(false);
            }
            else if (null != partnerRecord)        // 구매 상품이 파트너인 경우 추가 배경을 설정해줘야한다.
            {
                // Only this branch stores the partner record; OnBtnSelect passes it to the item
                // popup when no item record is set. The experience panel and rarity frame are
                // shown only here, and the other branches hide both.
                _partnerRecord = partnerRecord;

                gradeImage.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, _partnerRecord.Rarity);
                iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, _partnerRecord.Rarity);
                iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, _partnerRecord.Rarity);

                expObj.SetActive(true);
                textAddExp.text = string.Format("{0}", _partnerRecord.GetExp);
                _shopProductPrice.SetPrice(_productRecord);

                bgAblility.SetActive(false);
                iconAbilityArrow[0].gameObject.SetActive(false);
                iconAbilityArrow[1].gameObject.SetActive(false);
                textAbility.gameObject.SetActive(false);

                textDurability.text = string.Empty;
                iconFrame.gameObject.SetActive(true);
            }
            else
            {
                // The extra marker appears only when BF_App.isObt is set and the cost index is
                // 6501; OnBtnSelect ignores presses in the same case.
                if (BF_App.Instance.isObt && _productRecord.CostIndex == 6501)
                    obtCoralObj.SetActive(true);

                gradeImage.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, itemRecord.Rarity);
                iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, _itemRecord.Rarity);
                _shopProductPrice.SetPrice(_productRecord);

                bgAblility.SetActive(false);
                textDurability.text = string.Empty;
                iconAbilityArrow[0].gameObject.SetActive(false);
                iconAbilityArrow[1].gameObject.SetActive(false);
                textAbility.gameObject.SetActive(false);

                textAddExp.text = string.Empty;
                expObj.SetActive(false);
                iconFrame.gameObject.SetActive(false);
            }

            // Any visible lock overlay (tier, partner or grade) disables the info button.
            // descriptionObj is moved to the last sibling so Unity UI draws it above the overlays,
            // and the off/on toggle re-runs its OnDisable and OnEnable handlers.
            if (_tierLocked.gameObject.activeInHierarchy || partnerLockedObj.gameObject.activeInHierarchy || _grade.gameObject.activeInHierarchy)
            {
                _infoButton.interactable = false;
                descriptionObj.transform.SetAsLastSibling();
                descriptionObj.SetActive(false);
                descriptionObj.SetActive(true);
            }
            else
            {
                // Set explicitly because an earlier Setup call may have disabled it.
                _infoButton.interactable = true;
            }
        }

        #endregion Public UI

        /// <summary>
        /// Grade-shop variant: hides the limit, tag, sold-out, partner-lock, experience and
        /// durability widgets a product Setup may have shown, then fills the icon, name, ability
        /// and price from the tb_GradeShop row for gradeItem.grade_shop_idx.
        /// </summary>
        public void Setup(UserGradeItem gradeItem)
        {
            obtCoralObj.SetActive(false);

            descriptionObj.SetActive(false);

            textDurability.text = string.Empty;
            iconAbilityArrow[0].gameObject.SetActive(false);
            iconAbilityArrow[1].gameObject.SetActive(false);
            textAbility.gameObject.SetActive(false);

            textAddExp.text = string.Empty;
            expObj.SetActive(false);
            iconFrame.gameObject.SetActive(false);

            teck.gameObject.SetActive(false);
            soldOutObj.SetActive(false);
            partnerLockedObj.SetActive(false);
            textLimitCnt.text = string.Empty;
            bgLimit.SetActive(false);

            _userGradeItem = gradeItem;

            tb_GradeShop tbGradeShop = tb_GradeShop.Manager.GetItemByIndex(gradeItem.grade_shop_idx);

            // A null product record routes OnBtnSelect to the grade-shop branch.
            _productRecord = null;
            icon.spriteName = ResourceHelper.ItemSpriteName(tbGradeShop.ItemType, tbGradeShop.ItemIndex);

            _itemRecord = tb_Item.Manager.GetItemByIndex(tbGradeShop.ItemIndex);
            textName.text = _itemRecord.GetName();
            SetAbility(_itemRecord);

            _shopProductPrice.SetPrice(tbGradeShop.CostIndex, tbGradeShop.CostCount, 0, 0);

            SetGrade(tbGradeShop, gradeItem);

            // Collects what the grade-shop item popup needs; ItemKey is the user's purchase key
            // and ItemIndex is the grade-shop row index, not the item index.
            _gradeShopDesc = new GradeShopViewModel.GradeShopDesc()
            {
                ItemType = tbGradeShop.ItemType,
                CostIndex = tbGradeShop.CostIndex,
                CostAmount = tbGradeShop.CostCount,
                ItemKey = _userGradeItem.gs_purchase_key,
                ItemIndex = _userGradeItem.grade_shop_idx,
            };
        }

        /// <summary>
        /// Builds the main-ability line: name and value come from item data by item type and index,
        /// a nonzero comparison result shows the background and one arrow, and a unit is chosen by
        /// ability type.
        /// </summary>
        private void SetAbility(tb_Item tbItem)
        {
            var name = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemMainSubAbilityName(BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType);
            var value = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemMainSubAbility(BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType, tbItem.Index);

            iconAbilityArrow[0].gameObject.SetActive(false);
            iconAbilityArrow[1].gameObject.SetActive(false);
            var abilityDiff = BF_Singleton<BF_DataManager>.Instance.itemData.GetCompareEquipItemMainSubAbility(BF_Enum.eItemAbilityMainSubType.Main, tbItem);
            if (0.0f < abilityDiff)
            {
                bgAblility.SetActive(true);
                iconAbilityArrow[1].gameObject.SetActive(true);
            }
            else if (abilityDiff < 0.0f)
            {
                bgAblility.SetActive(true);
                iconAbilityArrow[0].gameObject.SetActive(true);
            }

            string unit = string.Empty;
            // Percentage abilities are stored as fractions, so 0.15 is shown as 15 with a %
            // suffix.
            if (BF_Singleton<BF_DataManager>.Instance.itemData.CheckPercentMainSubAbility(BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType))
            {
                value *= 100f;
                unit = "%";
            }
            else if (tbItem.ItemType == 4)
            {
                // For type 4 the value is a distance: the m setting keeps it with an m suffix, the
                // ft setting multiplies by 100, converts to yards and truncates to a whole number,
                // and any other setting adds no suffix.
                if( BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.m)
                {
                    unit = BF_Enum.eUnitType.m.ToString();
                }
                else if( BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.ft)
                {
                    value = (int)BF_Util.ConvertUnit(value * 100f, BF_Enum.eUnitType.yd);
                    unit = BF_Enum.eUnitType.yd.ToString();
                }
            }

            // Visibility is decided apart from the arrows, so the background and an arrow can show
            // while the text stays hidden.
            bool visible = ItemData.IsRepairableItem(tbItem.ItemType, tbItem.Index) || ItemData.IsCapsuleItem(tbItem.ItemType);
            textAbility.gameObject.SetActive(visible);
            // For example, value 15 with unit % gives "<name> 15%".
            textAbility.text = string.Format("{0} {1}{2}", name, value, unit);
        }

        #endregion SetUp

        #region Event Trigger
        #region UI Event
        /// <summary>
        /// Dispatches on the records the last Setup left: a type 21 product opens the supply-box
        /// preview (built from the item index) with the item and shop records, other products open
        /// the common item popup in Shop mode with the item or partner record, and a grade entry
        /// opens it in GradeShop mode. The first two open only if that popup is not already
        /// present.
        /// </summary>
        public void OnBtnSelect()
        {
            if (null != _productRecord && _productRecord.ItemType == 21)
            {
                if (false == FlowNavigationHelper.HasPopup(ePopupUi.Popup_SupplyBoxInfo))
                {
                    Parameters param = FlowNavigationHelper.SpawnParam();
                    param["list"] = GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().CreateSupplyPreviewItems(_itemRecord.Index);
                    param["item_record"] = _itemRecord;
                    param["shop_record"] = _productRecord;
                    FlowNavigationHelper.PushPopup(ePopupUi.Popup_SupplyBoxInfo, param);
                }
            }
            else if (null != _productRecord)
            {
                // No popup for the isObt, cost index 6501 case.
                if (BF_App.Instance.isObt && _productRecord.CostIndex == 6501)
                    return;

                if (false == FlowNavigationHelper.HasPopup(ePopupUi.Popup_CommonItemInfo))
                {
                    Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
                    if (null != _itemRecord)
                        popup.Open(_productRecord, _itemRecord, eCommonItemInfo_ButtonType.Shop, null);
                    else
                        popup.Open(_productRecord, _partnerRecord, eCommonItemInfo_ButtonType.Shop, null);
                }
            }
            else if (null != _userGradeItem)
            {
                Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
                popup.Open(_gradeShopDesc, _itemRecord, eCommonItemInfo_ButtonType.GradeShop, null);
            }
        }

        /// <summary>
        /// Requires a product Setup, since it reads _productRecord directly; it passes no shop
        /// record to the supply-box popup and otherwise opens the gain-item view from the product's
        /// item index and count in Normal mode.
        /// </summary>
        public void OnBtnInfo()
        {
            if (_productRecord.ItemType == 21)
            {
                if (false == FlowNavigationHelper.HasPopup(ePopupUi.Popup_SupplyBoxInfo))
                {
                    Parameters param = FlowNavigationHelper.SpawnParam();
                    param["list"] = GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().CreateSupplyPreviewItems(_itemRecord.Index);
                    param["item_record"] = _itemRecord;
                    FlowNavigationHelper.PushPopup(ePopupUi.Popup_SupplyBoxInfo, param);
                }
            }
            else
            {
                if (false == FlowNavigationHelper.HasPopup(ePopupUi.Popup_CommonItemInfo))
                {
                    Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
                    popup.OpenGainItem(_productRecord.ItemIndex, _productRecord.ItemCount, eCommonItemInfo_ButtonType.Normal, null);
                }
            }
        }
        #endregion UI Event
        #endregion Event Trigger
    }
}

/*
 * Shows a supply-box preview popup. Show reads the item record, the list of possible contents and
 * an optional shop record from the parameters, fills the header, and has the loop scroll rect
 * build one SupplyBoxInfoListUnit cell per content entry. When a shop record is given, price and
 * purchase controls are shown. Purchasing goes through ShopViewModel by either the currency-shop
 * path or the supply-box path, depending on the cost index; both refresh the shop, show a success
 * message and close. The rate toggle state is kept in a reactive property and also broadcast as a
 * RateToggleMessage.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    /// <summary>
    /// Published on the default message broker whenever SetRateToggle runs, carrying the new state.
    /// </summary>
    public class RateToggleMessage
    {
        public bool isActive;
    }

    public class Popup_SupplyBoxInfo : PopupViewController
    {
        [SerializeField] private Text _titleLabel;
        [SerializeField] private Text _tierLabel;
        [SerializeField] private Text _explainLabel;
        [SerializeField] private RawImage _gradeImage;
        [SerializeField] private AtlasImage _itemImage;
        [SerializeField] private Button _blindButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _cancelButton;
        [SerializeField] private Button _purchaseButton;
        [SerializeField] private UnityEngine.UI.LoopScrollRect _scrollRect;
        [SerializeField] private GameObject _shopCommandObject;
        [SerializeField] private ShopProductPrice _productPrice;
        [SerializeField] private Toggle _rateToggle;
        
        private List<SupplyBoxPreviewItemDesc> _itemList;
        private tb_ProductList _shopRecord;
        
        /// <summary>
        /// Reactive mirror of the rate toggle; it is created in Awake, so it is null before the
        /// popup awakes.
        /// </summary>
        public BoolReactiveProperty IsRateText;
        
        private void Awake()
        {
            _blindButton.onClick.AddListener(OnClickClose);
            _closeButton.onClick.AddListener(OnClickClose);
            _cancelButton.onClick.AddListener(OnClickClose);
            _purchaseButton.onClick.AddListener(OnClickPurchase);

            // The scroll rect calls OnInitializeCell for each cell it builds, so _itemList must be
            // set before cells are built.
            _scrollRect.initializeCellFunc = OnInitializeCell;
            IsRateText = new BoolReactiveProperty();
        }

        public override void Show(Parameters parameters)
        {
            // Each opening starts with the toggle off.
            _rateToggle.isOn = false;
            
            base.Show(parameters);

            var itemRecord = parameters.GetValue<tb_ItemEx>("item_record", true);
            _itemList = parameters.GetValue<List<SupplyBoxPreviewItemDesc>>("list", true);
            // The shop record is optional; without it the popup is view-only and the purchase
            // controls are hidden.
            _shopRecord = parameters.GetValueOrDefault<tb_ProductList>("shop_record", null, true);

            _titleLabel.text = itemRecord.GetName();
            _tierLabel.text = $"T{itemRecord.TierMatch}";
            _explainLabel.text = GetExplainText(itemRecord);
            _gradeImage.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, itemRecord.Rarity);
            _itemImage.spriteName = ResourceHelper.ItemSpriteName(itemRecord.ItemType, itemRecord.Index);
            
            // totalCount is set before RefillCells so that the scroll rect builds exactly one cell
            // per content entry.
            _scrollRect.totalCount = _itemList.Count;

            if(_shopRecord != null)
            {
                _productPrice.SetPrice(_shopRecord);
                _shopCommandObject.SetActive(true);
            }
            else
            {
                _shopCommandObject.SetActive(false);
            }
            _scrollRect.RefillCells();
        }

        public override void Hide()
        {
            base.Hide();
        }

        private void OnInitializeCell(Transform go, int index)
        {
            var listUnit = go.GetComponent<SupplyBoxInfoListUnit>();
            listUnit.Setup(_itemList[index], this);
        }
        
        private void OnClickClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        private void OnClickPurchase()
        {
            var shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();

            // Products with cost index 6501 use the currency-shop purchase, which shows a loading
            // indicator first; all other costs use the supply-box purchase.
            if (_shopRecord.CostIndex == 6501)
            {
                BF_UiManager.Instance.SetLoading(true);
                
                shopViewModel.PurchaseCurrencyShop(
                    _shopRecord, 
                    () =>
                    {
                        GameMessenger.Instance.Send(new ShopViewController.RefreshShopMessage());
                        var completeText = BF_Localization.Instance.GetText("Shop_Popup_SuccessBuy_Supplybox", eTextCategory.Shop);
                        BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, completeText, string.Empty, null);
                        OnClickClose();
                    });
            }
            else
            {
                shopViewModel.PurchaseSupplyBox(_shopRecord).OnSuccessContinueWith(() =>
                {
                    GameMessenger.Instance.Send(new ShopViewController.RefreshShopMessage());
                    var completeText = BF_Localization.Instance.GetText("Shop_Popup_SuccessBuy_Supplybox", eTextCategory.Shop);
                    BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, completeText, string.Empty, null);
                    OnClickClose();
                });
            }
        }

        public void SetRateToggle(bool toggleActive)
        {
            this.IsRateText.Value = toggleActive;
            MessageBroker.Default.Publish(new RateToggleMessage(){isActive = toggleActive});
        }

        /// <summary>
        /// Picks one of three localized formats from the two counts returned for the item's group:
        /// (3, 0) uses text 2 with 3, (0, 2) uses text 3 with 2, and (3, 2) uses text 1 with both.
        /// When both counts are zero, the first check wins and text 2 is used with 0.
        /// </summary>
        private string GetExplainText(tb_ItemEx itemRecord)
        {
            var viewModel = GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>();
            
            var count = viewModel.GetCountByGroup(itemRecord.Index);

            var supplyRateText = count.Item1;
            var glitterRateTet = count.Item2;
            
            if(glitterRateTet == 0)
            {
                var format = BF_Localization.Instance.GetText("SupplyBox_Popup_Text_2", eTextCategory.SupplyBox);
                return string.Format(format, supplyRateText);
            }

            if(supplyRateText == 0)
            {
                var supplyRateTextFormat = BF_Localization.Instance.GetText("SupplyBox_Popup_Text_3", eTextCategory.SupplyBox);
                return string.Format(supplyRateTextFormat, glitterRateTet);
            }
            var format1 = BF_Localization.Instance.GetText("SupplyBox_Popup_Text_1", eTextCategory.SupplyBox);
            return string.Format(format1, supplyRateText, glitterRateTet);
        }
    }
}

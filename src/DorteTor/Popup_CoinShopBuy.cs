/*
 * A confirmation popup for buying a currency product. Show needs the product record and takes an
 * optional callback, then fills in the name, icon and price. OK is enabled only when the price
 * reports the product as buyable. OnBtnOk asks the shop view model to make the purchase; on
 * success it runs the callback and pops the popup.
 */
using System;

using UnityEngine;

using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
    public class Popup_CoinShopBuy : PopupViewController
    {
        #region SerializeField
        [SerializeField]
        private ShopProductPrice _productPrice;

        [SerializeField]
        private AtlasImage iconItem;
        #endregion

        private tb_ProductList _productRecord;

        private Action m_didOk;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public override void Show(BaseFrame.Parameters parameters)
        {
            base.Show(parameters);
            _productRecord = parameters.GetValue<tb_ProductList>("product", true);
            // "did_ok" is optional and becomes null when absent.
            m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);

            Labels["Text_ItemName"].text = $"{_productRecord.ItemCount} {BF_Singleton<BF_Localization>.Instance.GetText("Common_ConsumeItemName_" + _productRecord.ItemIndex, eTextCategory.Common)}";
            iconItem.spriteName = ResourceHelper.ItemSpriteName(_productRecord.ItemIndex);
            Labels["Text_Explain"].text = "설명";

            _productPrice.SetPrice(_productRecord);
            // OK is enabled or disabled once, at Show, and is not checked again while the popup is
            // open.
            Buttons["Button_Ok"].interactable = _productPrice.IsBuyable;
        }

        public void OnBtnCancel()
        {
            FlowNavigationHelper.Pop(this);
        }

        public void OnBtnOk()
        {
            ShopViewModel shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();
            // The callback and the pop run only inside the success callback, so the popup stays
            // open when there is no success.
            shopViewModel.PurchaseCurrencyShop(_productRecord, successCallback: () =>
            {
                m_didOk.CallSafe();
                FlowNavigationHelper.Pop(this);
            });
        }
    }
}

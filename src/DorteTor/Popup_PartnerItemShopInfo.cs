/*
 * An info-and-buy popup for a partner item product. Awake wires the four bound buttons: Accept
 * buys, and Cancel, BlindClose and Close each pop the popup. Show needs the product record and the
 * partner item record and uses them to fill in the icon, name, description and price. Accept asks
 * the shop view model to buy the product; on success it sends a shop refresh, shows the success
 * message and pops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DorteTor.Data;
using BaseFrame;

namespace DorteTor
{
    public class Popup_PartnerItemShopInfo : PopupViewController
    {
        [SerializeField]
        private BaseUiBind _baseBind;

        private tb_ProductList _productRecord;

        private void Awake()
        {
            _baseBind.Accept.onClick.AddListener(OnClickAccept);
            _baseBind.Cancel.onClick.AddListener(() => FlowNavigationHelper.Pop(this));
            _baseBind.BlindClose.onClick.AddListener(() => FlowNavigationHelper.Pop(this));
            _baseBind.Close.onClick.AddListener(() => FlowNavigationHelper.Pop(this));
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            // Only the product record is kept for Accept; the item record is used just to draw the
            // popup.
            _productRecord = parameters.GetValue<tb_ProductList>("product", true);
            tb_PartnerItemEx itemRecord = parameters.GetValue<tb_PartnerItemEx>("item_record", true);

            _baseBind.Icon.spriteName = ResourceHelper.PartnerItemSpriteName(itemRecord.Index);
            _baseBind.Name.text = itemRecord.GetName();
            _baseBind.Explain.text = itemRecord.GetDesc();
            // Accept's interactable state is not changed here, whatever the price shows.
            _baseBind.Price.SetPrice(_productRecord);
        }

        private void OnClickAccept()
        {
            ShopViewModel shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();
            shopViewModel.PurchasePartnerItemShop(_productRecord,
            successCallback: () =>
            {
                // On success, the refresh is sent before the success popup opens and before this
                // popup is popped.
                GameMessenger.Instance.Send<ShopViewController.RefreshShopMessage>(new ShopViewController.RefreshShopMessage());

                string _msg = BF_Singleton<BF_Localization>.Instance.GetText("Common_Success_Buy", eTextCategory.Common);
                BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, _msg);

                FlowNavigationHelper.Pop(this);
            });
        }

        /// <summary>
        /// Serializable group of inspector references that Awake and Show reach through _baseBind.
        /// </summary>
        [Serializable]
        class BaseUiBind
        {
            public AtlasImage Icon;
            public Text Name;
            public Text Explain;
            public ShopProductPrice Price;
            public Button BlindClose;
            public Button Close;

            public Button Accept;
            public Button Cancel;
        }
    }
}

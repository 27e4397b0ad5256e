/*
 * Handles the buy and cancel buttons of a shop item popup in two modes: a product-list record or a
 * grade-shop entry. Each Open clears the other mode's field, so OnBtnBuy, which checks both, acts
 * on only one of them. Product purchases go through ShopViewModel and report back to
 * CallBackSuccessResult, which refreshes the shop, shows a success message and invokes the
 * completion callback. Grade-shop purchases are published as a message instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFrame;
using UniRx;
using DorteTor.Data;
using DorteTor.Service;

namespace DorteTor
{
	public class CommonItemInfo_Buttons_Shop : CommonItemInfo_Buttons_Base
	{
        [SerializeField] ShopProductPrice _productPrice;

        private Action m_didOk;

        bool isPartnerItem = false;

        private ShopViewModel _shopViewModel;

        tb_ProductList _shopRecord;
        GradeShopViewModel.GradeShopDesc _gradeShopDesc;

        public override void Open(tb_ProductList _tbShop, bool _isPartnerItem, Action _didOk = null)
        {
            _gradeShopDesc = null;
            _shopRecord = _tbShop;
            _shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();

            SetActive(true);

            isPartnerItem = _isPartnerItem;

            _productPrice.SetPrice(_tbShop);

            // The buy button is clickable only when the price component reports the item as
            // buyable.
            Buttons["Button_Buy"].interactable = _productPrice.IsBuyable;

            m_didOk = _didOk;
        }

        public override void Open(GradeShopViewModel.GradeShopDesc gradeShopDesc, Action didOk = null)
        {
            _shopRecord = null;
            _gradeShopDesc = gradeShopDesc;     
            _shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();

            SetActive(true);
            
            // Grade-shop entries supply only a cost index and amount; the last two price arguments
            // are passed as 0.
            _productPrice.SetPrice(_gradeShopDesc.CostIndex, _gradeShopDesc.CostAmount, 0, 0);

            Buttons["Button_Buy"].interactable = _productPrice.IsBuyable;

            m_didOk = didOk;
        }

        public void OnBtnCancel()
        {
            m_didOk.CallSafe();
        }

        public void OnBtnBuy()
        {
            if(_shopRecord != null)
			{
                if (isPartnerItem == true)
                {
                    _shopViewModel.PurchasePartnerItemShop(_shopRecord, CallBackSuccessResult);
                }
                else if (ItemData.IsPlayerConsumeItem(_shopRecord.ItemIndex) == true)
                {
                    // A guest user buying a consumable whose InappId is not "0" first sees the
                    // guest login info popup, which is handed GoPurchaseCurrencyShop as its
                    // continuation.
                    if (MonoBehaviourSingleton<PlatformService>.Instance.Game.IsGuestUser && _shopRecord.InappId.Equals("0") == false)
                    {
                        BF_App.Instance.PopupGuestLoginInfo(1, GoPurchaseCurrencyShop);
                    }
                    else
                    {
                        GoPurchaseCurrencyShop();
                    }
                }
                else
                {
                    _shopViewModel.PurchaseItemShop(_shopRecord, CallBackSuccessResult);
                }
            }

            if (_gradeShopDesc != null)
            {
                var message = new GradeShopViewController.PurchaseItemMessage();
                message.ItemKey = _gradeShopDesc.ItemKey;
                message.ItemIndex = _gradeShopDesc.ItemIndex;
                message.ItemType = _gradeShopDesc.ItemType;

                MessageBroker.Default.Publish(message);             

                // The grade-shop path closes at once after publishing, without a success popup;
                // the message's subscribers handle the result.
                m_didOk.CallSafe();       
            }
            
        }

        private void GoPurchaseCurrencyShop()
        {
            // Shows the loading indicator before the currency purchase starts.
            BF_UiManager.Instance.SetLoading(true);
            _shopViewModel.PurchaseCurrencyShop(_shopRecord, CallBackSuccessResult);
        }

        void CallBackSuccessResult()
        {
            GameMessenger.Instance.Send(new ShopViewController.RefreshShopMessage());

            string message = string.Empty;

            // Only product-list purchases pass this callback, so _shopRecord is set when the
            // consumable check below reads it. The message chosen follows the same branches
            // OnBtnBuy took.
            if (isPartnerItem == true)
            {
                message = BF_Singleton<BF_Localization>.Instance.GetText("Shop_Popup_SuccessBuy_PartnerItem", eTextCategory.Shop);
            }
            else if (ItemData.IsPlayerConsumeItem(_shopRecord.ItemIndex) == true)
            {
                message = BF_Singleton<BF_Localization>.Instance.GetText("Common_Success_Buy", eTextCategory.Common);
            }
            else
            {
                message = BF_Singleton<BF_Localization>.Instance.GetText("Shop_Popup_SuccessBuy_Item", eTextCategory.Shop);
            }

            BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, message, string.Empty, null);

            m_didOk.CallSafe();
        }

    }
}

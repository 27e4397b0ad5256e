/*
 * Asks the player to confirm spending a currency. Show fills the title, text, button labels,
 * currency icon and amount from the parameters, and enables OK only when the player holds at least
 * that amount. OK closes the popup and then runs the "did_ok" callback. Either cancel button only
 * closes it.
 */
using System;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class Popup_ConfirmConsumption : PopupViewController
    {
        [SerializeField]
        private Text _titleLabel;
        [SerializeField]
        private AtlasImage _currencyIcon;
        [SerializeField]
        private Text _currencyAmount;
        [SerializeField]
        private Text _explain;
        [SerializeField]
        private Button _okButton;
        [SerializeField]
        private Button _blindCancelButton;
        [SerializeField]
        private Button _cancelButton;

        private Action _didOk;

        private void Start()
        {
            _okButton.onClick.AddListener(OnClickOk);
            _blindCancelButton.onClick.AddListener(OnClickCancel);
            _cancelButton.onClick.AddListener(OnClickCancel);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            // Only the title has a fallback, the localized Common_Notify text.
            _titleLabel.text = parameters.GetValueOrDefault<string>("title", BF_Localization.Instance.GetText("Common_Notify", eTextCategory.Common), false);
            _explain.text = parameters.GetValue<string>("desc", true);
            _okButton.GetComponentInChildren<Text>().text = parameters.GetValue<string>("ok", true);
            _cancelButton.GetComponentInChildren<Text>().text = parameters.GetValue<string>("cancel", true);

            var currencyIndex = parameters.GetValue<int>("currency_index", true);
            var currencyAmount = parameters.GetValue<int>("currency_amount", true);

            _currencyIcon.spriteName = ResourceHelper.ItemSpriteName(currencyIndex);
            _currencyAmount.text = currencyAmount.ToString();

            // currency_index is used both as the sprite index and, cast to eConsumeItem, as the
            // key for the held count.
            var total = GameIoc.PlayerViewModel.GetConsumeItemCount((BaseFrame.BF_Enum.eConsumeItem)currencyIndex);
            // Example: an amount of 50 with 30 held disables OK and shows the amount in red, while
            // exactly 50 held enables it.
            var enoughAmount = total >= currencyAmount;

            _okButton.interactable = enoughAmount;
            _currencyAmount.color = enoughAmount ? Color.white : Color.red;

            _didOk = parameters.GetValue<Action>("did_ok", true);
        }

        private void OnClickOk()
        {
            // The pop happens before the callback, so the callback runs after this popup is
            // already popped.
            FlowNavigationHelper.Pop(this);
            UnityExtension.CallSafe(_didOk);
        }

        private void OnClickCancel()
        {
            FlowNavigationHelper.Pop(this);
        }
    }
}

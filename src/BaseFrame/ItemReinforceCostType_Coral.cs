/*
 * Shows the coral cost of one reinforce step. It colours the price red when the player holds less
 * coral than that, and enables the parent popup's reinforce button only when the player can pay.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;

namespace BaseFrame
{
    public class ItemReinforceCostType_Coral : DorteTor.PopupViewController
    {
        #region UI Variable
        [SerializeField]
        Popup_ItemReinforce itemReinforceUi = default;

        [SerializeField]
        Text textPriceCoral = default;
        #endregion

        #region Instance Variable
        tb_ItemReinforceEx tbItemReinforce;
        int needCoral;
        #endregion

        public void SetActive(bool _isActive)
        {
            this.gameObject.SetActive(_isActive);
        }

        public void SetData(tb_ItemReinforceEx _tbItemReinforce)
        {
            SetActive(true);

            tbItemReinforce = _tbItemReinforce;

            bool isNotMoney = false;
            needCoral = tbItemReinforce.CostCoral;
            // Only strictly less counts as short, so holding exactly the cost (for example 50 of
            // 50) keeps the price white and the button enabled.
            if (DorteTor.GameIoc.PlayerViewModel.GetCoral() < needCoral)
            {
                isNotMoney = true;
                textPriceCoral.color = Color.red;
            }
            else
            {
                textPriceCoral.color = Color.white;
            }

            textPriceCoral.text = needCoral.ToString();
            itemReinforceUi.SetBtnReinforceInteractable(!isNotMoney);
        }
    }
}

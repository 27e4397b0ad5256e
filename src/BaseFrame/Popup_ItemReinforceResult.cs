/*
 * Shows the outcome of a reinforce attempt. Show reads the item and the success flag passed by the
 * reinforce popup, draws the item's rarity art, tier and name, and plays the success or failure
 * animation. The old and new reinforce levels are worked out from the flag and the item's current
 * count. CallBackAniEvent sends a refresh to the inventory. Hiding the popup either returns to the
 * inventory selection when the item is at max level or reopens the reinforce popup for another
 * attempt.
 */
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_ItemReinforceResult : PopupViewController
    {
        #region UIObj Variables

        [SerializeField]
        private AtlasImage _iconItem;

        [SerializeField]
        private Animator ani;
        
        #endregion
        ItemInfo itemInfo;
        bool isSuccessReinforce;

        #region BaseFrame Stuffs

        void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            
            // These keys match the ones set in Popup_ItemReinforce.PopupReinforceResult.
            itemInfo = parameters.GetValue<ItemInfo>("item_info");
            isSuccessReinforce = parameters.GetValue<bool>("success");

            var item = DorteTor.Data.TableData.Instance.GetItem( itemInfo.itemIndex );

            Textures["ItemBg_bg"].texture = BF_App.Instance.GetTextureIcon( BF_Enum.eIconType.ItemRarity_Bg, itemInfo.itemRarity );
            Textures["IconFrame"].texture = BF_App.Instance.GetTextureIcon( BF_Enum.eIconType.ItemRarity_Frame, itemInfo.itemRarity );
            Textures["Item_Grade"].texture = BF_App.Instance.GetTextureIcon( BF_Enum.eIconType.ItemRarity_Grade, itemInfo.itemRarity );
            // The tier label appears only when TierMatch is above 0.
            Labels["Text_Tier"].gameObject.SetActive( 0 < item.TierMatch );
            Labels["Text_Tier"].text = string.Format("T{0}", item.TierMatch);
            Labels["Text_ItemName"].text = item.GetName();
            _iconItem.spriteName = ResourceHelper.ItemSpriteName(itemInfo.itemType, itemInfo.itemIndex);

            int prevCount = 0;
            int nowCount = itemInfo.reinforceCount;

            // On success the count is taken to include the new level, so the previous level is one
            // lower, e.g. +5 came from +4. On failure both labels show the same count.
            if (isSuccessReinforce) {
                prevCount = nowCount - 1;
                PlayAni("item_reinforce_success");
            } else {
                prevCount = nowCount;
                PlayAni("item_reinforce_fail");
            }

            Sprites["Reinforce_bg"].gameObject.SetActive(0 < nowCount);
            string s = string.Empty;
            // Level 0 shows as blank rather than +0.
            if (0 < prevCount) {
                s = string.Format("+{0}", prevCount);
            }
            Labels["Text_ItemReinforce"].text = s;
            Labels["Text_NewItemReinforce"].text = string.Format("+{0}", nowCount);

            string success = BF_Localization.Instance.GetText("Reinforce_Success", eTextCategory.Reinforce);
            string fail = BF_Localization.Instance.GetText("Reinforce_Fail", eTextCategory.Reinforce);
            Labels["Text_ResultInfo"].text = isSuccessReinforce ? success : fail;
            Sprites["effect_bg"].gameObject.SetActive(isSuccessReinforce);
        }

        public void CallBackAniEvent() {
            // Asks every inventory view to reload.
            GameMessenger.Instance.Send<Inventory_Ui.RefreshAllMessage>(new Inventory_Ui.RefreshAllMessage());
        }

        void PlayAni(string _aniName) {
            ani.Play(_aniName);
        }

        #endregion

        #region Unity UI Callbacks

        public void OnBtnCancel()
        {
            FlowNavigationHelper.Pop(this);
        }
        
        public void OnBtnOk()
        {
            FlowNavigationHelper.Pop(this);
        }
  
        public override void Hide() {
          base.Hide();

          // Unless the item is at max level, this reopens the reinforce popup with the same
          // itemInfo so the player can try again.
          if (GameIoc.InventoryViewModel.IsMaxReinforce(itemInfo)) {
            GameMessenger.Instance.Send<Inventory_Ui.SelectItemMessage>(new Inventory_Ui.SelectItemMessage());
            
          } else {
            var param = FlowNavigationHelper.SpawnParam();
            param[Inventory_Ui.ITEM_INFO] = itemInfo;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemReinforce, param);
          }
        }

        #endregion
        
    }
}

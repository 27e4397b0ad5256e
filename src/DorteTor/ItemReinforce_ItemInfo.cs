/*
 * Fills an item card from a table row plus an optional owned instance: rarity background, frame
 * and grade come from the row, and the reinforce badge and set marker depend on the instance. The
 * close button only fires the callback passed to Open.
 */
using BaseFrame;
using DorteTor.Data;
using UnityEngine;

namespace DorteTor
{
    public class ItemReinforce_ItemInfo : BaseFrame.IBaseUi
    {
        [SerializeField]
        AtlasImage iconItem = default;

        private System.Action m_didOk = null;

        tb_Item tbItem;
        ItemInfo itemInfo = null;
        int reinforce;

        private void Awake()
        {
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public void SetActive(bool _isActive)
        {
            this.gameObject.SetActive(_isActive);
        }

        public void Open(tb_Item _tbItem, ItemInfo _itemInfo, System.Action _didOk = null)
        {
            SetActive(true);

            tbItem = _tbItem;
            itemInfo = _itemInfo;
            m_didOk = _didOk;

            RefreshData();
        }

        public void RefreshData()
        {
            // Without an owned instance the reinforce count is 0, which hides the badge.
            if (itemInfo != null)
                reinforce = itemInfo.reinforceCount;
            else
                reinforce = 0;

            Textures["IconBg"].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);
            Textures["IconFrame"].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, tbItem.Rarity);
            Textures["Item_Grade"].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, tbItem.Rarity);
            iconItem.spriteName = ResourceHelper.ItemSpriteName(tbItem.Index);
            // The tier label is hidden when TierMatch is 0 or less, though its text is still set,
            // for example to T0.
            Labels["Text_Tier"].gameObject.SetActive(0 < tbItem.TierMatch);
            Labels["Text_Tier"].text = string.Format("T{0}", tbItem.TierMatch);
            Labels["Text_ItemName"].text = tbItem.GetName();
            Sprites["Image_Set"].gameObject.SetActive(false);
            // The set marker starts hidden and appears only for an equipped owned item whose set
            // CheckItemSet reports as true.
            if (itemInfo != null && itemInfo.isEquipment)
            {
                // set 이펙트
                bool isSetItem = BF_Singleton<BF_DataManager>.Instance.itemData.CheckItemSet(tbItem.ItemSetType);
                Sprites["Image_Set"].gameObject.SetActive(isSetItem);
            }
            Sprites["Reinforce_bg"].gameObject.SetActive(0 < reinforce ? true : false);
            Labels["Text_ItemReinforce"].gameObject.SetActive(0 < reinforce ? true : false);
            Labels["Text_ItemReinforce"].text = string.Format("+{0}", reinforce);
        }
        
        public void OnBtnClose()
        {
            // This object does not hide itself here; closing is left to the caller's callback.
            m_didOk.CallSafe();
        }
    }
}

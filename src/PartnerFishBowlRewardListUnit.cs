/*
 * Renders one entry of a fish-bowl reward list from a tb_ItemDrop row. The thumbnail comes from
 * the partner item atlas or the general item atlas, depending on the item type. The entry also
 * shows a name, a count or count range, and a rarity background. Its info button opens the common
 * item info popup for the stored item index.
 */
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

public class PartnerFishBowlRewardListUnit : MonoBehaviour {
    [SerializeField]
    private AtlasImage _thumbnailImage;

    [SerializeField]
    private Text _nameLabel;

    [SerializeField]
    private Text _amountLabel;

    [SerializeField]
    private Button _infoButton;

    [SerializeField]
    private RawImage _imgBg;

    /// <summary>
    /// Index of the shown item, kept for the info button.
    /// </summary>
    private int itemIndex;

    public void SetInfo(tb_ItemDrop dropItem) {
        // Listeners are cleared first, so a reused entry opens the popup once per click rather
        // than once per bind.
        _infoButton.onClick.RemoveAllListeners();
        _infoButton.onClick.AddListener(ButtonShowItemInfo);
        itemIndex = dropItem.DropItemIndex;
        if (DorteTor.ResourceHelper.IsPartnerItemFromType(dropItem.ItemType)) {
            _thumbnailImage.atlas = AtlasManager.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
            _thumbnailImage.spriteName = DorteTor.ResourceHelper.PartnerItemSpriteName(dropItem.DropItemIndex);
        } else {
            _thumbnailImage.atlas = AtlasManager.Instance.GetAtlas(AtlasManager.AtlasType.Item);
            _thumbnailImage.spriteName = DorteTor.ResourceHelper.ItemSpriteName(dropItem.ItemType, dropItem.DropItemIndex);
        }

        // A single count when min and max are equal, a range when min is lower: min 1 and max 3
        // give (1~3), while 2 and 2 give (2).
        string count = dropItem.DropItemMinCount.ToString();
        if (dropItem.DropItemMinCount < dropItem.DropItemMaxCount) {
            count = string.Format("{0}~{1}", dropItem.DropItemMinCount, dropItem.DropItemMaxCount);
        }

        _nameLabel.text = GetItemName(dropItem.ItemType, dropItem.DropItemIndex);
        _amountLabel.text = "(" + count + ")";

        // 아이템 등급 
        if(dropItem.ItemType >= 31) {
            tb_PartnerItemEx partnerItemEx = tb_PartnerItem.Manager.GetItemByIndex(dropItem.DropItemIndex);
            _imgBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, partnerItemEx.Rarity);
        } else {
            tb_ItemEx itemEx = tb_Item.Manager.GetItemByIndex(dropItem.DropItemIndex);
            _imgBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, itemEx.Rarity);
        }
    }

    private string GetItemName(int itemType, int itemIndex) {
        // Type 0 takes its name from the consume item lookup; other types use the same
        // partner-item type test as the thumbnail to pick a table.
        if (itemType == 0) {
            return BF_App.Instance.GetConsumeItemName(itemIndex);
        }

        if (DorteTor.ResourceHelper.IsPartnerItemFromType(itemType)) {
            var itemData = tb_PartnerItem.Manager.GetItemByIndex(itemIndex);
            return itemData.GetName();
        } else {
            var itemData = tb_Item.Manager.GetItemByIndex(itemIndex);
            return itemData.GetName();
        }
    }

    public void ButtonShowItemInfo() {
        DorteTor.Popup_CommonItemInfo popup = DorteTor.FlowNavigationHelper.PushPopup<DorteTor.Popup_CommonItemInfo>(DorteTor.ePopupUi.Popup_CommonItemInfo);
        popup.Open(itemIndex, DorteTor.eCommonItemInfo_ButtonType.Normal);
    }
}

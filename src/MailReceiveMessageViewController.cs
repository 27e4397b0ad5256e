/*
 * Builds the received-item message for one mail. It picks the item's name, sprite atlas and sprite
 * name from a source chosen by itemType, then writes a colored "name xcount" line followed by a
 * localized line.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

public class MailReceiveMessageViewController : MonoBehaviour
{
    [SerializeField] Color _itemColor;
    [SerializeField] AtlasImage _icon;
    [SerializeField] Text _messageText;
    
    public void SetData(MailDataInfo _mailDataInfo)
    {
        string itemName = string.Empty;
        int itemType = 0;

        // itemType 0 reads the name from the consume item lookup. Any other value up to 21,
        // negatives included, reads the item table. Values above 21 read the partner item table
        // and use the partner sprite name.
        if (_mailDataInfo.itemType == 0)
        {
            itemType = _mailDataInfo.itemType;
            itemName = BF_App.Instance.GetConsumeItemName(_mailDataInfo.itemIndex);
            _icon.atlas = ResourceHelper.ItemSpriteAtlas(itemType);
            _icon.spriteName = ResourceHelper.ItemSpriteName(itemType, _mailDataInfo.itemIndex);
        }
        else if (_mailDataInfo.itemType <= 21)
        {
            // 낚시 아이템 또는 스킨.
            tb_Item item = TableData.Instance.GetItem(_mailDataInfo.itemIndex);
            itemType = _mailDataInfo.itemType;
            itemName = item.GetName();
            _icon.atlas = ResourceHelper.ItemSpriteAtlas(itemType);
            _icon.spriteName = ResourceHelper.ItemSpriteName(itemType, _mailDataInfo.itemIndex);
        }
        else
        {
            // 파트너 아이템.
            tb_PartnerItemEx item = TableData.Instance.GetPartnerItem(_mailDataInfo.itemIndex);
            itemType = _mailDataInfo.itemType;
            itemName = item.GetName();
            _icon.atlas = ResourceHelper.ItemSpriteAtlas(itemType);
            _icon.spriteName = ResourceHelper.PartnerItemSpriteName(_mailDataInfo.itemIndex);
        }

        string addText = BF_Singleton<BF_Localization>.Instance.GetText("Popup_MailBox_ItemGet_Text", eTextCategory.Popup);
        // For example, a name of Bait with a count of 3 gives Bait x3 wrapped in a color tag built
        // from _itemColor's hex text. The localized text follows on the next line.
        _messageText.text = string.Format("<color={0}>{1} x{2}</color>\n{3}"            // 0
                                            , _itemColor.ToRGBHex()                     // 0
                                            , itemName                                 // 1
                                            , _mailDataInfo.itemCount                 // 2
                                            , addText);                                 // 3
    }

    public void CallFromAniEvent()
    {

    }

}

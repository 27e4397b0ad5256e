/*
 * Shows one material requirement for a partner skill as an icon and a "have/needed" label. The
 * icon comes from the partner item atlas or the general item atlas. Clicking it opens the common
 * item info popup for the stored index.
 */
using System;
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;


public class PartnerSkillInfoMaterialItemViewController : MonoBehaviour
{
    [ SerializeField ]
    AtlasImage					_imageMaterialIcon;
    [ SerializeField ]
    Text						_materialText;
    [ SerializeField ]
    Button						_button;

    int							itemIndex;

    void Awake()
    {
        _button.onClick.AddListener (ButtonImage);
    }

    public void Set(int itemType, bool isPartnerAtlas, int spriteIndex, string have, string Amount)
    {
        // The sprite index also serves as the item index for the info popup.
        itemIndex = spriteIndex;
        if (isPartnerAtlas)
        {
            _imageMaterialIcon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas (AtlasManager.AtlasType.PartnerItem);
            _imageMaterialIcon.spriteName = ResourceHelper.GetPartnerBuffName(spriteIndex);
        }
        else
        {
            _imageMaterialIcon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas (AtlasManager.AtlasType.Item);
            // The general item atlas needs both the item type and the index to form the sprite
            // name.
            _imageMaterialIcon.spriteName = ResourceHelper.ItemSpriteName(itemType, spriteIndex);
        }

        // Both strings must parse as integers, or Int32.Parse throws. Example: have "3", Amount
        // "5" shows a red 3 followed by "/5", while "5" and "5" show plain "5/5".
        if (Int32.Parse (have) >= Int32.Parse (Amount)) 
        {
            _materialText.text = have + "/" + Amount;
        }
        else
        {
            _materialText.text = "<color=#ff0000>"+have+"</color>/"+Amount;
        }
    }

    public void ButtonImage()
    {
        Popup_CommonItemInfo	itemInfoPopup	= FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(DorteTor.ePopupUi.Popup_CommonItemInfo);
        // Uses the index from the last Set call, so Set must run before the button is clicked.
        itemInfoPopup.Open(itemIndex, DorteTor.eCommonItemInfo_ButtonType.Normal, null);
    }
}

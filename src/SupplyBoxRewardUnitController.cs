/*
 * Drives one cell of the reward view. A hidden reward shows a question mark and can be tapped to
 * reveal it; a revealed reward shows its icon, rarity background and count. The cell reads its
 * reward from the view model by array index. After set-up or reveal it calls the reward view's
 * CheckItemAllView, so that view can tell when all rewards are revealed. The icon comes from the
 * item atlas or the partner item atlas depending on the reward's item type.
 */
using DorteTor.Data;
using DorteTor;
using BaseFrame;
using BF_Enum = BaseFrame.BF_Enum;
using UnityEngine;
using UnityEngine.UI;

public class SupplyBoxRewardUnitController : MonoBehaviour 
{
    [SerializeField] private AtlasImage _img;
    [SerializeField] private RawImage _imgBg;
    [SerializeField] private Text _cnt;
    [SerializeField] private Button _imgOpenBtn;
    [SerializeField] private Button _imgItemInfoBtn;
    [SerializeField] private GameObject _questionObj;
    /// <summary>
    /// Reward view notified after each set-up and reveal.
    /// </summary>
    [SerializeField] private SupplyBoxRewardViewController _sbrVc;
    [SerializeField] private Animator _ani;
    
    private int arrayIndex;
    private int itemIndex;
    private int _itemCnt;

    public void SetInfo(int rewardArrayIndex)
    {
        // Listeners are cleared before adding, so a cell set up more than once keeps a single
        // ButtonShowImg handler.
        _imgOpenBtn.onClick.RemoveAllListeners();
        _imgOpenBtn.onClick.AddListener(ButtonShowImg);
        // The info button's listeners are cleared the same way, so a reused cell keeps a single
        // ButtonShowItemInfo handler.
        _imgItemInfoBtn.onClick.RemoveAllListeners();
        _imgItemInfoBtn.onClick.AddListener (ButtonShowItemInfo);
        
        arrayIndex = rewardArrayIndex;
        
        SupplyBoxRewardedItemDesc desc = GameIoc.SupplyBoxViewModel.GetRewardedSupplyBoxItemInfo(arrayIndex);
        itemIndex = desc.ItemIndex;
        bool isConfirmation = desc.IsConfirmation;
        // Hidden and revealed states exclude each other: the question mark shows when not
        // confirmed, the icon and background show when confirmed, and the open button can be
        // tapped only while hidden.
        _questionObj.SetActive(!isConfirmation);
        _img.gameObject.SetActive(isConfirmation);
        _imgBg.gameObject.SetActive(isConfirmation);
        _imgOpenBtn.interactable = !isConfirmation;
        
        if (isConfirmation)
            SetConfirmaitonImg(desc);
        else
            _cnt.text = string.Empty;
        _sbrVc.CheckItemAllView();
    }

    public void SetConfirmaitonImg(SupplyBoxRewardedItemDesc desc)
    {
        _questionObj.SetActive(false);
        _img.gameObject.SetActive(true);
        
        // ItemType is stored as a number and cast to the enum; any value not listed below falls to
        // default.
        BF_Enum.eItemType iconTableType = (BF_Enum.eItemType)desc.ItemType;
        int itemIndex = desc.ItemIndex;
        // Equipment, consumables, capsules, materials, tickets, partner rods and supply boxes use
        // the item atlas and the rarity from tb_Item; partner parts, gifts and unlocks use the
        // partner item atlas and the rarity from tb_PartnerItem.
        switch (iconTableType)
        {
            case BF_Enum.eItemType.ConsumeItem:
            case BF_Enum.eItemType.Rod:
            case BF_Enum.eItemType.Reel:
            case BF_Enum.eItemType.Lure:
            case BF_Enum.eItemType.Line:
            case BF_Enum.eItemType.CoinCapsule:
            case BF_Enum.eItemType.ExpCapsule:
            case BF_Enum.eItemType.BigFishCapsule:
            case BF_Enum.eItemType.DamageCapsule:
            case BF_Enum.eItemType.Material:
            case BF_Enum.eItemType.Ticket:
            case BF_Enum.eItemType.Partner_Rod:
            case BF_Enum.eItemType.SupplyBox:
                _img.atlas = AtlasManager.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                _img.spriteName = ResourceHelper.ItemSpriteName(itemIndex);
                tb_ItemEx itemEx = tb_Item.Manager.GetItemByIndex(desc.ItemIndex);
                _imgBg.gameObject.SetActive(true);
                _imgBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, itemEx.Rarity);
                break;
            case BF_Enum.eItemType.Partner_Body:
            case BF_Enum.eItemType.Partner_Head:
            case BF_Enum.eItemType.Partner_Face:
            case BF_Enum.eItemType.Partner_Top:
            case BF_Enum.eItemType.Partner_Arm:
            case BF_Enum.eItemType.Partner_Unlock:
            case BF_Enum.eItemType.Partner_DateItem:
            case BF_Enum.eItemType.Partner_Gift:
            case BF_Enum.eItemType.Partner_BuffUnlock:
            case BF_Enum.eItemType.Partner_SkillUnlock:
            case BF_Enum.eItemType.Partner_Hair:
                _img.atlas = AtlasManager.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
                _img.spriteName = ResourceHelper.PartnerItemSpriteName(itemIndex);
                _imgBg.gameObject.SetActive(true);
                tb_PartnerItemEx partnerItemEx = tb_PartnerItem.Manager.GetItemByIndex(desc.ItemIndex);
                _imgBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, partnerItemEx.Rarity);
                break;
            default:
                // Other types get only the item atlas icon; the background is not set here, so its
                // visibility and texture stay as they were.
                _img.atlas = AtlasManager.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                _img.spriteName = ResourceHelper.ItemSpriteName(itemIndex);
                break;
        }

        // _itemCnt is filled only here, so the info popup has a count only after the reward is
        // revealed.
        _itemCnt = desc.Count;
        _cnt.text = _itemCnt.ToString();
    }

    public void ButtonShowImg()
    {
        // Sets IsConfirmation on the reward record, then plays the open animation, fills in the
        // icon and has the reward view recheck whether all rewards are revealed.
        SupplyBoxRewardedItemDesc desc = GameIoc.SupplyBoxViewModel.GetRewardedSupplyBoxItemInfo(arrayIndex);
        desc.IsConfirmation = true;

        _ani.enabled = true;
        _ani.Play("supply_open");
        
        SetConfirmaitonImg(desc);
        _sbrVc.CheckItemAllView();
    }

    /// <summary>
    /// Opens the common item info popup with this cell's item index, set in SetInfo, and _itemCnt,
    /// set only on reveal.
    /// </summary>
    public void ButtonShowItemInfo()
    {
        Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
        popup.OpenGainItem(itemIndex, _itemCnt, eCommonItemInfo_ButtonType.Normal);
    }
}

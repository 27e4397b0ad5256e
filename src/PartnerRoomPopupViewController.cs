/*
 * Confirmation popup shown before using, selling or gifting a partner item. Open stores the item,
 * the action type and a callback, then Init fills in the item name, icon, rarity texture and a
 * question that depends on the type; only selling shows a price. OK passes the stored type back to
 * the callback before popping. Cancel, the X button and the back key all send an item-selection
 * message and pop without calling the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFrame;
using DorteTor;
using DorteTor.Data;

public class PartnerRoomPopupViewController : PopupViewController
{
    #region Variables

    [SerializeField]
    private Text _itemNameText = null;
    [SerializeField]
    private RawImage _itemGradeImage = null;
    [SerializeField]
    private Image _itemImg = null;
    [SerializeField]
    private UnityEngine.U2D.SpriteAtlas _itemAtlas = null;

    [SerializeField]
    private GameObject _priceObj = null;
    [SerializeField]
    private Text _priceText = null;

    [SerializeField]
    private Text _InfoText = null;
    [SerializeField]
    private Button _okBtn = null;
    [SerializeField]
    private Button _cancelBtn = null;
    [SerializeField]
    private Button _xBtn = null;

    //Data
    private PartnerItemSlotDesc _itemInfo = null;
    private PartnerViewModel _partnervm = null;
    private Action<PartnerRoomPopupType> _didOk = null;
    private PartnerRoomPopupType _type = PartnerRoomPopupType.none;
    #endregion

    #region Awake & Init

    private void Awake()
    {
        _okBtn.onClick.AddListener(ButtonOk);
        _cancelBtn.onClick.AddListener(ButtonCancel);
        _xBtn.onClick.AddListener(ButtonCancel);
    }

    public void Open(PartnerItemSlotDesc itemInfo, PartnerRoomPopupType type, Action<PartnerRoomPopupType> callback = null)
    {
        _didOk = callback;
        _itemInfo = itemInfo;
        _type = type;
        Init();
    }

    #endregion

    #region Back Key
    public override void OnBackKey()
    {
        ButtonCancel();
    }
    #endregion

    #region Init
    public void Init()
    {
        _partnervm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

        //Info Area
        var itemName = _itemInfo.Item.GetName();
        _itemNameText.text = itemName;
        var iconName = ResourceHelper.PartnerItemSpriteName(_itemInfo.Item.Index);
        // The sprite is looked up by a name derived from the item index, so the atlas must contain
        // that name or GetSprite returns null and no icon appears.
        _itemImg.sprite = _itemAtlas.GetSprite(iconName);
        _itemGradeImage.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, _itemInfo.Item.Rarity);



        switch (_type)
        {
            case PartnerRoomPopupType.use:
                _InfoText.text = BF_Localization.Instance.GetText("PartnerPopupMsg_Question_Use", eTextCategory.Partner);
                // Price text is cleared for use and gift so no earlier sell price remains; the
                // default case leaves the text and price as they were.
                _priceObj.SetActive(false);
                _priceText.text = string.Empty;
                break;
            case PartnerRoomPopupType.sell:
                _InfoText.text = BF_Localization.Instance.GetText("Common_Question_Sell", eTextCategory.Common);
                _priceObj.SetActive(true);
                // The value is shown unformatted, through ToString.
                _priceText.text = _itemInfo.Item.SalesCost.ToString();
                break;
            case PartnerRoomPopupType.gift:
                _InfoText.text = BF_Localization.Instance.GetText("PartnerPopupMsg_Question_Gift", eTextCategory.Partner);
                _priceObj.SetActive(false);
                _priceText.text = string.Empty;
                break;
            default:
                break;
        }
    }
    #endregion

    #region Button event.
    public void ButtonCancel()
    {
        // Sent only on the cancel paths, with no fields set; OK never sends it.
        GameMessenger.Instance.Send(new Inventory_Ui.SelectItemMessage());
        FlowNavigationHelper.Pop(this);

    }
    public void ButtonOk()
    {
        // With no callback, OK only closes the popup.
        if (_didOk != null)
            _didOk.Invoke(_type);
        FlowNavigationHelper.Pop(this);
    }
    #endregion
}

/*
 * Shows the outcome message after using, selling or gifting a partner item, and calls an optional
 * callback when dismissed. Open must be called to store the item, type and callback before Init
 * formats the localized text. Both OK and the back key run the callback and pop the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using System;
using DorteTor;
using DorteTor.Data;

public class PartnerResultPopupViewController : PopupViewController
{
    #region Variables
    [SerializeField]
    private Text _InfoText = null;

    [SerializeField]
    private Button _okBtn = null;

    //Data
    private PartnerItemSlotDesc _itemInfo = null;
    private PartnerViewModel _partnervm = null;
    private Action _didOk = null;
    private PartnerRoomPopupType _type = PartnerRoomPopupType.none;
    #endregion

    #region Awake & Init

    private void Awake()
    {
        _okBtn.onClick.AddListener(ButtonOk);
    }

    public void Open(PartnerItemSlotDesc itemInfo, PartnerRoomPopupType type, Action callback = null)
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
        ButtonOk();
    }
    #endregion

    #region Init
    public void Init()
    {
        _partnervm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

        try
        {
            // Use formats the item name and the name of the partner its PartnerMatch points to.
            // Gift formats the item name and the Exp gained. Sell needs no arguments. For none,
            // the text is left as it was.
            switch (_type)
            {
                case PartnerRoomPopupType.use:
                    _InfoText.text = string.Format( BF_Localization.Instance.GetText("PartnerPopupMsg_Use", eTextCategory.Partner), _itemInfo.Item.GetName(), tb_Partner.Manager.GetItemByIndex(_itemInfo.Item.PartnerMatch).GetName());
                    break;
                case PartnerRoomPopupType.sell:
                    _InfoText.text = BF_Localization.Instance.GetText("Common_Success_Sell", eTextCategory.Common);
                    break;
                case PartnerRoomPopupType.gift:
                    _InfoText.text = string.Format(BF_Localization.Instance.GetText("PartnerPopupMsg_Gift", eTextCategory.Partner), _itemInfo.Item.GetName(), _itemInfo.Exp);
                    break;
                default:
                    break;
            }
        }
        catch (FormatException e)
        {
            // Only a FormatException, raised when a localized string's placeholders don't match
            // the arguments, is caught and logged; the text keeps its previous value.
            Console.WriteLine(e);
        }

    }
    #endregion

    #region Button event.
    public void ButtonOk()
    {
        _didOk.CallSafe();
        FlowNavigationHelper.Pop(this);
    }
    #endregion
}

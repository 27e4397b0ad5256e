/*
 * Drives one cell of the supply box list. It shows the icon, count, new flag, tier lock and rarity
 * background of the box at its index, and handles selecting the box and opening its info popups.
 * Selecting highlights the cell and sends a SelectItemFromUnitMessage with the index and this
 * cell's deselect callback. It also stores the box's preview items on the view model.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

public class SupplyListUnitController : MonoBehaviour
{
    [SerializeField] private AtlasImage _supplyImg;
    [SerializeField] private GameObject _newIconObj;
    [SerializeField] private Button _infoIconBtn;
    [SerializeField] private Button _selectBtn;
    [SerializeField] private GameObject _selectObj;
    [SerializeField] private Text _cntText;
    [SerializeField] private ListUnitTierLocked _tierLocked;
    [SerializeField] private RawImage _bg;
    
    private int _index;
    private int _cnt;
    
    /// <summary>
    /// Receives the cell's list index; cells can be set up again, so the highlight is reset and
    /// listeners are cleared before being added.
    /// </summary>
    public void ScrollCellIndex(int index)
    {
        _selectObj.SetActive(false);

        _infoIconBtn.onClick.RemoveAllListeners();
        _selectBtn.onClick.RemoveAllListeners();
        
        _infoIconBtn.onClick.AddListener(ButtonSupplyboxInfoPreview);
        _selectBtn.onClick.AddListener(ButtonSelectSupplyBox);

        _index = index;
        
        SupplyBoxViewModel supplyVm = GameIoc.SupplyBoxViewModel;
        SupplyBoxDesc desc = supplyVm.GetSupplyBoxInfo(_index);

        bool isNew = desc.IsNew;
        _newIconObj.SetActive(isNew);

        _supplyImg.spriteName = ResourceHelper.ItemSpriteName(desc.ShopItemIndex);
        
        _cnt = desc.Count;
        _cntText.text = _cnt.ToString();

        // Cell 0 selects itself when drawn, so a freshly filled list starts with the first box
        // selected; e.g. with three boxes, drawing cell 0 sends index 0 and the list view's
        // _currentArrayIndex becomes 0.
        if (_index == 0)
            ButtonSelectSupplyBox();
        
        _tierLocked.gameObject.SetActive(true);

        // The tier lock overlay is always activated; Setup gets the TierMatch from the box's item
        // table row.
        int matchedTierIndex = TableData.Instance.GetItem(desc.ShopItemIndex).TierMatch;
        _tierLocked.Setup(matchedTierIndex, ListUnitTierLocked.OwnerType.Supplybox);
        
        _bg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, desc.Rarity);
    }

    public void ButtonSelectSupplyBox()
    {
        _selectObj.SetActive(true);
        GameMessenger.Instance.Send (new SupplyBoxViewController.SelectItemFromUnitMessage(_index, CallbackNonSelect));

        GameIoc.SupplyBoxViewModel.PreviewSupplyDesc =
            GameIoc.SupplyBoxViewModel.GetSupplyBoxInfo(_index).PreviewItemDesc;
    }

    public void CallbackNonSelect()
    {
        _selectObj.SetActive(false);
    }

    /// <summary>
    /// Passes the preview list and item table record under the keys "list" and "item_record", and
    /// stores the preview list on the view model just as selecting does.
    /// </summary>
    public void ButtonSupplyboxInfoPreview()
    {
        Parameters param = FlowNavigationHelper.SpawnParam();
        param["list"] = GameIoc.SupplyBoxViewModel.GetSupplyBoxInfo(_index).PreviewItemDesc;
        param["item_record"] = TableData.Instance.GetItem(GameIoc.SupplyBoxViewModel.GetSupplyBoxInfo(_index).ShopItemIndex);
        
        GameIoc.SupplyBoxViewModel.PreviewSupplyDesc =
            GameIoc.SupplyBoxViewModel.GetSupplyBoxInfo(_index).PreviewItemDesc;
        
        FlowNavigationHelper.PushPopup(ePopupUi.Popup_SupplyBoxInfo,param);
    }

    /// <summary>
    /// Uses the box's shop item index with the count read in ScrollCellIndex.
    /// </summary>
    public void ButtonDescription()
    {
        Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
        popup.OpenGainItem(GameIoc.SupplyBoxViewModel.GetSupplyBoxInfo(_index).ShopItemIndex, _cnt, eCommonItemInfo_ButtonType.Normal);
    }
}

/*
 * Shows the detail page for partner cheer buffs: a pooled list of cheer rows and, for the selected
 * row, its icon, name, description, current and next ability lines, required materials and price.
 * Show resets the selection and rebuilds the list. Building the list picks the selected row and
 * calls SelectRefreshCheerInfo, which stores the index that every detail method reads from the
 * shared _cheerDescArray. The level-up button sends an enhance request, and once the server
 * succeeds it rebuilds the list on the same index. Closing pops this view and pushes the cheer
 * list popup back.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PartnerCheerInfoViewController : BaseFrame.ViewController
{
    #region UnityEditor variables
    [SerializeField] Button _closeBtn;
    [SerializeField] Button _levelpUpBtn;

    [SerializeField] GameObject _bgUp;
    [SerializeField] GameObject _bgDown;

    [SerializeField] Text _levelpUpText;

    /// <summary>
    /// Pool shared by the cheer rows and the material rows; both kinds despawn back under its
    /// transform.
    /// </summary>
    [SerializeField] SpawnPool _cheerPool;
    [SerializeField] GameObject _cheerItem;
    [SerializeField] RectTransform _cheerContent;

    [SerializeField] GameObject _materialItem;
    [SerializeField] RectTransform _materialContent;

    [SerializeField] GameObject _priceObj;
    [SerializeField] Text _priceText;
    [SerializeField] AtlasImage _priceImg;
    [SerializeField] GameObject _unLockObj;

    [SerializeField] AtlasImage _cheerImg;
    [SerializeField] Text _cheerNameText;
    [SerializeField] Text _cheerLevelText;
    [SerializeField] Text _cheerInfoText;

    [SerializeField] Text _currentAblilityText;
    [SerializeField] Text _currentLevelText;
    [SerializeField] Text _nextAblilityText;
    [SerializeField] Text _nextLevelText;

    [SerializeField] GameObject _maxLevelObj;
    [SerializeField] GameObject _maxUnlockObj;

    [SerializeField] Button _blindBtn;
    #endregion

    #region Member variables
    private PartnerViewModel _partnerVm;
    /// <summary>
    /// Cheer entries fetched from the view model on each rebuild; child i of _cheerContent shows
    /// entry i.
    /// </summary>
    private PartnerCheerDesc[] _cheerDescArray;
    /// <summary>
    /// Index into _cheerDescArray of the row whose details are shown.
    /// </summary>
    private int _selectIndex;
    /// <summary>
    /// Row currently highlighted, kept so the next selection can clear it.
    /// </summary>
    private PartnerCheerInfoItemViewController _preSelectVc;
    BF_Enum.ePartnerSkillType _skillType;
    #endregion

    #region BaseFrame API
    void Awake()
    {
        // Listeners are added in Awake, not in Show, so repeated Show calls do not stack duplicate
        // handlers.
        _levelpUpBtn.onClick.AddListener(ButtonTryLevelup);
        _blindBtn.onClick.AddListener(ButtonBlind);
    }

    public override void Show(Parameters parameters)
    {
        base.Show(parameters);

        Init();
    }
    #endregion
    #region CS Functions
    private void Init()
    {
        _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
        // Reset before building so that a first open with no Selected entry falls back to row 0,
        // and no previous row gets cleared.
        _selectIndex = 0;
        _preSelectVc = null;

        SetCheerInfoItems();
    }


    /// <summary>
    /// Rebuilds the rows from fresh view-model data. With isFistOpen true, the entry flagged
    /// Selected becomes the selection. With false, the existing _selectIndex is kept, which keeps
    /// the refresh after a level-up on the same cheer.
    /// </summary>
    private void SetCheerInfoItems(bool isFistOpen = true)
    {
        // Old rows go back to the pool first, so the new rows are the only children and child i
        // matches array entry i.
        CheerOjectDeSpawnPool();

        //장착 가능한 리스트 갱신
        _cheerDescArray = _partnerVm.GetPartnerCheerData();

        for (int i = 0; i < _cheerDescArray.Length; i++)
        {
            var item = _cheerPool.Spawn(_cheerItem, _cheerContent);

            // Z is forced to 0 so spawned rows sit in the canvas plane.
            item.transform.SetLocalPositionZ(0);
            item.gameObject.SetActive(true);

            var obj = item.transform.GetComponent<PartnerCheerInfoItemViewController>();

            obj.SetInfo(_cheerDescArray[i], i);

            // If several entries are flagged Selected, the last one sets _selectIndex.
            if (isFistOpen)
            {
                if (_cheerDescArray[i].Selected)
                {
                    _selectIndex = i;
                    obj.SetSelectObj(true);
                }
            }
            else
            {
                if (i == _selectIndex)
                    obj.SetSelectObj(true);
            }

            // When clicked, each row passes back its index and itself.
            obj.onClick = SelectRefreshCheerInfo;
        }

        // Looks up the selected row by sibling index, which relies on rows being spawned in array
        // order; GetChild needs the list to hold at least one entry.
        var vc = _cheerContent.GetChild(_selectIndex).GetComponent<PartnerCheerInfoItemViewController>();
        SelectRefreshCheerInfo(_selectIndex, vc);
    }
    /// <summary>
    /// Fills the detail panel for _selectIndex. An unlocked cheer shows its current and next level
    /// and takes its cost from Item. A locked cheer shows the unlock target and takes its cost from
    /// NextItem. Max level means NextItem is null, which hides the button, the price and the
    /// materials.
    /// </summary>
    private void SetCheerInfo()
    {
        //스테이터스 셋팅
        _cheerImg.spriteName = ResourceHelper.GetPartnerBuffName(_cheerDescArray[_selectIndex].CheerId);

        // Level 0 counts as not yet unlocked, so the locked label appears instead of a number.
        if (_cheerDescArray[_selectIndex].CheerLv == 0)
        {
            _cheerLevelText.text = BF_Localization.Instance.GetText("Partner_Skill_Lv_Locked", BaseFrame.eTextCategory.Partner);
        }
        else
        {
            _cheerLevelText.text = "Lv " + _cheerDescArray[_selectIndex].CheerLv;
        }

        _cheerNameText.text = BF_Localization.Instance.GetText(string.Format("PartnerCheerName_{0}", _cheerDescArray[_selectIndex].CheerId), BaseFrame.eTextCategory.Partner);
        _cheerInfoText.text = BF_Localization.Instance.GetText(string.Format("PartnerCheerdesc_{0}", _cheerDescArray[_selectIndex].CheerId), BaseFrame.eTextCategory.Partner);

        bool isUnlockState = _cheerDescArray[_selectIndex].Unlocked;

        _maxUnlockObj.SetActive(!isUnlockState);

        // Cost source is the current level's row when unlocked and the unlock row when locked.
        tb_PartnerCheerEx cheerTbl = isUnlockState ? _cheerDescArray[_selectIndex].Item : _cheerDescArray[_selectIndex].NextItem;

        if (isUnlockState)
        {           
            SetCheerStatusInfo();
            _levelpUpText.text = BF_Localization.Instance.GetText("PartnerCheer_Reinforce", BaseFrame.eTextCategory.Partner);
        }
        else
        {
            // A later _priceObj.SetActive(!isMaxLevel) sets the final visibility after this hide.
            _priceObj.SetActive(false);

            _currentAblilityText.text = string.Empty;
            _currentLevelText.text = BF_Localization.Instance.GetText("Partner_Skill_Lv_Locked", BaseFrame.eTextCategory.Partner);

            _nextAblilityText.text = CheerAbilitiesToString(_cheerDescArray[_selectIndex].NextItem);
            _nextLevelText.text = "Lv " + _cheerDescArray[_selectIndex].NextItem.CheerLv;

            _levelpUpText.text = BF_Localization.Instance.GetText("PartnerSkill_Unlock", BaseFrame.eTextCategory.Partner);

            string partnerName = BF_Localization.Instance.GetText(string.Format("PartnerName_{0}", _cheerDescArray[_selectIndex].PartnerIndex), BaseFrame.eTextCategory.Partner);
        }


        bool isMaxLevel = _cheerDescArray[_selectIndex].NextItem == null;

        _levelpUpBtn.gameObject.SetActive(!isMaxLevel);

        // The && short-circuits, so material rows are spawned only when a next level exists; at
        // max level they are cleared below instead.
        bool isNeedAmount = !isMaxLevel && SetMaterialList();


        _maxLevelObj.SetActive(isMaxLevel);

        if (isMaxLevel)
        {
            MaterialDeSpawnPool();
        }

        // Compares the player's stock of the cost item with the required count. For example, a
        // cost of 500 while holding 400 makes isGold false, so the button is greyed out.
        bool isGold = GameIoc.PlayerViewModel.CompareConsumeItemCount(cheerTbl.CheerCostType, cheerTbl.CheerCostCount);
        bool isButtonInteractable = isGold && !isMaxLevel && isNeedAmount;

        _levelpUpBtn.interactable = isButtonInteractable;

        // The two backgrounds mirror whether the button is interactable.
        if (isButtonInteractable)
        {
            _bgUp.SetActive(true);
            _bgDown.SetActive(false);
        }
        else
        {
            _bgUp.SetActive(false);
            _bgDown.SetActive(true);
        }


        //가격 셋팅
        _priceObj.SetActive(!isMaxLevel);

        if (!isMaxLevel)
        {
            _priceText.text = BF_Util.GetThousandCommaText(cheerTbl.CheerCostCount);
            _priceImg.spriteName = ResourceHelper.ItemSpriteName(cheerTbl.CheerCostType);
        }
    }

    /// <summary>
    /// Fills the current and next ability columns for an unlocked cheer. With no NextItem, the next
    /// column shows the max-reinforce text and an empty level.
    /// </summary>
    private void SetCheerStatusInfo()
    {
        _currentAblilityText.text = CheerAbilitiesToString(_cheerDescArray[_selectIndex].Item);
        _currentLevelText.text = "Lv " + _cheerDescArray[_selectIndex].CheerLv;

        if (_cheerDescArray[_selectIndex].NextItem != null)
        {
            _nextAblilityText.text = CheerAbilitiesToString(_cheerDescArray[_selectIndex].NextItem);
            _nextLevelText.text = "Lv " + _cheerDescArray[_selectIndex].NextItem.CheerLv;
        }
        else
        {
            _nextAblilityText.text =  BF_Localization.Instance.GetText("PartnerSkill_Reinforce_Max", BaseFrame.eTextCategory.Partner);
            _nextLevelText.text = string.Empty;
        }
    }

    /// <summary>
    /// Builds one "name +value" line per positive ability, with no newline after the last positive
    /// one. For example, Ability {0, 5, 0, 3} gives lastOrder 3, so the line for index 1 ends in a
    /// newline and the line for index 3 does not. With no positive values, LastOrDefault yields 0
    /// and an empty string is returned.
    /// </summary>
    string CheerAbilitiesToString(tb_PartnerCheerEx cheerTbl)
    {
        var buffer = new StringBuilder();

        var lastOrder = cheerTbl.Ability.Select((v, i) => new IndexedValue<int, float>(i, v))
            .Where(x => x.Value > 0)
            .Select(x => x.Index)
            .LastOrDefault();

        // Index 0 is never shown; the loop index also serves as the ability type when cast to
        // eAbilityType.
        for (int i = 1; i < cheerTbl.Ability.Length; ++i)
        {
            float value = cheerTbl.Ability[i];
            if (value <= 0)
                continue;

            string typeName = BF_DataManager.Instance.itemData.GetAbilityTypeName(i);
            string strValue = BF_DataManager.Instance.itemData.GetDisplayAbility((BF_Enum.eAbilityType)i, value);

            if (lastOrder == i)
                buffer.Append(string.Format("{0} +{1}", typeName, strValue));
            else
                buffer.Append(string.Format("{0} +{1}\n", typeName, strValue));
        }

        return buffer.ToString();
    }

    /// <summary>
    /// Respawns one material row per requirement, each showing owned and needed counts, and returns
    /// whether every requirement is met. An empty requirement list returns true.
    /// </summary>
    private bool SetMaterialList()
    {
        MaterialDeSpawnPool();

        var mateials = _cheerDescArray[_selectIndex].Materials;
        foreach (var material in mateials)
        {
            var item = _cheerPool.Spawn(_materialItem, _materialContent);

            item.gameObject.SetActive(true);
            item.transform.SetLocalPositionZ(0);

            var obj = item.GetComponent<PartnerSkillInfoMaterialItemViewController>();

            bool isOnePartMaterial = material.PartnerItem != null;
            // isOnePartMaterial is true when the material carries a PartnerItem.
            obj.Set(material.ItemType, isOnePartMaterial, material.ItemIndex, GameIoc.PartnerViewModel.GetCurrentNumnberOfMaterials(material.ItemIndex, material.ItemType).ToString(), material.NeedAmount.ToString());
        }

        return mateials.All(x => GameIoc.PartnerViewModel.GetCurrentNumnberOfMaterials(x.ItemIndex, x.ItemType) >= x.NeedAmount);
    }

    /// <summary>
    /// Clears the highlight on the previous row, records the new row and index, then redraws the
    /// detail panel.
    /// </summary>
    private void SelectRefreshCheerInfo(int selectArrayIndex, PartnerCheerInfoItemViewController preSelectVc)
    {
        if (_preSelectVc != null)
        {
            _preSelectVc.SetSelectObj(false);
        }

        _preSelectVc = preSelectVc;
        _selectIndex = selectArrayIndex;

        SetCheerInfo();
    }

    /// <summary>
    /// Children are copied into a list first because Despawn reparents each one under the pool's
    /// transform, which would shift indices during a loop over childCount.
    /// </summary>
    private void CheerOjectDeSpawnPool()
    {
        var list = new List<Transform>(_cheerContent.childCount);

        for (int i = 0; i < _cheerContent.childCount; i++)
        {
            list.Add(_cheerContent.GetChild(i));
        }

        foreach (var item in list)
        {
            _cheerPool.Despawn(item, _cheerPool.transform);
        }
    }

    /// <summary>
    /// Uses the same copy-then-despawn approach; material rows also return to _cheerPool.
    /// </summary>
    private void MaterialDeSpawnPool()
    {
        var list = new List<Transform>(_materialContent.childCount);

        for (int i = 0; i < _materialContent.childCount; i++)
        {
            list.Add(_materialContent.GetChild(i));
        }

        foreach (var item in list)
        {
            _cheerPool.Despawn(item, _cheerPool.transform);
        }
    }
    #endregion

    #region Button Function
    public void ButtonTryLevelup()
    {
        StartCoroutine(ReceiveResultForCheerLevelUpAndTryUnlock());
    }

    public void ButtonTryUnLock()
    {
        StartCoroutine(ReceiveResultForCheerLevelUpAndTryUnlock());
    }

    public void ButtonCancel()
    {
        ButtonClose();
    }

    /// <summary>
    /// Waits for the enhance request to answer; the same routine serves both unlock and level-up.
    /// On success the list is rebuilt with isFistOpen false, so the same cheer stays selected and
    /// shows its new level. On failure the view is left as it was.
    /// </summary>
    IEnumerator ReceiveResultForCheerLevelUpAndTryUnlock()
    {
        DorteTor.Service.WaitForResponse waitFor = null;
        waitFor = _partnerVm.RequestCheerEnhance(_cheerDescArray[_selectIndex]);

        yield return waitFor;

        if (waitFor.IsSuccess())
        {
            SetCheerInfoItems(false);
        }
    }

    /// <summary>
    /// Plays the click sound, pops this view and pushes the cheer list popup, so closing returns to
    /// the list.
    /// </summary>
    public void ButtonClose()
    {
        BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

        FlowNavigationHelper.Pop(this);
        FlowNavigationHelper.PushPopup<PartnerCheerViewController>(ePopupUi.Popup_PartnerCheer);
    }

    /// <summary>
    /// Tapping the blind and pressing back both close the same way.
    /// </summary>
    public void ButtonBlind()
    {
        ButtonClose();
    }

    public override void OnBackKey()
    {
        ButtonClose();
    }
    #endregion
}

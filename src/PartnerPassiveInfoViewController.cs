/*
 * Popup listing the selected partner's passive skills from GameIoc.PartnerViewModel.
 * SetPassiveItems rebuilds one item per passive from a hidden template and shows the passive at
 * _selectIndex. SetPassiveInfo fills the name, description and level texts, and it tracks the
 * highlighted item in _preSelectVc. The level-up button asks for an enhancement in a coroutine. On
 * success the list is rebuilt with the same index selected.
 */
using System.Collections;
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 파트너 패시브 스킬 정보 팝업. 선택한 파트너의 패시브 목록을 보이고 받은 "index"의 스킬을 고른다.
/// 고른 스킬의 이름, 설명, 레벨을 보이고 강화를 요청할 수 있다.
/// </summary>
public class PartnerPassiveInfoViewController : PopupViewController
{
    [SerializeField] GameObject _itemPrefab;        // PartnerPassiveInfoItemViewController
    [SerializeField] RectTransform _content;
    [SerializeField] Text _nameText;
    [SerializeField] Text _levelText;
    [SerializeField] Text _explainText;
    [SerializeField] Button _levelUpBtn;

    PartnerPassiveSkillDesc[] _passives;
    int _selectIndex;
    PartnerPassiveInfoItemViewController _preSelectVc;

    void Awake()
    {
        _levelUpBtn.onClick.AddListener(ButtonLevelUp);
    }

    public override void Show(Parameters parameters)
    {
        base.Show(parameters);

        // The index defaults to the first passive. An index outside the list highlights no item
        // and fills no texts.
        _selectIndex = parameters.GetValueOrDefault<int>("index", 0);
        SetPassiveItems();
    }

    void SetPassiveItems()
    {
        _itemPrefab.SetActive(false);
        foreach (Transform child in _content)
        {
            if (child.gameObject != _itemPrefab)
                Destroy(child.gameObject);
        }
        // The old items are only queued for destruction. Clearing the reference here keeps
        // SetPassiveInfo from unhighlighting an item that is being removed.
        _preSelectVc = null;

        _passives = GameIoc.PartnerViewModel.GetPartnerSkill().Passive;
        for (int i = 0; i < _passives.Length; i++)
        {
            var obj = CreateChild(_content.gameObject, _itemPrefab);
            obj.SetActive(true);
            var vc = obj.GetComponent<PartnerPassiveInfoItemViewController>();
            vc.Set(i, _passives[i].Level.ToString(), _passives[i].SkillId, _passives[i].Unlocked, _passives[i].Item.SkillCondLvl);
            vc.SetSelectObj(false);

            // SetPassiveInfo does not highlight the item it is given. This call does that right
            // after it.
            if (i == _selectIndex)
            {
                SetPassiveInfo(i, vc);
                vc.SetSelectObj(true);
            }
        }
    }

    /// <summary>
    /// 목록의 항목을 누르면 불린다.
    /// </summary>
    public void SetPassiveInfo(int index, PartnerPassiveInfoItemViewController selectVc)
    {
        if (_preSelectVc != null && _preSelectVc != selectVc)
            _preSelectVc.SetSelectObj(false);
        _preSelectVc = selectVc;
        _selectIndex = index;

        var passive = _passives[index];
        _nameText.text = BF_Localization.Instance.GetText(string.Format("PartnerSkillName_{0}", passive.SkillId), eTextCategory.Partner);
        _explainText.text = BF_Localization.Instance.GetText(string.Format("PartnerSkilldesc_{0}", passive.SkillId), eTextCategory.Partner);
        // Level 0 shows the localized locked text instead of "Lv 0".
        _levelText.text = passive.Level == 0
            ? BF_Localization.Instance.GetText("Partner_Skill_Lv_Locked", eTextCategory.Partner)
            : "Lv " + passive.Level;
        // The button is enabled only for an unlocked passive that still has a NextItem.
        _levelUpBtn.interactable = passive.Unlocked && passive.NextItem != null;
    }

    void ButtonLevelUp()
    {
        BF_Sound.Instance.PlayUiButtonSound();
        // The request sends the skill's SkillIndex, not its position in the list.
        StartCoroutine(RequestLevelUp(_passives[_selectIndex].SkillIndex));
    }

    IEnumerator RequestLevelUp(int skillIndex)
    {
        var waitFor = GameIoc.PartnerViewModel.RequestPassiveSkillEnhance(skillIndex);
        yield return waitFor;

        // On failure the list and texts stay as they were. On success everything is rebuilt from
        // fresh view model data, and _selectIndex keeps the same position selected.
        if (waitFor.IsSuccess())
            SetPassiveItems();
    }

    public void OnBtnClose()
    {
        BF_Sound.Instance.PlayUiButtonSound();
        FlowNavigationHelper.Pop(this);
    }
}

/*
 * Fills one skill-buff slot for a partner: level label, icon, lock overlay, new mark and a button
 * that opens the skill detail popup. SetInfo can be called again on the same slot, as in a reused
 * list, because it first clears the button's listeners. The active and auto cases read the buff at
 * arrayIndex from the matching list in the skill description and take the icon from the matching
 * atlas. The passive case sets only the stored fields and the click listener.
 */
using UnityEngine;
using BaseFrame;
using UnityEngine.UI;
using DorteTor;

public class PartnerSkillItemViewController : MonoBehaviour
{
    [SerializeField]
    private Text _skillLevelText = null;
    [SerializeField]
    private AtlasImage _skillImg = null;

    [SerializeField]
    private Button _skillInfoBtn = null;

    [SerializeField]
    private GameObject _lockObj = null;

    [SerializeField]
    private GameObject _newMark = null;

    private PartnerSkillDesc _skillDesc = null;
    private BF_Enum.ePartnerSkillType _skillType = BF_Enum.ePartnerSkillType.Passive;
    private int _arrayIndex = 0;

    public void SetInfo(BF_Enum.ePartnerSkillType skillType, PartnerSkillDesc skillDesc, int arrayIndex, bool isClick = true)
    {

        _skillType = skillType;
        _skillDesc = skillDesc;
        _arrayIndex = arrayIndex;

        _skillInfoBtn.onClick.RemoveAllListeners();
        switch (_skillType)
        {
            case BF_Enum.ePartnerSkillType.Passive:

                break;
            case BF_Enum.ePartnerSkillType.ActiveSkill:

                // Unlocked buffs show no level, and locked ones show the skill level needed, e.g.
                // ConditionLevel 5 gives "S. Lv 5". arrayIndex must be a valid index into Buffs.
                if(_skillDesc.Active.Buffs[_arrayIndex].Unlocked)
                {
                    _skillLevelText.text = string.Empty;
                }
                else
                {
                    _skillLevelText.text = "S. Lv " + _skillDesc.Active.Buffs[_arrayIndex].ConditionLevel.ToString();
                }

                _skillImg.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerActiveSkillBuff);
                _skillImg.spriteName = ResourceHelper.GetPartnerActiveSkillBuffName(_skillDesc.Active.Buffs[_arrayIndex].SkillId);
                // Interactable is set only in the active and auto branches.
                _skillInfoBtn.interactable = isClick;
                _lockObj.SetActive(!_skillDesc.Active.Buffs[_arrayIndex].Unlocked);

                // The new mark asks the view model, per partner index and buff, whether a
                // notification is pending.
                _newMark.SetActive(GameIoc.PartnerViewModel.IsActiveSkillBuffNotifications(_skillDesc.PartnerIndex, _skillDesc.Active.Buffs[_arrayIndex]));
                break;
            case BF_Enum.ePartnerSkillType.AutoSkill:
                if (_skillDesc.Auto.Buffs[_arrayIndex].Unlocked)
                {
                    _skillLevelText.text = string.Empty;
                }
                else
                {
                    _skillLevelText.text = "S. Lv " + _skillDesc.Auto.Buffs[_arrayIndex].ConditionLevel.ToString();
                }

                _skillImg.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerAutoSkillBuff);
                _skillImg.spriteName = ResourceHelper.GetPartnerAutoSkillBuffName(_skillDesc.Auto.Buffs[_arrayIndex].SkillId);
                _skillInfoBtn.interactable = isClick;
                _lockObj.SetActive(!_skillDesc.Auto.Buffs[_arrayIndex].Unlocked);

                _newMark.SetActive(GameIoc.PartnerViewModel.IsAutoSkillBuffNotifications(_skillDesc.PartnerIndex, _skillDesc.Auto.Buffs[_arrayIndex]));
                break;
        }

        if (isClick)
        {
            // The handler reads the fields at click time, so it uses whatever the latest SetInfo
            // stored; the buff flag is always true here.
            _skillInfoBtn.onClick.AddListener(() =>
            {
                bool buff = true;
                var param = FlowNavigationHelper.SpawnParam();
                param["skill_type"] = _skillType;
                param["select_index"] = _arrayIndex;
                param["buff"] = buff;
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_PartnerSkillDetail, param);
            });
        }
    }
}

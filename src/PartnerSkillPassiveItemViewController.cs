/*
 * Fills one passive-skill slot: level label, icon, lock overlay, new mark and an info button. At
 * level 0 the slot shows the condition level from the item table instead of a current level.
 * SetInfo clears the button's listeners before adding one, so reusing the slot does not stack
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;

public class PartnerSkillPassiveItemViewController : MonoBehaviour
{

    [SerializeField]
    private GameObject _lvObj = null;
    [SerializeField]
    private GameObject _condLvObj = null;

    [SerializeField]
    private AtlasImage _skillImg = null;

    [SerializeField]
    private Button _skillInfoBtn = null;

    [SerializeField]
    private GameObject _lockObj = null;

    [SerializeField]
    private GameObject _newMark = null;

    private PartnerPassiveSkillDesc _passiveDec = null;
    private int _arrayIndex = 0;
    public void SetInfo(PartnerPassiveSkillDesc passiveDec, int arrayIndex, int level, bool isClick = true)
    {
        _passiveDec = passiveDec;
        _arrayIndex = arrayIndex;

        if (passiveDec.Level == 0)
        {
            _lvObj.SetActive(false);
            _condLvObj.SetActive(true);
            // Each label is the first Text found under its object, e.g. SkillCondLvl 10 gives "Lv
            // 10".
            _condLvObj.GetComponentInChildren<Text>().text = "Lv " + passiveDec.Item.SkillCondLvl.ToString();
        }
        else
        {
            _lvObj.SetActive(true);
            _condLvObj.SetActive(false);
            _lvObj.GetComponentInChildren<Text>().text = "Lv " + passiveDec.Level.ToString();
        }
        _skillImg.spriteName = ResourceHelper.GetPartnerPassiveSkillName(_passiveDec.SkillId);
        _lockObj.SetActive(!_passiveDec.Unlocked);

        _skillInfoBtn.onClick.RemoveAllListeners();

        if (isClick)
        {
            _skillInfoBtn.onClick.AddListener(() =>
            {
                var param = FlowNavigationHelper.SpawnParam();
                // Only the slot index is passed to the passive info popup.
                param["index"] = _arrayIndex;
                FlowNavigationHelper.PushPopup<PartnerPassiveInfoViewController>(ePopupUi.Popup_PartnerPassiveInfo, param);
            });
        }

        // The new mark uses the level argument, not passiveDec.Level.
        _newMark.SetActive(GameIoc.PartnerViewModel.IsPassiveSkillNotifications(level, _passiveDec));

    }

}

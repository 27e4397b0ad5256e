/*
 * Draws one passive skill slot: Set shows the level or the required level, the thumbnail and the
 * lock mark. A click tells the passive info view which slot was chosen and highlights the slot.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

public class PartnerPassiveInfoItemViewController : MonoBehaviour
{
    #region UnityEditor variables
    [SerializeField] GameObject _lvObj;
    [SerializeField] GameObject _condlvObj;
    [SerializeField] AtlasImage imageSkillThumbnail;
    [SerializeField] Button buttonSkillInfo;
    [SerializeField] GameObject objectLock;
    [SerializeField] GameObject objectSelect;
    [SerializeField] PartnerPassiveInfoViewController infoVc;
    #endregion

    #region Member variables
    int _selectIndex;
    #endregion

    #region CS Functions
    public void Set(int id, string level, int skillId, bool isLock, int condLv)
    {
        _selectIndex = id;

        // Level arrives as text. A value of 0 shows the required level condLv in its place.
        if (int.Parse(level) == 0)
        {
            _lvObj.SetActive(false);
            _condlvObj.SetActive(true);

            _condlvObj.GetComponentInChildren<Text>().text = "Lv " + condLv;
        }
        else
        {
            _lvObj.SetActive(true);
            _condlvObj.SetActive(false);

            _lvObj.GetComponentInChildren<Text>().text = "Lv " + level;
        }

        imageSkillThumbnail.spriteName = ResourceHelper.GetPartnerPassiveSkillName(skillId);
       
        // The lock overlay shows when isLock is false.
        objectLock.SetActive(!isLock);

        // Cleared before adding, so repeated Set calls leave exactly one handler.
        buttonSkillInfo.onClick.RemoveAllListeners();
        buttonSkillInfo.onClick.AddListener(ButtonSelectObj);
    }

    public void ButtonSelectObj()
    {
        infoVc.SetPassiveInfo(_selectIndex, this);
        objectSelect.SetActive(true);
    }

    /// <summary>
    /// Turns the highlight on or off without notifying the info view.
    /// </summary>
    public void SetSelectObj(bool isActive)
    {
        objectSelect.SetActive(isActive);
    }
    #endregion
}

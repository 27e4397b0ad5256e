/*
 * Draws one cheer icon in the list: SetInfo sets the icon, level, selected mark and lock mark, and
 * a click on an unlocked icon asks PartnerCheerViewController to apply that cheer.
 */
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

public class PartnerCheerItemViewController : MonoBehaviour
{
    #region UnityEditor variables
    [SerializeField] PartnerCheerViewController _cheerVc;
    [SerializeField] AtlasImage _iconImg;
    [SerializeField] GameObject _activationObj;
    [SerializeField] Button _activationBtn;
    [SerializeField] Text _levelText;
    [SerializeField] GameObject _lockObj;
    #endregion

    #region Member variables

    private int _index;
    private int _level;
    private bool _isSelected;
    private bool _isUnlocked;

    #endregion

    #region CS Functions
    public void SetInfo(int index, int level, bool isSelected ,bool isUnLocked)
    {
        _index = index;
        _level = level;
        _isSelected = isSelected;
        _isUnlocked = isUnLocked;

        // Old listeners are cleared first so repeated SetInfo calls leave at most one handler;
        // locked icons get none.
        _activationBtn.onClick.RemoveAllListeners();

        if(_isUnlocked)
        {
            _activationBtn.onClick.AddListener(() => ActiveCheerAction());
        }

        _activationObj.gameObject.SetActive(_isSelected);
        _lockObj.gameObject.SetActive(!_isUnlocked);

        _iconImg.spriteName = ResourceHelper.GetPartnerBuffName(_index);

        if (_level == 0)
        {
            // Level 0 shows a dash instead of a number.
            _levelText.text = "Lv -";
        }
        else
        {
            _levelText.text = "Lv " + _level;
        }
    }
    #endregion

    #region Button Function

    public void ActiveCheerAction()
    {
        //해당 함수가 다 실행되고 실행되도록 한다.
        _cheerVc.SetCheerBuff(_index, () => { _activationBtn.gameObject.SetActive(true); });
    }
    #endregion
}

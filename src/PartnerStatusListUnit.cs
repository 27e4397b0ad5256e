/*
 * One row of the partner status list: a stat name plus its base and bonus values, both formatted
 * for display by ability type through the item data, so the same rule for that type applies to
 * each column.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;

public class PartnerStatusListUnit : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Text _statusName = null;
    [SerializeField]
    private Text _statusBasePoint = null;
    [SerializeField]
    private Text _statusBonusPoint = null;

    #endregion

    public void SetInfo(string name, float value, float extraValue, BF_Enum.eAbilityType type)
    {
        _statusName.text = name;
        _statusBasePoint.text = BF_DataManager.Instance.itemData.GetDisplayAbility(type , value);
        _statusBonusPoint.text = BF_DataManager.Instance.itemData.GetDisplayAbility(type , extraValue) ;

    }

}

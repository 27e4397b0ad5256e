/*
 * Shows one row of an item's set options: when the set number is positive and this row is at index
 * zero, a localized set header is shown above it, and every row then shows the ability name and
 * value at its index in the set-option record. Percent-type values are scaled by 100 and get a "%"
 * suffix. Colors switch between on and off states depending on whether the set is equipped.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

public class CommonItemInfo_SetAbilityListUnit : MonoBehaviour
{
    [SerializeField] private GameObject setInfo;
    [SerializeField] private Text textSet;
    [SerializeField] private GameObject abilityInfo;
    [SerializeField] private Text textAbilityName;
    [SerializeField] private Text textAbility;
    [SerializeField] private Color[] textColor;

    private int setNumber;                                      // 세트 갯수
    private bool isSet;                                         // 장착중인 세트 능력
    private tb_ItemSetOptionEx tbItemSetOption;
    private int count;

    public void Init(int _setNumber, tb_ItemSetOptionEx _tbItemSetOption, int _setAbilityArrCount, bool _isSet)
    {
        setNumber = _setNumber;
        isSet = _isSet;
        tbItemSetOption = _tbItemSetOption;
        count = _setAbilityArrCount;

        SetInfo();
    }

    private void SetInfo()
    {
        setInfo.SetActive(false);
        abilityInfo.SetActive(false);

        // Only the row at index 0 carries the header, so later rows of the same set show just
        // their ability line.
        if (0 < setNumber && count == 0)
        {
            setInfo.SetActive(true);

            // 세트 정보 - [0세트] 세트 옵션
            var textFormat = BF_Localization.Instance.GetText("Popup_CommonItemInfo_Set", eTextCategory.Popup);
            textSet.text = string.Format(textFormat, setNumber);
            textSet.color = isSet ? Color.white : Color.gray;
        }

        // 세트 옵션 능력
        abilityInfo.SetActive(true);
        int abilityType = tbItemSetOption.OptionAbilityType_Normalized[count];
        textAbilityName.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetAbilityTypeName(abilityType);

        // 능력
        float ability = tbItemSetOption.OptionAbilityValue_Normalized[count];

        string unit = string.Empty;
        bool needSubMulValue = BF_Singleton<BF_DataManager>.Instance.itemData.CheckPercentAbilityType(abilityType);

        if (needSubMulValue)
        {
            // For example, a stored 0.15 becomes 15 and, with the "{0:0.#}" format below, is shown
            // as "15%".
            ability *= 100;
            unit = "%";
        }

        string abilityStr = string.Format("{0:0.#}", ability);
        textAbility.text = string.Format("{0}{1}", abilityStr, unit);

        // textColor needs entries at both the ON and OFF enum indexes.
        textAbilityName.color = isSet ? textColor[(int)eOption.ON] : textColor[(int)eOption.OFF];
        textAbility.color = isSet ? textColor[(int)eOption.ON] : textColor[(int)eOption.OFF];
    }
}

/*
 * Shows one master cup entry: a localized title and a trophy icon chosen by cup type, a status
 * text with one of two effects, the start and end time as hours and minutes, and the allowed level
 * range. SetInfo stores the entry's index and hooks the button. A click marks the entry as
 * selected, gives the parent controller a callback that clears that mark, and asks the parent to
 * show details for the stored index.
 */
using System;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

public class MasterCupUnitViewController : MonoBehaviour
{
    [SerializeField] private RawImage _Icon;
    [SerializeField] private Text _statusText;
    [SerializeField] private Text _name;
    [SerializeField] private Text _Time;
    [SerializeField] private GameObject _selectObj;
    [SerializeField] private MasterCupViewController _mscVC;
    [SerializeField] private Button _selectBtn;
    [SerializeField] private Text _joinLevel;
    [SerializeField] private GameObject _onAirEffect;
    [SerializeField] private GameObject _readyAndEndEffect;

    /// <summary>
    /// The index passed to SetInfo and later sent to SetMasterCupDetailInfo.
    /// </summary>
    int arrrayIndex;


    public void SetInfo(int idx, BF_Enum.eMasterCupType type, MasterCupStatus status, string beginTime,
        string endTime, string minLv, string maxLv)
    {
        // Each call adds one more listener. Calling SetInfo twice on the same object makes one
        // click run ButtonSelectObj twice.
        _selectBtn.onClick.AddListener(ButtonSelectObj);
        arrrayIndex = idx;

        SetDetailInfo(type, status, beginTime, endTime, minLv, maxLv);
    }

    private void SetDetailInfo(BF_Enum.eMasterCupType cupType, MasterCupStatus status, string beginTime,
        string endTime, string minLv, string maxLv)
    {
        // The cup type's number is appended to the key and to the icon path. A type value of 2
        // gives "MasterCup_Title_2" and "Icon/trophy/icon_trophy_2".
        _name.text = BF_Localization.Instance.GetText("MasterCup_Title_" + (int) cupType,
            BaseFrame.eTextCategory.MasterCup);

        //eMasterCupType Type
        _Icon.texture = Resources.Load<Texture2D>("Icon/trophy/icon_trophy_" + (int) cupType);

        //status
        switch (status)
        {
            // Only IN_PROGRESS shows the on-air effect, and every other listed status shows the
            // ready/end effect. A status not listed leaves the text and effects unchanged.
            case MasterCupStatus.PREPARING:
                _statusText.text =
                    BF_Localization.Instance.GetText("MasterCup_Preparation", BaseFrame.eTextCategory.MasterCup);
                _onAirEffect.SetActive(false);
                _readyAndEndEffect.SetActive(true);
                break;
            case MasterCupStatus.IN_PROGRESS:
                _statusText.text =
                    BF_Localization.Instance.GetText("MasterCup_Ongoing", BaseFrame.eTextCategory.MasterCup);
                _onAirEffect.SetActive(true);
                _readyAndEndEffect.SetActive(false);
                break;
            case MasterCupStatus.IN_SETTLEMENT:
                _statusText.text =
                    BF_Localization.Instance.GetText("MasterCup_Calculating", BaseFrame.eTextCategory.MasterCup);
                _onAirEffect.SetActive(false);
                _readyAndEndEffect.SetActive(true);
                break;
            // Both IN_SETTLEMENT and WAITING_RESULT show the same calculating text.
            case MasterCupStatus.WAITING_RESULT:
                _statusText.text =
                    BF_Localization.Instance.GetText("MasterCup_Calculating", BaseFrame.eTextCategory.MasterCup);
                _onAirEffect.SetActive(false);
                _readyAndEndEffect.SetActive(true);
                break;
            case MasterCupStatus.END:
                _statusText.text =
                    BF_Localization.Instance.GetText("MasterCup_End", BaseFrame.eTextCategory.MasterCup);
                _onAirEffect.SetActive(false);
                _readyAndEndEffect.SetActive(true);
                break;
        }

        // occurring time
        DateTime beginDateTime = BF_Util.GetDateTimeCheck(beginTime);
        DateTime endDateTime = BF_Util.GetDateTimeCheck(endTime);
        // Only hour and minute are kept, each padded to two digits. A start of 9:05 and an end of
        // 21:30 show as "09:05 ~ 21:30".
        _Time.text = string.Format("{0:00}", beginDateTime.Hour) + ":" + string.Format("{0:00}", beginDateTime.Minute)
                     + " ~ " + string.Format("{0:00}", endDateTime.Hour) + ":" +
                     string.Format("{0:00}", endDateTime.Minute);

        // join level
        _joinLevel.text = "Lv " + minLv + " ~ Lv " + maxLv;
    }

    public void ButtonSelectObj()
    {
        _selectObj.SetActive(true);
        // The clear callback is registered before the detail request is sent to the parent.
        _mscVC.RegisteredCallbackNonSelected(CallbackNonSelect);
        _mscVC.SetMasterCupDetailInfo(arrrayIndex);
    }

    /// <summary>
    /// Hides the selection mark that ButtonSelectObj showed.
    /// </summary>
    public void CallbackNonSelect() => _selectObj.SetActive(false);
}

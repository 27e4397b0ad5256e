/*
 * Tabbed mail box screen. Show stores an optional did_ok callback, sets the top title and guide
 * text, opens the first tab, and splits the mail list between the two tab sheets. Hide records the
 * current mail count for notifications, clears the title, and then invokes the callback.
 */
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

public class MailViewController : TabViewController
{
    [SerializeField] Text textGuide;    
    System.Action _didOk;
    /// <summary>
    /// The top title is shared with other views, so it is set again whenever this view returns to
    /// the foreground.
    /// </summary>
    public override void OnForeground(string closedName)
    {
        base.OnForeground(closedName);

        // Top Ui
        SetUiTitle();
    }

    void SetUiTitle()
    {
        BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(BF_Singleton<BF_Localization>.Instance.GetText("Common_Mail", eTextCategory.Common));
    }
    public override void Show(Parameters parameters)
    {
        base.Show(parameters);
        _didOk = parameters.GetValue<System.Action>("did_ok", true);
        // Top Ui
        SetUiTitle();

        textGuide.text = BF_Singleton<BF_Localization>.Instance.GetText("MailBox_ViewGuide", eTextCategory.MailBox);
        SetActiveView(0);
        SetData();
    }

    /// <summary>
    /// Mails whose itemIndex is 6001 go to the second tab and every other mail goes to the first,
    /// so each mail appears in exactly one tab. Both tab sheets must carry a
    /// MailItemSheetViewController.
    /// </summary>
    public void SetData()
    {
        // 우편함.
        var ItemSheetView = GetTabViewDescs()[0].sheetView.GetComponent<MailItemSheetViewController>();
        var HeartSheetView = GetTabViewDescs()[1].sheetView.GetComponent<MailItemSheetViewController>();
        List<MailDataInfo> mailDataInfoList = BF_Singleton<BF_DataManager>.Instance.mailData.GetMailDataInfoList();

        List<MailDataInfo> _heartList = mailDataInfoList.FindAll(x => x.itemIndex == 6001);
        List<MailDataInfo> _itemList = mailDataInfoList.FindAll(x => x.itemIndex != 6001);

        ItemSheetView.Initialize(_itemList.ToArray());
        HeartSheetView.Initialize(_heartList.ToArray());
    }

    public override void Hide()
    {
        // The count is stored before the callback and base.Hide run.
        int DataCount = BF_Singleton<BF_DataManager>.Instance.mailData.GetMailDataInfoListCount();
        BF_Singleton<BF_DataManager>.Instance.mailData.SetMailCountForNoti(DataCount);
        BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(string.Empty);
        _didOk.CallSafe();
        base.Hide();
    }    
}

/*
 * Shows one language name and, when clicked, makes that language current: the choice is stored on
 * the app, applied to localization and saved, then the did-ok callback runs and the popup is
 * popped. The button for the language already in use is disabled.
 */
using BaseFrame;
using DorteTor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_LanguageScrollItemViewController : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Text text;

    [SerializeField]
    private Popup_LanguageViewController view;

    public void Set(BaseFrame.BF_Enum.eLanguage _type, Action _didOk)
    {
        text.text = BaseFrame.BF_Define.aLanguageName[(int)_type];

        if (BF_App.Instance.language == (int)_type)
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }

        // Cleared first because the popup calls Set again on the same items each time it is shown.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            BF_App.Instance.language = (int)_type;
            BF_App.Instance.selectLanguage = _type;
            BF_Localization.Instance.SetCurrentLanguage(BaseFrame.BF_Define.aLanguage[(int)_type]);
            BF_App.Instance.SaveLanguage((int)_type);
            _didOk.CallSafe();
            FlowNavigationHelper.Pop(view);
        });
    }
}

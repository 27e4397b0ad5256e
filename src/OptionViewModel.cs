/*
 * Handles the option screen's actions: ButtonEvent and TapButtonEvent dispatch on the control's
 * name string, and TapButtonDefault reads the saved on/off settings back as 1 or 0. The music,
 * sound, push and vibration toggles write through the sound, platform and vibration singletons,
 * and the push toggle also switches the LiveOps service and all local pushes. Linking a Google or
 * Game Center account runs a warning popup, the platform login, a server link request and finally
 * a restart popup.
 */
using IgaworksUnityAOS;
using System;
using DorteTor.Service;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;
using UnityEngine;

public class OptionViewModel : MonoBehaviour
{
    /// <summary>
    /// Set on every ButtonEvent call and read later by RefreshLanguage, so the language callback
    /// refreshes the controller of the most recent button event.
    /// </summary>
    OptionViewController optionViewController = default;

    public void ButtonEvent(OptionViewController _optionViewController, string _name, Text _ojbect = null)
    {
        optionViewController = _optionViewController;
        // Button_Coupon, Button_FaceBook and Button_Gdpr match but do nothing, and unknown names
        // do nothing either.
        switch (_name)
        {
            case "Button_Coupon": break;
            case "Button_Google": OnClickGoogle(); break;
            case "Button_Apple": OnClickGameCenter(); break;
            case "Button_FaceBook": break; 
            case "Button_Fanpage": OnClickFacebookPage(); break;//페이지로 전이하는 방식으로 변경.
            case "Button_Cs": FlowNavigationHelper.PushPopup(ePopupUi.Popup_Cs, null); break;
            case "Button_Language":
                Parameters param = FlowNavigationHelper.SpawnParam();
                // The language popup receives RefreshLanguage under the key did_ok to call back
                // into this object.
                param["did_ok"] = (Action)RefreshLanguage;
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_Language, param); 
                break;
            case "Button_Notice": IgaworksUnityPluginAOS.LiveOps.showPopUp("notice_option"); break;
            case "Button_Gdpr": break;
        }
    }
    void RefreshLanguage()
    {
        optionViewController.SetFlatformInfo();
    }

    public void TapButtonEvent(string _name, int _value)
    {
        // A _value of 0 turns a setting off and any other value turns it on, as the Set methods
        // below decide; unknown names are ignored.
        switch (_name)
        {
            case "SetMusic": SetMusicEnable(_value); break;
            case "SetSound": SetSoundEnable(_value); break;
            case "SetPush": SetPushEnable(_value); break;
            case "SetVibration": SetVivrationEnable(_value); break;
        }
    }
    public int TapButtonDefault(string _name)
    {
        // Unknown names return 0, the same as off.
        int returnValue = 0;
        switch (_name)
        {
            case "SetMusic": 
                if (BF_Singleton<BF_Sound>.Instance.LoadBGMOnOff()) { returnValue = 1; }
                else { returnValue = 0; }
                break;
            case "SetSound": 
                if (BF_Singleton<BF_Sound>.Instance.LoadEffectOnOff()) { returnValue = 1; }
                else { returnValue = 0; }
                break;
            case "SetPush": 
                if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.LoadPushOnOff()) { returnValue = 1; }
                else { returnValue = 0; }
                break;
            case "SetVibration": 
                if (BF_Vibration.LoadOnOff()) { returnValue = 1; }
                else { returnValue = 0; }
                break;
        }
        return returnValue;
    }
    /// <summary>
    /// 음악 설정
    /// </summary>
    /// <param name="_index">0 : off, 1 : on</param>
    public void SetMusicEnable(int _index)
    {
        if(_index == 0) { BF_Singleton<BF_Sound>.Instance.SaveBGMOnOff(false); }
        else { BF_Singleton<BF_Sound>.Instance.SaveBGMOnOff(true); }
    }
    public void SetMusicVolume(float _value)
    {
    }
    /// <summary>
    /// 효과음 설정
    /// </summary>
    /// <param name="_index">0 : off, 1 : on</param>
    public void SetSoundEnable(int _index)
    {
        if (_index == 0) { BF_Singleton<BF_Sound>.Instance.SaveEffectOnOff(false); }
        else
        {
            BF_Singleton<BF_Sound>.Instance.SaveEffectOnOff(true);
            // The button sound plays only after effects are switched on, so it plays with effects
            // already enabled.
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
        }
    }
    public void SetSoundVolume(float _value)
    {
    }
    /// <summary>
    /// Push 설정
    /// </summary>
    /// <param name="_index">0 : off, 1 : on</param>
    public void SetPushEnable(int _index)
    {
        bool isOn = _index == 0 ? false : true;
        // The change handler runs before the new value is saved because it compares against the
        // stored value; saving first would make every call look like no change and skip the popup,
        // the LiveOps switch and the local push updates.
        OnValueChangedPush(isOn);
        BF_Singleton_MonoBehaviour<BF_Platform>.Instance.SavePushOnOff(isOn);
    }
    void OnValueChangedPush(bool isOn)
    {
        // 기존 상태와 다를경우에만 팝업을 열어준다.
        if(isOn)
        {
            // Returns early when the requested value equals the stored one, so repeated taps don't
            // reopen the popup or re-register pushes.
            if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.LoadPushOnOff() == true) return;
        }
        else
        {
            if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.LoadPushOnOff() == false) return;
        }

        // 한국일때만 이렇게 해야한다는 불쾌한 메세지창
        if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsKorean())
        {
            // The current time and the app name fill the placeholders of the localized message
            // through string.Format.
            DateTime time = BF_Util.GetNowDateTime(true);
            string title = BF_Singleton<BF_Localization>.Instance.GetText("Title_AppName", eTextCategory.Title);
            string textID = isOn ? "Option_Popup_PushSelect_On" : "Option_Popup_PushSelect_Off";
            string text = BF_Singleton<BF_Localization>.Instance.GetText(textID, eTextCategory.Option);
            string message = string.Format(text, time, title);
            BF_PopupManager.Open(ePopupType.ButtonType1, message, string.Empty, null);
        }

        // enableService
        // true : 앱에서 SDK 기능 작동 가능
        // false : 앱에서 SDK 작동 불가
        IgaworksUnityPluginAOS.LiveOps.enableService(isOn);

        // 로컬 알림을 켜고 끌 때 등록, 해제 처리
        if(isOn) {
            PlatformService.Adbrix.AllRegisterLocalPush();
        } else {
            PlatformService.Adbrix.AllUnregisterLocalPush();
        }
    }
    /// <summary>
    /// 진동 설정
    /// </summary>
    /// <param name="_index">0 : off, 1 : on</param>
    public void SetVivrationEnable(int _index)
    {
        if(_index == 0) { BF_Vibration.SaveOnOff(false); }
        else
        {
            // On enable it saves only when vibration is currently off, so an already-on setting
            // isn't written again.
            if(BF_Vibration.LoadOnOff() == false){ BF_Vibration.SaveOnOff(true); }
        }
    }
    /// <summary>
    /// 단위 설정
    /// </summary>
    /// <param name="type"></param>
    public void SetDistanceUnit(BF_Enum.eUnitType type)
    {
        // 메모리에 저장 -> 파일에 저장
        BF_Singleton<BF_DataManager>.Instance.distanceUnitType = type;
        BF_Singleton_MonoBehaviour<BF_App>.Instance.SaveDistanceUnitType();
    }
    /// <summary>
    /// 언어 설정
    /// </summary>
    /// <param name="_type"></param>
    public void SetLanguage(int _type)
    {
        // _type indexes BF_Define.aLanguage, so it has to be a valid index; the app field, the
        // localization and the saved setting are all updated from the same value.
        BF_Singleton_MonoBehaviour<BF_App>.Instance.language = _type;
        BF_Singleton<BF_Localization>.Instance.SetCurrentLanguage(BF_Define.aLanguage[_type]);
        BF_Singleton_MonoBehaviour<BF_App>.Instance.SaveLanguage(_type);
    }
    /// <summary>
    /// 홈페이지 URL 이동
    /// </summary>
    public void VelrovoCsUrl()
    {
        if(BF_Singleton_MonoBehaviour<BF_App>.Instance.IsKorean()) { Application.OpenURL(BF_Define.VELROVO_SUPPORT_URL_KR); }
        else{ Application.OpenURL(BF_Define.VELROVO_SUPPORT_URL_GL); }
    }
    /// <summary>
    /// 구글 연동
    /// </summary>
    void OnClickGoogle()
    {
        BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

        // The login only starts from the warning popup's confirm action, passed in as _didAction.
        WarningLogin(GoGoogleLogin);
    }
    private void GoGoogleLogin()
    {
        // Loading shows for the whole login and is hidden in the callback whatever the outcome;
        // only a successful login clears the guest flag and goes on to link the account.
        BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.SetLoading(true);
        MonoBehaviourSingleton<PlatformService>.Instance.Game.Login(gameRes =>
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.SetLoading(false);
            if (gameRes)
            {
                MonoBehaviourSingleton<PlatformService>.Instance.Game.SetGuestUser(false);
                OnCompletePlatformLogin();
            }
        });
    }
    /// <summary>
    /// 애플 게임센터 연동
    /// </summary>
    void OnClickGameCenter()
    {
        BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

        WarningLogin(GoGameCenterLogin);
    }
    private void GoGameCenterLogin()
    {
        // Same flow as GoGoogleLogin, through the same Game.Login call.
        BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.SetLoading(true);
        MonoBehaviourSingleton<PlatformService>.Instance.Game.Login(gameRes =>
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.SetLoading(false);
            if (gameRes)
            {
                MonoBehaviourSingleton<PlatformService>.Instance.Game.SetGuestUser(false);
                OnCompletePlatformLogin();
            }
        });
    }

    void WarningLogin(Action _didAction)
    {
        string text = BF_Singleton<BF_Localization>.Instance.GetText("Option_Login_Warning", eTextCategory.Option);
        BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType2, text, string.Empty, _didAction);
    }

    void OnCompletePlatformLogin()
    {
        // 서버에 연동 정보를 보낸다
        LinkPlatformService service = LinkPlatformService.Spawn();
        // Sends the platform tag, player id and image URL from the platform login to the server.
        service.Context.platform = MonoBehaviourSingleton<PlatformService>.Instance.Game.PlatformTag;
        service.Context.platform_id = MonoBehaviourSingleton<PlatformService>.Instance.Game.PlayerId;
        service.Context.pf_img = MonoBehaviourSingleton<PlatformService>.Instance.Game.PlayerImageUrl;
        service.Request(true)
            .OnSuccess(res =>
            {
                OnCompleteLinkPlatform();
            })
            .OnError(res =>
            {
                // Error code 1133 alone gets a two-button popup showing the level and nickname
                // from the error, where cancel logs back in as guest and confirm goes on as if
                // linking had succeeded; every other error goes to the default handler.
                if (res.code == 1133)
                {
                    string text = BF_Singleton<BF_Localization>.Instance.GetText("Option_Login_Warning_Error", eTextCategory.Option);
                    string message = string.Format(text, res.level, res.nickname);
                    BF_PopupManager.Open2did(ePopupType.ButtonType2, message, string.Empty, CancelLinkPlatform, OnCompleteLinkPlatform, false);
                }
                else
                {
                    NetworkService.DefaultErrorHandler(res);
                }
            });
    }
    
    void CancelLinkPlatform()
    {
        // Logs back in as a guest with the stored device user id.
        MonoBehaviourSingleton<PlatformService>.Instance.Game.LoginGuest(BF_SystemInformation.USER_ID);
    }
    
    void OnCompleteLinkPlatform()
    {
        string text = BF_Singleton<BF_Localization>.Instance.GetText("Option_Login_GooglePlay", eTextCategory.Option);
        // The restart flag is set before the popup, whose only action restarts the app.
        BF_Singleton_MonoBehaviour<BF_App>.Instance.isAppRestart = true;
        BF_PopupManager.Open(ePopupType.ButtonType0, text, string.Empty, BF_Singleton_MonoBehaviour<BF_App>.Instance.RestartApp);
    }

    void OnClickFacebookPage()
    {
        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pop_Open);
        Application.OpenURL(BF_Define.VELROVO_FACEBOOK_FAN_PAGE);
    }
}

/*
 * Runs the profile popup. On Show it fills the nickname, level, experience, thumbnail and content
 * unlock info, then opens the grade view. The ability button toggles between the grade view and
 * the status view, and SetView activates and fills whichever one is chosen. A nickname change
 * opens an input popup; the entered name goes to the server when connected, or straight into local
 * player data otherwise. Both paths end in SuccessEditNickName, which refreshes the label and
 * shows a confirmation.
 */
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;
using ResponseContext = DorteTor.Service.NicknameChangeService.ResponseContext;

public class MyProfileViewController : PopupViewController
{
    [SerializeField]
    private Text textPlayerNickName;

    [SerializeField]
    private Text textPlayerLevel;

    [SerializeField]
    private Text textPlayerExp;

    [SerializeField]
    private Image imgagePlayerExpBar;

    [SerializeField]
    private RawImage imagePlayerThumbnail;

    [SerializeField]
    private Button buttonNickNameChange;

    [SerializeField]
    private Button buttonBlindClose;

    [SerializeField]
    private Button buttonClose;

    [SerializeField]
    private Button buttonAbility;

    [SerializeField]
    private GameObject objectVipView;

    [SerializeField]
    private GameObject objectStatusView;

    [SerializeField]
    private MyProfileStatusViewController vcStatus;

    [SerializeField]
    private MyProfileUserGradeViewController vcUserGrade;

    [Header("-contentsUnLockInfo-")]
    [SerializeField]
    private ContentsUnLockInfo contentsUnLockInfos;

    private eView viewState;

    private string nickName;

    private MyProfileViewModel _myProfileVm;


    private void Start()
    {
        // When isObt is set the rename button is disabled, though its listener is still added
        // below.
        if (BF_App.Instance.isObt)
        {
            buttonNickNameChange.interactable = false;
        }

        buttonNickNameChange.onClick.AddListener(() => { PopupEditName(); });
        buttonBlindClose.onClick.AddListener(() => { FlowNavigationHelper.Pop(this); });
        buttonClose.onClick.AddListener(() => { FlowNavigationHelper.Pop(this); });
        buttonAbility.onClick.AddListener(() =>
        {
            // Toggle: Grade goes to Status, and any other state goes to Grade.
            if(viewState == eView.Grade)
            {
                viewState = eView.Status;
                SetView(viewState);
            }
            else
            {
                viewState = eView.Grade;
                SetView(viewState);
            }
        });
    }


    /// <summary>
    /// [1] Profile 오픈
    /// </summary>
    public override void Show(Parameters parameters)
    {
        base.Show(parameters);

        // The view model is fetched on each Show, before SetDefault uses it.
        _myProfileVm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();

        SetDefault();
    }


    /// <summary>
    /// [2] Profile 초기화
    /// </summary>
    private void SetDefault()
    {
        // [2-1] 플레이어 닉네임 갱신
        textPlayerNickName.text = _myProfileVm.GetPlayerNickName();

        // [2-2] 플레이어 레벨 갱신
        textPlayerLevel.text    = _myProfileVm.GetPlayerLevel();

        // [2-3] 플레이어 경험치 갱신
        textPlayerExp.text      = _myProfileVm.GetPlayerExp();

        // [2-4] 플레이어 경험치 Bar 갱신
        imgagePlayerExpBar.fillAmount = _myProfileVm.GetPlayerExpPercent();

        // [2-5] 플레이어 프로필 이미지 갱신
        //   [2-5-1] 게스트라며 별도로 컬러를 투명 처리
        var texture = _myProfileVm.GetPlayerThumbnail();
        // A null texture hides the image by making it fully transparent; a real texture restores
        // white so it shows unaltered.
        if (texture == null)
        {
            imagePlayerThumbnail.color  = Color.clear;
        }
        else
        {
            imagePlayerThumbnail.texture= texture;
            imagePlayerThumbnail.color  = Color.white;
        }

        // [2-6] 컨텐츠 개방 정보 갱신
        contentsUnLockInfos.SetData();

        // [2-7] Profile View 초기화
        viewState=eView.Grade;
        // Each Show resets to the grade view, whatever view was open last.
        SetView(viewState);
    }


    /// <summary>
    /// [3] 닉네임 변경 팝업
    /// </summary>
    private void PopupEditName()
    {
        var popup = FlowNavigationHelper.PushPopup<Popup_InputNickName>(ePopupUi.Popup_InputNickName);
        // CheckNickName is passed as the handler for the entered name.
        popup.Open(true, CheckNickName);
    }


    /// <summary>
    /// [4] Full Or Simple View 갱신
    /// </summary>
    private void SetView(eView _view)
    {
        // Both views are hidden first so that exactly one is active after the switch.
        objectVipView .SetActive(false);
        objectStatusView.SetActive(false);

        switch(_view)
        {
            case eView.Grade:
                {
                    objectVipView.SetActive(true);
                    vcUserGrade.SetGrade();
                }
                break;
            // Any value other than Grade shows the status view.
            default:
                {
                    objectStatusView.SetActive(true);
                    vcStatus.Set();
                }
                break;
        }
    }


    /// <summary>
    /// [5] ServerNickNameCheck 진행
    /// </summary>
    private void CheckNickName(string _inputNickName)
    {
        if (BF_App.Instance.IsConnectServer())
        {
            // Kept so the success callback can write the same name locally once the server accepts
            // it.
            nickName = _inputNickName;
            _myProfileVm.RequestChangeNickname(_inputNickName).OnSuccess(DidOnServerEditNickName);
            return;
        }

        // The offline path skips the server and writes the name straight into local player data.
        BF_Singleton<BF_DataManager>.Instance.playerData.SetUserNickName(_inputNickName);
        SuccessEditNickName();
    }


    /// <summary>
    /// [6] Server Callback
    /// </summary>
    private void DidOnServerEditNickName(ResponseContext res)
    {
        // Only code 1000 is treated as success. Other codes go to the default error handler, with
        // PopupEditName passed as its follow-up action.
        if (res.code == 1000)
        {
            PlatformService.Facebook.LogEvent(eFacebookEventType.Player, eFacebookEventParam.Player_NickName_Edit, "Success"); // 닉네임 변경 성공
            // Player data from the response is applied before the local nickname is set and the
            // label refreshed.
            GameIoc.PlayerViewModel.UpdatePlayer(res.player);

            BF_Singleton<BF_DataManager>.Instance.playerData.SetUserNickName(nickName);

            SuccessEditNickName();
        }
        else
        {
            NetworkService.DefaultErrorHandler(res, PopupEditName);
        }
    }


    /// <summary>
    /// [7] 닉네임 Set 완료
    /// </summary>
    private void SuccessEditNickName()
    {
        // [7-1] 프로필 닉네임테스트 갱신
        textPlayerNickName.text = _myProfileVm.GetPlayerNickName();

        // [7-2] 닉네임 갱신 성공 메시지 출력
        string msg = BF_Singleton<BF_Localization>.Instance.GetText("Popup_ChangeNickName_Complete", eTextCategory.Popup);
        // Shows the localized completion message in a ButtonType0 popup.
        BF_PopupManager.Open(ePopupType.ButtonType0, msg, string.Empty, null, false);
    }


    /// <summary>
    /// [8] Profile View State
    /// </summary>
    private enum eView
    {
        Grade,
        Status
    }
}

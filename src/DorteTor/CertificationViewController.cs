/*
 * Drives the sign-in screen and carries the session through the game server to the lobby. Open
 * hides every sign-in button and then takes one of two paths. It resumes a stored account, sending
 * a guest straight to the server and anyone else through platform login, or it shows the guest
 * button and, unless isObt is set, the Google button. Every route ends in LoginGameServer or the
 * nickname cheat request, then RequestLobby. DidOnServerLobby spreads that response into the view
 * models before RequestPartnerAll and GoLobby change scene, and server error codes branch into
 * nickname entry, GDPR consent, an app update or the default error handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;

using DorteTor;
using DorteTor.Service;

using BaseFrame;
using Newtonsoft.Json;


namespace DorteTor
{
    //인증화면 뷰 컨트롤러
    public class CertificationViewController : MonoBehaviour
    {
        [SerializeField] private Button _guestButton;
        [SerializeField] private Button _googleButton;
        [SerializeField] private Button _gameCenterButton;
        [SerializeField] private Button _myAccountButton;
        [SerializeField] private Button _otherAccountButton;

        /// <summary>
        /// Listeners are added once here; Open only toggles visibility, so reopening the screen
        /// adds no duplicate handlers.
        /// </summary>
        private void Awake()
        {
            _guestButton.onClick.AddListener(OnClickGuest);
            _googleButton.onClick.AddListener(OnClickGoogle);
            _gameCenterButton.onClick.AddListener(OnClickGameCenter);
            _myAccountButton.onClick.AddListener(OnClickMyAccount);
            _otherAccountButton.onClick.AddListener(OnClickOtherAccount);
        }

        private void OnClickGuest()
        {
            // The guest-login notice comes first, and only its confirm callback continues to the
            // guest login.
            BF_App.Instance.PopupGuestLoginInfo(0, () =>
            {
                GoGuestLogin();
            });
        }

        private void GoGuestLogin()
        {
            // The device USER_ID is the guest identity, and the server login follows at once
            // rather than in a callback from LoginGuest.
            PlatformService.Instance.Game.LoginGuest(BF_SystemInformation.USER_ID);
            LoginGameServer();
        }

        private void OnClickGoogle()
        {
            // The loading indicator stays on until the platform login callback fires, which clears
            // it on both success and failure.
            BF_UiManager.Instance.SetLoading(true);            
            PlatformService.Instance.Game.Login((gameRes, gameResStr) =>
            {
                BF_UiManager.Instance.SetLoading(false);
                                                
                if (gameRes == true)
                {
                    // Marking the user as non-guest and storing USER_ID as the UID makes a later
                    // Open see an account and retry platform login.
                    PlatformService.Instance.Game.SetGuestUser(false);
                    PlatformService.Instance.SetNewUID(BF_SystemInformation.USER_ID);
                    LoginGameServer();
                }
                else
                {
                    // With the UID deleted, HasAccount is false on the next Open, so the sign-in
                    // buttons appear instead of another login attempt.
                    PlatformService.Instance.DeleteUID();
                    Open();
                }
            });
        }

        private void OnClickGameCenter()
        {
            // Same flow as OnClickGoogle, calling the same Game.Login.
            BF_UiManager.Instance.SetLoading(true);
            PlatformService.Instance.Game.Login((gameRes, gameResStr) =>
            {
                BF_UiManager.Instance.SetLoading(false);
                
                if (gameRes == true)
                {
                    PlatformService.Instance.Game.SetGuestUser(false);
                    PlatformService.Instance.SetNewUID(BF_SystemInformation.USER_ID);
                    LoginGameServer();
                }
                else
                {
                    PlatformService.Instance.DeleteUID();
                    Open();
                }
            });            
        }

        private void OnClickMyAccount()
        {
            LoginGameServer(); //마이 계정은 바로 게임서버접속
        }

        private void OnClickOtherAccount()
        {
            // Sends the nickname from the input popup through the cheat run service and requests
            // the lobby directly on success, bypassing LoginGameServer and its error branches.
            Popup_InputNickName popupInputNickName = FlowNavigationHelper.PushPopup<Popup_InputNickName>(ePopupUi.Popup_InputNickName, null);
            popupInputNickName.Open(false, (nickname) =>
            {
                CheatGameRunService service = CheatGameRunService.Spawn();

                service.Context.nickname = nickname;
                service.Context.device = PlatformService.GetDeviceTag();
                service.Context.lang = BF_DeviceLocale.GetCountry().ToLower();

                service.Request(true).OnSuccess((response) =>
                {
                    RequestLobby();
                });
            });
        }

        #region 계정 인증
        public void Open(bool isDebug = false)
        {
            _guestButton.gameObject.SetActive(false);
            _googleButton.gameObject.SetActive(false);
            _gameCenterButton.gameObject.SetActive(false);
            _myAccountButton.gameObject.SetActive(false);
            _otherAccountButton.gameObject.SetActive(false);

            // A stored UID counts as an account: a guest logs straight into the game server, and
            // any other account reruns the platform login through OnClickGoogle.
            if (HasAccount())
            {
                if (PlatformService.Instance.Game.IsGuestUser == true)
                {                    
                    LoginGameServer();
                }
                else
                {
                    OnClickGoogle();
                }                
            }
            else
            {
                // The Game Center, my-account and other-account buttons stay hidden on this path.
                BF_UiManager.Instance.SetLoading(false);
                _guestButton.gameObject.SetActive(true);

                if (!BF_App.Instance.isObt)
                {
                    _googleButton.gameObject.SetActive(true);
                }
            }
        }

        private bool HasAccount()
        {
            // Null and empty UIDs both mean no account.
            return !string.IsNullOrEmpty(PlatformService.Instance.UID);
        }

        private string GetAccount()
        {
            // The account id is the device USER_ID, the same value sent as device_id.
            return BF_SystemInformation.USER_ID;
        }

        private void RequestLobby()
        {
            LobbyService service = LobbyService.Spawn();
            service.Request(true).OnSuccess(this.DidOnServerLobby);
        }
        #endregion
        public void LoginGameServer()
        {
            GameRunService service = GameRunService.Spawn();

            service.Context.id = GetAccount();
            service.Context.device = PlatformService.GetDeviceTag();
            service.Context.device_id = BF_SystemInformation.USER_ID;
            service.Context.device_name = BF_SystemInformation.DeviceModel;

            service.Context.platform = PlatformService.Instance.Game.PlatformTag;
            service.Context.platform_id = PlatformService.Instance.Game.PlayerId;

            service.Context.lang = BF_DeviceLocale.GetCountry().ToLower();

            // Add Profile Image URL
            string strImageUrl = string.Empty;
            // Held in a local so the success callback stores exactly the URL that was sent.
            strImageUrl = PlatformService.Instance.Game.PlayerImageUrl;

            service.Context.pf_img = strImageUrl;


            // Version fields are filled only if the ProjectInformation asset loads from Resources.
            BF_ProjectInformation projectInformation = Resources.Load<BF_ProjectInformation>("ProjectInformation");
            if (projectInformation != null)
            {
                service.Context.ver_name = projectInformation.GetBundleVersion();
                service.Context.ver_code = projectInformation.GetVersionCode();
            }

            var request = service.Request(true);
            // Saves the returned nickname and the sent image URL locally, then requests lobby
            // data.
            request.OnSuccess((response) =>
            {
                // Update local data
                BF_DataManager.Instance.playerData.SetUserNickName(response.nickname);
                BF_App.Instance.SetPlayerImage(strImageUrl);

                this.RequestLobby();
            });
            request.OnError((response) =>
            {
                // Only 1101, 1105 and 1091 lead to further steps; 1103 and 1104 read the pause or
                // block time and show the default error message.
                if (response.code == 1103)
                {
                    string pause_time = response.pause_time;
                    NetworkService.DefaultErrorHandler(response);
                }
                else if (response.code == 1104)
                {
                    string block_time = response.block_time;
                    NetworkService.DefaultErrorHandler(response);
                }
                else if (response.code == 1101)
                {
                    //닉네임 입력 팝업
                    PopupEditName();
                }
                else if (response.code == 1105)
                {
                    // The title view is looked up in the scene at call time and given the returned
                    // nickname for its GDPR step.
                    TitleViewController titleViewController = GameObject.FindObjectOfType<TitleViewController>();
                    titleViewController.OpenGDPR(response.nickname);
                }
                else if (response.code == 1091)
                {
                    //버전 정보가 틀림
                    //업데이트 팝업 처리
                    BF_App.Instance.PopupAppUpdateNoti();
                }
                else
                {
                    NetworkService.DefaultErrorHandler(response);
                }
            });
        }
        
        private void PopupEditName()
        {
            // Logs the attempt before the popup opens; CoNewAccount logs the success.
            PlatformService.Facebook.LogEvent(eFacebookEventType.Player, eFacebookEventParam.Player_NickName_Create, "Try");

            Popup_InputNickName popupInputNickName = FlowNavigationHelper.PushPopup<Popup_InputNickName>(ePopupUi.Popup_InputNickName, null);         
            popupInputNickName.Open(false, (nickname) =>
            {
                // The coroutine never yields before sending, so the request goes out on its first
                // step.
                StartCoroutine(CoNewAccount(nickname));
            });
        }

        private IEnumerator CoNewAccount(string inputNickName)
        {
            // An empty nickname ends here with no request and no reopened popup.
            if (inputNickName.Equals(string.Empty) == true)
            {
                yield break;
            }

            // Same context as LoginGameServer plus the nickname, without the version fields.
            NewAccountService service = NewAccountService.Spawn();
            service.Context.id = GetAccount();
            service.Context.device = PlatformService.GetDeviceTag();
            service.Context.device_id = BF_SystemInformation.USER_ID;
            service.Context.device_name = BF_SystemInformation.DeviceModel;
            service.Context.platform = PlatformService.Instance.Game.PlatformTag;
            service.Context.platform_id = PlatformService.Instance.Game.PlayerId;
            service.Context.lang = BF_DeviceLocale.GetCountry().ToLower();
            service.Context.pf_img = PlatformService.Instance.Game.PlayerImageUrl;
            service.Context.nickname = inputNickName;

            var request = service.Request(true);
            request.OnSuccess((response) =>
            {
                PlatformService.Facebook.LogEvent(eFacebookEventType.Player, eFacebookEventParam.Player_NickName_Create, "Success");

                RequestLobby();
            });

            request.OnError((response) =>
            {
                // For 1131 and 1132 the default handler gets a callback that reopens the nickname
                // popup so another name can be tried.
                if(response.code == 1131 || response.code == 1132)
                {
                    NetworkService.DefaultErrorHandler(response, () =>
                    {
                        PopupEditName();
                    });
                }
                else
                {
                    NetworkService.DefaultErrorHandler(response);
                }
            });
        }

        private void DidOnServerLobby(LobbyService.ResponseContext res)
        {
            // Owned fish are cleared up front, before the new fish data is applied.
            FishTankViewModel fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            fishTankViewModel.ClearHaveFishList();
            BF_App.Instance.Parsing_server_time(res.server_time);
            
            /* 플레이어의 데이터 */
            PlayerViewModel playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
            playerViewModel.UpdatePlayer(res.player);

            //마지막으로 보고있던 프로필 데이터 저장
            MyProfileViewModel viewModel = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
            int watchIndex = viewModel.GetSelectWatchIndex();
            // The watch index from the profile view model is copied onto the player view model
            // after UpdatePlayer.
            playerViewModel.SetWatchIndex(watchIndex);
            

            // 아이템(와 그에 따른 레벨)
            GameIoc.InventoryViewModel.ClearItem();
            GameIoc.InventoryViewModel.UpdateItems(res.items, 0);   //Lobby가 tableType = 0

            //수집한 물고기
            fishTankViewModel.UpdateHaveFishes(res.fishes);

            //내가 이제 키운 물고기
            fishTankViewModel.UpdateFishTanks(res.aquariums);

            var missionData = BF_Singleton<BF_DataManager>.Instance.missionData;
            missionData.ClearAllMissionDataInfo();
            // The cheat flag picks mock missions over the server list; it is reset below, so it
            // applies to one lobby load.
            if(BF_App.Instance.CheatUseLocalMissionData)
            {
                BF_DataManager.Instance.missionData.SetMockUpData();
            }
            else
            {
                missionData.UpdateMissions(res.missions);
            }

            TutorialManager.Instance.lastChapterIndex = res.tutorial.current_step;
            // A tutorial step of 1 or less resets the saved last-played stage list index to 0.
            if (TutorialManager.Instance.lastChapterIndex <= 1)
            {
                BF_DataManager.Instance.playerData.SaveLastPlayStageListIndex(0);
            }
            TutorialManager.Instance.contentsTutorialList = res.contentstutorial;
            // Test and cheat flags are cleared once lobby data is applied.
            BF_App.Instance.isTutorialTest = false;
            BF_App.Instance.CheatUseLocalMissionData = false;

            //상점의 일일특가 꾸러미 유지시간
            GameIoc.ViewModel.GetInstance<ShopViewModel>().DailyPackageList = res.active_ds_prdcts;

            RequestPartnerAll();
        }

        private void RequestPartnerAll()
        {
            // The scene change is chained on the partner request's success.
            GameIoc.PartnerViewModel.RequestPartnerRoom().OnSuccessContinueWith(() => GoLobby());
        }

        private void GoLobby()
        {
            PlatformService.Facebook.LogAppEventActive();
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp("notice_title");
            bool isPushOn = BF_Platform.Instance.LoadPushOnOff();
            // The LiveOps service follows the saved push on/off preference.
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.enableService(isPushOn);

            //캐릭터 매니저 클리어
            CharacterManager.Instance.ClearCharacterDict();

            //Lobby Scene으로 이동
            FlowNavigationHelper.ChangeScene(eScene.Lobby, null);
        }
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using System.IO;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DorteTor;
using DorteTor.Data;
using UnityEngine.Networking;

#if UNITY_EDITOR
#elif UNITY_ANDROID
using IgaworksUnityAOS;
#endif


/// <summary>
/// GameInit
/// </summary>
namespace BaseFrame
{
	public class BF_App : BF_Singleton_MonoBehaviour<BF_App> 
    {
		#region 인스펙터 노출 변수...
		//-----------------------------------------------------------------------
		//for Editor
		
		[Header("-NetworkConnect For Editor-")]
		public bool isNetworkConnectForEditor = true;
		public BF_Enum.eNetworkMode NetworkMode;
		public bool isViewFPS = false;
		public bool isObt = false;
		public string makeNewAccount;

		[Header("-FishCatch Camera-")]
		public bool isNewFishCatchCamera;
		[Header("-Contens Lock-")]
		public bool isLockContentsOpen = false;
		[Header("-fish Ani-")]
		public RuntimeAnimatorController[] fishAniList;
		
		[Header("-Cheat Stage Mission -")]
		public bool CheatUseLocalMissionData = false;
		public int StartMissionStoryMissionIndex;

		[Header("-Cheat FishTank Fish-")]
		public int cheatFishTankFishIndex;

		[Header("-Cheat tutorial-")]
		public bool isTutorialTest = false;
		public int startTutorialChapter = 0;
		
		[Header("-Cheat stopBackground-")]
		public bool isStopBackground = false;
		
		[Header("-local Cdn Url For Editor-")]
		public bool isTestLocalCdnUrl = false;
		public string testLocalCdnUrl;

		[Header("-Server Cdn Url For Editor-")]
		public bool isTestServerCdnUrl = false;
		public string testServerCdnUrl;
		
		[Header("-service version display-")]
		public bool isServiceVersionDisplay;
		
		[Header("-Use OBB for Android-")]
		public bool useObb = false;



		/**
		 * 모아보기 관련 처리
		 */
		[HideInInspector]
		public bool isplay = false;

		[HideInInspector]
		public bool isSecession = false;

		[HideInInspector]
		public static bool isMoregame = false;

		[HideInInspector]
		public bool isSecondJoin = false;

		[HideInInspector]
		public bool isMoreGameClose;

		//딤라이트 연결 체크
		[HideInInspector]
		public bool bInit = false;

		/**
		 * update용 data
		 */
		DateTime suspendTime;

		//앱 재시동 처리
		[HideInInspector]
		public bool isLockBackKey = false;
		
		[HideInInspector]
		public bool isStartUpdateData = false;

		//유저 데이터
		[HideInInspector]
		public string userID;

		[HideInInspector] 
		public string deviceOS;

		[HideInInspector]
		public string platform;

		[HideInInspector] 
		public string platformID;

		[HideInInspector] 
		public string countryCode;

		//언어
		[HideInInspector]
		public BF_Enum.eLanguage selectLanguage = BF_Enum.eLanguage.None;

		[HideInInspector]
		public int language = -1;
		
		//플랫폼 마켓 display 버젼
		[HideInInspector]
		public string displayVersion;
		
		//CDN 버젼
		[HideInInspector]
		public bool IsEncrypt;
		
		[HideInInspector] 
		public string CryptoIV;

		[HideInInspector] 
		public string CryptoKey;

		[HideInInspector] 
		public string serverCdnVersionName;

		[HideInInspector] 
		public int serverCdnVersionCode;

		[HideInInspector]
		public string serverCdnUrl;

		[HideInInspector]
		public string serverUrl;
		#endregion
		
		
		/// <summary>
		/// 로딩 작업
		/// </summary>
		/// <returns></returns>
		public IEnumerator LoadDataAsync(ILoadingStepper loadingStepper)
		{
			//배경음악 초기화
			if (GameObject.Find("BF_MasterAudio") == null)
			{
				GameObject obj = Instantiate(Resources.Load("Prefabs/Scene/BF_MasterAudio")) as GameObject;
				obj.name = "BF_MasterAudio";
			}
			//스토리미션수동시작(튜토리얼)을 초기화
			if (GameObject.Find("MissionStageStoryManager") == null)
			{
				GameObject obj = Instantiate(Resources.Load("Prefabs/Scene/MissionStageStoryManager")) as GameObject;
				obj.name = "MissionStageStoryManager";
			}

			//튜토리얼을 위한 처리
			if (GameObject.Find("TutorialManager") == null)
			{
				GameObject obj = Instantiate(Resources.Load("Prefabs/Scene/TutorialManager")) as GameObject;
				obj.name = "TutorialManager";
			}

			//FPS 디스플레이 끄기
			isViewFPS = false;

			//테이블데이터 로드
			yield return DorteTor.Data.TableData.Instance.LoadAsync();
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.SetLoading(false);
			
			//Define재정의
			SetDefine();
			
			//Pool초기화
			loadingStepper.SetLoadingStep(0.1f);
			BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.Init(loadingStepper, 0.2f, 0.8f);
			while (true)
			{
				if (BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.bLoaded) break;
				yield return new WaitForSeconds(0.01f);
			}
			
			yield return new WaitForSeconds(0.01f);
			loadingStepper.SetLoadingStep(0.82f);
			
			//DataManager 초기화
			BF_Singleton<BF_DataManager>.Instance.Init();
			//초기화가 될때까지 대기한다 
			while (true)
			{
				if (BF_Singleton<BF_DataManager>.Instance.bInit) break;
				yield return new WaitForSeconds(0.01f);
			}
			
			//연결체크가 다 되고나서 초기화 사운드
			loadingStepper.SetLoadingStep(0.84f);
			BF_Singleton<BF_Sound>.Instance.Init();
			yield return new WaitForSeconds(0.01f);
			loadingStepper.SetLoadingStep(0.88f);
			

			//네트워크 잭
			BF_Singleton_MonoBehaviour<BF_Platform>.Instance.Init();
			while (true)
			{
				if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.bInit) break;
				yield return new WaitForSeconds(0.01f);
			}
			
			//네트워크 잭
			loadingStepper.SetLoadingStep(0.92f);
			BF_Singleton_MonoBehaviour<BF_SceneManager>.Instance.Init();
			while (true)
			{
				if (BF_Singleton_MonoBehaviour<BF_SceneManager>.Instance.bInit) break;
				yield return new WaitForSeconds(0.01f);
			}
			
			//게임 광고 초기화
			loadingStepper.SetLoadingStep(0.96f);
			BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Init(this.gameObject);
			
			//크로스 프로모션 초기화
			BF_Singleton_MonoBehaviour<BF_CrossPromotion>.Instance.Init(BF_Enum.eCrossPromotionType.Velrovo);

			InitializePlatform();
			
			yield return new WaitForSeconds(0.01f);
			loadingStepper.SetLoadingStep(1);
			loadingStepper.FinishLoading();

			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.StatusBar.BindingReactive();
		}

		private void InitializePlatform()
		{
			MonoBehaviourSingleton<PlatformService>.Instance.Initialize();

			string[] arrInapp =
				tb_ProductList.Objects
					.Where(x => !string.IsNullOrEmpty(x.InappId) && x.InappId != "0")
					.Select(x => x.InappId).ToArray();
			
			MonoBehaviourSingleton<PlatformService>.Instance.Iap.ConnectBilling(arrInapp, (bool res) => { CallBackConnectBilling(res); });
		}

		private void CallBackConnectBilling(bool _isSuccess)
		{
			if(_isSuccess)
			{
				for (int i = 0; i < MonoBehaviourSingleton<PlatformService>.Instance.Iap.Products.Length; i++)
				{
				}
			}
		}

		void Start()
		{
			Application.targetFrameRate = 45;
			Debug.unityLogger.logEnabled = false; // 로그 끄고 치면 됩니다 ;자바 피코폰 에러....
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			//언어셋팅 언어는 umk에 연결된 포탈에서 hl을 쓰는데 쓰지 않고 locale을 쓴다.
			SetLanguage();
			loadDistanceUnitType();
			BF_Singleton<BF_Localization>.Instance.Init();

			bInit = true;
		}
		
		/// <summary>
		/// 언어 셋팅...
		/// </summary>
		void SetLanguage()
		{
			//현재로캘
			string curLanguage = BF_Singleton<BF_Localization>.Instance.GetCurrentLanguage();
			language = LoadLanguage();
			if (language == -1)
			{
				switch (BF_SystemInformation.Language)
				{
				case SystemLanguage.Korean:
					language = (int) BF_Enum.eLanguage.Korean;
					break;
				case SystemLanguage.ChineseTraditional:
					language = (int) BF_Enum.eLanguage.ChineseTraditional;
					break;
				case SystemLanguage.Japanese:
					language = (int) BF_Enum.eLanguage.Japanese;
					break;
				case SystemLanguage.French:
					language = (int)BF_Enum.eLanguage.French;
					break;
				case SystemLanguage.German:
					language = (int)BF_Enum.eLanguage.German;
					break;
				default:
					language = (int)BF_Enum.eLanguage.English;
					break;
				}
				
				//국가정보
				countryCode = BF_DeviceLocale.GetCountry();
				
				SaveLanguage(language);
			}
			
			BF_Singleton<BF_Localization>.Instance.SetCurrentLanguage(BF_Define.aLanguage[language]);
		}
		
		/// <summary>
		/// 언어 세이브
		/// </summary>
		/// <param name="_language"></param>
		public void SaveLanguage(int _language)
		{
			BF_PlayerPrefs.SetInt(BF_Define.KEY_SETTING_LANGUAGE, _language);
		}
		
		/// <summary>
		/// 언어 로드
		/// </summary>
		public int LoadLanguage()
		{
			return BF_PlayerPrefs.GetInt(BF_Define.KEY_SETTING_LANGUAGE, -1);
		}



		public bool IsKorean()
		{
			return LoadLanguage() == (int) BF_Enum.eLanguage.Korean;
		}
		
		#region 네트워크 체크...
		//---------------------------------------------------------------
		//네트워크 체크...
		//---------------------------------------------------------------
		/// <summary>
		/// 오프라인 체크
		/// </summary>
		/// <returns></returns>
		public bool IsOffLine()
		{
			return (NetworkMode == BF_Enum.eNetworkMode.Off_Line);
		}

		/// <summary>
		/// 서버 연결 모드 체크
		/// </summary>
		/// <returns></returns>
		public bool IsConnectServer()
		{
			return (NetworkMode == BF_Enum.eNetworkMode.Only_Server || NetworkMode == BF_Enum.eNetworkMode.All_Connect);
		}

		/// <summary>
		/// 플랫폼 연결 용드 체크
		/// </summary>
		/// <returns></returns>
		public bool IsConnectPlatform()
		{
			return (NetworkMode == BF_Enum.eNetworkMode.Only_Platform || NetworkMode == BF_Enum.eNetworkMode.All_Connect);
		}
		#endregion
		
		#region 리핏 커넥션...
		//---------------------------------------------------------------
		//리핏 커넥션...
		//---------------------------------------------------------------		
		/// <summary>
		/// 리핏 커넥트 셋팅...
		/// </summary>
		void SetRepeatConnect()
		{
			float checkTime = GetGlobal(BF_Enum.eGlobal.REPEAT_CONNECT_TIME);
			if (0 < checkTime)
			{
				Invoke("SetRepeatConnect", checkTime);
			}
		}
		#endregion
		
		/// <summary>
		/// 어플리케이션관련 일시 정지
		/// </summary>
		/// <param name="_bPause"></param>
		void OnApplicationPause(bool _bPause)
		{
			Scene scene = SceneManager.GetActiveScene();
			if(!bInit || scene.buildIndex < 3) return;
			
			if (_bPause)
			{
				suspendTime = BF_Time.GetNowDateTime();
			}
			else
			{
				//FlowCompareServerTime을 더해줌
				if(null != BF_Singleton<BF_DataManager>.Instance &&
				   null != BF_Singleton<BF_DataManager>.Instance.playerData &&
				   null != BF_Singleton_MonoBehaviour<BF_UiManager>.Instance &&
				   null != BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo)
				{
					//백그라운드시간 
					FlowCompareServerTime += (long)(BF_Time.GetNowDateTime() - suspendTime).TotalSeconds;
				}

				if (scene.name == eScene.Lobby.ToString() || scene.name == eScene.FishTank.ToString())
				{
					//앱 강제 종료
					//너무 오랜시간 비활성 상태인 경우, 앱을 재시작시켜준다
					float appRestartTimeBackGround = GetGlobal(BF_Enum.eGlobal.APP_RESTART_TIME_FOR_BACKGROUND);
					DateTime appRestartTime = BF_Time.GetNowDateTime().AddMinutes(-appRestartTimeBackGround);

					if (suspendTime < appRestartTime)
					{
						if (!isAppRestart)
						{
							isAppRestart = true;
							string info = BF_Singleton<BF_Localization>.Instance.GetProtocolResult(401);
							BF_PopupManager.Open(ePopupType.ButtonType1, info, string.Empty, RestartApp, true);
						}
					}
				}
			}

			//낚시허브 관련 BackGround 패치
			OnApplicationPauseForHook(_bPause);
		}

		/// <summary>
		/// 낚시허브 슬롯 강탈(PVP) 패치
		/// </summary>
		/// <param name="_bPause"></param>
		void OnApplicationPauseForHook(bool _bPause)
		{
			if (_bPause)
			{
				suspendTime = BF_Time.GetNowDateTime();
			}
			else
			{
				DateTime nowTime = BF_Time.GetNowDateTime();
				TimeSpan time = new TimeSpan();
				time = nowTime - suspendTime;
				
				int timePassed = (int)time.TotalSeconds;
				if (0 < timePassed && ! GameIoc.PlayerViewModel.IsMaxHook())
				{
					int hookChargeRemainTime = GameIoc.PlayerViewModel.hookChargeRemainTime;

					int residual = hookChargeRemainTime - timePassed;
					if (residual >= 0)
					{
						GameIoc.PlayerViewModel.hookChargeRemainTime = residual;
					}
					else
					{
						int subHook = 1 + (-residual) / BF_Define.HOOK_CHARGE_TIME;
						int nhookChargeRemainTime = BF_Define.HOOK_CHARGE_TIME + (residual % BF_Define.HOOK_CHARGE_TIME);

						GameIoc.PlayerViewModel.hookChargeRemainTime = nhookChargeRemainTime;
						
						int hook = GameIoc.PlayerViewModel.GetHook();
						int maxHook = GameIoc.PlayerViewModel.MaxHook.Value;
						
						if (maxHook < (hook + subHook))
						{
							subHook = maxHook - hook;
						}
						GameIoc.PlayerViewModel.AddHook(subHook);
					}

					BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.StatusBar.RefreshHook();
				}
			}
		}

		#region 게임 종료/재시작/강제업데이트...
		//---------------------------------------------------
		//게임 종료/재시작/강제업데이트...
		//---------------------------------------------------
		/// <summary>
		/// 게임 종료
		/// </summary>
		public void GameQuit()
		{
			Application.Quit();
		}

		/// <summary>
		/// 게임 재시작
		/// </summary>
		public void RestartApp()
		{
			isAppRestart = false;
			
			Time.timeScale = 1.0f;

			FlowNavigationHelper.ChangeScene(eScene.Title);
		}
		#endregion

		
		#region 기타...
		//---------------------------------------------------
		//기타...
		//---------------------------------------------------
		/// <summary>
		/// 게스트 로그인이면 팝업
		/// _popupType 0 : login, 1 : buy
		/// </summary>
		public void PopupGuestLoginInfo(int _popupType, Action _did)
		{
			string comment = string.Empty;
			if (_popupType == 0)
			{
				comment = BF_Singleton<BF_Localization>.Instance.GetText("Popup_Guest_Login", eTextCategory.Popup);
			}
			else if (_popupType == 1)
			{
				comment = BF_Singleton<BF_Localization>.Instance.GetText("Popup_Guest_Buy", eTextCategory.Popup);
			}
			
			BF_PopupManager.Open(ePopupType.ButtonType2, comment, string.Empty, _did, false);
		}

		/// <summary>
		/// 캐시관련 업데이트 권유 안내 팝업
		/// </summary>
		public void PopupAppUpdateNoti()
		{
			string comment = BF_Singleton<BF_Localization>.Instance.GetText("Update_Go_Market", eTextCategory.Update);
			BF_PopupManager.Open(ePopupType.ButtonType1, comment, string.Empty, GoUpdate, true);
		}

		/// <summary>
		/// 마겟이동
		/// </summary>
		public void GoUpdate()
		{
			Application.OpenURL(BF_Util.GetMarketUrl());
		}
		
		/// <summary>
		/// 플레이어 이미지...
		/// </summary>
		/// <param name="_imageUrl"></param>
		public void SetPlayerImage(string _imageUrl)
		{
			if(string.IsNullOrEmpty(_imageUrl))
			{
				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetPlayerImage();
			}
			else
			{
				StartCoroutine(GetTexture(_imageUrl));
			}
		}

		/// <summary>
		/// 이미지 가져오기...
		/// </summary>
		/// <param name="_url"></param>
		/// <returns></returns>
		IEnumerator GetTexture(string _url)
		{
			UnityWebRequest www = UnityWebRequestTexture.GetTexture(_url);
			yield return www.SendWebRequest();
			
			if(!(www.isNetworkError || www.isHttpError))
			{
				MyProfileViewModel vm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
				vm.SetPlayerThumbnail(DownloadHandlerTexture.GetContent(www));
				
				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetPlayerImage();
			}
		}
		#endregion
		
		
		#region SNS ...
		/// <summary>
		/// 공유하기위해 스샷을 찍는다...
		/// </summary>
		/// <param name="_biPosType"></param>
		public void ActiveShare(int _biPosType)
		{
			StartCoroutine(TakeSSAndShare(_biPosType));
		}

		private IEnumerator TakeSSAndShare(int _biPosType)
		{
			//캡쳐이미지 셋팅
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.imageBI[_biPosType].gameObject.SetActive(true);
			
			yield return new WaitForEndOfFrame();

			var ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			ss.ReadPixels(new UnityEngine.Rect(0, 0, Screen.width, Screen.height), 0, 0);
			ss.Apply();

			string filePath = Path.Combine(Application.temporaryCachePath, "ffSharedImg.png");
			File.WriteAllBytes(filePath, ss.EncodeToPNG());
			Destroy(ss);
			
			//캡쳐이미지 셋팅끈다
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.imageBI[_biPosType].gameObject.SetActive(false);
			
			//공유하기...
			string info = BF_Singleton<BF_Localization>.Instance.GetText("Title_AppName", eTextCategory.Title);
			new NativeShare().AddFile(filePath).SetSubject(info).SetText("http://share.example/app").Share();
		}
		#endregion
		
		#region 텍스처 어셋 ...
		/// <summary>
		/// 텍스처 아틀라스 이름 얻기
		/// </summary>
		/// <param name="_iconType"></param>
		/// <param name="_itemIndex"></param>
		/// <returns></returns>
		public string GetAtlasSpriteName(BF_Enum.eIconType _iconType, int _itemIndex)
		{
			string name = string.Empty;
			switch (_iconType)
			{
				case BF_Enum.eIconType.AtlasFishTankList:
					name = String.Format("fishTankList_{0}", _itemIndex);
					break;
			}
			
			return name;
		}
		
		/// <summary>
		/// 텍스처 아이콘 얻기
		/// </summary>
		/// <param name="_iconType"></param>
		/// <param name="_itemIndex"></param>
		/// <returns></returns>
		public Texture2D GetTextureIcon(BF_Enum.eIconType _iconType, int _itemIndex)
		{
			return GetTextureIcon((int) _iconType, _itemIndex);
		}

		
		/// <summary>
		/// 텍스처 아이콘
		/// </summary>
		/// <returns></returns>
		Texture2D GetTextureIcon(int _iconType, int _itemIndex, Action<Texture2D> _callBack=null)
		{
			string itemPath = string.Empty;
			switch (_iconType)
			{
				//배경
				case (int) BF_Enum.eIconType.BG:
					itemPath = string.Format("Icon/itemRarity/bg/bg_{0}", _itemIndex);
					break;
				//프레임
				case (int) BF_Enum.eIconType.FRAME:
					itemPath = string.Format("Icon/itemRarity/frame/frame_{0}", _itemIndex);
					break;
				//등급
				case (int) BF_Enum.eIconType.GRADE:
					itemPath = string.Format("Icon/itemRarity/grade/grade_{0}", _itemIndex);
					break;
				//파트너					
				case (int) BF_Enum.eIconType.PARTNER:
					itemPath = string.Format("Icon/partner/btn/Partner_Btn_{0}", _itemIndex);
					break;
				//스토리 캐릭터					
				case (int) BF_Enum.eIconType.STORY_CHARACTER:
					itemPath = string.Format("Icon/storyMission/storyCharacter_{0}", _itemIndex);
					break;
				//메일
				case (int) BF_Enum.eIconType.MAIL:
					itemPath = string.Format("Icon/mail/mailSender_{0}", _itemIndex);
					break;
			}

			return Resources.Load<Texture2D>(itemPath);
		}
		
		/// <summary>
		/// 텍스처 아이콘-국기
		/// </summary>
		/// <returns></returns>
		public Texture2D GetTextureIconFlag(string _countryCode)
		{
			string path = "Icon/flag/" + _countryCode;
			return Resources.Load<Texture2D>(path);
		}

		/// <summary>
		/// 장착 아이템 텍스처 얻기
		/// </summary>
		/// <param name="_itemType"></param>
		/// <param name="_itemIndex"></param>
		/// <returns></returns>
		public Texture2D GetTextureEquipItem(int _itemType, int _itemIndex)
		{
			string itemPath = string.Empty;
			switch (_itemType)
			{
				//로드
				case (int) BF_Enum.eItemType.Rod:
					itemPath = string.Format("Texture/rod/rod_{0}", _itemIndex);
					break;
				//릴			
				case (int) BF_Enum.eItemType.Reel:
					itemPath = string.Format("Texture/reel/reel_{0}", _itemIndex);
					break;
				//루어			
				case (int) BF_Enum.eItemType.Lure:
					itemPath = string.Format("Texture/lure/lure_tx_{0}", _itemIndex);
					break;
			}

			return Resources.Load<Texture2D>(itemPath);
		}
		
		/// <summary>
		/// 파트너 바디(몸통) 얻기
		/// </summary>
		/// <param name="_index"></param>
		/// <returns></returns>
		public Texture2D GetTexturePartnerBodySkin(int _index)
		{
			string itemPath = string.Format("Texture/partner/NPC_Skin_{0}", _index);

			return Resources.Load<Texture2D>(itemPath);
		}
		
		/// <summary>
		/// 파트너 바디(옷)얻기
		/// </summary>
		/// <param name="_index"></param>
		/// <returns></returns>
		public Texture2D GetTexturePartnerBodyDress(int _index)
		{
			string itemPath = string.Format("Texture/partner/NPC_Item_{0}", _index);

			return Resources.Load<Texture2D>(itemPath);
		}

		/// <summary>
		/// 스토리 캐릭터 얼굴(표정) 얻기
		/// </summary>
		/// <param name="_index"></param>
		/// <returns></returns>
		public Texture2D GetTextureStoryCharacterFace(int _characterIndex, int _index)
		{
			string path = string.Empty;
			path = "Icon/storyMission/storyCharacterFace_" + _characterIndex + "_" + _index;
			
			return Resources.Load<Texture2D>(path);
		}
		#endregion
		
		#region 컨슘 아이템...
		//-------------------------------------------------------------
		//컨슘 아이템...
		//-------------------------------------------------------------
		/// <summary>
		/// 컨슘 아이템 명칭구하기...
		/// </summary>
		/// <param name="_consumeItemIndex"></param>
		/// <returns></returns>
		public string GetConsumeItemName(int _consumeItemIndex)
		{
			string name = string.Empty;
			name = BF_Singleton<BF_Localization>.Instance.GetText("Common_ConsumeItemName_" + _consumeItemIndex, eTextCategory.Common);
			return name;
		}
		#endregion
		
		#region 해상도...
		//-------------------------------------------------------------
		//해상도...
		//-------------------------------------------------------------
		/// <summary>
		/// 넓은 해상도 인지 검사
		/// </summary>
		/// <returns></returns>
		public bool IsBigScreenHeight()
		{
			bool isBigScreen = false;
			if (Screen.width / (float)Screen.height < BF_Define.DEFAULT_RESOLUTION_WIDTH / BF_Define.DEFAULT_RESOLUTION_HEIGHT)
			{
				isBigScreen = true;
			}
			
			return isBigScreen;
		}
		#endregion
		

		#region 거리 표시단위...
		/// <summary>
		/// 요소 처리 디스턴스 경우 세이브
		/// </summary>
		public void SaveDistanceUnitType()
		{
			BF_PlayerPrefs.SetInt(BF_Define.KEY_SETTING_UNIT_TYPE, (int) BF_Singleton<BF_DataManager>.Instance.distanceUnitType);
		}

		/// <summary>
		/// 요소 처리 거리 로드
		/// </summary>
		/// <returns></returns>
		public BF_Enum.eUnitType loadDistanceUnitType()
		{
			BF_Singleton<BF_DataManager>.Instance.distanceUnitType = (BF_Enum.eUnitType) BF_PlayerPrefs.GetInt(BF_Define.KEY_SETTING_UNIT_TYPE, (int) BF_Enum.eUnitType.Km);
			return BF_Singleton<BF_DataManager>.Instance.distanceUnitType;
		}
		#endregion
		
		#region GlobalModel 셋팅
		//-------------------------------------------------------
		//GlobalModel 셋팅
		//-------------------------------------------------------
		/// <summary>
		/// Define변수 셋팅
		/// </summary>
		private void SetDefine()
		{
			//인벤토리 기본 설정 슬롯 수
			DorteTor.Data.tb_InventorySlot inventorySlot = DorteTor.Data.TableData.Instance.GetInventorySlot(1);
			if (null != inventorySlot)
			{
				BF_Define.DEFAULT_INVENTORY_SLOT_COUNT= inventorySlot.DefaultSlotCount;
				BF_Define.MAX_INVENTORY_SLOT_COUNT= inventorySlot.MaxSlotCount;
				BF_Define.ADD_INVENTORY_SLOT_COUNT= inventorySlot.AddSlotCount;
				BF_Define.ADD_INVENTORY_SLOT_COST_INDEX = inventorySlot.CostIndex;
				BF_Define.ADD_INVENTORY_SLOT_COST = inventorySlot.Cost;
			}
			
			//강탈 관련
			DorteTor.Data.tb_Definedvalue def = DorteTor.Data.TableData.Instance.GetDefinedvalue((int)BF_Enum.eDefinedvalue.DefinedValue_HookChargeTime);
			BF_Define.HOOK_CHARGE_TIME = def.Field1;
		}

		/// <summary>
		/// get global
		/// </summary>
		/// <param name="_eGlobal"></param>
		/// <returns></returns>
		public float GetGlobal(BF_Enum.eGlobal _eGlobal)
		{
			return DorteTor.Data.TableData.Instance.GetTbGlobal((int) _eGlobal);
		}
		#endregion
		
		#region 서버타임 관련 파싱...
		//서버 시간.
		string m_serverTime = string.Empty;
		public string ServerTime
		{
			get { return m_serverTime; }
			set { m_serverTime = value; }
		}

		//시간 연산.
		float m_time = 1;

		long m_flowCompareServerTime = 0;
		public long FlowCompareServerTime
		{
			get { return m_flowCompareServerTime; }
			set { m_flowCompareServerTime = value; }
		}
		
		[HideInInspector]
		public bool isCheckFlowCompareServerTime = false;
		
		[HideInInspector]
		public bool isAppRestart = false;
		
		/// <summary>
		/// ServerTime 파싱 및 초기화 ( 로비에서 2 파싱됨 )
		/// </summary>
		/// <param name="serverTime"></param>
		public void Parsing_server_time(string serverTime) // 1
		{
			ServerTime = serverTime;
			FlowCompareServerTime = 0;

			isCheckFlowCompareServerTime = true;
		}

		

		void FixedUpdate()
		{
			if (Time.time > timer + m_time) // 1
			{
				timer = Time.time;

				if(isCheckFlowCompareServerTime)
				{
					FlowCompareServerTime += (long)m_time;
				}
			}
		}

		private float timer;
		#endregion

		#region 페이스북 분석...
		/// <summary>
		/// 페이스북 구매 로그
		/// </summary>
		/// <param name="_tbProduct"></param>
		public static void AnalyseFacebook(tb_ProductList _tbProduct)
		{
			FBPurchaseParam purchaseParam = new FBPurchaseParam() { productId = _tbProduct.InappId, priceAmount = _tbProduct.ItemCount };
			PlatformService.Facebook.LogPurchase(purchaseParam);
		}
		#endregion
    }
}

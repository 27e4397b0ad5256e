using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using UniRx;
using BaseFrame;

namespace DorteTor
{
	public class LobbyViewController : BaseFrame.ViewController
	{
		public GameObject RankingObj;
		public GameObject MenuObj;
		public GameObject SubMenuObj;
		public GameObject PartnerMenuObj;
		public GameObject MasterCupMenuObj;

		public enum eLobbyMenuType
		{
			Menu,
			Mail,
			Mission,
			FishTank,
			Inventory,
			Shop,
			GradeShop,
			MasterCup,
			FishingTour,
			Partner,
			PartnerFishing,

			Option = 100,
			Help,
			Attendance,
			FishBook,
			Ranking,
			Friends,
			Google,
			Apple,
			More,
			ItemTrade,
			SupplyBox,
			DailyPackage,
		}

		[Serializable]
		public class RankingViewInfo
		{
			public Text SeasonName;
			public Text RankingText;
			public Button RankUiShowBtn;
		}

		public BaseFrame.Lobby_PartnerMenu partnerMenu;
		public Transform partnerSelectedMark;

		int selectedPartnerArrIndex = 0;
		int touchedPartnerArrIndex = 0;

		[SerializeField]
		RawImage iconBtnPartner = null;

		[SerializeField]
		Text textPartnerLevel = null;

		[HeaderAttribute("-buttons-")]
		[SerializeField]
		private Button _menuButton;

		[SerializeField]
		private Button _mailButton;

		[SerializeField]
		private Button _missionButton;

		[SerializeField]
		private Button _fishTankButton;

		[SerializeField]
		private Button _tackleButton;

		[SerializeField]
		private Button _shopButton;

		[SerializeField]
		private Button _gradeShopButton;

		[SerializeField]
		private Button _optionButton;

		[SerializeField]
		private Button _attendanceButton;

		[SerializeField]
		private Button _helpButton;

		[SerializeField]
		private Button _moreButton;

		[SerializeField]
		private Button _googleButton;

		[SerializeField]
		private Button _appleButton;

		[SerializeField]
		private Button _rankButton;

		[SerializeField]
		private Button _fishBookButton;

		[SerializeField]
		private Button _friendsButton;

		[SerializeField]
		private Button _itemTradeButton;

		[SerializeField]
		private Button _masterButton;
		[SerializeField]
		private GameObject _masterEffectObj;

		[SerializeField]
		private Button _fishingButton;

		[SerializeField]
		private Button _partnerButton;

		[SerializeField]
		private Button _partnerFishingButton;

		[SerializeField]
		private Button _supplyBoxButton;

		[SerializeField]
		private Button _dailyPackageButton;

		[HeaderAttribute("-contentsUnLockInfo-")]
		[SerializeField]
		private ContentsUnLockInfo[] contentsUnLockInfos;

		[HeaderAttribute("-new mark-")]
		[SerializeField]
		private GameObject _newMarkMenu;

		[SerializeField]
		private GameObject _newMenuFishCollection;

		[SerializeField]
		private GameObject _newMarkMail;

		[SerializeField]
		private GameObject _newMarkMission;

		[SerializeField]
		private GameObject _newMarkFishTank;

		[SerializeField]
		private GameObject _newMarkTackle;

		[SerializeField]
		private GameObject _newMarkSupplyBox;

		[SerializeField]
		private GameObject _newMarkPartnerFishing;

		[SerializeField]
		private RankingViewInfo _rankingInfo;

		[SerializeField]
		private GameObject _dailyPackageAniObj;

		RectTransform rectTransform = null;
		bool isActiveSubMenu = false;
		bool isNextPopOn = false;
		bool isAttendancePop = false;

		Animator btnPartnerObjAni;
		Animator btnSubObjAni;

		LobbySceneController sceneMain;
		Lobby_Boat boat;
		FF_RodLobby rod;
		Renderer waterRenderer;

		FF_NPCLobby[] npc;
		PartnerDesc[] partnerList;
		Transform[] npcTransform;

		[HideInInspector]
		public Camera targetCamera;

		IDisposable mailCountDispose;
		IDisposable missionRewardCountDispose;
		IDisposable supplyBoxDispose;
		IDisposable dailyPackageDispose;

		Transform targetTrans = null;
		int targetSiblingIndex = 0;
		Vector3 targetPosition = Vector3.zero;
		Vector3 targetLocalPosition = Vector3.zero;
		Vector3 targetLocalScale = Vector3.zero;
		Vector3 targetLocalEulerAngles = Vector3.zero;
		Transform targetParentTrans = null;
		BasePopup pop;

		void Start()
		{
			this._menuButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(0);
			});
			this._mailButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(1);
			});
			this._missionButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(2);
			});
			this._fishTankButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(3);
			});
			this._tackleButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(4);
			});
			this._shopButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(5);
			});
			this._gradeShopButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(6);
			});
			this._masterButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(7);
			});
			this._fishingButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(8);
			});
			this._partnerButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(9);
			});
			this._partnerFishingButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(10);
			});
			this._optionButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(100);
			});
			this._attendanceButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(102);
			});
			this._helpButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(101);
			});
			this._moreButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(108);
			});
			this._googleButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(106);
			});
			this._appleButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(107);
			});
			this._rankButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(104);
			});
			this._fishBookButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(103);
			});
			this._friendsButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(105);
			});
			this._itemTradeButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(109);
			});
			this._rankingInfo.RankUiShowBtn.onClick.AddListener(this.ButtonRankUiShow);
			this._supplyBoxButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(110);
			});
			this._dailyPackageButton.onClick.AddListener(() =>
			{
				this.OnBtnMenuType(111);
			});
			this._googleButton.gameObject.SetActive(false);
			this._appleButton.gameObject.SetActive(false);
		}

		void SetDisposeSafe()
		{
			mailCountDispose.DisposeSafe();
			missionRewardCountDispose.DisposeSafe();
			supplyBoxDispose.DisposeSafe();
			dailyPackageDispose.DisposeSafe();
		}

		public override void Show(BaseFrame.Parameters parameters)
		{
			base.Show(parameters);

			BF_PlayerPrefs.SetBool("MoreGame", true);
			BF_Singleton<BaseFrame.BF_Sound>.Instance.JustStopNowBgm();
			BF_Singleton<BaseFrame.BF_Sound>.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);

			SetDisposeSafe();

			var playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
			mailCountDispose = playerViewModel.MailCount.Subscribe(value =>
			{
				SetNewMarkMailCount(value);
			});

			missionRewardCountDispose = playerViewModel.MissionRewardCount.Subscribe(value =>
			{
				SetNewMarkMissionRewardCount(value);
			});

			supplyBoxDispose = GameIoc.SupplyBoxViewModel.IsNewSupplyBox.Subscribe(value =>
			{
				_newMarkSupplyBox.SetActive(value);
			});

			dailyPackageDispose = GameIoc.ViewModel.GetInstance<ShopViewModel>().IsDailyPackage.Subscribe(value =>
			{
				_dailyPackageAniObj.SetActive(value);
			});

			_googleButton.gameObject.SetActive(true);
			_googleButton.interactable = !BaseFrame.MonoBehaviourSingleton<BaseFrame.PlatformService>.Instance.Game.IsGuestUser;

			this.InitSetting();
		}

		public override void Hide()
		{
			base.Hide();

			SetDisposeSafe();

			for(int i = 0; i < partnerList.Length; ++i) {
				npc[i].RelaseCharacter();
			}
		}

		public override void OnBackKey()
		{
			if (isActiveSubMenu) {
				OnBtnMenuType((int)eLobbyMenuType.Menu);
			} else {
				string _text = BF_Singleton<BaseFrame.BF_Localization>.Instance.GetText("Popup_Exit_Info", BaseFrame.eTextCategory.Popup);
				BaseFrame.BF_PopupManager.OpenPopupLobby(BaseFrame.ePopupType.ExitPopupType, _text, string.Empty, BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.GameQuit);
			}
		}

        public override void OnForeground(string closedName)
        {
            base.OnForeground(closedName);
            if (closedName.Equals(ePageUi.Partner_Ui.ToString())) {
				// 음악 등록
				BF_Singleton<BaseFrame.BF_Sound>.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
				this.InitLobbyPartner();
				SetActiveForOptimize(true);
		} else if (closedName.Equals(ePopupUi.Popup_Option.ToString())) {
				this.SetRankingView();
			}
        }

		void SetActiveForOptimize(bool _isActive) {
			BF_Singleton_MonoBehaviour<BaseFrame.SkyManager>.Instance.SetActive(_isActive);
			waterRenderer.gameObject.SetActive(_isActive);			
			rod.SetActiveWineGlass(_isActive);
			boat.SetActive(_isActive);
		}

		void InitSetting()
		{
			this.sceneMain = GameObject.FindObjectOfType<LobbySceneController>();
			this.targetCamera = this.GetComponentInParent<Canvas>().worldCamera;
			this.boat = this.sceneMain.boat;
			this.boat.Init(this);
			this.rod = this.sceneMain.rod;
			this.rod.Init(this);
			this.isActiveSubMenu = false;
			this.SubMenuObj.SetActive(this.isActiveSubMenu);

			BF_Singleton_MonoBehaviour<BaseFrame.SkyManager>.Instance.SetSkyForLobby();
			this.waterRenderer = this.sceneMain.waterRenderer;
			this.InitLobbyPartner();

			// container init
			for(int i = 0; i < contentsUnLockInfos.Length; ++i) {
				contentsUnLockInfos[i].SetData();
			}

			StartCoroutine(RequestMasterCupAllInfo());
			
			_fishingButton.gameObject.AddOrGetComponent<CanvasGroup>().alpha = 1.0f;

			// new mark
			this.CheckNewMark();

			if(BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.isTutorialPrologue) {
				BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.SetTutorialPrologue(this, BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.TUTORIAL_CHAPTER1_PROLOGUE_INDEX);
			}

			CheckLobbyPopupContents();

			GameIoc.ViewModel.GetInstance<ShopViewModel>().IsDailyPackageIconActivate();
			GameIoc.ViewModel.GetInstance<ShopViewModel>().RefreshDailyPackageInfo(null);
		}

		public void CheckLobbyPopupContents()
		{
			if(BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.isTutorialPrologue == false) {
				if(BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.lastChapterIndex == 0 ||
						BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.lastChapterIndex == 1) {
					BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.CheckTutorialChapter(BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.lastChapterIndex);
				} else {
					if(0 < BaseFrame.BF_DataManager.Instance.unlockContentsType)  {
						FlowNavigationHelper.PushPopup(ePopupUi.Popup_LobbyContentsOpen);
					} else {
						StartCoroutine(CoShowChainPopups());
					}
				}

				StartCoroutine(RequestSeasonRankingChart());
			}
			
			bool isActive = (BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.isTutorial == false || BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.isTutorialPrologue) ? true : false;
			BF_Singleton_MonoBehaviour<BaseFrame.BF_UiManager>.Instance.topInfo.SetActive(isActive);
			RankingObj.SetActive(isActive);
			MenuObj.SetActive(isActive);
			_supplyBoxButton.gameObject.SetActive(isActive);
			PartnerMenuObj.SetActive(isActive);
			MasterCupMenuObj.SetActive(isActive);

			partnerSelectedMark.gameObject.SetActive(isActive);
			_dailyPackageButton.gameObject.SetActive(isActive);
			_moreButton.gameObject.SetActive(isActive);

			// 튜토리얼.
			if(BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.isTutorial) {
				this.npc[0].InitNpcAniPlay();
			}
		}

		void InitLobbyPartner()
		{
			this.partnerList = GameIoc.PartnerViewModel.GetPartners();

			this.npc = this.sceneMain.npc;
			for(int i = 0; i < this.partnerList.Length; ++i) {
				this.npc[i].Init(this, this.partnerList[i], i);
			}

			this.npcTransform = new Transform[this.partnerList.Length];
			for(int i = 0; i < this.partnerList.Length; ++i) {
				this.npcTransform[i] = BF_Util.FindObject(this.npc[i].gameObject, "Root").transform;
			}

			this.partnerMenu.SetActive(false);
			this.SetActivePartnerSelectedMark(true);
			this.SetPartnerSelectedMark(false);
			this.touchedPartnerArrIndex = -1;
		}

		void CheckMasterCup()
		{
			var contentsunlock = TableData.Instance.GetContentsunlockRaw().ToList().Find(x => x.Value.ContentsCode == 4).Value;
			int myValue = BaseFrame.BF_DataManager.Instance.playerData.PlayerLevel.Value;
			bool isUnlcok = (myValue < contentsunlock.ContentsUnlockCondCount) ? false : true;

			bool isCupOpen = GameIoc.MasterCupViewModel.GetMasterCupListDesc().Any(x => x.Status == MasterCupStatus.IN_PROGRESS);
			bool isEffectOn = (isUnlcok && isCupOpen) ? true : false;
			_masterEffectObj.SetActive(isEffectOn);
		}

		IEnumerator RequestMasterCupAllInfo()
		{
			var contentsunlock = TableData.Instance.GetContentsunlockRaw().ToList().Find(x => x.Value.ContentsCode == 4).Value;
			int myValue = BaseFrame.BF_DataManager.Instance.playerData.PlayerLevel.Value;
			bool isUnlcok = (myValue < contentsunlock.ContentsUnlockCondCount) ? false : true;
			if (isUnlcok == false) {
				_masterEffectObj.SetActive(false);

				yield break;
			}

			var request = GameIoc.MasterCupViewModel.RequestMasterCupInfo();
			yield return request;

			if (request.IsSuccess())
			{
				CheckMasterCup();
				BF_Singleton_MonoBehaviour<BaseFrame.BF_UiManager>.Instance.notifyMessage.CheckMasterCupNotify();
			}
		}

		IEnumerator CoShowChainPopups()
		{
			isNextPopOn = true;
			this.AttandanceCheck();
			do
			{
				yield return null;
			} while (isNextPopOn);

			if (!GameIoc.AttendanceViewModel.IsFirstAttendance)
				yield return this.TryAttandancePopup();
		}

		void AttandanceCheck()
		{
			StartCoroutine(RequestAttendanceRewardData());
		}

		BaseFrame.WaitForTask<int> TryAttandancePopup()
		{
			var attendanceViewController = FlowNavigationHelper.PushPopup<AttendanceViewController>(ePopupUi.Popup_Attendance);
			return attendanceViewController.WaitForRun;
		}

		static void TryCrossPromotion()
		{
			Texture _texture = BF_Singleton_MonoBehaviour<BF_CrossPromotion>.Instance.GetTexture();
			if (_texture == null)
				return;

			GameObject crossPromotionObj = GameObject.Instantiate(Resources.Load("Prefabs/Scene/Bf_CrossPromotion_Canvas")) as GameObject;
			crossPromotionObj.transform.Find("CrossPromotion_Popup").gameObject.SetActive(true);
			crossPromotionObj.GetComponentInChildren<RawImage>().texture = BF_Singleton_MonoBehaviour<BF_CrossPromotion>.Instance.GetTexture();
		}

		void SetRankingView()
		{
			var rankingViewModel = GameIoc.ViewModel.GetInstance<RankingViewModel>();
			RankingSeasonDesc rankingSeasonDesc = rankingViewModel.GetRankingSeasonInfo();
			_rankingInfo.SeasonName.text = string.Format(BF_Singleton<BaseFrame.BF_Localization>.Instance.GetText("Ranking_Name", BaseFrame.eTextCategory.Ranking), rankingSeasonDesc.SeasonYear, rankingSeasonDesc.SeasonOrder);

			RankingInfoDesc _rankingInfoDesc = rankingViewModel.GetMyRankingData();
			if (_rankingInfoDesc.Rank > 0)
			{
				switch (_rankingInfoDesc.Rank)
				{
					case 1: _rankingInfo.RankingText.text = string.Format("{0}st", _rankingInfoDesc.Rank).ToLower(); break;
					case 2: _rankingInfo.RankingText.text = string.Format("{0}nd", _rankingInfoDesc.Rank).ToLower(); break;
					case 3: _rankingInfo.RankingText.text = string.Format("{0}rd", _rankingInfoDesc.Rank).ToLower(); break;
					default: _rankingInfo.RankingText.text = string.Format("{0}th", _rankingInfoDesc.Rank).ToLower(); break;
				}
			}
			else
			{
				_rankingInfo.RankingText.text = "-- th".ToLower();
			}
		}

		IEnumerator RequestShopInfo()
		{
			var request = GameIoc.ViewModel.GetInstance<ShopViewModel>().RequestShopInfo();
			yield return request;

			if (request.IsSuccess())
			{
				var param = FlowNavigationHelper.SpawnParam();
				param["did_ok"] = (Action)SetTopInfoMode;
				FlowNavigationHelper.PushPage(ePageUi.Shop_Ui, param);
			}
		}

		IEnumerator RequestSeasonRankingChart()
		{
			var waitTask = GameIoc.RankingViewModel.RequestSeasonRankingChart(0);
			yield return waitTask;

			if (waitTask.IsSuccess())
			{
				SetRankingView();
			}
		}

		public void ButtonRankUiShow()
		{
			BF_Singleton<BaseFrame.BF_Sound>.Instance.PlayUiButtonSound();
			StartCoroutine(RequestSeasonRankingChart(0));
		}


		IEnumerator RequestSeasonRankingChart(int index = 0)
		{
			var waitTask = GameIoc.RankingViewModel.RequestSeasonRankingChart(index);
			yield return waitTask;

			if (waitTask.IsSuccess())
			{
				FlowNavigationHelper.PushPage(ePageUi.Ranking_Ui);
			}
		}

		IEnumerator RequestAttendanceRewardData() {
			var waitTask = GameIoc.AttendanceViewModel.RequestAttendanceInfo();
			yield return waitTask;

			if (waitTask.IsSuccess())
			{
				isNextPopOn = false;
			}
		}

		void Update()
		{
			if(this.npc == null){
				return;
			}

			if (this.npc[this.selectedPartnerArrIndex] != null)
			{
				this.SetPartnerSelectedMarkPos();
			}
		}

		void UpdateTestTutorial()
		{
			if (BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.isTutorialTest == false)
				return;

			if (Input.GetKeyDown(KeyCode.F1)) {
				this.targetTrans = BF_Util.FindObject(gameObject, "Button_fishing").transform;
				this.targetParentTrans  = this.targetTrans .parent;
				this.targetSiblingIndex = this.targetTrans .GetSiblingIndex();
				this.targetLocalPosition= this.targetTrans .localPosition;
				this.targetLocalScale = this.targetTrans .localScale;
				this.targetLocalEulerAngles = this.targetTrans .localEulerAngles;
				this.targetPosition= this.targetTrans.position;

				Camera camera = this.gameObject.transform.parent.parent.GetComponent<Canvas>().worldCamera;
				Vector3 testPosition = camera.ViewportToWorldPoint(this.targetTrans.position);
				this.pop = BF_PopupManager.OpenTest(BaseFrame.ePopupType.ButtonType0, "a", "");
				camera = this.gameObject.transform.parent.parent.GetComponent<Canvas>().worldCamera;
				this.targetTrans.SetParent(this.pop.transform);
				this.targetTrans.position = camera.WorldToScreenPoint(this.targetPosition);
				this.targetTrans.localScale = Vector3.one;
			}
			if (Input.GetKeyDown(KeyCode.F2)) {
				this.targetTrans.SetParent(this.targetParentTrans);
				this.targetTrans.SetSiblingIndex(this.targetSiblingIndex);
				this.targetTrans.localPosition = this.targetLocalPosition;
				this.targetTrans.localScale = this.targetLocalScale;
				this.targetTrans.localEulerAngles = this.targetLocalEulerAngles;
				this.pop.BtnCancel();
			}
		}

		void UpdateTestNotifyCompleteMission()
		{
			if (Input.GetKeyDown(KeyCode.F1)) {
				List<DorteTor.Service.Param.Mission> list = new List<DorteTor.Service.Param.Mission>();

				DorteTor.Service.Param.Mission mission = new DorteTor.Service.Param.Mission();
				mission.type = 1;
				mission.group_idx = 301;
				mission.mission_idx = 30001;
				mission.state = 2;
				mission.count = 5;
				list.Add(mission);

				mission = new DorteTor.Service.Param.Mission();
				mission.type = 2;
				mission.group_idx = 301;
				mission.mission_idx = 32801;
				mission.state = 2;
				mission.count = 3;
				list.Add(mission);

				mission = new DorteTor.Service.Param.Mission();
				mission.type = 2;
				mission.group_idx = 303;
				mission.mission_idx = 33001;
				mission.state = 2;
				mission.count = 1;
				list.Add(mission);

				BaseFrame.BF_DataManager.Instance.missionData.SetNotifyCompleteMissionList(list);
			}
		}

		public void SetPartnerSelectedMark(bool _isChange = false)
		{
			this.partnerList = GameIoc.PartnerViewModel.GetPartners();


			for(int i = 0; i < this.partnerList.Length; ++i)
			{
				this.npc[i].RefreshInfo(this.partnerList[i], i);

				if(this.npc[i].partnerInfo.Selected) {
					this.selectedPartnerArrIndex = i;
				}
			}

			if(_isChange) {
				SetActivePartnerMenu(true);
			}

			iconBtnPartner.texture = BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.Lobby_Btn_Partner, npc[selectedPartnerArrIndex].partnerInfo.PartnerIndex);
			textPartnerLevel.text = npc[selectedPartnerArrIndex].partnerInfo.Level.ToString ();
		}

		void SetPartnerSelectedMarkPos()
		{
			Vector3 vPos = this.targetCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(this.npc[this.selectedPartnerArrIndex].npcHeadDummy.position));
			vPos.y += 0.2f;
			this.partnerSelectedMark.position = vPos;
		}

		void SetActivePartnerSelectedMark(bool _isActive)
		{
			this.partnerSelectedMark.gameObject.SetActive(_isActive);
		}

		public void OnBtnTrans()
		{
			this.OnBtnNpc(this.touchedPartnerArrIndex);
		}

		public void OnBtnNpc(int _touchNpcArrIndex)
		{
			if(this.touchedPartnerArrIndex == _touchNpcArrIndex)
			{
				this.touchedPartnerArrIndex = -1;
				if(0 <= _touchNpcArrIndex) {
					this.npc[_touchNpcArrIndex].InitNpcAniPlay();
				}
				this.SetActivePartnerMenu(false);
			}
			else
			{
				this.touchedPartnerArrIndex = _touchNpcArrIndex;

				for(int i = 0; i < this.partnerList.Length; ++i) {
					if(_touchNpcArrIndex != i)
					{
						this.npc[i].InitNpcAniPlay();
					}
				}


				this.SetActivePartnerMenu(true);
				
				Vector3 vPos = this.targetCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(this.npc[this.touchedPartnerArrIndex].npcHeadDummy.position));
				vPos.y += 0.2f;
				this.partnerMenu.transform.position = vPos;
				if (this.isActiveSubMenu) {
					this.isActiveSubMenu = false;
					this.SubMenuObj.SetActive(this.isActiveSubMenu);
				}
			}
		}

		public void OnBtnDoubleTouchNpc()
		{
		}

		void SetActivePartnerMenu(bool _isActive)
		{
			if (!_isActive) {   //activate = false
				SetActivePartnerSelectedMark(!_isActive);
			}
			else {
				if (_isActive && this.selectedPartnerArrIndex != this.touchedPartnerArrIndex) {
					SetActivePartnerSelectedMark(_isActive);
				}
				else if (_isActive && this.selectedPartnerArrIndex == this.touchedPartnerArrIndex) {
					SetActivePartnerSelectedMark(_isActive);
					_isActive = false;
				}
			}

			this.partnerMenu.SetActive(_isActive);



			if (_isActive) {
				this.partnerMenu.SetData(this.npc[this.touchedPartnerArrIndex]);
			}
		}

		public void SetTopInfoMode()
		{
			CheckNewMark();
		}

		void OnBtnMenuType(int _type)
		{
			if ((eLobbyMenuType)_type == eLobbyMenuType.FishingTour)
			{
				BF_Singleton<BaseFrame.BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Start);
			}
			else if (_type < (int)eLobbyMenuType.Option)
			{
				BF_Singleton<BaseFrame.BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Main);
			}
			else
			{
				BF_Singleton<BaseFrame.BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Sub);
			}

			this.OnBtnTrans();
			switch ((eLobbyMenuType)_type) {
				case eLobbyMenuType.Menu:
					this.isActiveSubMenu = !this.isActiveSubMenu;
					this.SubMenuObj.SetActive(this.isActiveSubMenu);
					break;
				case eLobbyMenuType.Mail:
					if (BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.IsConnectServer()) {
						GiftListService _service = GiftListService.Spawn();
						_service.Request(true).OnSuccess(res => {
							this.CallBackServerGiftListInfo(res.gifts);
						});
					} else {
						this.SetMailMockUpData();
						this.OnCompleteServerResponseMail();
					}
					break;
				case eLobbyMenuType.Mission:
					if(BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.IsConnectServer() && BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.CheatUseLocalMissionData == false) {
						MissionInfoListService _service = MissionInfoListService.Spawn();
						_service.Context.mission_type = -1;
						_service.Request(true).OnSuccess(res => {
							this.OnCompleteServerMissionInfoList(res);
						});
					} else {
						this.OnCompleteMissionInfoList();
					}
					break;
				case eLobbyMenuType.FishTank:
					FlowNavigationHelper.ChangeScene(eScene.FishTank);
					break;
				case eLobbyMenuType.Inventory:
					// 데이터 메니저 로컬 세팅.
					BF_Singleton<BaseFrame.BF_DataManager>.Instance.selectInventoryListType = 0;
					var parameters = FlowNavigationHelper.SpawnParam();
					parameters["did_ok"] = (Action)SetTopInfoMode;
					FlowNavigationHelper.PushPage(ePageUi.Inventory_Ui, parameters);
					break;
				case eLobbyMenuType.Shop:
					StartCoroutine(RequestShopInfo());
					break;
				case eLobbyMenuType.GradeShop:
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_GradeShop);
					break;
				case eLobbyMenuType.MasterCup:
					FlowNavigationHelper.PushPage(ePageUi.MasterCup_Ui);
					break;
				case eLobbyMenuType.FishingTour:
					if(BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.IsConnectServer()) {
						StageSelectService _service = StageSelectService.Spawn();
						_service.Request(true).OnSuccess(this.CallBackServiceStageSelect);
					}
					break;
				case eLobbyMenuType.Partner:
					FlowNavigationHelper.PushCustomPage(ePageUi.Partner_Ui);
					this.SetActiveForOptimize(false);
					break;
				case eLobbyMenuType.PartnerFishing:
					var partnerParam = FlowNavigationHelper.SpawnParam();
					partnerParam["did_ok"] = (Action)SetTopInfoMode;
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_PartnerFishing, partnerParam);
					break;
				case eLobbyMenuType.Option:
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_Option);
					break;
				case eLobbyMenuType.Help:
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_Help);
					break;
				case eLobbyMenuType.Attendance:
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_Attendance);
					break;
				case eLobbyMenuType.FishBook:
					var param_fishCollection = FlowNavigationHelper.SpawnParam();
					param_fishCollection["did_ok"] = (Action)SetTopInfoMode;
					FlowNavigationHelper.PushPage(ePageUi.Collection_Ui, param_fishCollection);
					break;
				case eLobbyMenuType.Ranking:
					FlowNavigationHelper.PushPage(ePageUi.Ranking_Ui);
					break;
				case eLobbyMenuType.Friends:
					break;
				case eLobbyMenuType.Google:
				case eLobbyMenuType.Apple:
					BaseFrame.MonoBehaviourSingleton<BaseFrame.PlatformService>.Instance.Game.ShowAchievementsUi();
					break;
				case eLobbyMenuType.More:
					//move interlock site 
					if (MoreManager.Instance.isMoreViewOk())
					{
						GameObject obleLixCanvas = GameObject.Find("Canvas (System-Overlay)");
						GameObject _goMore = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/0_Pool/UI/MoreSceneUI"));
						_goMore.transform.SetParentLocalReset(obleLixCanvas.transform);
						_goMore.transform.GetComponent<RectTransform>().sizeDelta = UnityEngine.Vector2.zero;
                        _goMore.SetActive(true);
                    }
                    else
					{
						string url = null;
#if UNITY_IOS
						url = "https://apps.apple.com/us/developer/example-studio/id0000000000";
#elif UNITY_ANDROID
						url = "https://play.google.com/store/apps/dev?id=0000000000000000000";
#endif
						Application.OpenURL(url);
					}
					break;
				case eLobbyMenuType.ItemTrade:
					var tradeParam = FlowNavigationHelper.SpawnParam();
					tradeParam["did_ok"] = null;
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemTrade, tradeParam);
					break;
				case eLobbyMenuType.SupplyBox:
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_SupplyBox);
					break;
				case eLobbyMenuType.DailyPackage:
					FlowNavigationHelper.PushPopup(ePopupUi.Popup_Shop_Daily);
					break;
			}
		}

		void OnCompleteServerMissionInfoList(MissionInfoListService.ResponseContext res) {
			//서버에서 받은데이타와 로컬 합침.
			BaseFrame.BF_DataManager.Instance.missionData.ClearAllMissionDataInfo();
			foreach (var serverMissionData in res.missions) {
				if(serverMissionData.type == 3) {
					//스테이지 미션은 로컬처리.
					if (serverMissionData.state == 1 || serverMissionData.state == 2) {
						int mapIndex = TableData.Instance.GetMissionSudden(serverMissionData.mission_idx).StageIndex;
						BaseFrame.BF_DataManager.Instance.missionData.SetMissionDataInfo(serverMissionData, mapIndex);
					}
				} else  {
					BaseFrame.BF_DataManager.Instance.missionData.SetMissionDataInfo(serverMissionData, 0);
				}
			}
			this.OnCompleteMissionInfoList();
		}

		void OnCompleteMissionInfoList()
		{
			var param = FlowNavigationHelper.SpawnParam();
			param["mission_type"] = 0;
			param["stage_index"] = BaseFrame.BF_Define.FIRST_MAP_INDEX;
			FlowNavigationHelper.PushPopup(ePopupUi.Popup_Mission, param);
		}

		void CheckNewMark()
		{
			int count = 0;
			bool isRed = false;

			isRed = 0 < GameIoc.PlayerViewModel.FishCollectionRewardCount.Value;
			_newMenuFishCollection.SetActive(isRed);

			if(isRed) ++count;

			this._newMarkMenu.SetActive(0 < count);

			isRed = 0 < GameIoc.PlayerViewModel.PartnerFishingResultCount.Value;
			this._newMarkPartnerFishing.SetActive(isRed);

			// 물고기 키우기 센터 파란 느낌표.
			var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
			isRed = fishTankViewModel.IsExistMaxGrowthFishForFishTank();
			this._newMarkFishTank.SetActive(isRed);

			// 가방 센터 파란 느낌표.
			isRed = GameIoc.InventoryViewModel.IsExistNewHaveItem();
			this._newMarkTackle.SetActive(isRed);

			// 보관함 센터 파란 느낌표.
			GameIoc.SupplyBoxViewModel.CheckSupplyBoxNotification();
		}

		void SetNewMarkMailCount(int _mailCount)
		{
			this._newMarkMail.SetActive(0 < _mailCount);
		}

		void SetNewMarkMissionRewardCount(int _missionRewardCount)
		{
			this._newMarkMission.SetActive(0 < _missionRewardCount);
		}


		void CallBackServerGiftListInfo(List<DorteTor.Service.Param.Gift> _gift)
		{
			BaseFrame.BF_DataManager.Instance.mailData.ClearMailDataInfoList();
			for (int i = 0; i < _gift.Count; ++i)
			{
				BaseFrame.BF_DataManager.Instance.mailData.AddMailDataInfo(_gift[i]);
			}

			this.OnCompleteServerResponseMail();
		}

		void OnCompleteServerResponseMail()
		{
			var parameters = FlowNavigationHelper.SpawnParam();
			parameters["did_ok"] = (Action)SetTopInfoMode;
			FlowNavigationHelper.PushPage(ePageUi.Mail_Ui, parameters);
		}

		void SetMailMockUpData()
		{
			int _itemIndex = 0;
			for (int i = 0; i < 20; ++i)
			{
				if (i % 10 == 0)
				{
					_itemIndex = BF_Util.RandomRange(1001, 1022);
				}
				else if (i % 10 == 1)
				{
					_itemIndex = BF_Util.RandomRange(2001, 2022);
				}
				else if (i % 10 == 2)
				{
					_itemIndex = BF_Util.RandomRange(3001, 3022);
				}
				else if (i % 10 == 3)
				{
					_itemIndex = BF_Util.RandomRange(4001, 4022);
				}
				else if (i % 10 == 4)
				{
					_itemIndex = BF_Util.RandomRange(5001, 5002);
				}
				else if (i % 10 == 5)
				{
					_itemIndex = BF_Util.RandomRange(5101, 5102);
				}
				else if (i % 10 == 6)
				{
					_itemIndex = BF_Util.RandomRange(5201, 5202);
				}
				else if (i % 10 == 7)
				{
					_itemIndex = BF_Util.RandomRange(5301, 5302);
				}
				else if (i % 10 == 9)
				{
					_itemIndex = BF_Util.RandomRange(5501, 5525);
				}
				else
				{
					_itemIndex = 6101;
				}

				var _giftData = new DorteTor.Service.Param.Gift
				{
					idx = i + 1,
					sender_name = string.Format("아무개" + i),
					item_idx = _itemIndex,
					item_count = 10,
					title_code = 1,
				};
				BaseFrame.BF_DataManager.Instance.mailData.AddMailDataInfo(_giftData);
			}

			for (int i = 0; i < 10; ++i)
			{
				var _giftData = new DorteTor.Service.Param.Gift
				{
					idx = 20 + i + 1,
					sender_name = string.Format("바늘" + i),
					item_idx = 6001,
					item_count = (i + 1),
					title_code = 1,
				};

				BaseFrame.BF_DataManager.Instance.mailData.AddMailDataInfo(_giftData);
			}
		}

		void CallBackServiceStageSelect(StageSelectService.ResponseContext _res)
		{
			BF_Singleton_MonoBehaviour<BaseFrame.TutorialManager>.Instance.OnClickTutorialObject();
			BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.UpdateStageExtra(_res);
			FlowNavigationHelper.PushPage(ePageUi.SelectMap_Ui);
		}
	}
}

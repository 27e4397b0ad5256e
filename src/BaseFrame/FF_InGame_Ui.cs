/*
 * Runs the in-game fishing screen as a state machine. SetStatus moves through eInGameStatus
 * phases, and each case switches UI panels, camera moves, sounds and spawned fish.
 * SetFightingEvent adds fever and run-away sub-events on top of the Fighting phase. Timed steps go
 * through SetInvoke, a coroutine that calls SetStatus or SetFightingEvent again after a delay,
 * unless the round has already reached catch, landing, escape or fail. Update advances per-frame
 * timers while fighting, and both player reel input and auto-play end up in the same tension-bar,
 * camera and sound calls. InitSetting must run before Init or SetStatus, because it supplies the
 * scene objects that every phase touches.
 */
using DG.Tweening;
using DorteTor;
using DorteTor.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Data = DorteTor.Data;

namespace BaseFrame
{    
    public partial class FF_InGame_Ui : IBaseUi   
    {
        /// <summary>
        /// Reel animation states. The normal states count up from 0 and the fever states start at
        /// 10, so the two groups keep separate numeric ranges.
        /// </summary>
        private enum eReelTensionAniValue
        {
            None = -1,
            Reel_Idle,
            Reel_Appear,
            Reel_TouchReady,
            Reel_Dontouch,
            Reel_Click,
            Reel_Move,

            Reel_fever_idle = 10,
            Reel_fever_Appear,
            Reel_fever_Click,
        }

        #region #. Constants
        /// <summary>
        /// Seconds the camera takes to move to or from the partner view. The same value is the
        /// Invoke delay, so the completion method runs as the move ends.
        /// </summary>
        private const float MOVE_CAMERA_TO_PARTNER_DURATION = 0.7f;
        #endregion

        #region #. Fields

        /// <summary>
        /// Distance multiplier that Update raises once the reel has been held longer than
        /// BF_Define.TUG_CONTINUE_TIME. Release and Cast_ready put it back to 1, so the 1.2 here
        /// lasts only until the first Cast_ready.
        /// </summary>
        [HideInInspector]
        public float shakePlusDistance = 1.2f;

        /// <summary>
        /// Result popup for both outcomes. Landing calls SetResult(true), Fail calls
        /// SetResult(false), and the back key reaches its enjoy and restart actions.
        /// </summary>
        public FF_InGame_FishingResult popupResult;
        
        /// <summary>
        /// Stage-name panel. InitSetting fills its label while it is briefly active, and Cast_ready
        /// shows it again only in Stage mode.
        /// </summary>
        [SerializeField]
        private GameObject uiPlaceInfo;
        [SerializeField]
        private GameObject uiPartnerInfo;
        [SerializeField]
        private GameObject uiStartInfo;
        [SerializeField]
        private GameObject uiNeedHookInfo;

        /// <summary>
        /// Ready-phase buttons. SetActiveReadyButtons shows them at Cast_ready, and they are hidden
        /// when the cast pin starts moving or the partner view opens.
        /// </summary>
        [SerializeField]
        private GameObject uiButtons_Ready;
        [SerializeField]
        private FF_InGame_FxReadyButtons fxReadyButtons;
        /// <summary>
        /// Fishing-phase buttons, toggled through SetViewActiveFishingButtons. Their active state
        /// is also one of the gates for the back-key pause and the pause shown on app resume.
        /// </summary>
        [SerializeField]
        private GameObject uiButtons_Fishing;

        [SerializeField]
        private GameObject uiButton_Reel;

        /// <summary>
        /// Flash overlay. ShowWhiteFadeEffect turns it on and a coroutine turns it off 0.4 seconds
        /// later.
        /// </summary>
        [SerializeField]
        private GameObject whiteFadeEffect;

        public GameObject warningEffect;

        [SerializeField]
        private GameObject barInfoObj;

        

        /// <summary>
        /// Casting bar. OnBtnStartFishing shows it, and a reel press during Cast_pinMove stops its
        /// pin.
        /// </summary>
        [SerializeField]
        private FF_InGameCast castBar;
        /// <summary>
        /// Bite timer bar. StartBiteTimeBar starts it, and Bite_action hides it when the fish
        /// strikes.
        /// </summary>
        public FF_InGameBiteTime BiteTimeBar;
        public FF_InGameFeverActiveInfo feverActiveBar;
        public FF_InGameTension tensionBar;
        [SerializeField]
        private FF_InGameBrake brakeBar;

        /// <summary>
        /// Current phase. Only SetStatus writes it, and nearly every method here branches on it.
        /// </summary>
        private eInGameStatus nowStatus;
        /// <summary>
        /// Current fighting sub-event. Only SetFightingEvent writes it; None means ordinary
        /// reeling.
        /// </summary>
        private eFightingEvent nowFightingEvent = eFightingEvent.None;
        /// <summary>
        /// True while the reel is held. It drives the boat tilt, the tug-shake timer and the
        /// on-screen touch indicator, and is mostly changed through SetReelPress.
        /// </summary>
        [HideInInspector]
        public bool isReelPress = false;

        /// <summary>
        /// Pooled sunglasses prop. It is spawned at Fishing_Prepare_Delay, attached to the rod's
        /// hand dummy, and returned to the pool at Fishing_Hifive.
        /// </summary>
        private Transform sunGlasses;

        private eCameraAni nextCameraAni;

        public FF_InGameNotice_CastResult noticeCastResult;
        [SerializeField]
        private FF_InGameNotice_BrakeResult noticeBrakeResult;
        [SerializeField]
        private FF_InGameNotice_Strike noticeStrike;
        [SerializeField]
        private FF_InGameNotice_Predator noticePredator;
        [SerializeField]
        private FF_InGameNotice_FeverTime noticeFeverTime;
        [SerializeField]
        private FF_InGameNotice_FeverResult noticeFeverResult;
        /// <summary>
        /// Run-away overlay. RunAway_start shows it at alpha 1, and Update fades it by frame time
        /// during RunAway_brake, so the fade takes about one second before RunAway_end.
        /// </summary>
        [SerializeField]
        private CanvasGroup runAwayEffectCanvasGroup;
        [SerializeField]
        private GameObject feverEffect;

        /// <summary>
        /// Water surface whose material property "WaveSpeed" SetRunAwayWater switches between the
        /// two vectors below.
        /// </summary>
        [HideInInspector]
        public Renderer waterRenderer;
        /// <summary>
        /// Wave speeds set in InitSetting: a calm value for normal play and a much faster one while
        /// the fish runs away.
        /// </summary>
        private Vector4 initWaterWaveSpeed;
        private Vector4 runAwayWaterWaveSpeed;

        private WaterSplashOnCamera waterSplashOnCamera;
        /// <summary>
        /// Pooled "Water_Move" effect. It is spawned at Bite_action and unparented so it moves in
        /// world space. Both the brake arrow and the partner auto-skill arrow fly toward it.
        /// </summary>
        [HideInInspector]
        public Transform fishMoveWaterEffect;

        /// <summary>
        /// Line renderer found by name in InitSetting. Prepare and Cast_ready disable it, and
        /// Landing enables it with the rod line's colours.
        /// </summary>
        private LineRenderer landingLine;

        /// <summary>
        /// Set by Restart from its argument and cleared by Init only when the new phase is
        /// Fishing_Prepare_Delay.
        /// </summary>
        private bool isRetrySameFish = false;

        /// <summary>
        /// Restart sets this and StartCastReady clears it. When both this and isFromResultFail are
        /// true, Cast_ready shows the ready buttons one second late.
        /// </summary>
        [HideInInspector]
        public bool isFromResult = false;
        [HideInInspector]
        public bool isFromResultFail = false;
        /// <summary>
        /// Per-stage retry count, read at Cast_ready in Stage mode and 0 elsewhere. Above zero, it
        /// hides the radar setting button and shows a retry partner notice.
        /// </summary>
        [HideInInspector]
        public int retryCount = 0;

        /// <summary>
        /// Fish table index to spawn. When connected, Bite_action takes the server bait index and
        /// Predation takes the server biting index; offline it keeps its previous value.
        /// </summary>
        private int fishId;
        [HideInInspector]
        public Transform fishTransform;
        /// <summary>
        /// The fish being fought. After ApplyPredatorFishData this is the predator, and Cast_ready
        /// destroys its component and returns its transform to the pool.
        /// </summary>
        [HideInInspector]
        public FF_Fish fish;
        /// <summary>
        /// Anchor the camera follows for the current fish. ApplyPredatorFishData switches it to
        /// predatorParent, and Cast_ready restores originFishParent and clears its rotation.
        /// </summary>
        [HideInInspector]
        public Transform fishParent;
        /// <summary>
        /// Scene object named "fishParent", looked up once in InitSetting and copied into
        /// fishParent at every Cast_ready.
        /// </summary>
        private Transform originFishParent;

        /// <summary>
        /// Predator spawned at Predation. It lives beside the bait fish until ApplyPredatorFishData
        /// promotes it to fish.
        /// </summary>
        [HideInInspector]
        public Transform predatorFishTransform;
        [HideInInspector]
        public FF_Fish predatorFish;
        [HideInInspector]
        public Transform predatorParent;

        public FF_InGame_FishInfo fishInfo;

        public Transform fishDamageParent;

        public Transform partnerNoticeParent;
        public Transform partnerNoticeSmallParent;
        /// <summary>
        /// Small partner notice currently open, from the auto skill or the fish-down notice.
        /// SetFishDieNoti closes or replaces it, and Cast_ready drops the reference.
        /// </summary>
        private FF_InGame_PartnerNotice_Small partnerNoticeSmall;

        [SerializeField]
        private Transform partnerRadarNoticeParent;

        /// <summary>
        /// Latest large partner notice from SetPartnerNotice. Only this most recent one is returned
        /// to the pool by DespawnInGamePartnerNotice.
        /// </summary>
        [HideInInspector]
        public Transform inGamePartnerNotice;

        /// <summary>
        /// Found by name in InitSetting if unset; InitFightingCameraTargetPosition puts it back at
        /// local (0, 0, 60) at each Cast_ready.
        /// </summary>
        [HideInInspector]
        public Transform CameraFightingTarget;
        [HideInInspector]
        public Vector3 cameraFightingTargetLocalPos;
        [HideInInspector]
        public float cameraFightingTargetMoveSpeed;
        private Transform cameraPosForFishLimitX;

        /// <summary>
        /// Seconds the reel has been held in the current press; compared with TUG_CONTINUE_TIME in
        /// Update and zeroed on release.
        /// </summary>
        private float shakePlusDistanceTime = 0f;

        private float runawayStartFlowTime;
        private float runawayStartCameraFOV;

        /// <summary>
        /// Run-away pin countdown. Update adds frame time and, each full second, sends the
        /// remaining time to the brake bar and subtracts 1; at -1 the pin stops. A wait time of 3
        /// sends 3, 2, 1, 0 and stops after about four seconds.
        /// </summary>
        private float runawayPinMoveFlowTime = 0f;
        private float runawayPinMoveMaxTime = 0f;

        private float fightingEventScoreTime = 0f;

        [HideInInspector]
        public FF_Rod rod;
        [HideInInspector]
        public Transform boat;
        [HideInInspector]
        public FF_NPC npc;
        public FF_InGameRetryFishContainer retryFishContainer;

        /// <summary>
        /// Arrow shared by the run-away brake shot and the partner auto skill. SetActiveBrakeArrow
        /// moves it back to a fixed world point each time it is shown, so every flight starts from
        /// there.
        /// </summary>
        [HideInInspector]
        public Transform brakeArrow;
        [HideInInspector]
        public FishMoveDatumPoint fishMoveDatumPoint;
        [HideInInspector]
        public float feverTouchTime;
        /// <summary>
        /// While this is set and no event runs, Update adds frame time to brakeResultBuffTime.
        /// After BRAKE_BUFF_TIME it clears the buff, restores the fish's normal speed and resets
        /// the brake value to Miss.
        /// </summary>
        [HideInInspector]
        public bool isBrakeResultBuff = false;
        private float brakeResultBuffTime = 0f;

        [HideInInspector]
        public Transform LurePlop;

        /// <summary>
        /// Tension damage line positions as 0..1 fractions. InitSetting sizes the array from the
        /// table line count, and SetMovingTensionDamageLine fills it.
        /// </summary>
        [HideInInspector]
        public float[] tensionDamageLinePosionRate;

        [HideInInspector]
        public int checkedTensionDamageArr = 0;
        [HideInInspector]
        public int nextTensionDamageArr = 0;

        public FF_CastingDistanceInfo castingDistanceInfo;

        [SerializeField]
        private Transform equipItemObjTrans;
        /// <summary>
        /// Equipped items, re-read from the inventory view model at every Cast_ready. Slot display,
        /// repair and equip buttons all read it.
        /// </summary>
        private List<ItemInfo> equipItemList;

        [SerializeField]
        private FF_InGame_MasterCupRankingInfo masterCupRankingInfo;
        public FF_InGame_MasterCupInfo masterCupInfo;
        /// <summary>
        /// Reset when Fighting begins. Update advances fightingTime only in MasterCup while no
        /// fighting event is active, and passes it to masterCupInfo.
        /// </summary>
        [HideInInspector]
        public float totalFishDamage = 0f;
        [HideInInspector]
        public float fightingTime = 0f;

        public FF_InGame_TutorialInfo tutorialInfo;

        public FF_InGame_PartnerInfo partnerInfo;

        private PartnerSkillDesc partnerSkillDesc;
        private Data.tb_PartnerSkillAutoEx tbPartnerSkillAutoEx;
        /// <summary>
        /// Auto-skill timer. partnerAutoSkillCoolTime is the random wait picked in
        /// InitPartnerAutoSkillTime, and partnerAutoSkillFlowTime counts up to it in Update.
        /// </summary>
        private float partnerAutoSkillCoolTime = 0f;
        private float partnerAutoSkillFlowTime = 0f;

        /// <summary>
        /// Snapshot of 33 ability values indexed by eAbilityType, taken at Biting by
        /// InitTotalPlayerAbility.
        /// </summary>
        [HideInInspector]
        public float[] totalPlayerAbility;

        [HideInInspector]
        public Data.tb_Stage tbStage;

        /// <summary>
        /// Partner-view toggle state. It goes Cast_Ready to Moving_View to Partner_View and back;
        /// Moving_View lasts for the camera move and makes the back key do nothing.
        /// </summary>
        private eInGamePartnerViewStatus partnerViewStatus;
        

        [SerializeField]
        private GameObject newMarkMission;

        /// <summary>
        /// Equipment icons indexed by item type minus 1; SetAllEquipItemInfo fills the first eight.
        /// </summary>
        [SerializeField]
        private AtlasImage[] _equipIcons = null;

        [SerializeField]
        private RawImage[] _equipBgs = null;

        [SerializeField]
        private AtlasImage iconRadar = null;

        [SerializeField]
        private AtlasImage iconRadarCost = null;

        [SerializeField]
        private GameObject radarOnBgObj = null;

        public InGame_HighComboEffect highComboEffect;

        /// <summary>
        /// Mission reward count subscription, created in Show and disposed in Hide.
        /// </summary>
        private IDisposable missionRewardCountDispose = null;

        [SerializeField]
        private FF_InGame_PartnerViewController _partnerViewController;

        /// <summary>
        /// fishGroggyCameraTime is the Invoke delay after which SetFightingFishGroggyCamera returns
        /// to the fighting camera.
        /// </summary>
        public float fishGroggyCameraFishRemainHpRate = 0f;
        public float fishGroggyCameraTime = 0f;

        [SerializeField]
        private FF_InGameTouch inGameTouch;

        /// <summary>
        /// Durability text colours. Index 0 is for more than 3, index 1 for 1 to 3, and index 2 for
        /// 0.
        /// </summary>
        [SerializeField]
        private Color[] durabilityColor;

        /// <summary>
        /// World camera of the parent canvas, cached in Show. SetReelPress needs it to turn a
        /// screen point into a local point in this rect.
        /// </summary>
        private Camera _targetCamera;
        #endregion

        #region 03.Initialize
        /// <summary>
        /// Runs the internal button, label, sprite and texture setup once, when Unity wakes the
        /// object.
        /// </summary>
        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        /// <summary>
        /// Returns the water-movement effect to the pool if one is still held when this UI is
        /// destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (fishMoveWaterEffect)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, fishMoveWaterEffect);
            }
        }

        private void SetDisposeSafe()
        {
            missionRewardCountDispose.DisposeSafe();
        }

        /// <summary>
        /// The back key may close this page unless the app has locked the back key.
        /// </summary>
        public override bool IsCloseableAsBackKey()
        {
            return !BF_App.Instance.isLockBackKey;
        }

        /// <summary>
        /// Refreshes what the closed page may have changed. Inventory reloads equipment slots and
        /// rod visuals. Partner_Ui re-inits the NPC, brings sky and water back, and resets partner
        /// skills. The predator radar is refreshed after every page.
        /// </summary>
        public override void OnForeground(string closedName)
        {
            base.OnForeground(closedName);

            if (closedName.Equals(ePageUi.Inventory_Ui.ToString()))
            {
                SetAllEquipItemInfo();

                rod.RefreshAll();

                PlayEffectSeaRipple();
            }
            else if (closedName.Equals(ePageUi.Collection_Ui.ToString()))
            {
                PlayEffectSeaRipple();
            }
            else if (closedName.Equals(ePageUi.Shop_Ui.ToString()))
            {
                PlayEffectSeaRipple();
            }
            else if (closedName.Equals(ePageUi.Partner_Ui.ToString()))
            {
                npc.Init(this);

                SetActiveSkyAndWater(true);

                PlayEffectSeaRipple();

                SetPartnerSkillInfo();

                npc.NpcAniPlay(BF_Enum.eNpcAniValue.stand_basic_loop);
            }

            SetPredatorRadar();
        }

        /// <summary>
        /// Stops all sound when the shop or partner page comes over the game.
        /// </summary>
        public override void OnBackground(string foregroundName)
        {
            base.OnBackground(foregroundName);

            if (foregroundName.Equals(ePageUi.Shop_Ui.ToString()))
            {
                StopAllSound();
            }
            else if (foregroundName.Equals(ePageUi.Partner_Ui.ToString()))
            {
                StopAllSound();
            }
        }

        /// <summary>
        /// In a tutorial, the back key pauses only from chapter 2 on, or in chapter 1 when more
        /// chapters follow. Chapter 1 of 1 does nothing. Every tutorial case returns before the
        /// normal handling.
        /// </summary>
        public override void OnBackKey()
        {
            if (TutorialManager.Instance.isTutorial)
            {
                if (TutorialManager.Instance.nowChapterIndex > 1 ||
                    TutorialManager.Instance.nowChapterIndex == 1 && TutorialManager.Instance.nowChapterIndex < TutorialManager.Instance.lastChapterIndex)
                {
                    OnBtnPause();
                }

                return;
            }

            // Ignored while the camera is moving to or from the partner view.
            if (partnerViewStatus == eInGamePartnerViewStatus.Moving_View)
            {
                return;
            }
            else if (partnerViewStatus == eInGamePartnerViewStatus.Partner_View)
            {
                OnBtnReturnAndViewPartner();
            }
            else
            {
                // After Landing the key triggers the enjoy action only when the result popup is in
                // enjoy mode. After Fail it restarts. Landing without enjoy does nothing.
                if (nowStatus == eInGameStatus.Fail || nowStatus == eInGameStatus.Landing)
                {
                    if (nowStatus == eInGameStatus.Landing && popupResult.isEnjoy)
                    {
                        popupResult.OnBtnEnjoy();
                    }
                    else if (nowStatus == eInGameStatus.Fail)
                    {
                        popupResult.GoRestart();
                    }
                }
                else if (nowStatus == eInGameStatus.Cast_ready)
                {
                    OnBtnMenu();
                }
                else if (BF_Singleton<BF_DataManager>.Instance.inGameType != BF_Enum.eInGameType.MasterCup)
                {
                    if (uiButtons_Fishing.activeSelf && Buttons["Button_Pause"].gameObject.activeSelf)
                    {
                        OnBtnPause();
                    }
                }
            }
        }

        #region Subscriber

        /// <summary>
        /// Subscribes to the mission reward count and to device bite-cheat messages, and caches the
        /// canvas camera. Run-away and fever overlays start hidden.
        /// </summary>
        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            var playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
            missionRewardCountDispose = playerViewModel.MissionRewardCount.Subscribe(value =>
                {
                    SetNewMarkMissionRewardCount(value);
                }
            );
            
            runAwayEffectCanvasGroup.gameObject.SetActive(false);
            feverEffect.SetActive(false);

            // TakeUntilDisable ends this subscription when this component is disabled, so no
            // second Show stacks a duplicate handler after a disable.
            MessageBroker.Default.Receive<Popup_DeviceBiteCheat.BiteCheatMessage>()
                .TakeUntilDisable(this)
                .Subscribe(OnMessageBiteCheat);

            _targetCamera = GetComponentInParent<Canvas>().worldCamera;
        }

        /// <summary>
        /// Undoes Show and InitSetting: it disposes the mission subscription, unregisters the
        /// SelectItemMessage handler and releases the NPC character.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            SetDisposeSafe();
            GameMessenger.Instance.Unregister(this);

            npc.ReleaseCharacter();
        }
        #endregion

        /// <summary>
        /// The mission badge is shown only when at least one reward is waiting.
        /// </summary>
        private void SetNewMarkMissionRewardCount(int _missionRewardCount)
        {
            newMarkMission.SetActive(0 < _missionRewardCount);
        }

        private void SetActiveSkyAndWater(bool _isActive)
        {
            SkyManager.Instance.SetActive(_isActive);

            waterRenderer.gameObject.SetActive(_isActive);
        }

        /// <summary>
        /// One-time scene setup, which must run before Init or SetStatus. It registers the
        /// item-selection message, stores scene objects, looks up named objects only while their
        /// fields are unset, sizes the tension arrays and fills the stage and partner labels. It
        /// also picks button visibility by game type and tutorial chapter.
        /// </summary>
        public void InitSetting(Renderer _waterRenderer, WaterSplashOnCamera _waterSplashOnCamera, 
                                Transform _boat, FF_Rod _rod, FF_NPC _npc, FF_InGameRetryFishContainer _retryFishContainer, 
                                Transform _brakeArrow, FishMoveDatumPoint _fishMoveDatumPoint,
                                int _testFishIndex, 
                                float _testFishScale, 
                                float _feverTouchTime)
        {
            GameMessenger.Instance.Register<SelectItemMessage>(this, msg =>
            {
                SetPopupSelectedItemInfo();
            });
            
            transform.localPosition = Vector3.zero;

            waterRenderer = _waterRenderer;
            waterSplashOnCamera = _waterSplashOnCamera;
            boat = _boat;
            rod = _rod;
            rod.Init(this);
            npc = _npc;
            npc.Init(this);
            retryFishContainer.Init(this);

            tbStage = BF_Singleton<BF_DataManager>.Instance.playerData.GetTbStage();

            brakeArrow = _brakeArrow;
            SetActiveBrakeArrow(false);

            fishMoveDatumPoint = _fishMoveDatumPoint;

            feverTouchTime = _feverTouchTime;

            // Two WaveSpeed vectors for the water shader: a calm one and a much faster one for the
            // run-away.
            initWaterWaveSpeed = new Vector4(0f, -3f, 0f, -15f);
            runAwayWaterWaveSpeed = new Vector4(0f, 200f, 0f, 200f);

            BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.TopView, false, 1.5f);
            
            // originFishParent is looked up while fishParent is still unset; Cast_ready later
            // copies it into fishParent.
            if(fishParent == null)
            {
                originFishParent = GameObject.Find("fishParent").transform;
            }

            if (predatorParent == null)
            {
                predatorParent = GameObject.Find("predatorParent").transform; 
            }

            if(CameraFightingTarget == null)
            {
                CameraFightingTarget = GameObject.Find("CameraFightingTarget").transform;
            }

            if(landingLine == null)
            {
                landingLine = GameObject.Find("LandingLine").GetComponent<LineRenderer>();
                landingLine.enabled = false;
            }

            if(cameraPosForFishLimitX == null)
            {
                cameraPosForFishLimitX = GameObject.Find("CameraPosForFishLimitX").transform;
            }
           
            // The array length equals the table's line count; SetMovingTensionDamageLine writes
            // into it by index.
            int count = TableData.Instance.GetTbTensionDamageLineCount();
            tensionDamageLinePosionRate = new float[count];

            // The panel is turned on only long enough for ForceRebuildLayoutImmediate to size its
            // parent to the new stage name, then hidden until Cast_ready.
            uiPlaceInfo.SetActive(true);
            Labels["place_text"].text = tbStage.GetName();
            var parentObj = Labels["place_text"].transform.parent as RectTransform;
            LayoutRebuilder.ForceRebuildLayoutImmediate(parentObj);
            uiPlaceInfo.SetActive(false);

            PartnerDesc nowLeaderPartner = GameIoc.PartnerViewModel.GetSelectedPartner();
            uiPartnerInfo.SetActive(false);
            // Level text comes from a localized format string. An empty nickname falls back to the
            // localized name "PartnerName_<index>".
            string format = BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_Lv_X", eTextCategory.OnlyEn);
            Labels["level_label"].text = string.Format(format, nowLeaderPartner.Level);
            string nickName = nowLeaderPartner.NickName;
            if (string.IsNullOrEmpty(nickName))
            {
                nickName = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("PartnerName_{0}", nowLeaderPartner.PartnerIndex), eTextCategory.Partner);
            }
            Labels["name_label"].text = nickName;

            uiStartInfo.SetActive(false);

            // Every session starts with auto-play off; the Stop Auto button and the auto reel
            // logic read this flag.
            BF_Singleton<BF_DataManager>.Instance.SetAutoPlay(false);
            
            partnerInfo.Init(this);
            
            // 33 slots, matching the loop in InitTotalPlayerAbility.
            totalPlayerAbility = new float[33];

            barInfoObj.SetActive(true);

            SkyManager.Instance.SetSkyForInGame();

            // Mission, stage mission, pause and radar setting buttons exist only in Stage mode.
            var isStageInGame = BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Stage;
            Buttons["Button_mission"].gameObject.SetActive(isStageInGame);
            Buttons["Button_stageMissionInfo"].gameObject.SetActive(isStageInGame);
            Buttons["Button_Pause"].gameObject.SetActive(isStageInGame);
            Buttons["Button_radarSetting"].gameObject.SetActive(isStageInGame);

            partnerInfo.SetActive(!TutorialManager.Instance.isTutorial);
            // The tutorial uses the same chapter rule as OnBackKey to turn the pause button back
            // on.
            if (TutorialManager.Instance.isTutorial)
            {
                if (TutorialManager.Instance.nowChapterIndex > 1 ||
                    TutorialManager.Instance.nowChapterIndex == 1 && TutorialManager.Instance.nowChapterIndex < TutorialManager.Instance.lastChapterIndex)
                {
                    Buttons["Button_Pause"].gameObject.SetActive(true);
                }
            }

            masterCupInfo.Init(this);

            TutorialManager.Instance.SetInGame(this);

            tutorialInfo.SetActive(false);

            highComboEffect.SetActive(false, true);
        }

        /// <summary>
        /// Flips the item panel flag kept in the data manager, plays the open or close slide sound,
        /// then animates the panel to match.
        /// </summary>
        public void OnBtnItemInfoOpenClose()
        {
            BF_Singleton<BF_DataManager>.Instance.isItemInfoOpen = !BF_Singleton<BF_DataManager>.Instance.isItemInfoOpen;
            if (BF_Singleton<BF_DataManager>.Instance.isItemInfoOpen)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Slide_Open);
            }
            else
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Slide_Close);
            }
            SetAniPlayItemInfo();
        }

        /// <summary>
        /// Slides the panel to local x 0 when open or -215 when closed over 0.5 seconds; the arrow
        /// flips only after the tween finishes.
        /// </summary>
        private void SetAniPlayItemInfo()
        {
            if (BF_Singleton<BF_DataManager>.Instance.isItemInfoOpen)
            {
                equipItemObjTrans.DOLocalMoveX(0, 0.5f).OnComplete(OnCompleteEquipItemMenuAni);
            }
            else
            {
                equipItemObjTrans.DOLocalMoveX(-215, 0.5f).OnComplete(OnCompleteEquipItemMenuAni);
            }
        }

        /// <summary>
        /// The arrow points one way (0°) when open and is turned 180° when closed.
        /// </summary>
        private void OnCompleteEquipItemMenuAni()
        {
            if (BF_Singleton<BF_DataManager>.Instance.isItemInfoOpen)
            {
                Sprites["Image_equipItemMenuArrow"].transform.localEulerAngles = Vector3.zero;
            }
            else
            {
                Sprites["Image_equipItemMenuArrow"].transform.localEulerAngles = new Vector3(0, 0, 180f);
            }
        }

        /// <summary>
        /// First resets all eight slots to default icon, rarity-0 background and empty durability
        /// text. Then it overwrites the slot of each equipped item, keyed by its item type, and
        /// sets the set-bonus badges of the first four types. Slots without an equipped item keep
        /// the defaults.
        /// </summary>
        public void SetAllEquipItemInfo()
        {
            // Slot i shows item type i + 1, so slot 0 is type 1 and slot 7 is type 8.
            for (int i = 0; i < 8; ++i)
            {
                _equipIcons[i].spriteName = ResourceHelper.DefaultEquipIconSpriteName((BF_Enum.eItemType)( 1 + i ));
            }

            for (int i = 0; i < _equipBgs.Length; ++i)
            {
                _equipBgs[i].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, 0);
            }

            for (int i = 0; i < 8; ++i)
            {
                Labels["Text_Durability_" + (i + 1)].text = string.Empty;
            }

            // Each item's itemType picks both the array slot (type - 1) and the dictionary keys,
            // e.g. type 3 uses _equipIcons[2] and "IconBg_3".
            for (int i = 0; i < equipItemList.Count; ++i)
            {
                ItemInfo equipItem = equipItemList[i];

                Textures["IconBg_" + equipItem.itemType].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, equipItem.itemRarity);

                _equipIcons[equipItem.itemType - 1].spriteName = ResourceHelper.ItemSpriteName(equipItem.itemType, equipItem.itemIndex);
                Textures["IconFrame_" + equipItem.itemType].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, equipItem.itemRarity);
                
                // Colour choice: durability 0 gives durabilityColor[2], 1 to 3 gives [1], and
                // anything higher gives [0]; durability 2 is drawn in [1].
                var value = string.Empty;
                if (equipItem.durability == 0) value = durabilityColor[2].ToRGBHex();
                else if (equipItem.durability <= 3) value = durabilityColor[1].ToRGBHex();
                else value = durabilityColor[0].ToRGBHex();

                // Rod, reel, line and lure show durability as current/max. Every other type shows
                // a count as "x" followed by the number. Types with maxDurability 0 show no text
                // at all.
                if (equipItem.itemType == (int)BF_Enum.eItemType.Rod || equipItem.itemType == (int)BF_Enum.eItemType.Reel ||
                    equipItem.itemType == (int)BF_Enum.eItemType.Line || equipItem.itemType == (int)BF_Enum.eItemType.Lure)
                {                    
                    // Only rod and reel show a reinforce badge, as "+N" when N is above 0; at 0
                    // the badge is hidden and the text is empty.
                    if (equipItem.itemType == (int)BF_Enum.eItemType.Rod || equipItem.itemType == (int)BF_Enum.eItemType.Reel)
                    {
                        Sprites["Reinforce_bg_" + equipItem.itemType].gameObject.SetActive(0 < equipItem.reinforceCount);

                        var reinforceCountInfo = string.Empty;
                        if (0 < equipItem.reinforceCount)
                        {
                            reinforceCountInfo = string.Format("+{0}", equipItem.reinforceCount);
                        }
                        Labels["Text_Reinforce_" + equipItem.itemType].text = reinforceCountInfo;
                    }

                    // Current/max form: durability 5 of 20 gives "<color=…>5</color>/20".
                    if (0 < equipItem.maxDurability)
                    {
                        Labels["Text_Durability_" + equipItem.itemType].text = string.Format("<color={0}>{1}</color>/{2}", value, equipItem.durability, equipItem.maxDurability);
                    }
                }
                else
                {
                    if (0 < equipItem.maxDurability)
                    {
                        // Count form: 3 left gives "x<color=…>3</color>".
                        Labels["Text_Durability_" + equipItem.itemType].text = string.Format("x<color={0}>{1}</color>", value, equipItem.durability);
                    }
                }
            }            

            // Set-bonus badges are checked for item types 1 to 4 only.
            var isItemSet = false;
            for (int i = 0; i < 4; ++i)
            {
                isItemSet = BF_Singleton<BF_DataManager>.Instance.itemData.CheckEquipItemSet((BF_Enum.eItemType)(i + 1));
                Sprites["Image_SetBg_" + (i + 1)].gameObject.SetActive(isItemSet);
            }
        }

        /// <summary>
        /// Adds up the repair price for each equipped type below Material that is under full
        /// durability: missing points, measured against the table's Durability, times
        /// DurabilityRepair. With table durability 20, current 15 and repair 10, that type adds 50.
        /// A positive total opens the confirm popup; otherwise a "can't repair" message opens.
        /// </summary>
        public void OnBtnRepairAll()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            var priceTotal = 0;
            // The loop covers every item type from 1 up to, but not including, Material.
            for (int i = 1; i < (int)BF_Enum.eItemType.Material; ++i)
            {
                // Find returns null when that type has nothing equipped, and such types add
                // nothing.
                ItemInfo equipItem = equipItemList.Find(x => x.itemType == i);
                if (equipItem != null && equipItem.durability < equipItem.maxDurability)
                {
                    var tbEquipItem = TableData.Instance.GetItem(equipItem.itemIndex);
                    priceTotal += (tbEquipItem.Durability - equipItem.durability) * tbEquipItem.DurabilityRepair;
                }
            }

            if (0 < priceTotal)
            {
                // The popup gets the list and total; DidCallBack_RepairAll runs only when the
                // player confirms.
                Parameters param = FlowNavigationHelper.SpawnParam();
                param["equip_item_list"] = equipItemList;
                param["price"] = priceTotal;
                param["did_ok"] = new Action(DidCallBack_RepairAll);
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemRepairAll, param);                
            }
            else
            {
                var msg = BF_Singleton<BF_Localization>.Instance.GetText("InGame_Popup_RepairAll_Impossible", eTextCategory.InGame);
                BF_PopupManager.Open(ePopupType.ButtonType1, msg);
            }
        }

        /// <summary>
        /// After confirmation, passes each type's equipped item from Find to the inventory view
        /// model for repair, redraws the slots and shows the repair message.
        /// </summary>
        private void DidCallBack_RepairAll()
        {
            for(int i = 1; i < (int)BF_Enum.eItemType.Material; ++i)
            {
                ItemInfo equipItem = equipItemList.Find(x => x.itemType == i);
                
                GameIoc.InventoryViewModel.SetRepairItem(equipItem);
            }

            SetAllEquipItemInfo();

            var msg = BF_Singleton<BF_Localization>.Instance.GetText("Common_Repair", eTextCategory.Common);
            BF_PopupManager.Open(ePopupType.ButtonType0, msg);
        }

        /// <summary>
        /// An empty slot opens the inventory on that type's tab (type - 1), or tab 4 for capsule
        /// items. A filled slot stores the type and opens its item info, with the tab capped at 4,
        /// so type 6 gives 5, which becomes 4.
        /// </summary>
        public void OnBtnEquipItem(int _itemType)
        {
            ItemInfo equipItem = equipItemList.Find(x => x.itemType == _itemType);

            if (equipItem == null)
            {
                BF_Singleton<BF_DataManager>.Instance.selectInventoryListType = _itemType - 1;
                if (ItemData.IsCapsuleItem(_itemType))
                {
                    BF_Singleton<BF_DataManager>.Instance.selectInventoryListType = 4;
                }
                OpenPopupInventory();
            }
            else
            {
                BF_Singleton<BF_DataManager>.Instance.reserveOpenEquipItemInfoType = _itemType;

                BF_Singleton<BF_DataManager>.Instance.selectInventoryListType = _itemType - 1;
                if (4 <= BF_Singleton<BF_DataManager>.Instance.selectInventoryListType)
                {
                    BF_Singleton<BF_DataManager>.Instance.selectInventoryListType = 4;
                }

                OpenPopupItemInfo();
            }
        }


        /// <summary>
        /// Shows the info popup for the equipped item of reserveOpenEquipItemInfoType; if nothing
        /// of that type is equipped, nothing opens.
        /// </summary>
        public void OpenPopupItemInfo() 
        {
            ItemInfo myEquipItemInfo = GameIoc.InventoryViewModel.GetEquipItemByType(BF_Singleton<BF_DataManager>.Instance.reserveOpenEquipItemInfoType);

            if (myEquipItemInfo != null)
            {
                var pop = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
                pop.Open(this, myEquipItemInfo, eCommonItemInfo_ButtonType.InGame);
            }
        }

        /// <summary>
        /// Target of the SelectItemMessage handler registered in InitSetting, so choosing an item
        /// reopens its info popup.
        /// </summary>
        public void SetPopupSelectedItemInfo()
        {
            OpenPopupItemInfo();
        }

        /// <summary>
        /// Requests shop data first; the currency shop opens on the hook tab only if the request
        /// succeeds, and ResetTopInfoMode runs when it is closed with ok.
        /// </summary>
        public void OpenPopupHookShop()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["shop_type"] = Data.ShopType.Currency;
            param["tab_type"] = eCurrencyShopListType.Hook;
            param["did_ok"] = new Action(ResetTopInfoMode);
            StartCoroutine(RequestShopInfo(param));
        }

        /// <summary>
        /// Stops all sound before opening the inventory; ResetTopInfoMode runs on its ok.
        /// </summary>
        public void OpenPopupInventory()
        {
            StopAllSound();

            Parameters param = FlowNavigationHelper.SpawnParam();
            param["did_ok"] = new Action(ResetTopInfoMode);
            FlowNavigationHelper.PushPage(ePageUi.Inventory_Ui, param);
        }

        /// <summary>
        /// Loads the damage lines for the given perfect-tension count and stores each PositionRate
        /// percent as a fraction, so 75 becomes 0.75. Only as many entries as the table returns are
        /// written; the rest keep earlier values.
        /// </summary>
        public void SetMovingTensionDamageLine(int _perfectTensionCount) 
        {
            float parentHeight = tensionBar.tensionBar.rectTransform.sizeDelta.y;
            float tensionDamagePosition = 0;

            List<Data.tb_TensionDamage> _tbTensionLineDamage = TableData.Instance.GetTbTensionDamageList(_perfectTensionCount);

            for (int i = 0; i < _tbTensionLineDamage.Count; ++i)
            {
                tensionDamagePosition = _tbTensionLineDamage[i].PositionRate;

                tensionDamageLinePosionRate[i] = tensionDamagePosition / 100;
            }
        }

        /// <summary>
        /// Scans from the highest line down and returns index + 1 of the first line at or below
        /// tension / MAX_TENSION, or 0 if none. With rates [0.3, 0.6, 0.9], MAX 100 and tension 70,
        /// the ratio is 0.7, 0.9 is skipped, and 0.6 matches, so it returns 2.
        /// </summary>
        public int GetNextTensionDamageArr(float _nowTension)
        {
            int _nextArr = 0;
            for (int i = tensionDamageLinePosionRate.Length - 1; i > -1; --i)
            {
                if (tensionDamageLinePosionRate[i] <= (_nowTension / BF_App.Instance.GetGlobal(BF_Enum.eGlobal.MAX_TENSION)))
                {
                    _nextArr = i + 1;
                    break;
                }
            }

            return _nextArr;
        }

        /// <summary>
        /// Showing the arrow also moves it to a fixed world point, so every DOMove flight starts
        /// from the same place.
        /// </summary>
        public void SetActiveBrakeArrow(bool _active)
        {
            brakeArrow.gameObject.SetActive(_active);

            if (_active)
            {
                brakeArrow.position = new Vector3(1.827f, 2.243f, 2.468f);
            }

        }

        /// <summary>
        /// Renderer.material gives this renderer its own material instance, so the wave speed
        /// change touches only this water object.
        /// </summary>
        private void SetRunAwayWater(bool _isRunAway)
        {
            if (_isRunAway)
            {
                waterRenderer.material.SetVector("WaveSpeed", runAwayWaterWaveSpeed);
            }
            else
            {
                waterRenderer.material.SetVector("WaveSpeed", initWaterWaveSpeed);
            }
        }

        /// <summary>
        /// Resets every bar, notice and fish data helper with this UI as owner. It sets the phase,
        /// clears any fighting event, and releases the reel. isRetrySameFish is cleared only for a
        /// fresh Fishing_Prepare_Delay start, so a Restart keeps the value it set.
        /// </summary>
        public void Init(eInGameStatus _status)
        {
            whiteFadeEffect.SetActive(false);

            castingDistanceInfo.SetActive(false);
            popupResult.Init(this);
            castBar.Init(this);
            BiteTimeBar.Init(this);
            tensionBar.Init(this);
            feverActiveBar.Init(this);
            brakeBar.Init(this);

            SetStatus(_status);

            SetFightingEvent(eFightingEvent.None);

            noticeCastResult.Init();
            noticeBrakeResult.Init(this);
            noticeStrike.Init(this);
            noticePredator.Init(this);
            noticeFeverTime.Init(this);
            noticeFeverResult.Init(this);

            fishInfo.Init(this);
            BF_Singleton<BF_DataManager>.Instance.fishEventData.Init(this);
            BF_Singleton<BF_DataManager>.Instance.fishStatusData.Init(this);

            SetReelPress(false);
            if (_status == eInGameStatus.Fishing_Prepare_Delay)
            {
                isRetrySameFish = false;
            }
        }

        /// <summary>
        /// After a failure the camera move is animated over 0.5 seconds; otherwise it snaps. The
        /// flags are set before Init so Cast_ready can delay the ready buttons after a failed
        /// round.
        /// </summary>
        public void Restart(eInGameStatus _status, bool _fromFail, bool _isRetrySameFish)
        {
            if (_fromFail)
            {
                BF_Camera.Instance.CameraControllerMotos(4, true, 0.5f);
            }
            else
            {
                BF_Camera.Instance.CameraControllerMotos(4, false);
            }

            isFromResult = true;
            isFromResultFail = _fromFail;
            isRetrySameFish = _isRetrySameFish;

            Init(_status);
        }

        /// <summary>
        /// Hides every bar and enters Cast_ready. If the round was reached from the in-game popup
        /// menu, the menu reopens at once and the flag is cleared so it happens only once.
        /// </summary>
        public void StartCastReady()
        {
            isFromResult = false;
            BF_Camera.Instance.CameraControllerMotos(4, false);
            castBar.SetActive(false);
            BiteTimeBar.SetActive(false);
            feverActiveBar.SetActive(false);
            tensionBar.SetActive(false, true);
            brakeBar.SetActive(false);
            SetWarningEffect(false);
            Init(eInGameStatus.Cast_ready);

            if (BF_Singleton<BF_DataManager>.Instance.isFromInGamePopupMenu)
            {
                BF_Singleton<BF_DataManager>.Instance.isFromInGamePopupMenu = false;

                CallBackPopupMenu();
            }
            
            partnerViewStatus = eInGamePartnerViewStatus.Cast_Ready;
        }

        /// <summary>
        /// Also called by name through Invoke, for the delayed showing after a failed restart.
        /// </summary>
        private void SetActiveReadyButtons()
        {
            uiButtons_Ready.SetActive(true);

            masterCupRankingInfo.Init();
        }

        
        /// <summary>
        /// Stores the new phase and runs that phase's setup. After the switch it tells the NPC and
        /// rod, gives auto-play a chance to act, and releases the reel. Many cases start a
        /// SetInvoke timer whose coroutine calls SetStatus with the next phase.
        /// </summary>
        public void SetStatus(eInGameStatus _status)
        {
            nowStatus = _status;
            switch (_status)
            {
                case eInGameStatus.None:
                    break;
                // Start of the intro chain. Timers lead to Sunglasses_Give (1 s), Sunglasses (1.2
                // s), Sunglasses_Info (1 s), Hifive (1.3 s), Hifive_1 (0.8 s), Hifive_2 (0.5 s),
                // Hifive_3 (1.5 s) and Hifive_end (0.8 s). Hifive_end arrives about 8.1 seconds
                // after this case.
                case eInGameStatus.Fishing_Prepare_Delay:
                    PlayEffectSeaRipple();
                    BF_Singleton<BF_Sound>.Instance.PlayBgm(BF_Enum.eSound.BGM_Enter);

                    BF_UiManager.Instance.topInfo.SetActive(false);
                    uiButtons_Ready.SetActive(false);

                    fxReadyButtons.Init(this);
                    fxReadyButtons.SetActive(false);
                    _partnerViewController.gameObject.SetActive(false);

                    uiButton_Reel.SetActive(false);

                    SetViewActiveFishingButtons(false);

                    castBar.SetActive(false);
                    BiteTimeBar.SetActive(false);
                    feverActiveBar.SetActive(false);
                    tensionBar.SetActive(false, true);
                    brakeBar.SetActive(false);

                    SetWarningEffect(false);

                    landingLine.enabled = false;

                    // Any earlier reference is cleared, then a new pooled pair is spawned and
                    // attached to the rod's "R_Hand_Dummy" with zeroed local position, rotation
                    // and unit scale.
                    if (sunGlasses)
                    {
                        sunGlasses = null;
                    }

                    sunGlasses = BF_PoolManager.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PlayerAccessories, "SunGlasses", true);
                    sunGlasses.SetParent(BF_Util.FindObject(rod.gameObject, "R_Hand_Dummy").transform);
                    sunGlasses.localPosition = Vector3.zero;
                    sunGlasses.localEulerAngles = Vector3.zero;
                    sunGlasses.localScale = Vector3.one;

                    SetInvoke(eCoroutineType.InvokeFishingPrepareDelay, 1f);
                    break;

                case eInGameStatus.Fishing_Sunglasses_Give:
                    // The hand-over voice clip name is built from the selected partner's index.
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Give_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);

                    SetInvoke(eCoroutineType.InvokeFishing_Sunglasses_Give, 1.2f);
                    break;
                case eInGameStatus.Fishing_Sunglasses:
                    SetInvoke(eCoroutineType.InvokeFishing_Sunglasses, 1f);
                    break;

                case eInGameStatus.Fishing_Sunglasses_Info:
                    uiPartnerInfo.SetActive(true);
                    uiStartInfo.SetActive(true);
                    SetInvoke(eCoroutineType.InvokeFishing_Sunglasses_Info, 1.3f);
                    break;

                // The sunglasses go back to the pool here, before the high-five camera steps.
                case eInGameStatus.Fishing_Hifive:
                    BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PlayerAccessories, sunGlasses);
                    SetInvoke(eCoroutineType.InvokeFishingHiFive_1, 0.8f);
                    break;
                case eInGameStatus.Fishing_Hifive_1:
                    uiPartnerInfo.SetActive(false);
                    BF_Camera.Instance.CameraControllerMotos(1, true, 0.5f);
                    SetInvoke(eCoroutineType.InvokeFishingHiFive_2, 0.5f);
                    break;

                case eInGameStatus.Fishing_Hifive_2:
                    BF_Camera.Instance.CameraControllerMotos(2, true, 1.5f);                
                    SetInvoke(eCoroutineType.InvokeFishingHiFive_3, 1.5f);
                    break;

                case eInGameStatus.Fishing_Hifive_3:
                    BF_Camera.Instance.CameraControllerMotos(3, true, 0.8f);
                    SetInvoke(eCoroutineType.InvokeFishingHiFive_end, 0.8f);
                    break;
                // The chain ends here with no timer; the ready-button effect takes over.
                case eInGameStatus.Fishing_Hifive_end:
                    BF_Camera.Instance.CameraControllerMotos(4, true, 0.8f);
                    fxReadyButtons.SetActive(true);
                    break;

                // Full reset for a new cast: ambient sound, equipment, boat, camera, effects,
                // leftover fish, hook cost, partner skills, mission and radar info. It ends with
                // either an unlock guide popup or CheckReady.
                case eInGameStatus.Cast_ready:                    
                    landingLine.enabled = false;

                    InitAutoPlayControl();

                    PlayEffectSeaRipple();

                    if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Stage)
                    {
                        uiPlaceInfo.SetActive(true);
                        retryCount = BF_Singleton<BF_DataManager>.Instance.playerData.GetRetryCount(tbStage.Index);
                    }
                    else
                    {
                        retryCount = 0;
                    }
                    
                    // Equipment is re-read before SetAllEquipItemInfo, because that method and the
                    // repair buttons use this list.
                    equipItemList = GameIoc.InventoryViewModel.GetEquipItemList();
                    SetAllEquipItemInfo();

                    uiStartInfo.SetActive(false);

                    InitBoatRotation();
                    SetActiveMoveWaterEffect(false);
                    shakePlusDistance = 1f;
                    shakePlusDistanceTime = 0f;

                    BF_Camera.Instance.InitFightingFov();
                    BF_Camera.Instance.SetInitCamera();

                    InitFightingCameraTargetPosition();

                    SetViewActiveFishingButtons(false);

                    SetWarningEffect(false);
                    SetFishDieNoti(false);
                    partnerNoticeSmall = null;
                    highComboEffect.SetActive(false, true);
                    BF_UiManager.Instance.topInfo.SetActive(true);
                    
                    // After a failed round the ready buttons appear one second late; otherwise at
                    // once.
                    if (isFromResult && isFromResultFail)
                    {
                        Invoke("SetActiveReadyButtons", 1f);
                    }
                    else
                    {
                        SetActiveReadyButtons();
                    }
                    fxReadyButtons.SetActive(false);

                    // The start button's alpha is set back to 1, adding a CanvasGroup if none
                    // exists.
                    Buttons["Button_Start"].gameObject.AddOrGetComponent<CanvasGroup>().alpha = 1;

                    // The hook cost shown is the stage's CostHook. In MasterCup it is replaced by
                    // the cup's CostCount when the cup is paid with the KEYCODE cost item. The
                    // panel's visibility still depends on the stage's CostHook being above 0.
                    int costHook = tbStage.CostHook;
                    if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
                    {
                        var masterCupViewModel = GameIoc.ViewModel.GetInstance<MasterCupViewModel>();
                        MasterCupScheduleDesc masterCupDesc = masterCupViewModel.GetNowMasterCupDesc();
                        var tbMasterCup = TableData.Instance.GetMastercup(masterCupDesc.MasterCups.MasterCupIndex);
                        if (tbMasterCup.CostIndex == Data.CostItemIndex.KEYCODE.ToInt32())
                        {
                            costHook = tbMasterCup.CostCount;
                        }
                    }

                    Labels["Text_needHookCount"].text = costHook.ToString();
                    uiNeedHookInfo.SetActive(0 < tbStage.CostHook);

                    _partnerViewController.gameObject.SetActive(false);
                    uiButton_Reel.SetActive(true);

                    // DestroyImmediate removes the FF_Fish component now rather than at frame end,
                    // so the next AddOrGetComponent on a reused pooled object does not find it.
                    // The transform then goes back to the pool.
                    if (fish != null)
                    {
                        fish.SetDestroyTouchComponents();
                        DestroyImmediate(fish);
                        BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Fish, fishTransform);             
                        fish = null;
                        fishTransform = null;
                    }

                    if (predatorFish != null)
                    {
                        predatorFish.SetDestroyTouchComponents();
                        DestroyImmediate(predatorFish);
                        BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Fish, predatorFishTransform);
                        predatorFish = null;
                        predatorFishTransform = null;
                    }

                    // A predator round may have switched fishParent; it is restored here and its
                    // rotation cleared from the Biting tilt.
                    fishParent = originFishParent;
                    fishParent.localEulerAngles = Vector3.zero;

                    SetPartnerSkillInfo();

                    SetBtnStageMissionInfo();

                    SetPredatorRadar();
                    DespawnInGamePartnerNotice();

                    // Radar settings can be changed only on a stage's first attempt.
                    if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Stage)
                    {
                        Buttons["Button_radarSetting"].gameObject.SetActive(retryCount == 0);
                    }

                    if (0 < retryCount)
                    {
                        var nowLeaderPartner = GameIoc.PartnerViewModel.GetSelectedPartner();
                        var msg = BF_Singleton<BF_Localization>.Instance.GetText("InGame_PartnerNotice_Retry_Check_" + nowLeaderPartner.PartnerIndex, eTextCategory.InGame);
                        SetPartnerNotice(partnerRadarNoticeParent, msg, 0, 0f);
                    }

                    // A pending unlock guide is shown first, and CheckReady runs when it is
                    // dismissed; otherwise CheckReady runs at once.
                    if (0 < BF_Singleton<BF_DataManager>.Instance.unlockContentsType)
                    {
                        Parameters param = FlowNavigationHelper.SpawnParam();
                        param["did_ok"] = new Action(CheckReady);
                        FlowNavigationHelper.PushPopup(ePopupUi.Popup_ContentsOpenGuide, param);
                    }
                    else
                    {
                        CheckReady();
                    }
                    break;

                // Casting starts: the entry music stops, the pin sound plays, ready UI and top
                // info are hidden, and the fishing buttons appear, with Stop Auto only under
                // auto-play.
                case eInGameStatus.Cast_pinMove:
                    DespawnInGamePartnerNotice();
                    BF_Singleton<BF_Sound>.Instance.StopBgm(BF_Enum.eSound.BGM_Enter);
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pin_Cast);

                    BF_UiManager.Instance.topInfo.SetActive(false);
                    uiPlaceInfo.SetActive(false);
                    uiButtons_Ready.SetActive(false);
                    SetViewActiveFishingButtons(true);
                    Buttons["Button_StopAuto"].gameObject.SetActive(BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay());
                    SetViewPartnerActiveSkill(false, true);
                    break;
                case eInGameStatus.Casting:
                    BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_UI_Pin_Cast);
                    break;

                // A device bite-cheat result already stored the fish data, so the flag is cleared
                // and the bite timer starts at once. Connected tutorial play uses the stage's
                // first fish and no predator. Other connected play asks the server, and
                // CallBackServerBiteFishInfo starts the timer. Offline, only the tutorial
                // condition check runs.
                case eInGameStatus.Bite_ready:
                    if (isDeviceCheat == false)
                    {
                        if (BF_App.Instance.IsConnectServer())
                        {
                            if (TutorialManager.Instance.isTutorial)
                            {
                                BF_Singleton<BF_DataManager>.Instance.fishData.serverBait_FishIndex = tbStage.FishIndex[0];
                                BF_Singleton<BF_DataManager>.Instance.fishData.IsReservePredator = false;
                                StartBiteTimeBar();
                            }
                            else
                            {
                                PredatorRadarData refRadarData = BF_Singleton<BF_DataManager>.Instance.playerData.GetPredatorRadar(tbStage.Index);
                                // Radar data becomes request fields: active as 0 or 1, the radar
                                // type as an int, and the cost type stored for that radar type.
                                int refRadarActive = refRadarData.active ? 1 : 0;
                                int refRadarType = (int)refRadarData.radarType;
                                int refRadarCostType = (int)refRadarData.radarCostType[refRadarType];

                                DorteTor.Service.BitingFishService req = DorteTor.Service.BitingFishService.Spawn();
                                req.Context.ig_type = (int)BF_Singleton<BF_DataManager>.Instance.inGameType;
                                req.Context.stage_idx = tbStage.Index;
                                req.Context.radar_use = refRadarActive;
                                req.Context.radar_type = refRadarType;
                                req.Context.cost_type = refRadarCostType;

                                if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
                                {
                                    req.Context.mts_idx = GameIoc.MasterCupViewModel.GetNowMasterCupDesc().Idx;
                                }

                                // NOT_RUNNING_MTS errors are handled with a route back to the
                                // master cup UI; other errors use the default handler.
                                req.Request().OnSuccess(res =>
                                {
                                    CallBackServerBiteFishInfo(res,
                                        res.code, res.player, res.biteFish, res.coupon_item, res.retry_info, res.predator_rate, res.server_time);
                                }).OnError(res =>
                                {
                                    if(res.code == (int)eProtocol.NOT_RUNNING_MTS)
                                    {
                                        DorteTor.NetworkService.DefaultErrorHandler(res, masterCupRankingInfo.GoMasterCupUi);
                                    }
                                    else
                                    {
                                        DorteTor.NetworkService.DefaultErrorHandler(res);
                                    }
                                });
                            }
                        }
                        
                        TutorialManager.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_CompleteCasting);
                    }
                    else
                    {
                        isDeviceCheat = false;

                        StartBiteTimeBar();
                    }
                    break;

                // The fish strikes: a shake and vibration play, the lure splash returns to the
                // pool, a world-space water effect is spawned, and the fish is spawned and set up.
                // The brake buff is reset to Miss.
                case eInGameStatus.Bite_action:
                    BF_Camera.Instance.SetImpactShake(0.6f);
                    BiteTimeBar.SetActive(false);
                    BF_Vibration.Biting();
                    castingDistanceInfo.SetActive(false);
                    BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, LurePlop);

                    SetViewActiveFishingButtons(false);

                    fishMoveWaterEffect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Water_Move", true);
                    fishMoveWaterEffect.parent = null;

                    SetActiveMoveWaterEffect(true);

                    // Offline play keeps the fishId already held.
                    if (BF_App.Instance.IsConnectServer())
                    {
                        fishId = BF_Singleton<BF_DataManager>.Instance.fishData.serverBait_FishIndex;
                    }

                    BF_Singleton<BF_DataManager>.Instance.fishData.SetTbFish(fishId);
                    fishTransform = BF_PoolManager.Instance.SpawnFish(fishId, true);
                    fishTransform.parent = null;
                    // AddOrGetComponent gives the pooled object a fresh FF_Fish here, because the
                    // previous one was destroyed at Cast_ready.
                    fish = fishTransform.gameObject.AddOrGetComponent<FF_Fish>();
                    fish.Init(this, false);
                    fish.SetStatus(nowStatus);

                    brakeResultBuffTime = 0f;
                    isBrakeResultBuff = false;
                    BF_Singleton<BF_DataManager>.Instance.fishData.SetBrakeValue(eBrakeResult.Miss);

                    tensionBar.InitFever();
                    break;
                // Frames the fish with a camera anchored on fishParent, using scale-based distance
                // and offset, and tilts fishParent 7° over 0.5 seconds. After 0.5 seconds the
                // strike notice appears in slow motion. The auto-skill timer and ability snapshot
                // are prepared here because the fish table exists from this point.
                case eInGameStatus.Biting:
                    if (fish.tbFish.IsBoss())
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.Jingle_Bite_Boss);
                    }
                    else
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.Jingle_Bite);
                    }

                    float cameraParentScale = fish.GetFishScale();

                    // A fish of scale 1.8 gives distance 4 and offset x 0.66.
                    float cameraDistance = GetCameraDistanceForBiteFish(cameraParentScale);
                    Vector3 cameraPos = GetCameraOffSetForFish(cameraParentScale);

                    BF_Camera.Instance.SetCameraControllerAnchorOffset((int)eCameraAni.TopView_2, cameraPos);
                    BF_Camera.Instance.SetCameraControllerAnchor((int)eCameraAni.TopView_2, fishParent);
                    BF_Camera.Instance.SetDistanceFromAnchor((int)eCameraAni.TopView_2, cameraDistance);
                    BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.TopView_2, true, 0.5f);

                    fishParent.DORotate(new Vector3(0, 0, 7), 0.5f);

                    SetInvoke(eCoroutineType.InvokeCameraStrikeMoveComplete, 0.5f);

                    // The auto-skill table and first cooldown are set only when the auto skill is
                    // unlocked; Update checks Unlocked again before counting.
                    partnerSkillDesc = GameIoc.PartnerViewModel.GetPartnerSkill();
                    if(partnerSkillDesc.Auto.Unlocked)
                    {
                        tbPartnerSkillAutoEx = Data.tb_PartnerSkillAuto.Manager.GetItemByIndex(partnerSkillDesc.Auto.SkillIndex);
                        InitPartnerAutoSkillTime();
                    }

                    InitTotalPlayerAbility();

                    fish.SetStatus(nowStatus);
                    break;

                // Reeling stops and the bait fish's UI is hidden. When connected the predator
                // index comes from the server. The predator is spawned beside the bait fish, and
                // its brake buff is reset.
                case eInGameStatus.Predation:
                    BF_Singleton<BF_Sound>.Instance.StopBgm(BF_Enum.eSound.BGM_Fighting);
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.Jingle_Bite_Predator);

                    SetReelPress(false);

                    tensionBar.SetActive(false, false);
                    SetViewActiveFishingButtons(false);
                    SetViewPartnerActiveSkill(false, true);

                    BF_Singleton<BF_DataManager>.Instance.fishData.IsReservePredator = false;

                    if (BF_App.Instance.IsConnectServer())
                    {
                        fishId = BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishIndex;
                    }

                    BF_Singleton<BF_DataManager>.Instance.fishData.SetPredatorFish(fishId);
                    predatorFishTransform = BF_PoolManager.Instance.SpawnFish(fishId, true);
                    predatorFishTransform.parent = null;
                    predatorFish = predatorFishTransform.gameObject.AddOrGetComponent<FF_Fish>();
                    predatorFish.Init(this, true);
                    predatorFish.SetStatus(nowStatus);

                    brakeResultBuffTime = 0f;
                    isBrakeResultBuff = false;
                    BF_Singleton<BF_DataManager>.Instance.fishData.SetBrakeValue(eBrakeResult.Miss);
                    break;

                // Ordinary reeling starts. Fishing buttons and the partner skill return, zoom and
                // fighting FOV are enabled, ambient sound stops, and a rarity of 4 or less plays
                // the normal fight music, anything higher the boss music. Time counters reset, and
                // the camera moves to the fighting view over 0.2 seconds.
                case eInGameStatus.Fighting:
                    SetViewActiveFishingButtons(true);
                    SetViewPartnerActiveSkill(true, true);
                    Buttons["Button_StopAuto"].gameObject.SetActive(BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay());

                    BF_Camera.Instance.SetActiveZoom(true);
                    BF_Camera.Instance.SetIsActiveFightingFov(true);

                    BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Environ_Sea);
                    BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Environ_Gull);

                    if (fish.tbFish.Rarity <= 4)
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayBgm(BF_Enum.eSound.BGM_Fighting);
                    }
                    else
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayBgm(BF_Enum.eSound.BGM_Fighting_Boss);
                    }

                    tensionBar.SetActive(true, false);
                    fightingTime = 0f;
                    totalFishDamage = 0f;
                    masterCupInfo.SetStartFighting();

                    fightingEventScoreTime = 0f;
                    fish.SetStatus(nowStatus);

                    SetFightingCamera(0.2f);

                    break;
                // Catch: boat, FOV and sounds are reset, the splash plays, and all fishing UI and
                // the water effect are removed. The camera then frames the caught fish by one of
                // two paths chosen by isNewFishCatchCamera.
                case eInGameStatus.Fish_catch:
                    
                    InitBoatRotation();

                    masterCupInfo.SetActive(false);

                    BF_Camera.Instance.InitFightingFov();

                    BF_Vibration.Success();

                    StopAllSound();

                    ActiveWaterSplashOnCamera();
                    
                    SetViewActiveFishingButtons(false);
                    SetViewPartnerActiveSkill(false, true);
                    uiButton_Reel.SetActive(false);
                    castBar.SetActive(false);
                    feverActiveBar.SetActive(false);
                    tensionBar.SetActive(false, true);
                    brakeBar.SetActive(false);
                    SetWarningEffect(false);
                    SetFishDieNoti(false);
                    highComboEffect.SetActive(false, true);

                    DespawnFishMoveWaterEffect();

                    fish.SetStatus(nowStatus);

                    if (BF_App.Instance.isNewFishCatchCamera)
                    {
                        // cameraParentScale, cameraDistance and cameraPos are the locals declared
                        // in the Biting case; switch sections share one scope, so they are reused
                        // here.
                        cameraParentScale = fish.GetFishScale();

                        cameraDistance = GetCameraDistanceForBiteFish(cameraParentScale);
                        cameraPos = GetCameraOffSetForFish(cameraParentScale);

                        BF_Camera.Instance.SetCameraControllerAnchorOffset((int)eCameraAni.FishCatch, cameraPos);
                        BF_Camera.Instance.SetCameraControllerAnchor((int)eCameraAni.FishCatch, fishParent);
                        BF_Camera.Instance.SetDistanceFromAnchor((int)eCameraAni.FishCatch, cameraDistance);

                        BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.FishCatch, true, 1.1f);
                    }
                    else
                    {
                        SetFightingCamera(0f);

                        Vector3 pos = GetCameraOffSetForFish(fish.GetFishScale());
                        BF_Camera.Instance.SetCameraControllerTargetOffset((int)eCameraAni.FishCatch_2, pos);
                        BF_Camera.Instance.SetCameraControllerTarget((int)eCameraAni.FishCatch_2, fishParent);
                        BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.FishCatch_2, true, 0f);
                    }

                    break;
                case eInGameStatus.Landing:
                    PlayEffectSeaRipple();

                    // CancelInvoke stops pending named Invoke calls such as auto-play presses.
                    // SetInvoke coroutines are not affected, but they exit on their own because of
                    // the phase check in SetCoroutine. Time scale goes back to 1 in case the
                    // strike slow motion is still on.
                    CancelInvoke();
                    Time.timeScale = 1;

                    ShowWhiteFadeEffect();

                    // The landing line is enabled and coloured from the rod line before the
                    // landing camera and result popup appear.
                    landingLine.enabled = true;
                    SetLandingLineColors();

                    fish.SetStatus(nowStatus);

                    DespawnFishMoveWaterEffect();

                    BF_Camera.Instance.CameraControllerMotos(14, false);
                    BF_Camera.Instance.SetForLandingCamera(fish.GetFishScale());

                    popupResult.SetResult(true);
                    break;

                // Escape: the boat is levelled, the cut sound and failure vibration play, ambient
                // sea returns, pending Invokes are cancelled, and the fight UI is hidden. The
                // camera goes back to the fighting view at once.
                case eInGameStatus.Fish_escape:

                    InitBoatRotation();

                    masterCupInfo.SetActive(false);

                    BF_Camera.Instance.SetIsUpFightingFov(false);
                    BF_Vibration.Fail();

                    StopAllSound();
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Cut);
                    PlayEffectSeaRipple();

                    CancelInvoke();

                    feverActiveBar.SetActive(false);
                    tensionBar.SetActive(false, true);
                    uiButton_Reel.SetActive(false);
                    SetViewActiveFishingButtons(false);
                    SetViewPartnerActiveSkill(false, true);
                    SetFishDieNoti(false);
                    highComboEffect.SetActive(false, true);

                    fish.SetStatus(nowStatus);
                    SetFightingCamera(0f);

                    break;
                // Fail shows the result popup in its failed form and hides the tension warning.
                case eInGameStatus.Fail:

                    InitBoatRotation();

                    fish.SetStatus(nowStatus);
                    popupResult.SetResult(false);

                    SetWarningEffect(false);

                    break;
            }

            // The NPC and rod follow every phase change, including None.
            npc.SetStatus(nowStatus);
            rod.SetStatus(nowStatus);

            AutoPlayControlReelPress();
            // Press don't move..!!
            SetReelPress(false);
        }

        /// <summary>
        /// After a cast is ready, Stage mode runs the stage mission story check, which refreshes
        /// the mission button, and Tutorial mode moves the tutorial on. Other modes do nothing.
        /// </summary>
        private void CheckReady()
        {
            switch (BF_Singleton<BF_DataManager>.Instance.inGameType)
            {
                case BF_Enum.eInGameType.Stage:
                    MissionStageStoryManager.Instance.CheckStageMissionStory(SetBtnStageMissionInfo);
                    break;
                case BF_Enum.eInGameType.Tutorial:
                    TutorialManager.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_Ready);
                    break;
            }
        }

        /// <summary>
        /// Fixed offsets for the fighting camera; _transSpeed is the transition time, so 0 snaps.
        /// </summary>
        public void SetFightingCamera(float _transSpeed = 0f)
        {
            BF_Camera.Instance.SetCameraControllerOffset((int)eCameraAni.Fighting, -0.21f, 2.45f, 1.08f);
            BF_Camera.Instance.SetCameraControllerTargetOffset((int)eCameraAni.Fighting, 0f, -2.51f, 0f);

            BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.Fighting, true, _transSpeed);
        }

        /// <summary>
        /// Points the groggy camera at fishParent from offset (0, 3, 3) and returns to the fighting
        /// camera after fishGroggyCameraTime seconds.
        /// </summary>
        public void SetFightingFishGroggyCamera()
        {
            Vector3 pos = new Vector3(0, 3, 3);
            BF_Camera.Instance.SetCameraControllerAnchorOffset((int)eCameraAni.FishGroggy, pos);
            BF_Camera.Instance.SetCameraControllerAnchor((int)eCameraAni.FishGroggy, fishParent);

            BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.FishGroggy, true, 0.2f);

            Invoke("StopFishGroggyCamera", fishGroggyCameraTime);
        }

        public void StopFishGroggyCamera()
        {
            BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.Fighting, true, 0.2f);
        }

        /// <summary>
        /// Cancels the pending return and returns to the fighting camera at once.
        /// </summary>
        public void CancelInvokeFishGroggyCamera()
        {
            CancelInvoke("StopFishGroggyCamera");
            StopFishGroggyCamera();
        }

        /// <summary>
        /// The fishing buttons and the partner buff row are always shown or hidden together.
        /// </summary>
        private void SetViewActiveFishingButtons(bool _isView)
        {
            uiButtons_Fishing.SetActive(_isView);
            partnerInfo.SetActivePartnerBuffParent(_isView);
        }

        private void SetViewPartnerActiveSkill(bool _isActive, bool _enablePress = true)
        {
            partnerInfo.SetReadyPartnerActiveSkill(_isActive, _enablePress);
        }

        /// <summary>
        /// Fills the 33-entry snapshot from the player's total abilities after the item-set ability
        /// is applied. It reads fish.tbFish, so it runs at Biting once the fish exists.
        /// </summary>
        private void InitTotalPlayerAbility()
        {
            BF_Singleton<BF_DataManager>.Instance.itemData.SetItemSetAbility();

            float abilityValue = 0f;
            for (int i = 0; i < 33; ++i)
            {
                abilityValue = BF_Singleton<BF_DataManager>.Instance.playerData.GetTotalAbility((BF_Enum.eAbilityType)i);
                
                // For no weight fish.
                if (i == (int)BF_Enum.eAbilityType.Weight)
                {
                    // The fish table's AddDamageDec ability reduces the player's Weight ability. With a
                    // weight of 100 and a value of 0.3, 70 is used. It reads fish.tbFish, so this
                    // must only run once the fish exists, which it does from Biting on.
                    abilityValue = abilityValue * (1f - fish.tbFish.Ability[(int)BF_Enum.eFishAbilityType.AddDamageDec]);
                }
                totalPlayerAbility[i] = abilityValue;
            }
        }

        public float GetTotalPlayerAbility(BF_Enum.eAbilityType _eAbilityType)
        {
            float abilityValue = 0f;
            // Initial ability value. (Player + Item + Item SetBonus)
            float totalAbilityValue = totalPlayerAbility[(int)_eAbilityType];
            // Initial NPC ability value
            float baseValue = partnerInfo.GetBaseAbility(_eAbilityType);
            // NPC Buff Skill ability value
            float buffValue = partnerInfo.GetBuffAbility(_eAbilityType);

            // With a snapshot of 50, a partner base of 10 and a buff of 5, the result is 65. Only
            // the snapshot is fixed at Biting; partner values are read on each call.
            abilityValue = totalAbilityValue + baseValue + buffValue;
            return abilityValue;
        }

        /// <summary>
        /// Clears the auto-play tension check and stores the tension value that auto-play compares
        /// against.
        /// </summary>
        private void InitAutoPlayControl()
        {
            BF_Singleton<BF_DataManager>.Instance.eAutoPlayTensionCheck = BF_Enum.eAutoPlayTensionCheck.None;
            BF_Singleton<BF_DataManager>.Instance.autoPlayCheckTensionValue = tensionBar.GetAutoPlayCheckTensionValue(true);
        }

        /// <summary>
        /// Only under auto-play. In Cast_ready it presses Start after 0.1 seconds. In Cast_pinMove
        /// it stops the pin after AUTO_CASTING_TIME unless a cast result is already set. In
        /// Fighting it holds the reel at once when there is no event or only a warning. During the
        /// run-away pin move it presses after a random 1 to 2 seconds.
        /// </summary>
        public void AutoPlayControlReelPress()
        {
            if (BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay() == false) { return; }

            switch (nowStatus)
            {
                case eInGameStatus.Cast_ready:
                    Invoke("OnBtnStartFishing", 0.1f);
                    break;
                case eInGameStatus.Cast_pinMove:
                    if (BF_Singleton<BF_DataManager>.Instance.autoPlayCastResult == eCastResult.None)
                    {
                        Invoke("OnReelPressForAutoPlay", BF_App.Instance.GetGlobal(BF_Enum.eGlobal.AUTO_CASTING_TIME));
                    }
                    break;
                case eInGameStatus.Fighting:
                    if (nowFightingEvent == eFightingEvent.None ||
                        nowFightingEvent == eFightingEvent.RunAway_warning)
                    {
                        OnReelPressForAutoPlay();
                        InitAutoPlayControl();
                    }
                    else if (nowFightingEvent == eFightingEvent.RunAway_pinMove)
                    {
                        Invoke("OnReelPressForAutoPlay", BF_Util.RandomRange(1f, 2f));
                    }
                    break;
            }
        }

        /// <summary>
        /// Under auto-play, releases the reel only during ordinary reeling or the run-away warning.
        /// </summary>
        public void AutoPlayControlReelRelease()
        {
            if (BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay() == false) { return; }

            if (nowStatus == eInGameStatus.Fighting)
            {
                if (nowFightingEvent == eFightingEvent.None ||
                    nowFightingEvent == eFightingEvent.RunAway_warning)
                {
                    OnReelReleaseForAutoPlay();
                }
            }
        }


        public eInGameStatus GetStatus()
        {
            return nowStatus;
        }

        public bool IsGameStatus(eInGameStatus _status)
        {
            return nowStatus == _status;
        }

        /// <summary>
        /// Horizontal camera offset by fish scale: up to 1 gives 0.22, up to 1.5 gives 0.4, up to 2
        /// gives 0.66, and above that 0.7. A scale of 1.2 gives (0.4, 0, 0).
        /// </summary>
        public Vector3 GetCameraOffSetForFish(float _fishScale)
        {
            float _cameraOffSetFish_X = 0f;
            if (_fishScale <= 1)
            {
                _cameraOffSetFish_X = 0.22f;
            }
            else if (_fishScale <= 1.5f)
            {
                _cameraOffSetFish_X = 0.4f;
            }
            else if (_fishScale <= 2)
            {
                _cameraOffSetFish_X = 0.66f;
            }
            else
            {
                _cameraOffSetFish_X = 0.7f;
            }

            return new Vector3(_cameraOffSetFish_X, 0, 0);
        }

        /// <summary>
        /// Camera distance at the bite by fish scale: up to 1 gives 3, up to 2 gives 4, up to 3
        /// gives 3.5, and above that 3. A scale of 2.5 gives 3.5.
        /// </summary>
        private float GetCameraDistanceForBiteFish(float _fishScale)
        {
            float cameraDistance = 0f;
            if (_fishScale <= 1)
            {
                cameraDistance = 3;
            }
            else if (_fishScale <= 1.5f)
            {
                cameraDistance = 4;
            }
            else if (_fishScale <= 2)
            {
                cameraDistance = 4;
            }
            else if (_fishScale <= 3)
            {
                cameraDistance = 3.5f;
            }
            else
            {
                cameraDistance = 3;
            }

            return cameraDistance;
        }

        /// <summary>
        /// Same bands as the bite distance but one unit closer in each: 2, 3, 3, 2.5 and 2.
        /// </summary>
        private float GetCameraDistanceForCatchedFish(float _fishScale)
        {
            float cameraDistance = 0f;
            if (_fishScale <= 1)
            {
                cameraDistance = 2;
            }
            else if (_fishScale <= 1.5f)
            {
                cameraDistance = 3;
            }
            else if (_fishScale <= 2)
            {
                cameraDistance = 3;
            }
            else if (_fishScale <= 3)
            {
                cameraDistance = 2.5f;
            }
            else
            {
                cameraDistance = 2;
            }

            return cameraDistance;
        }

        /// <summary>
        /// Stores the sub-event and runs its setup, then passes it on to the fish, rod and NPC.
        /// Fever_end and RunAway_end call this again with None at once, which lets auto-play resume
        /// reeling and brings back the partner skill button.
        /// </summary>
        public void SetFightingEvent(eFightingEvent _event)
        {            
            nowFightingEvent = _event;

            var message = string.Empty;
            switch (nowFightingEvent)
            {
                // Going back to ordinary reeling lets auto-play press the reel again, but only
                // while in Fighting.
                case eFightingEvent.None:

                    if (nowStatus == eInGameStatus.Fighting)
                    {
                        AutoPlayControlReelPress();
                    }
                    break;

                // Fever announcement: the tension bar and warning are hidden, the fever notice and
                // a "touch the screen" partner hint appear, and the partner skill is disabled.
                case eFightingEvent.Fever_notice:
                    tensionBar.SetActive(false, true);
                    SetWarningEffect(false);

                    noticeFeverTime.SetActive(true);
                    SetViewPartnerActiveSkill(false, true);
                    

                    message = BF_Singleton<BF_Localization>.Instance.GetText("InGame_PartnerNotice_FeverTouchScreen", eTextCategory.InGame);
                    SetPartnerNotice(partnerNoticeParent, message, 0, 0f);

                    break;
                // Fever runs: the hint is removed, the boat levelled and the reel released. From
                // here each tap in OnReelPress deals fever damage instead of reeling.
                case eFightingEvent.Fever_start:
                    DespawnInGamePartnerNotice();

                    InitBoatRotation();

                    feverEffect.SetActive(true);
                    SetReelPress(false);
                    ShowWhiteFadeEffect();
                    feverActiveBar.SetActive(true);
                    break;
                // The result notice replaces the fever bar; the InvokeCompleteFeverResult
                // coroutine case later moves on to Fever_end.
                case eFightingEvent.Fever_result:
                    feverActiveBar.SetActive(false);
                    noticeFeverResult.SetActive(true);
                    break;
                case eFightingEvent.Fever_end:
                    BF_Camera.Instance.SetInitCamera();
                    BF_Camera.Instance.InitFightingFov();
                    feverEffect.SetActive(false);
                    ShowWhiteFadeEffect();
                    tensionBar.SetActive(true, true);
                    break;

                // Shows a warning notice for 2 seconds. Three seconds later the coroutine starts
                // the run-away only if the fish is alive and the warning is still the current
                // event.
                case eFightingEvent.RunAway_warning:
                    message = BF_Singleton<BF_Localization>.Instance.GetText("InGame_PartnerNotice_RunAwayWarning", eTextCategory.InGame);
                    SetPartnerNotice(partnerNoticeParent, message, 0, 2f);

                    SetInvoke(eCoroutineType.InvokeCompleteRunAwayWarning, 3f);
                    break;
                // The run-away begins: reel sounds stop, the fishing UI is hidden and the reel
                // released, the water speeds up and the overlay appears. After a zero-second wait
                // the pin-move countdown starts.
                case eFightingEvent.RunAway_start:
                    BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Spool);
                    BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Unwind);
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Water_Divide);

                    masterCupInfo.SetActive(false);

                    SetViewActiveFishingButtons(false);
                    SetViewPartnerActiveSkill(false, true);
                    InitBoatRotation();
                    SetReelPress(false);
                    ShowWhiteFadeEffect();

                    tensionBar.SetActive(false, false);
                    SetWarningEffect(false);
                    highComboEffect.SetActive(false, false);

                    SetRunAwayWater(true);

                    runAwayEffectCanvasGroup.alpha = 1;
                    runAwayEffectCanvasGroup.gameObject.SetActive(true);

                    SetInvoke(eCoroutineType.InvokeCompleteRunAwayStart, 0f);
                    break;
                // The fishing buttons return so the player can stop the brake pin; under auto-play
                // the press comes after a random delay.
                case eFightingEvent.RunAway_pinMove:
                    SetViewActiveFishingButtons(true);
                    SetViewPartnerActiveSkill(false, true);
                    Buttons["Button_StopAuto"].gameObject.SetActive(BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay());
                    brakeBar.SetActive(true);

                    AutoPlayControlReelPress();
                    break;
                // The pause button is hidden for the rest of the run-away; RunAway_end shows it
                // again outside MasterCup.
                case eFightingEvent.RunAway_pinStop:
                    Buttons["Button_Pause"].gameObject.SetActive(false);

                    SetInvoke(eCoroutineType.InvokeCompleteRunAwayPinStop, 0.3f);
                    break;

                // The rod meshes are hidden for the NPC brake animation, and 1.3 seconds later the
                // arrow is fired.
                case eFightingEvent.RunAway_brake_npcAni:
                    rod.SetActiveSkinnedMeshRenderers(false);
                    brakeBar.SetActive(false);

                    SetInvoke(eCoroutineType.InvokeCompleteRunAwayBrakeNpcAni, 1.3f);
                    break;
                // The rod reappears and the arrow flies for 0.5 seconds toward the water effect;
                // OnCompleteRunAwayBrakeArrow applies the result when it lands.
                case eFightingEvent.RunAway_brake_arrow:
                    rod.SetActiveSkinnedMeshRenderers(true);

                    BF_Camera.Instance.CameraControllerMotos(15, false);

                    SetActiveBrakeArrow(true);
                    brakeArrow.LookAt(fishMoveWaterEffect);

                    brakeArrow.DOMove(fishMoveWaterEffect.position, 0.5f).OnComplete(OnCompleteRunAwayBrakeArrow);

                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Skill_Shot);
                    break;
                // The water calms; Update then fades the overlay and fires RunAway_end when its
                // alpha reaches 0.
                case eFightingEvent.RunAway_brake:
                    SetRunAwayWater(false);
                    break;
                // Skipped if the round already ended in escape or failure during the run-away;
                // otherwise the normal fighting UI and unwind sound return.
                case eFightingEvent.RunAway_end:
                    if (nowStatus != eInGameStatus.Fish_escape && nowStatus != eInGameStatus.Fail)
                    {
                        ShowWhiteFadeEffect();
                        fishInfo.SetNowDistanceFontSize(34);
                        runAwayEffectCanvasGroup.gameObject.SetActive(false);
                        tensionBar.SetActive(true, false);
                        highComboEffect.SetActive(true, false);
                        if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
                        {
                            if(BF_Singleton<BF_DataManager>.Instance.masterCupType != BF_Enum.eMasterCupType.BIG_FISH)
                            {
                                masterCupInfo.SetActive(true);
                            }
                        }
                        else
                        {
                            Buttons["Button_Pause"].gameObject.SetActive(true);
                        }
                        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Unwind);
                    }
                    break;
            }

            // These are Unity null checks, so a destroyed fish, rod or NPC is skipped rather than
            // called.
            if(fish)
            {
                fish.SetFightingEvent(_event);
            }

            if(rod)
            {
                rod.SetFightingEvent(nowFightingEvent);
            }

            if(npc)
            {
                npc.SetFightingEvent(nowFightingEvent);
            }

            // The end events chain straight to None, so nothing stays in an end state.
            if (nowFightingEvent == eFightingEvent.Fever_end || nowFightingEvent == eFightingEvent.RunAway_end)
            {
                BF_Camera.Instance.SetIsActiveFightingFov(true);
                SetFightingEvent(eFightingEvent.None);
                SetViewPartnerActiveSkill(true, true);
            }
        }

        public eFightingEvent GetFightingEvent()
        {
            return nowFightingEvent;
        }

        /// <summary>
        /// When the arrow lands: a shake, a hit effect at the arrow's position, and then the arrow
        /// is hidden. A partner voice line matches the brake result, damage and status effects
        /// apply through SetBrakeResult, and the water calms via RunAway_brake.
        /// </summary>
        private void OnCompleteRunAwayBrakeArrow()
        {
            BF_Camera.Instance.SetImpactShake(0.3f);

            string hitName = "Water_BrakeEffect";
            Transform p_hitEffect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, hitName);
            p_hitEffect.parent = null;
            p_hitEffect.position = brakeArrow.gameObject.transform.position;

            SetActiveBrakeArrow(false);

            BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Water_Divide);

            switch (brakeBar.areaResult)
            {
                case eBrakeResult.Perfect:
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pin_Stop);
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Cool_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
                    break;
                case eBrakeResult.Good:
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Nice_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
                    break;
                case eBrakeResult.Miss:
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Oops_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
                    break;
            }

            SetBrakeResult(brakeBar.areaResult);


            BF_Vibration.RunAway_Brake(brakeBar.areaResult);

            SetFightingEvent(eFightingEvent.RunAway_brake);
        }

        /// <summary>
        /// Shows the flash, which a coroutine hides 0.4 seconds later unless the round has ended by
        /// then.
        /// </summary>
        public void ShowWhiteFadeEffect()
        {
            whiteFadeEffect.SetActive(true);
            SetInvoke(eCoroutineType.InvokeHideWhiteFadeEffect, 0.4f);
        }


        /// <summary>
        /// Cancels pending Invokes on this UI, rod, rod line, NPC and fish so nothing fires during
        /// the scene change, hides casting info, stops sound, then loads the lobby or reloads the
        /// game.
        /// </summary>
        public void StopGame(bool _isGoLobby)
        {
            CancelInvoke();
            rod.CancelInvoke();
            rod.rodLine.CancelInvoke();
            npc.CancelInvoke();

            if(fish) { fish.CancelInvoke(); }

            AllDeSpawn();

            StopAllSound();

            if(_isGoLobby)
            {
                FlowNavigationHelper.ChangeScene(eScene.Lobby);
            }
            else
            {
                FlowNavigationHelper.ChangeScene(eScene.InGame);
            }            
        }
        
        /// <summary>
        /// Only the casting distance display needs hiding, and only during Casting or Bite_ready.
        /// </summary>
        public void AllDeSpawn()
        {
            switch (nowStatus)
            {
                case eInGameStatus.Casting:
                    castingDistanceInfo.SetActive(false);
                    break;
                case eInGameStatus.Bite_ready:
                    castingDistanceInfo.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Time scale goes back to 1 from the strike slow motion before reeling starts.
        /// </summary>
        public void SetFightingStatus()
        {
            Time.timeScale = 1;
            SetStatus(eInGameStatus.Fighting);
        }

        /// <summary>
        /// Opens the pause popup; DidCallBack_Pause runs on its ok.
        /// </summary>
        public void OnBtnPause()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["ingame_ui"] = this;
            param["did_ok"] = new Action(DidCallBack_Pause);
            FlowNavigationHelper.PushPopup(ePopupUi.InGame_PopupPause, param);
        }

        /// <summary>
        /// Auto-play is turned off first, because OnReelRelease returns early under auto-play. Any
        /// pending auto press is cancelled, and a held reel is released as if the player let go.
        /// </summary>
        public void OnBtnStopAuto()
        {
            BF_Singleton<BF_DataManager>.Instance.SetAutoPlay(false);
            Buttons["Button_StopAuto"].gameObject.SetActive(false);

            switch (nowStatus)
            {
                case eInGameStatus.Cast_pinMove:
                    CancelInvoke("OnReelPressForAutoPlay");
                    break;
                case eInGameStatus.Fighting:
                    if (nowFightingEvent == eFightingEvent.None ||
                        nowFightingEvent == eFightingEvent.RunAway_warning)
                    {
                        CancelInvoke("OnReelPressForAutoPlay");
                    }
                    else if (nowFightingEvent == eFightingEvent.RunAway_pinMove)
                    {
                        CancelInvoke("OnReelPressForAutoPlay");
                    }
                    break;
            }

            if (isReelPress) { OnReelRelease(); }
        }

        /// <summary>
        /// Stops sound and opens the in-game menu popup with this UI passed in.
        /// </summary>
        public void OnBtnMenu()
        {
            StopAllSound();
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["ingame_ui"] = this;
            FlowNavigationHelper.PushPopup(ePopupUi.InGame_PopupMenu, param);
        }

        /// <summary>
        /// Connected play fetches the full mission list from the server first, unless local mission
        /// data is forced; otherwise the popup opens on local data.
        /// </summary>
        public void OnBtnMission()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            if (BF_App.Instance.IsConnectServer() && !BF_App.Instance.CheatUseLocalMissionData)
            {
                DorteTor.Service.MissionInfoListService req = DorteTor.Service.MissionInfoListService.Spawn();
                req.Context.mission_type = -1;   // Total
                req.Request().OnSuccess(res =>
                {
                    OnCompleteServerMissionInfoList(res);
                });
            }
            else
            {
                OnCompleteMissionInfoList();
            }
        }

        /// <summary>
        /// Rebuilds mission data from the response. Stage missions are kept only in Progress or
        /// Reward state and stored under their sudden mission's stage index; other types use stage
        /// 0.
        /// </summary>
        private void OnCompleteServerMissionInfoList(DorteTor.Service.MissionInfoListService.ResponseContext res)
        {
            BF_Singleton<BF_DataManager>.Instance.missionData.ClearAllMissionDataInfo();
            foreach (var missionInfo in res.missions)
            {
                if (missionInfo.type == (int)BF_Enum.eMissionType.Stage)
                {
                    if (missionInfo.state == (int)eMissionStatus.Progress ||
                        missionInfo.state == (int)eMissionStatus.Reward)
                    {
                        var tbMissionSudden = TableData.Instance.GetMissionSudden(missionInfo.mission_idx);
                        var suddenStageIndex = tbMissionSudden.StageIndex;

                        BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(missionInfo, suddenStageIndex);
                    }
                }
                else
                {
                    BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(missionInfo, 0);
                }

            }
            OnCompleteMissionInfoList();
        }

        /// <summary>
        /// Opens the mission popup on the Daily tab for the current stage.
        /// </summary>
        private void OnCompleteMissionInfoList()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["mission_type"] = (int)BF_Enum.eMissionType.Daily;
            param["stage_index"] = tbStage.Index;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_Mission, param);
        }

        /// <summary>
        /// Only connected play requests the ranking, for the current cup schedule's Idx.
        /// </summary>
        public void OnBtnMasterCupRanking()
        {
            if(BF_App.Instance.IsConnectServer())
            {
                DorteTor.Service.MastercupRankingInfoService test = DorteTor.Service.MastercupRankingInfoService.Spawn();
                test.Context.mts_idx = GameIoc.MasterCupViewModel.GetNowMasterCupDesc().Idx;
                test.Request().OnSuccess(res =>
                {
                    OnCompleteServerMasterCupRanking(res);
                });
            }
        }

        private void OnCompleteServerMasterCupRanking(DorteTor.Service.MastercupRankingInfoService.ResponseContext res)
        {
        }

        public void OnBtnAuto()
        {
        }

        /// <summary>
        /// The popup may bring back the top info bar; outside Cast_ready it is hidden again, and
        /// the max distance display is refreshed.
        /// </summary>
        private void DidCallBack_Pause()
        {
            fishInfo.SetMaxDistanceInfo();
            if (nowStatus != eInGameStatus.Cast_ready)
            {
                BF_UiManager.Instance.topInfo.SetActive(false);
            }
        }

        /// <summary>
        /// Delayed step as a coroutine. Unlike Invoke, CancelInvoke does not stop it.
        /// </summary>
        public void SetInvoke(eCoroutineType _type, float _waitTime = 0f)
        {
            StartCoroutine(SetCoroutine(_type, _waitTime));
        }

        /// <summary>
        /// After the wait, the step is dropped if the round has reached catch, landing, escape or
        /// fail, so a leftover timer cannot pull the game back into an earlier phase.
        /// WaitForSeconds uses scaled time, so during the 0.1 slow motion a wait lasts ten times
        /// longer.
        /// </summary>
        private IEnumerator SetCoroutine(eCoroutineType _type, float _waitTime)
        {
            yield return new WaitForSeconds(_waitTime);

            if (nowStatus == eInGameStatus.Fish_catch ||
                nowStatus == eInGameStatus.Landing ||
                nowStatus == eInGameStatus.Fish_escape || 
                nowStatus == eInGameStatus.Fail)
            {
                yield break;
            }
            switch (_type)
            {
                case eCoroutineType.InvokeFishingPrepareDelay:
                    SetStatus(eInGameStatus.Fishing_Sunglasses_Give);
                    break;
                case eCoroutineType.InvokeFishing_Sunglasses_Give:
                    SetStatus(eInGameStatus.Fishing_Sunglasses);
                    break;
                case eCoroutineType.InvokeFishing_Sunglasses:
                    SetStatus(eInGameStatus.Fishing_Sunglasses_Info);
                    break;
                case eCoroutineType.InvokeFishing_Sunglasses_Info:
                    SetStatus(eInGameStatus.Fishing_Hifive);
                    break;

                case eCoroutineType.InvokeFishingHiFive_1:
                    SetStatus(eInGameStatus.Fishing_Hifive_1);
                    break;
                case eCoroutineType.InvokeFishingHiFive_2:
                    SetStatus(eInGameStatus.Fishing_Hifive_2);
                    break;
                case eCoroutineType.InvokeFishingHiFive_3:
                    SetStatus(eInGameStatus.Fishing_Hifive_3);
                    break;
                case eCoroutineType.InvokeFishingHiFive_end:
                    SetStatus(eInGameStatus.Fishing_Hifive_end);
                    break;

                case eCoroutineType.InvokeCastReady:
                    SetStatus(eInGameStatus.Cast_ready);
                    break;
                case eCoroutineType.InvokeSetBiteReady:
                    SetStatus(eInGameStatus.Bite_ready);
                    break;
                // Bite_action is followed by Biting 0.3 seconds later.
                case eCoroutineType.InvokeSetBiteAction:
                    SetStatus(eInGameStatus.Bite_action);
                    SetInvoke(eCoroutineType.InvokeSetBiting, 0.3f);
                    break;
                case eCoroutineType.InvokeSetBiting:
                    SetStatus(eInGameStatus.Biting);
                    break;
                // Slow motion to a tenth of normal speed with the strike notice, and the camera
                // anchor is released. SetFightingStatus later restores the time scale.
                case eCoroutineType.InvokeCameraStrikeMoveComplete:
                    {
                        Time.timeScale = 0.1f;
                        noticeStrike.SetActive(true);
                        BF_Camera.Instance.SetCameraControllerAnchor((int)eCameraAni.TopView_2, null);
                        break;
                    }
                case eCoroutineType.InvokeCompleteFeverResult:
                    SetFightingEvent(eFightingEvent.Fever_end);
                    break;
                // The run-away starts only if the fish is alive and the warning has not been
                // replaced by another event during the three seconds.
                case eCoroutineType.InvokeCompleteRunAwayWarning:
                    if (fish.IsDie() == false)
                    {
                        if (nowFightingEvent == eFightingEvent.RunAway_warning)
                        {
                            SetFightingEvent(eFightingEvent.RunAway_start);
                        }
                    }
                    break;
                // The pin-move countdown starts from the global partner active-skill wait time;
                // Update counts it down.
                case eCoroutineType.InvokeCompleteRunAwayStart:
                    runawayPinMoveFlowTime = 0f;
                    runawayPinMoveMaxTime = BF_App.Instance.GetGlobal(BF_Enum.eGlobal.PARTNER_ACTIVE_SKILL_WAIT_TIME);
                    SetFightingEvent(eFightingEvent.RunAway_pinMove);
                    break;
                case eCoroutineType.InvokeCompleteRunAwayPinStop:
                    SetFightingEvent(eFightingEvent.RunAway_brake_npcAni);
                    break;
                case eCoroutineType.InvokeCompleteRunAwayBrakeNpcAni:
                    SetFightingEvent(eFightingEvent.RunAway_brake_arrow);
                    break;
                case eCoroutineType.InvokeHideWhiteFadeEffect:
                    whiteFadeEffect.SetActive(false);
                    break;
                // Predator slow motion. Reel sounds stop, and the camera switches to whichever of
                // Predation_3 or Predation_2 is not already active.
                case eCoroutineType.InvokeCameraPredationMoveComplete:
                    {
                        Time.timeScale = 0.1f;
                        noticePredator.SetActive(true);

                        BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Spool);
                        BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Unwind);

                        int cameraAniIndex = (int)eCameraAni.Predation_3;
                        if (BF_Camera.Instance.IsActiveCameraControllerMotos((int)eCameraAni.Predation_3))
                        {
                            cameraAniIndex = (int)eCameraAni.Predation_2;
                        }

                        BF_Camera.Instance.CameraControllerMotos(cameraAniIndex, true, 0.5f);
                        break;
                    }
            }
        }

        /// <summary>
        /// Starts the first predation camera and, 0.2 seconds later, the top view.
        /// </summary>
        public void SetPredationCameraMove()
        {
            BF_Camera.Instance.CameraControllerMotos((int)eCameraAni.Predation_1, true, 0.3f);
            Invoke("SetPredationTopViewCamera", 0.2f);
        }

        /// <summary>
        /// Picks Predation_3 when the fish last moved left and Predation_2 otherwise, after a
        /// flash. Slow motion follows 0.1 seconds later.
        /// </summary>
        private void SetPredationTopViewCamera()
        {
            ShowWhiteFadeEffect();

            int cameraAniIndex = (int)eCameraAni.Predation_2;
            if (fish.isBeforeMoveLeft)
            {
                cameraAniIndex = (int)eCameraAni.Predation_3;
            }

            BF_Camera.Instance.CameraControllerMotos(cameraAniIndex, true, 0.1f);

            SetInvoke(eCoroutineType.InvokeCameraPredationMoveComplete, 0.1f);
        }
        
        /// <summary>
        /// Promotes the predator. The bait fish's component is destroyed and its transform returned
        /// to the pool, the predator fish data is applied, and the predator becomes fish under
        /// predatorParent. Its table entry and mouth object are then refreshed.
        /// </summary>
        public void ApplyPredatorFishData()
        {
            if (fish != null)
            {
                fish.SetDestroyTouchComponents();
                Destroy(fish);
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Fish, fishTransform);                
                fish = null;
                fishTransform = null;
            }

            BF_Singleton<BF_DataManager>.Instance.fishData.ApplyPredatorFishData();

            fishTransform = predatorFishTransform;
            fish = predatorFish;

            fishParent = predatorParent;
            fish.tbFish = BF_Singleton<BF_DataManager>.Instance.fishData.GetTbFish();
            fish.fishParent = fishParent;
            fish.SetFishMouthObj();
        }

        /// <summary>
        /// Clears the boat's roll and keeps its pitch and yaw.
        /// </summary>
        private void InitBoatRotation()
        {
            boat.rotation = Quaternion.Euler(boat.eulerAngles.x, boat.eulerAngles.y, 0f);
        }

        /// <summary>
        /// Rolls the boat a little each frame at 5°/s from the reel angle. Euler z above 180 is
        /// read as negative, so 350 becomes -10. With the reel held at 17.5 or more, it leans
        /// toward -4 × 17.5 / 35 = -2; at -17.5 or less, toward +2. Between ±8, or when not held,
        /// it drifts back toward 0.
        /// </summary>
        public void SetBoatRotation(float _angle)
        {
            float maxReelAngle = 8;
            float maxReelLimitAngle = 35;
            float reelLeftAngle = -maxReelAngle;
            float reelLeftLimitAngle = -maxReelLimitAngle;

            float boatAngle = boat.eulerAngles.z;

            float forward = 4;
            float back = 4;

            boatAngle = (180 < boatAngle) ? boatAngle - 360 : boatAngle;
            float boatSpeed = Time.deltaTime * 5;

            if (isReelPress)
            {
                if (maxReelAngle <= _angle || _angle <= reelLeftAngle)
                {
                    if (maxReelAngle <= _angle)
                    {
                        if (-back * _angle / maxReelLimitAngle < boatAngle)
                        {
                            boatAngle -= boatSpeed;
                        }
                    }
                    else if (_angle <= reelLeftAngle)
                    {
                        if (boatAngle < forward * _angle / reelLeftLimitAngle)
                        {
                            boatAngle += boatSpeed;
                        }
                    }
                    
                } 
                else
                {
                    if(0 < boatAngle)
                    {
                        boatAngle -= boatSpeed;
                    }
                    else if(boatAngle < 0)
                    {
                        boatAngle += boatSpeed;
                    }
                }
            }
            else
            {
                if (0 < boatAngle)
                {
                    boatAngle -= boatSpeed;
                }
                else if(boatAngle < 0)
                {
                    boatAngle += boatSpeed;
                }
            }
            
            boat.rotation = Quaternion.Euler(boat.eulerAngles.x, boat.eulerAngles.y, boatAngle);
        }

        /// <summary>
        /// Refreshes equipment, radar and rod, then reopens the menu; StartCastReady uses this when
        /// returning from a page opened from the menu.
        /// </summary>
        public void CallBackPopupMenu()
        {
            ResetTopInfoMode();
            OnBtnMenu();
        }

        /// <summary>
        /// Redraws what another page may have changed: equipment slots, radar state and rod
        /// visuals.
        /// </summary>
        public void ResetTopInfoMode()
        {
            SetAllEquipItemInfo();
            SetPredatorRadar();

            rod.RefreshAll();
        }

        /// <summary>
        /// Toggles between the ready screen and the partner close-up. Each direction hides or
        /// restores the UI, moves the camera for MOVE_CAMERA_TO_PARTNER_DURATION, and finishes in
        /// an Invoke. A press during Moving_View matches neither branch and only keeps Moving_View.
        /// </summary>
        public void OnBtnReturnAndViewPartner()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            if (partnerViewStatus == eInGamePartnerViewStatus.Partner_View)
            {
                _partnerViewController.gameObject.SetActive(false);

                BF_Camera.Instance.CameraControllerMotos(4, true, MOVE_CAMERA_TO_PARTNER_DURATION);
                Invoke("OnCompleteMoveReadyFromViewPartner", MOVE_CAMERA_TO_PARTNER_DURATION);
            }
            else if (partnerViewStatus == eInGamePartnerViewStatus.Cast_Ready)
            {
                uiButtons_Ready.SetActive(false);
                partnerInfo.SetActivePartnerBuffParent(false);

                BF_Camera.Instance.CameraControllerMotos(19, true, MOVE_CAMERA_TO_PARTNER_DURATION);
                Invoke("OnCompleteMoveViewPartner", MOVE_CAMERA_TO_PARTNER_DURATION);

                npc.NpcAniPlay(BF_Enum.eNpcAniValue.stand_basic_loop);
                npc.SetStatus(eInGameStatus.Partner_View);
            }

            partnerViewStatus = eInGamePartnerViewStatus.Moving_View;
        }

        /// <summary>
        /// Runs when the camera reaches the partner: the view controller is shown and the state
        /// becomes Partner_View.
        /// </summary>
        private void OnCompleteMoveViewPartner()
        {
            partnerViewStatus = eInGamePartnerViewStatus.Partner_View;

            _partnerViewController.gameObject.SetActive(true);
            _partnerViewController.Show();
        }

        /// <summary>
        /// Runs when the camera is back: ready buttons, partner buffs and the NPC's ready state
        /// return.
        /// </summary>
        private void OnCompleteMoveReadyFromViewPartner()
        {
            SetActiveReadyButtons();
            partnerInfo.SetActivePartnerBuffParent(true);
            partnerInfo.SetPartnerBuffImage();
            npc.SetStatus(eInGameStatus.Cast_ready);
            partnerViewStatus = eInGamePartnerViewStatus.Cast_Ready;
        }

        /// <summary>
        /// Works only in Cast_ready. The start sound and tutorial click happen even if a check then
        /// fails; on success the pin starts moving with the cast bar.
        /// </summary>
        public void OnBtnStartFishing()
        {
            if (nowStatus == eInGameStatus.Cast_ready)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Start);
                TutorialManager.Instance.OnClickTutorialObject();
                if (CheckStartFishing() == false)
                {
                    return;
                }

                SetStatus(eInGameStatus.Cast_pinMove);
                castBar.SetActive(true);
            }
        }

        /// <summary>
        /// Checks in order and stops at the first failure: enough hooks (or keys in a key-paid
        /// MasterCup), usable equipment, and, in Stage mode, room in the fish tank. Each failure
        /// turns auto-play off, so it does not retry, and opens a popup leading to the shop,
        /// inventory or fish tank.
        /// </summary>
        private bool CheckStartFishing()
        {
            var playerHook = GameIoc.PlayerViewModel.GetHook();
            var costHook = tbStage.CostHook;

            if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
            {
                var masterCupViewModel = GameIoc.ViewModel.GetInstance<MasterCupViewModel>();
                MasterCupScheduleDesc masterCupDesc = masterCupViewModel.GetNowMasterCupDesc();
                var tbMasterCup = TableData.Instance.GetMastercup(masterCupDesc.MasterCups.MasterCupIndex);
                if(tbMasterCup.CostIndex == Data.CostItemIndex.KEYCODE.ToInt32())
                {
                    costHook = tbMasterCup.CostCount;
                }
            }

            if (playerHook < costHook)
            {
                BF_Singleton<BF_DataManager>.Instance.SetAutoPlay(false);
                BF_Singleton<BF_DataManager>.Instance.selectCoinShopListType = 1;
                var consumeItemName = BF_App.Instance.GetConsumeItemName(Data.CostItemIndex.KEYCODE.ToInt32());
                var message = BF_Singleton<BF_Localization>.Instance.GetText("Common_X_Lack_Question_Buy", eTextCategory.Common);
                var textMessage = string.Format(message, consumeItemName);
                BF_PopupManager.Open(ePopupType.ButtonType2, textMessage, string.Empty, OpenPopupHookShop);
                return false;
            }

            var check = BF_Singleton<BF_DataManager>.Instance.itemData.CheckEquipItemForFishing();
            if (check != BF_Enum.eItemType.None)
            {
                BF_Singleton<BF_DataManager>.Instance.SetAutoPlay(false);
                // The inventory opens on the tab of the failing type, type - 1.
                BF_Singleton<BF_DataManager>.Instance.selectInventoryListType = (int)check - 1;
                var checkName = BF_Singleton<BF_Localization>.Instance.GetText("Item_Name_" + (int)check, eTextCategory.Item);
                var message = BF_Singleton<BF_Localization>.Instance.GetText("InGame_Warning_CantUseItem", eTextCategory.InGame);
                var textMessage = string.Format(message, checkName);
                BF_PopupManager.Open(ePopupType.ButtonType2, textMessage, string.Empty, OpenPopupInventory);
                return false;
            }

            if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Stage)
            {
                var isInTankExistFish = GameIoc.ViewModel.GetInstance<FishTankViewModel>().CheckExistEmptyFishTank();
                if (isInTankExistFish == false)
                {
                    BF_Singleton<BF_DataManager>.Instance.SetAutoPlay(false);
                    var title = BF_Singleton<BF_Localization>.Instance.GetText("Common_ShortCut", eTextCategory.Common);
                    var description = BF_Singleton<BF_Localization>.Instance.GetText("InGame_Warning_FullFishTank", eTextCategory.InGame);
                    BF_PopupManager.OpenOkText(ePopupType.ButtonType2, description, string.Empty, title, DidCallBack_FullFishTank);
                    return false;
                }
            }

            return true;
        }

        public void OnBtnReel()
        {
        }

        /// <summary>
        /// Auto-play press. It works like OnReelPress but skips the auto-play check and the
        /// already-pressed guard.
        /// </summary>
        private void OnReelPressForAutoPlay()
        {
            switch (nowStatus)
            {
                case eInGameStatus.Cast_pinMove:
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pin_Stop);
                    // Cast Pin Stop!!
                    castBar.StopMovePin();
                    break;
                case eInGameStatus.Fighting:
                    switch (nowFightingEvent)
                    {
                        case eFightingEvent.None:
                        case eFightingEvent.RunAway_warning:
                            SetReelPress(true);
                            BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Unwind);

                            if (!TutorialManager.Instance.isTutorialChapter)
                            {
                                BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Spool);
                            }
                            
                            tensionBar.SetTensionBarMoveType(eTensionBarMoveType.Up);
                            BF_Camera.Instance.SetIsUpFightingFov(true);
                            break;
                        case eFightingEvent.Fever_start:
                            if (feverActiveBar.enableFeverDamage)
                            {
                                feverActiveBar.enableFeverDamage = false;
                                BF_Camera.Instance.CameraControllerShake(0.02f, 0.2f);
                                fish.SetFeverDamage();
                            }
                            break;
                        case eFightingEvent.RunAway_pinMove:
                            StopMovePinForRunAway();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Auto-play release. It works like OnReelRelease without the pressed check and without
        /// CheckFinalPin.
        /// </summary>
        private void OnReelReleaseForAutoPlay()
        {
            if (nowStatus == eInGameStatus.Fighting)
            {
                switch (nowFightingEvent)
                {
                    case eFightingEvent.None:
                    case eFightingEvent.RunAway_warning:
                        isReelPress = false;
                        shakePlusDistance = 1f;
                        shakePlusDistanceTime = 0f;
                        fishInfo.SetNowDistanceFontSize(34);
                        BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Spool);

                        if (!TutorialManager.Instance.isTutorialChapter)
                        {
                            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Unwind);
                        }
                        
                        tensionBar.SetTensionBarMoveType(eTensionBarMoveType.Down);
                        BF_Camera.Instance.SetIsUpFightingFov(false);
                        break;
                }
            }

        }

        /// <summary>
        /// Player press. Under auto-play only fever taps pass. A press while already held is
        /// ignored, and each fever tap consumes enableFeverDamage, so one hit needs the bar to
        /// enable it again.
        /// </summary>
        public void OnReelPress()
        {
            if (BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay() && nowFightingEvent != eFightingEvent.Fever_start) { return; }
            switch (nowStatus)
            {
                case eInGameStatus.Cast_pinMove:
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pin_Stop);
                    // Cast Pin Stop!!
                    castBar.StopMovePin();
                    break;
                case eInGameStatus.Fighting:
                    switch (nowFightingEvent)
                    {
                        case eFightingEvent.None:
                        case eFightingEvent.RunAway_warning:
                            if (isReelPress)
                            {
                                return;
                            }

                            SetReelPress(true);
                            BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Unwind);

                            if (!TutorialManager.Instance.isTutorialChapter)
                            {
                                BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Spool);
                            }
                            
                            tensionBar.SetTensionBarMoveType(eTensionBarMoveType.Up);
                            BF_Camera.Instance.SetIsUpFightingFov(true);
                            break;
                        case eFightingEvent.Fever_start:
                            if (feverActiveBar.enableFeverDamage)
                            {
                                feverActiveBar.enableFeverDamage = false;
                                BF_Camera.Instance.CameraControllerShake(0.02f, 0.2f);
                                fish.SetFeverDamage();
                            }
                            break;
                        case eFightingEvent.RunAway_pinMove:
                            StopMovePinForRunAway();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Stops the brake pin and schedules the brake animation. The player, auto-play and the
        /// Update countdown all come here.
        /// </summary>
        public void StopMovePinForRunAway()
        {
            brakeBar.StopMovePin();
            SetFightingEvent(eFightingEvent.RunAway_pinStop);
        }

        /// <summary>
        /// Records the press and shows or hides the touch indicator. On press, the pointer's screen
        /// position is turned into a local point in this rect with the canvas camera, then back to
        /// world space for the indicator.
        /// </summary>
        private void SetReelPress(bool _isPress)
        {
            isReelPress = _isPress;
            inGameTouch.SetActive(isReelPress);

            if(isReelPress)
            {
                Vector2 pos = Vector2.zero;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform,
                                                                        Input.mousePosition,
                                                                        _targetCamera,
                                                                        out pos);

                inGameTouch.SetPosition(transform.TransformPoint(pos));
            }
        }

        /// <summary>
        /// Player release during ordinary reeling or the warning. The tug bonus is reset, reel
        /// sounds and tension direction are switched, and the tension bar then checks its final
        /// pin.
        /// </summary>
        public void OnReelRelease()
        {
            if (BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay()) { return; }

            if(nowStatus == eInGameStatus.Fighting)
            {
                switch (nowFightingEvent)
                {
                    case eFightingEvent.None:
                    case eFightingEvent.RunAway_warning:
                        if (isReelPress == false)
                        {
                            return;
                        }

                        SetReelPress(false);

                        shakePlusDistance = 1f;
                        shakePlusDistanceTime = 0f;
                        fishInfo.SetNowDistanceFontSize(34);
                        BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Spool);

                        if (!TutorialManager.Instance.isTutorialChapter)
                        {
                            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Unwind);
                        }
                        
                        tensionBar.SetTensionBarMoveType(eTensionBarMoveType.Down);
                        BF_Camera.Instance.SetIsUpFightingFov(false);
                        tensionBar.CheckFinalPin();
                        break;                        
                }

            }
        }
        #endregion

        /// <summary>
        /// Per-frame work. Fever_start freezes the timers below. Fighting advances the MasterCup
        /// clock, tug shake, auto-skill timer, brake-buff expiry, run-away countdown and overlay
        /// fade, and updates fish events and status outside the tutorial. Debug keys are read in
        /// Cast_ready and Fighting.
        /// </summary>
        private void Update()
        {
            if (nowFightingEvent != eFightingEvent.Fever_start)
            {
                if (nowStatus == eInGameStatus.Fighting)
                {
                    if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup &&
                        nowFightingEvent == eFightingEvent.None)
                    {
                        fightingTime += Time.deltaTime;
                        masterCupInfo.SetTime(fightingTime);
                    }

                    if (nowFightingEvent == eFightingEvent.None ||
                        nowFightingEvent == eFightingEvent.RunAway_warning)
                    {
                        if (isReelPress)
                        {
                            shakePlusDistanceTime += Time.deltaTime;
                            // After the reel is held past TUG_CONTINUE_TIME, the bonus becomes 1.1
                            // + rarity × 0.05, so rarity 4 gives 1.3, and a light shake plays
                            // every frame while held.
                            if (BF_Define.TUG_CONTINUE_TIME < shakePlusDistanceTime)
                            {
                                shakePlusDistance = 1.1f + (BF_Singleton<BF_DataManager>.Instance.fishData.GetTbFish().Rarity * 0.05f);
                                fishInfo.SetNowDistanceFontSize(34);
                                BF_Camera.Instance.CameraControllerShake(0.02f, 0.1f);
                            }
                        }

                        // The auto skill fires when its random cooldown runs out, but not on the
                        // tutorial stage or after the fish is down; the cooldown is re-rolled each
                        // time.
                        if (partnerSkillDesc.Auto.Unlocked &&
                            tbStage.Index != BF_Define.TUTORIAL_STAGE_INDEX &&
                            fish.IsDie() == false)
                        {
                            partnerAutoSkillFlowTime+= Time.deltaTime;
                            if (partnerAutoSkillCoolTime <= partnerAutoSkillFlowTime)
                            {
                                InitPartnerAutoSkillTime();
                                ActivePartnerAutoSkill(true);
                            }
                        }
                    }

                    if (isBrakeResultBuff && nowFightingEvent == eFightingEvent.None)
                    {
                        brakeResultBuffTime += Time.deltaTime;
                        if (BF_Define.BRAKE_BUFF_TIME <= brakeResultBuffTime)
                        {
                            brakeResultBuffTime = 0f;
                            isBrakeResultBuff = false;
                            fish.SetMoveSpeed(fish.NORMAL_MOVE_SPEED);
                            BF_Singleton<BF_DataManager>.Instance.fishData.SetBrakeValue(eBrakeResult.Miss);

                            fishInfo.SetFishStatus();
                        }
                    }


                    // While the active camera motor index is 16, a small shake is applied every
                    // frame.
                    if (BF_Camera.Instance.GetCameraController().ActiveMotorIndex == 16)
                    {
                        BF_Camera.Instance.CameraControllerShake(0.1f, 0.1f);
                    }
                }

                switch (nowFightingEvent)
                {
                    case eFightingEvent.RunAway_pinMove:
                        runawayPinMoveFlowTime += Time.deltaTime;
                        if (1f <= runawayPinMoveFlowTime)
                        {
                            runawayPinMoveFlowTime = 0f;
                            brakeBar.SetPinMoveTime(runawayPinMoveMaxTime);
                            runawayPinMoveMaxTime -= 1f;
                            if (runawayPinMoveMaxTime <= -1f)
                            {
                                StopMovePinForRunAway();
                            }
                        }

                        break;
                    case eFightingEvent.RunAway_brake:

                        runAwayEffectCanvasGroup.alpha -= Time.deltaTime;
                        
                        if (runAwayEffectCanvasGroup.alpha <= 0)
                        {
                            SetFightingEvent(eFightingEvent.RunAway_end);
                        }

                        break;
                }
            }

            // Fish events and status update on every Fighting frame outside the tutorial,
            // including during fever.
            if(nowStatus == eInGameStatus.Fighting)
            {
                if(!TutorialManager.Instance.isTutorial)
                {
                    BF_Singleton<BF_DataManager>.Instance.fishEventData.UpdateFishEvent();
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.UpdateFishStatus();
                }
            }
            

            // For Cheat Key.
            if (nowStatus == eInGameStatus.Cast_ready)
            {
                // In Cast_ready, F1 to F3 act only when CheatUseLocalMissionData is set; they mark
                // the stage mission for reward, raise its count by one, or clear middle story
                // data. F4 plays the landing sounds.
                if (Input.GetKeyDown(KeyCode.F1) && BF_App.Instance.CheatUseLocalMissionData)
                {
                    MissionStageStoryManager.Instance.SetNowStageMissionStatusForOffLine(eMissionStatus.Reward);
                    MissionStageStoryManager.Instance.CheckStageMissionStory(SetBtnStageMissionInfo);
                }

                if (Input.GetKeyDown(KeyCode.F2) && BF_App.Instance.CheatUseLocalMissionData)
                {
                    var missionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionDataInfoForNowStage(tbStage.Index);

                    // nowCount += 1 raises the stored count and passes the new value on.
                    BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(missionDataInfo.missionType, 0, missionDataInfo.missionIndex, missionDataInfo.nowCount += 1, (int)missionDataInfo.missionStatus);
                    SetBtnStageMissionInfo();
                    MissionStageStoryManager.Instance.CheckStageMissionStory(SetBtnStageMissionInfo);
                }

                if (Input.GetKeyDown(KeyCode.F3) && BF_App.Instance.CheatUseLocalMissionData)
                {
                    BF_Singleton<BF_DataManager>.Instance.missionData.ClearMiddleStoryInfo();
                }

                if (Input.GetKeyDown(KeyCode.F4))
                {
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.Jingle_Landing);
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Water_Splash);
                }
            }
            else if (nowStatus == eInGameStatus.Fighting)
            {
                // During Fighting these keys need no flag: F1 fills the fever gauge, F2 adds a
                // tenth of it, F3 zooms, F4 to F7 reserve fish statuses, and F8 adds a combo. The
                // number keys trigger predator, landing, run-away or fever, a jump, HP at 1%, or
                // full damage.
                if (Input.GetKeyDown(KeyCode.F1))
                {
                    tensionBar.AddFeverValue(BF_Define.MAX_FEVER);
                }

                if (Input.GetKeyDown(KeyCode.F2))
                {
                    tensionBar.AddFeverValue(BF_Define.MAX_FEVER / 10f);
                }

                if (Input.GetKeyDown(KeyCode.F3))
                {
                    BF_Camera.Instance.SetInstanceZoom(0.1f);
                }

                if (Input.GetKeyDown(KeyCode.F4))
                {
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(130001, eFishStatusBuffType.None);
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(130002, eFishStatusBuffType.None);
                }
                if (Input.GetKeyDown(KeyCode.F5))
                {
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(130002, eFishStatusBuffType.None);
                }
                if (Input.GetKeyDown(KeyCode.F6))
                {
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(130003, eFishStatusBuffType.None);
                }
                if (Input.GetKeyDown(KeyCode.F7))
                {
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(130004, eFishStatusBuffType.None);
                }

                
                if (Input.GetKeyDown(KeyCode.F8))
                {
                    tensionBar.AddComboCount();
                }

                if (Input.GetKeyDown(KeyCode.Alpha0))
                {
                    OnTestBtnPredator();
                }

                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    OnTestBtnLanding();
                }

                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    OnTestBtnRunAway();
                }

                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    OnTestBtnFever();
                }

                if (Input.GetKeyDown(KeyCode.Alpha5))
                {
                    fish.OnBtnFishJump();                    
                }

                if (Input.GetKeyDown(KeyCode.Alpha6))
                {
                    fish.nowHp = fish.maxHp * 0.01f;
                }

                if (Input.GetKeyDown(KeyCode.Alpha7))
                {
                    fish.AddFishHp(-fish.maxHp);
                }
            }

        }

        /// <summary>
        /// Index-based setter that other code uses to draw the landing line between points.
        /// </summary>
        public void SetLandingLinePosition(int _index, Vector3 _pos) 
        {
            landingLine.SetPosition(_index, _pos);
        }

        /// <summary>
        /// Copies the rod line's hex colours; a string that fails to parse leaves that end's colour
        /// unchanged.
        /// </summary>
        public void SetLandingLineColors()
        {                       
            string startHexColor = rod.rodLine.startHexColor;
            string endHexColor = rod.rodLine.endHexColor;

            Color tempColor;
            if (ColorUtility.TryParseHtmlString(startHexColor, out tempColor))
            {
                landingLine.startColor = tempColor;
            }

            if (ColorUtility.TryParseHtmlString(endHexColor, out tempColor))
            {
                landingLine.endColor = tempColor;
            }
        }

        /// <summary>
        /// Plays the water splash on the camera; Fish_catch calls it.
        /// </summary>
        public void ActiveWaterSplashOnCamera()
        {
            waterSplashOnCamera.ActiveSplash();
        }

        /// <summary>
        /// Brake damage: the active skill's Damage is raised by the sum of DamageIncPer over
        /// unlocked buffs, then scaled by the global value for the result. Damage 1000 with buffs
        /// 10 + 20 gives 1300, and a Perfect value of 1.5 gives 1950. The effect shows the
        /// truncated integer. Perfect and Good also reserve the skill's status effects whose index
        /// is above 0.
        /// </summary>
        private void SetBrakeResult(eBrakeResult _areaResult)
        {
            noticeBrakeResult.SetActive(true, _areaResult);

            var activeTableDatum = TableData.Instance.GetPartnerSkillActive(partnerSkillDesc.Active.SkillIndex);
            Data.tb_PartnerSkillActiveBuffEx applyActiveTableDatum = null;

            var activeBuffs = partnerSkillDesc.Active.Buffs;
            float damageValueSum = 0;
            for (int i = 0; i < activeBuffs.Length; ++i)
            {
                var buff = activeBuffs[i];
                if (buff.Unlocked)
                {
                    applyActiveTableDatum = Data.tb_PartnerSkillActiveBuff.Manager.GetItemBySkillId(buff.SkillId);
                    damageValueSum += applyActiveTableDatum.DamageIncPer;
                }
            }
            float damageValue = activeTableDatum.Damage;
            damageValue += (damageValue * damageValueSum) / 100;
            
            if (_areaResult == eBrakeResult.Perfect)
            {
                damageValue *= BF_App.Instance.GetGlobal(BF_Enum.eGlobal.PARTNER_ACTIVE_SKILL_PERFECT_VALUE);
            }
            else if (_areaResult == eBrakeResult.Good)
            {
                damageValue *= BF_App.Instance.GetGlobal(BF_Enum.eGlobal.PARTNER_ACTIVE_SKILL_GOOD_VALUE);
            }
            else if (_areaResult == eBrakeResult.Miss)
            {
                damageValue *= BF_App.Instance.GetGlobal(BF_Enum.eGlobal.PARTNER_ACTIVE_SKILL_MISS_VALUE);
            }

            Transform damageEffect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_Damage");
            damageEffect.GetComponent<FF_InGame_EffectDamage>().Init(this, fish.maxHp, (int)damageValue, 0, true);
            fish.AddFishDamage(damageValue);

            if (_areaResult == eBrakeResult.Perfect || _areaResult == eBrakeResult.Good)
            {
                var tableDatumEx = Data.tb_PartnerSkillActive.Manager.GetItemByIndex(partnerSkillDesc.Active.SkillIndex);
                var statusEffectIndex = tableDatumEx.SkillStatuseffect;
                if (0 < statusEffectIndex)
                {
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(statusEffectIndex, eFishStatusBuffType.Partner_Skill_Active);
                }
                statusEffectIndex = tableDatumEx.SkillStatuseffect2;
                if (0 < statusEffectIndex)
                {
                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(statusEffectIndex, eFishStatusBuffType.Partner_Skill_Active);
                }
            }
        }



        public void SetWarningEffect(bool _active)
        {
            warningEffect.SetActive(_active);
        }

        /// <summary>
        /// Does nothing while no water effect has been spawned.
        /// </summary>
        public void SetActiveMoveWaterEffect(bool _active)
        {
            if (fishMoveWaterEffect)
            {
                fishMoveWaterEffect.gameObject.SetActive(_active);
            }
        }

        public void SetMoveWaterEffectPos(Vector3 _pos)
        {
            if (fishMoveWaterEffect)
            {
                fishMoveWaterEffect.transform.localPosition = _pos;
            }
        }

        /// <summary>
        /// Returns the water effect to the pool; the field keeps its reference, and the Unity null
        /// checks guard later uses.
        /// </summary>
        public void DespawnFishMoveWaterEffect()
        {
            if (fishMoveWaterEffect)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, fishMoveWaterEffect);                
            }
        }

        /// <summary>
        /// Puts the fighting camera target back at local (0, 0, 60) before each cast.
        /// </summary>
        private void InitFightingCameraTargetPosition()
        {
            CameraFightingTarget.localPosition = new Vector3(0, 0, 60);
        }
        
        /// <summary>
        /// Chooses the tension-failure or distance-failure line for the selected partner and shows
        /// it with no auto-close time.
        /// </summary>
        public void SetFishEscapePartnerNotice(bool _isTensionFail)
        {
            var partnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var message = string.Empty;
            if (_isTensionFail)
            {                
                message = BF_Singleton<BF_Localization>.Instance.GetText("InGame_PartnerNotice_FailTension_" + partnerIndex, eTextCategory.InGame);
            }
            else
            {
                message = BF_Singleton<BF_Localization>.Instance.GetText("InGame_PartnerNotice_FailDistance_" + partnerIndex, eTextCategory.InGame);
            }

            SetPartnerNotice(partnerNoticeParent, message, 2, 0f);
        }

        /// <summary>
        /// Spawns a pooled partner notice under the given parent and opens it. Only the newest one
        /// is kept in inGamePartnerNotice for DespawnInGamePartnerNotice.
        /// </summary>
        public void SetPartnerNotice(Transform _parent, string _info, int _emotionType, float _during)
        {
            inGamePartnerNotice = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "PartnerNotice");
            inGamePartnerNotice.SetParent(_parent);
            inGamePartnerNotice.GetComponent<FF_InGame_PartnerNotice>().Open(_info, _emotionType, _during);            
        }

        /// <summary>
        /// Returns the latest large notice to the pool if one is held.
        /// </summary>
        public void DespawnInGamePartnerNotice()
        {
            if (inGamePartnerNotice)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Ui, inGamePartnerNotice);
            }
        }

        /// <summary>
        /// Restarts the timer and rolls a cooldown between SkillTimeMin minus the unlocked buffs'
        /// MinTimeDe sum and SkillTimeMax minus their MaxTimeDe sum. With 20 to 30 and buff sums 2
        /// and 3, the roll falls between 18 and 27.
        /// </summary>
        private void InitPartnerAutoSkillTime()
        {
            partnerAutoSkillFlowTime = 0f;

            Data.tb_PartnerSkillAutoBuffEx applyAutoTableDatum = null;
            var autoBuffs = partnerSkillDesc.Auto.Buffs;
            float minTimeDeValue = 0f;
            float maxTimeDeValue = 0f;
            for (int i = 0; i < autoBuffs.Length; ++i)
            {
                var buff = autoBuffs[i];
                if (buff.Unlocked)
                {
                    applyAutoTableDatum = Data.tb_PartnerSkillAutoBuff.Manager.GetItemBySkillId(buff.SkillId);
                    minTimeDeValue += applyAutoTableDatum.MinTimeDe;
                    maxTimeDeValue += applyAutoTableDatum.MaxTimeDe;
                }
            }
            partnerAutoSkillCoolTime = BF_Util.RandomRange(tbPartnerSkillAutoEx.SkillTimeMin - minTimeDeValue, tbPartnerSkillAutoEx.SkillTimeMax - maxTimeDeValue);
        }

        /// <summary>
        /// Fires the auto skill: the brake arrow flies 0.5 seconds to the water effect, a sound
        /// plays, and a small notice opens. Damage is applied on arrival in
        /// OnCompletePartnerAutoSkillArrow.
        /// </summary>
        private void ActivePartnerAutoSkill(bool _isActive)
        {
            SetActiveBrakeArrow(_isActive);

            if (_isActive)
            {
                brakeArrow.LookAt(fishMoveWaterEffect);

                brakeArrow.DOMove(fishMoveWaterEffect.position, 0.5f).OnComplete(OnCompletePartnerAutoSkillArrow);

                BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Skill_Auto);

                Transform partnerNoticeObj = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "PartnerNotice_Small");
                partnerNoticeObj.SetParent(partnerNoticeSmallParent);
                partnerNoticeSmall = partnerNoticeObj.GetComponent<FF_InGame_PartnerNotice_Small>();

                partnerNoticeSmall.OpenAutoSkill();
            }
        }

        /// <summary>
        /// When the arrow lands: the hit effect is placed, then damage is applied. Damage is the
        /// auto skill's Damage raised by the unlocked buffs' DamageIncPer sum, with no result
        /// multiplier, so 500 with 40% gives 700. Status effects are reserved for each index above
        /// 0.
        /// </summary>
        private void OnCompletePartnerAutoSkillArrow()
        {
            SetActiveBrakeArrow(false);

            string hitName = "Water_BrakeEffect";
            Transform p_hitEffect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, hitName);
            p_hitEffect.parent = null;
            p_hitEffect.position = brakeArrow.gameObject.transform.position;


            var applyAutoTableDatum = tbPartnerSkillAutoEx;
            Data.tb_PartnerSkillAutoBuffEx applyAutoBuffTableDatum = null;
            
            var autoBuffs = partnerSkillDesc.Auto.Buffs;
            float damageValueSum = 0;
            for (int i = 0; i < autoBuffs.Length; ++i)
            {
                var buff = autoBuffs[i];
                if (buff.Unlocked)
                {
                    applyAutoBuffTableDatum = Data.tb_PartnerSkillAutoBuff.Manager.GetItemBySkillId(buff.SkillId);
                    damageValueSum += applyAutoBuffTableDatum.DamageIncPer;
                }
            }

            float damageValue = applyAutoTableDatum.Damage;
            damageValue += (damageValue * damageValueSum) / 100;

            Transform damageEffect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_Damage");
            damageEffect.GetComponent<FF_InGame_EffectDamage>().Init(this, fish.maxHp, (int)damageValue, 0, true);
            fish.AddFishDamage(damageValue);

            var statusEffectIdx = applyAutoTableDatum.SkillStatusEffect;
            if (0 < statusEffectIdx)
            {
                BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(statusEffectIdx, eFishStatusBuffType.Partner_Skill_Auto);
            }
            statusEffectIdx = applyAutoTableDatum.SkillStatusEffect2;
            if (0 < statusEffectIdx)
            {
                BF_Singleton<BF_DataManager>.Instance.fishStatusData.SetReserveFishStatus(statusEffectIdx, eFishStatusBuffType.Partner_Skill_Auto);
            }
        }

        /// <summary>
        /// Restores the fish with the given HP and clears the down notice and info scale. Any
        /// groggy camera is ended, the active skill button re-enabled and the fighting camera
        /// restored.
        /// </summary>
        public void SetFishResurrection(float _fishHp)
        {
            fish.SetResurrection(_fishHp);
            SetFishDieNoti(false);

            fishInfo.InitFishInfoObjScale();
            fishInfo.SetFishStatus();

            CancelInvokeFishGroggyCamera();

            // For waiting buff turn.
            partnerInfo.activeSkillInfo.SetInteractableActiveSkillButton(true);
            SetFightingCamera(0.2f);
        }

        /// <summary>
        /// Showing replaces any open small notice with a fresh fish-down notice and enlarges the
        /// fish info. Hiding plays the close animation and drops the reference.
        /// </summary>
        public void SetFishDieNoti(bool _isActive)
        {
            if (_isActive)
            {
                if (partnerNoticeSmall != null)
                {
                    partnerNoticeSmall.Despawn();
                    partnerNoticeSmall = null;
                }

                Transform partnerNoticeObj = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "PartnerNotice_Small");
                partnerNoticeObj.SetParent(partnerNoticeSmallParent);
                partnerNoticeSmall = partnerNoticeObj.GetComponent<FF_InGame_PartnerNotice_Small>();

                partnerNoticeSmall.OpenFishDie();

                fishInfo.SetFishInfoObjChangeScale(true);
            } 
            else
            {
                if (partnerNoticeSmall != null)
                {
                    partnerNoticeSmall.AniPlayPopOff();
                    partnerNoticeSmall = null;
                }
            }
        }
        #region CallBack
        /// <summary>
        /// Stops sound and leaves for the fish tank scene, from the full-tank popup and the fish
        /// tank button.
        /// </summary>
        private void DidCallBack_FullFishTank()
        {
            StopAllSound();
            GoFishTank();
        }
        /// <summary>
        /// Records where the player came from, so the game can return here and reopen the menu if
        /// asked, then changes scene.
        /// </summary>
        public void GoFishTank(bool _isFromInGamePopupMenu = false)
        {
            BF_Singleton<BF_DataManager>.Instance.isFromInGamePopupMenu = _isFromInGamePopupMenu;
            BF_Singleton<BF_DataManager>.Instance.isFromInGame = true;
            FlowNavigationHelper.ChangeScene(eScene.FishTank);
        }

        /// <summary>
        /// Opens the partner page over the game and hides sky and water; OnForeground brings them
        /// back when that page closes.
        /// </summary>
        public void GoPartner(bool _isFromInGamePopupMenu = false)
        {
            BF_Singleton<BF_DataManager>.Instance.isFromInGamePopupMenu = _isFromInGamePopupMenu;
            FlowNavigationHelper.PushCustomPage(ePageUi.Partner_Ui);

            SetActiveSkyAndWater(false);
        }
        #endregion

        public void StopAllSound()
        {
            BF_Singleton<BF_Sound>.Instance.StopEverything();
        }

        /// <summary>
        /// Starts the sea and gull sounds if not already playing, but only in phases from
        /// Fishing_Prepare_Delay up to before Fighting, or in escape, fail or landing. This relies
        /// on the declared order of eInGameStatus.
        /// </summary>
        public void PlayEffectSeaRipple()
        {
            if ((int)eInGameStatus.Fishing_Prepare_Delay <= (int)nowStatus && (int)nowStatus < (int)eInGameStatus.Fighting || 
                nowStatus == eInGameStatus.Fish_escape || nowStatus == eInGameStatus.Fail || nowStatus == eInGameStatus.Landing)
            {
                if (BF_Singleton<BF_Sound>.Instance.IsPlaying(BF_Enum.eSound.FX_Environ_Sea) == false)
                {
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Environ_Sea);
                }

                if (BF_Singleton<BF_Sound>.Instance.IsPlaying(BF_Enum.eSound.FX_Environ_Gull) == false)
                {
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Environ_Gull);
                }
            }
        }

        /// <summary>
        /// Pause or resume sound by phase. Ambient sounds cover the non-fighting phases, fight
        /// music pauses only if a fight track is playing, and the pin and reel effects follow the
        /// current phase. During a run-away, the water-divide sound and, in the pin move, the
        /// targeting sound follow too.
        /// </summary>
        public void CheckPauseInGameSound(bool _isPause)
        {
            if ((int)eInGameStatus.Fishing_Prepare_Delay <= (int)nowStatus && (int)nowStatus < (int)eInGameStatus.Fighting ||
                nowStatus == eInGameStatus.Fish_escape || nowStatus == eInGameStatus.Fail || nowStatus == eInGameStatus.Landing)
            {
                if (_isPause)
                {
                    BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Environ_Sea);
                    BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Environ_Gull);
                }
                else
                {
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Environ_Sea);
                    BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Environ_Gull);
                }                
            }
            else if (nowStatus == eInGameStatus.Fighting)
            {
                if (_isPause) 
                {
                    if (BF_Singleton<BF_Sound>.Instance.IsPlaying(BF_Enum.eSound.BGM_Fighting) ||
                        BF_Singleton<BF_Sound>.Instance.IsPlaying(BF_Enum.eSound.BGM_Fighting_Boss))
                    {
                        BF_Singleton<BF_Sound>.Instance.PauseNowBgm();
                    }
                }
                else
                {
                    BF_Singleton<BF_Sound>.Instance.PlayNowBgm();
                }
            }

            switch (nowStatus)
            {
                case eInGameStatus.Cast_pinMove:
                    if (_isPause == true)
                    {
                        if (BF_Singleton<BF_Sound>.Instance.IsPlaying(BF_Enum.eSound.FX_UI_Pin_Cast) == true)
                        {
                            BF_Singleton<BF_Sound>.Instance.PauseEffect(BF_Enum.eSound.FX_UI_Pin_Cast);
                        }
                    }
                    else
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pin_Cast);
                    }
                    break;
                case eInGameStatus.Fighting:
                    if (_isPause == true)
                    {
                        BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Spool);
                        BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Unwind);
                    }
                    else if (nowFightingEvent == eFightingEvent.None)
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Unwind);
                    }
                    break;
            }

            switch (nowFightingEvent)
            {
                case eFightingEvent.RunAway_start:
                case eFightingEvent.RunAway_pinMove:
                case eFightingEvent.RunAway_pinStop:
                case eFightingEvent.RunAway_brake_npcAni:
                case eFightingEvent.RunAway_brake_arrow:
                    if (_isPause == true)
                    {
                        BF_Singleton<BF_Sound>.Instance.PauseEffect(BF_Enum.eSound.FX_Water_Divide);

                        if (nowFightingEvent == eFightingEvent.RunAway_pinMove)
                        {
                            BF_Singleton<BF_Sound>.Instance.PauseEffect(BF_Enum.eSound.FX_UI_Skill_Target);
                        }
                    }
                    else
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Water_Divide);

                        if (nowFightingEvent == eFightingEvent.RunAway_pinMove)
                        {
                            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Skill_Target);
                        }
                    }
                    break;
            }
        }

        public void OnBtnFishTank()
        {
            DidCallBack_FullFishTank();
        }

        /// <summary>
        /// Reads the stage's radar settings and turns active off if the player cannot pay the
        /// chosen cost or ticket. It then shows the on/off state, the radar icon, the rate capped
        /// at the table's MaxRate, and the cost. A rate of 35 with MaxRate 30 shows "30%".
        /// </summary>
        private void SetPredatorRadar()
        {
            PredatorRadarData refRadarData = BF_Singleton<BF_DataManager>.Instance.playerData.GetPredatorRadar(tbStage.Index);

            var tbPredationInfo = TableData.Instance.GetPredationInfo(tbStage.Index, (int)refRadarData.radarType);
            if (refRadarData.selectRadarCostType == BF_Enum.eRadarCostType.Cost)
            {
                if (GameIoc.PlayerViewModel.CompareConsumeItemCount(tbPredationInfo.CostIndex, tbPredationInfo.CostCount) == false)
                {
                    refRadarData.active = false;
                }
            }
            else
            {
                if (GameIoc.InventoryViewModel.CompareStackItemCount(tbPredationInfo.TicketIndex, tbPredationInfo.TicketCount) < 0)
                {
                    refRadarData.active = false;
                }
            }

            var refActiveRadar = refRadarData.active;
            SetRadarOnOff(refActiveRadar);
            iconRadar.spriteName = string.Format("radar_{0}", (int)refRadarData.radarType);

            var oddsPercent = BF_Singleton<BF_DataManager>.Instance.playerData.GetRadarRate(tbStage.Index, (int)refRadarData.radarType);
            if (tbPredationInfo.MaxRate < oddsPercent)
            {
                oddsPercent = tbPredationInfo.MaxRate;
            }
            Labels["Text_RadarRateInfo"].text = string.Format("{0}%", oddsPercent);
            Labels["Text_RadarRateInfo"].gameObject.SetActive(refActiveRadar);

            int costItemIndex = 0;
            int costItemCount = 0;

            if (refRadarData.selectRadarCostType == BF_Enum.eRadarCostType.Cost)
            {
                costItemIndex = tbPredationInfo.CostIndex;
                costItemCount = tbPredationInfo.CostCount;
            }
            else
            {
                costItemIndex = tbPredationInfo.TicketIndex;
                costItemCount = tbPredationInfo.TicketCount;
            }

            
            iconRadarCost.spriteName = ResourceHelper.ItemSpriteName(costItemIndex);

            Labels["Text_RadarCost"].text = string.Format("x{0}", costItemCount);
        }

        /// <summary>
        /// Shows the on background or the off image and the localized On/Off text.
        /// </summary>
        private void SetRadarOnOff(bool _isActive)
        {
            radarOnBgObj.SetActive(_isActive);
            Sprites["Image_Radar_Off"].gameObject.SetActive(!_isActive);

            var activeMessage = _isActive ? BF_Singleton<BF_Localization>.Instance.GetText("Common_On", eTextCategory.Common) : BF_Singleton<BF_Localization>.Instance.GetText("Common_Off", eTextCategory.Common);

            Labels["Text_RadarOnOff"].text = activeMessage;
        }

        /// <summary>
        /// Opens the radar popup; SetPredatorRadar redraws the radar info on its ok.
        /// </summary>
        public void OnBtnRadarSetting()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["ingame_ui"] = this;
            param["did_ok"] = new Action(SetPredatorRadar);
            FlowNavigationHelper.PushPopup(ePopupUi.InGame_PopupRadar, param);

            TutorialManager.Instance.OnClickTutorialObject();
        }

        /// <summary>
        /// Reloads partner skills, keeps the active skill button disabled until fighting, and shows
        /// the buff row.
        /// </summary>
        private void SetPartnerSkillInfo()
        {
            partnerInfo.SetPartnerSkill();
            SetViewPartnerActiveSkill(false, true);
            partnerInfo.SetActivePartnerBuffParent(true);
            partnerInfo.SetPartnerBuffImage();
        }

        /// <summary>
        /// Hidden by default and outside Stage mode. A sudden mission for the stage takes
        /// precedence; otherwise the stage mission is shown only while in Progress. Progress text
        /// looks like "(3 / 10)".
        /// </summary>
        public void SetBtnStageMissionInfo()
        {
            SetActiveBtnStageMissionInfo(false);

            if (BF_Singleton<BF_DataManager>.Instance.inGameType != BF_Enum.eInGameType.Stage)
            {
                return;
            }

            var missionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionDataInfoForSudden(tbStage.Index);
            if (missionDataInfo != null)
            {
                SetActiveBtnStageMissionInfo(true);
                var tbMissionSudden = TableData.Instance.GetMissionSudden(missionDataInfo.missionIndex);
                Labels["Text_stageMissionTitle"].text = tbMissionSudden.GetTitle();
                Labels["Text_stageMissionName"].text = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionName(tbMissionSudden.GetName(), missionDataInfo);

                Labels["Text_stageMissionProgress"].text = string.Format("({0} / {1})", missionDataInfo.nowCount, missionDataInfo.target_count);
            }
            else
            {
                missionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionDataInfoForNowStage(tbStage.Index);
                if (missionDataInfo != null)
                {
                    var progress = missionDataInfo.missionStatus == eMissionStatus.Progress;
                    SetActiveBtnStageMissionInfo(progress);

                    if (progress)
                    {
                        var tbMissionStage = TableData.Instance.GetMissionStage(missionDataInfo.missionIndex);
                        Labels["Text_stageMissionTitle"].text = tbMissionStage.GetTitle();
                        Labels["Text_stageMissionName"].text = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionName(tbMissionStage.GetName(), missionDataInfo);

                        Labels["Text_stageMissionProgress"].text = string.Format("({0} / {1})", missionDataInfo.nowCount, missionDataInfo.target_count);
                    }
                }
            }
        }

        private void SetActiveBtnStageMissionInfo(bool _isActive)
        {
            Buttons["Button_stageMissionInfo"].gameObject.SetActive(_isActive);
        }

        /// <summary>
        /// Uses the same precedence as SetBtnStageMissionInfo: the sudden mission first, then the
        /// current stage mission.
        /// </summary>
        public void OnBtnStageMissionInfo()
        {
            var missionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionDataInfoForSudden(tbStage.Index);
            if (missionDataInfo == null)
            {
                missionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionDataInfoForNowStage(tbStage.Index);
            }

            MissionStageStoryManager.Instance.OpenMissionStageInfo(missionDataInfo);                  
        }

        /// <summary>
        /// Waits for the shop info request and opens the shop page only if it succeeded.
        /// </summary>
        private System.Collections.IEnumerator RequestShopInfo(Parameters param)
        {
            var shopViewModel = GameIoc.ViewModel.GetInstance<ShopViewModel>();

            var waitFor = shopViewModel.RequestShopInfo();
            yield return waitFor;
            if (waitFor.IsSuccess())
            {
                FlowNavigationHelper.PushPage(ePageUi.Shop_Ui, param);
            }
        }

        public void OnBtnCheat()
        {
            if (BF_App.Instance.IsConnectServer())
            {
                return;
            }
        }
        
        public void OnTestBtnPredator()
        {
            fish.OnBtnPredation();
        }

        /// <summary>
        /// The test landing, run-away and fever actions work only during ordinary reeling, with no
        /// fighting event active.
        /// </summary>
        public void OnTestBtnLanding()
        {
            if (nowStatus == eInGameStatus.Fighting && nowFightingEvent == eFightingEvent.None)
            {
                fish.isCheatFishCatch = true;
                SetStatus(eInGameStatus.Fish_catch);
            }
        }

        public void OnTestBtnRunAway()
        {
            if (nowStatus == eInGameStatus.Fighting && nowFightingEvent == eFightingEvent.None)
            {
                SetFightingEvent(eFightingEvent.RunAway_start);
            }
        }

        public void OnTestBtnFever()
        {
            if (nowStatus == eInGameStatus.Fighting && nowFightingEvent == eFightingEvent.None)
            {
                SetFightingEvent(eFightingEvent.Fever_notice);
            }
        }

        /// <summary>
        /// On success it updates the player, coupon item, retry HP, radar rates and every server
        /// fish field, and copies the server predator flag into IsReservePredator. Unless the
        /// device bite-cheat path called it, it starts the bite timer, then consumes equipment for
        /// the cast. Other result codes go to the default error handler.
        /// </summary>
        private void CallBackServerBiteFishInfo(DorteTor.Service.ResponseContextBase res,
                                                int resultCode,
                                                DorteTor.Service.Param.Player player, 
                                                DorteTor.Service.Param.BiteFish biteFish,
                                                DorteTor.Service.Param.Item couponItem,
                                                DorteTor.Service.Param.RetryInfo retryInfo,
                                                DorteTor.Service.Param.PredatorRateInfo predatorRateInfo,
                                                string server_time)
        {
            if (resultCode == (int)eProtocol.SUCCESS)
            {
                PlayerViewModel playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
                playerViewModel.UpdatePlayer(player);

                if (couponItem != null)
                {
                    GameIoc.InventoryViewModel.UpdateItem(couponItem);
                }

                if(retryInfo != null)
                {
                    BF_Singleton<BF_DataManager>.Instance.fishData.remainFishHp = retryInfo.remain_hp;
                }

                if(predatorRateInfo != null)
                {
                    BF_Singleton<BF_DataManager>.Instance.playerData.SetRadarRate(tbStage.Index, predatorRateInfo);
                }

                BF_Singleton<BF_DataManager>.Instance.fishData.serverIsReservePredator = biteFish.is_predator == 1;
                BF_Singleton<BF_DataManager>.Instance.fishData.serverBait_FishIndex = biteFish.bait_fish_idx;
                BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishIndex = biteFish.bite_fish.fish_idx;
                BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishSize = biteFish.bite_fish.fish_length;
                BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishExp = biteFish.bite_fish.exp;
                BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishCoin = biteFish.bite_fish.coin;
                BF_Singleton<BF_DataManager>.Instance.fishData.IsReservePredator = BF_Singleton<BF_DataManager>.Instance.fishData.serverIsReservePredator;

                BF_App.Instance.Parsing_server_time(server_time);

                // On the device bite-cheat path, Bite_ready sees isDeviceCheat, clears it and
                // starts the timer itself.
                if (isDeviceCheat == false)
                {
                    StartBiteTimeBar();
                }
                
                BF_Singleton<BF_DataManager>.Instance.itemData.UseEquipItemForFishing();
            }
            else
            {
                DorteTor.NetworkService.DefaultErrorHandler(res);
            }
        }

        /// <summary>
        /// Starts the bite bar and schedules Bite_action after a random wait between
        /// MIN_BITING_TIME and MAX_BITING_TIME.
        /// </summary>
        private void StartBiteTimeBar()
        {
            BiteTimeBar.StartTime();

            SetInvoke(eCoroutineType.InvokeSetBiteAction, BF_Util.RandomRange(BF_Define.MIN_BITING_TIME, BF_Define.MAX_BITING_TIME));
        }

        /// <summary>
        /// Time the app went to the background; default until the first pause.
        /// </summary>
        private DateTime suspendTime;

        /// <summary>
        /// On pause, stores the time. On resume, shows the pause popup if the game is at or past
        /// Cast_pinMove with the pause button visible and no pause popup open. After more than
        /// APP_RESTART_TIME_FOR_BACKGROUND minutes away, it offers an app restart, except during
        /// bite and fighting phases or at Landing with the result popup open. With a limit of 10
        /// and 12 minutes away, the restart is offered.
        /// </summary>
        private void OnApplicationPause(bool _bPause)
        {
            if (_bPause)
            {
                suspendTime = BF_Time.GetNowDateTime();
            }
            else
            {
                // Relies on the declared order of eInGameStatus: every phase from Cast_pinMove on
                // counts as in play.
                if ((int)eInGameStatus.Cast_pinMove <= (int)nowStatus &&
                    uiButtons_Fishing.activeSelf && Buttons["Button_Pause"].gameObject.activeSelf &&
                    FlowNavigationHelper.HasPopup(ePopupUi.InGame_PopupPause) == false)
                {
                    OnBtnPause();
                }

                var limitMinuteForReStart = BF_App.Instance.GetGlobal(BF_Enum.eGlobal.APP_RESTART_TIME_FOR_BACKGROUND);
                DateTime limitTime = BF_Time.GetNowDateTime().AddMinutes(-limitMinuteForReStart);
                if (suspendTime != default(DateTime) && suspendTime < limitTime)
                {
                    var isRestart = false;
                    var restartMessage = string.Empty;
                    switch (nowStatus)
                    {
                        case eInGameStatus.Landing:
                            if (FlowNavigationHelper.HasPopup(ePopupUi.Popup_LandingFishHandleResult) == false)
                            {
                                isRestart = true;
                                restartMessage = BF_Singleton<BF_Localization>.Instance.GetProtocolResult((int)eProtocol.NOT_FOUND_USER_MAP_INFO);
                            }
                            break;
                        case eInGameStatus.Bite_action:
                        case eInGameStatus.Biting:
                        case eInGameStatus.Fighting:
                            break;
                        default:
                            isRestart = true;
                            restartMessage = BF_Singleton<BF_Localization>.Instance.GetProtocolResult((int)eProtocol.NOT_FOUND_USER_MAP_INFO);
                            break;
                    }
                    // isAppRestart lets only one restart popup open even if the app resumes
                    // several times.
                    if (isRestart && BF_App.Instance.isAppRestart == false)
                    {
                        StopAllSound();
                        BF_App.Instance.isAppRestart = true;
                        BF_PopupManager.Open(ePopupType.ButtonType1, restartMessage, string.Empty, BF_App.Instance.RestartApp);
                    }
                }

            }
        }

        /// <summary>
        /// Set when a device bite-cheat message delivers fish data, so the server callback skips
        /// starting the timer and Bite_ready starts it instead.
        /// </summary>
        private bool isDeviceCheat = false;
        /// <summary>
        /// Feeds the cheat response through the normal server bite callback, without coupon, retry
        /// or radar data, after setting isDeviceCheat.
        /// </summary>
        private void OnMessageBiteCheat(Popup_DeviceBiteCheat.BiteCheatMessage msg)
        {
            isDeviceCheat = true;

            DorteTor.Service.CheatBitingFishService.ResponseContext res = msg.ResponseContext;
            CallBackServerBiteFishInfo(res,
                res.code, res.player, res.biteFish, null, null, null, res.server_time);
        }
    }
}

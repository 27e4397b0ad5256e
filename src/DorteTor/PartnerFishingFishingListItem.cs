/*
 * Shows one partner-fishing slot and moves it through three panels: casting, a running catch, and
 * a finished catch. Setup picks the partner, resets the hook multiple and calls ChangeState.
 * ChangeState hides all panels, shows the one for the new state and, while fighting, starts a
 * one-second countdown. Casting, instant completion and result each run as a coroutine that waits
 * on a server request and only changes state once it succeeds. The result request opens
 * Popup_PartnerFishingResult with this item passed as "list_item", and that popup sends the item
 * back when it closes.
 */
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using UniRx;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    //! 파트너 낚시 피싱 리스트 아이템
    public class PartnerFishingFishingListItem
        : MonoBehaviour
    {
        [Serializable]
        private class PartnerBind
        {
            public RawImage Thumbnail;
        }
        [SerializeField] PartnerBind _partnerBind;

        /// <summary>
        /// Controls of the casting panel, shown only in the Casting state.
        /// </summary>
        [Serializable]
        private class CastingBind
        {
            public GameObject Parent;

            public Text PartnerName;
            public Text PartnerBuffDesc;
            public Text NeedleAmount;
            public Button ChangePartner;
            public Button UpNeedle;
            public Button DownNeedle;
            public Button Casting;
        }
        [SerializeField] CastingBind _castingBind;

        /// <summary>
        /// Controls of the running-catch panel: the countdown and the instant-completion button
        /// with its ticket or coral cost.
        /// </summary>
        [Serializable]
        private class FightingBind
        {
            public GameObject Parent;
            public Text State;
            public Text Time;
            public GameObject Ticket;
            public GameObject Coral;
            public Text CoralAmount;
            public Button ImmediateComplete;
        }
        [SerializeField] FightingBind _fightingBind;

        /// <summary>
        /// Controls of the result panel, whose button asks the server for the catch.
        /// </summary>
        [Serializable]
        private class ResultBind
        {
            public GameObject Parent;

            public Text Message;
            public Button Result;
        }
        [SerializeField] ResultBind _resultBind;

        // 선택한 파트너의 레코드
        tb_Partner _partnerRecord;

        // 파트너 낚시 스테이지 정보
        PartnerFishingStageDesc _desc;

        // 바늘
        IntReactiveProperty _needleCount;

        // 바늘 곱하기
        int _hookMultiple;

        // 선택된 파트너 인덱스
        int _selectedPartnerArrayIndex;
        
        // 전체 파트너의 정보들
        PartnerDesc[] _partnerArray;

        // 낚시 정보
        PartnerFishingFightingDesc _fightingDesc;

        /// <summary>
        /// The needle property is created here because Setup writes its Value. SubscribeToText
        /// keeps the needle label equal to every later Value. Listeners are added once per
        /// instance, so Setup can run again without stacking handlers.
        /// </summary>
        void Awake()
        {
            _needleCount	= new IntReactiveProperty( 0 );
            
            _needleCount.SubscribeToText(_castingBind.NeedleAmount);

            _castingBind.ChangePartner.onClick.AddListener(OnClickPartnerChange);
            _castingBind.UpNeedle.onClick.AddListener(() => OnChangeValueNeedle(true));
            _castingBind.DownNeedle.onClick.AddListener(() => OnChangeValueNeedle(false));
            _castingBind.Casting.onClick.AddListener(() => StartCoroutine(OnClickCasting()));

            _fightingBind.ImmediateComplete.onClick.AddListener(() => StartCoroutine(OnClickImmediateCompletion()));

            _resultBind.Result.onClick.AddListener(() => StartCoroutine(OnClickResult()));
        }

        /// <summary>
        /// A slot with no fighting data, such as a fresh casting slot, reports Null instead of
        /// failing.
        /// </summary>
        public PartnerFishingFightingState GetState()
        {
            return _fightingDesc != null ? _fightingDesc.State : PartnerFishingFightingState.Null;
        }

        /// <summary>
        /// Finds the partner's position in the full partner list so the change button can cycle on
        /// from there. If no entry matches, the earlier index is kept. The multiple goes back to 1,
        /// so the needle count starts at one CostHook. The partner display is filled before
        /// ChangeState picks the panel.
        /// </summary>
        public void Setup(PartnerFishingFightingDesc fightingDesc, PartnerFishingStageDesc desc, tb_Partner partnerRecord, PartnerFishingFightingState state)
        {
            _partnerArray		= GameIoc.PartnerViewModel.GetPartners();
            // Linear search by partner Index; the first match wins.
            for( int i = 0; i < _partnerArray.Length; ++i )
            {
                if( _partnerArray[i].Item.Index != partnerRecord.Index )
                    continue;
                _selectedPartnerArrayIndex	= i;
                break;
            }
            _fightingDesc	= fightingDesc;
            _desc			= desc;
            _partnerRecord	= partnerRecord;
            _hookMultiple	= 1;
            _needleCount.Value			= _desc.CostHook;

            SetupPartner();

            ChangeState(state);
        }

        //! 파트너 세팅 뿌려주기
        private void SetupPartner()
        {
            _partnerBind.Thumbnail.texture	= ResourceHelper.GetPartnerTexture( BF_Enum.ePartnerTexture.PartnerSmall, _partnerRecord.Index );
            _castingBind.PartnerName.text	= _partnerRecord.GetName();
            SetEffectDesc();
        }

        //! 파트너 이펙트 출력
        private void SetEffectDesc()
        {
            // The effect text depends on the partner's current level, because the status row is
            // looked up by index and level.
            int level								= GameIoc.PartnerViewModel.GetPartnerLevel( _partnerRecord.Index );

            tb_PartnerStatusEx partnerStatus		= tb_PartnerStatus.Manager.GetItem( _partnerRecord.Index, level );

            StringBuilder sb	= new StringBuilder();
            // A type of 0 or less means there is no effect in that slot. Each localized name is
            // used as a format string with the percentage as its argument. Both effects are
            // appended with no separator.
            if ( partnerStatus.PartnerFishingEffect1Type > 0 )
            {
                sb.AppendFormat( BF_Singleton<BF_Localization>.Instance.GetPartnerFishingEffectName( partnerStatus.PartnerFishingEffect1Type ),
                    partnerStatus.PartnerFishingEffect1Per );
            }

            if (partnerStatus.PartnerFishingEffect2Type > 0 )
            {
                sb.AppendFormat( BF_Singleton<BF_Localization>.Instance.GetPartnerFishingEffectName( partnerStatus.PartnerFishingEffect2Type ),
                    partnerStatus.PartnerFishingEffect2Per );
            }

            // An empty string results when neither effect type is positive.
            _castingBind.PartnerBuffDesc.text	= sb.ToString();
        }

        //! 상태 변경
        private void ChangeState(PartnerFishingFightingState state)
        {
            // 이것을 하지 않으면 시간 텍스트 갱신 플로우에 오류가 난다.
            DisposableManager.Dispose( this );

            // 오브젝트 비활성화 처리
            _castingBind.Parent.SetActive( false );
            // All three panels are hidden first, so only the one chosen by the switch below stays
            // visible. The Dispose call above drops the one-second timer registered under this
            // object by an earlier Fighting state, so timers never stack.
            _fightingBind.Parent.SetActive( false );
            _resultBind.Parent.SetActive( false );

            // 상태 변경
            if( _fightingDesc != null )
                _fightingDesc.State	= state;

            // 오브젝트 활성화 처리
            switch( state )
            {
            // State is written to _fightingDesc only when it exists, so Casting can run with no
            // fighting data.
            case PartnerFishingFightingState.Casting:
                _castingBind.Parent.SetActive( true );
                break;
            // The first countdown call may find the time already over. It then switches to Result
            // itself and returns false, and this case stops before the fighting panel or timer is
            // set up.
            case PartnerFishingFightingState.Fighting:
            {
                // 진행 중일때는 시간 갱신이 필수
                if( CountdownRemainingTime() == false )
                    return;

                // 즉시 완료 UI 초기화
                {
                    InventoryViewModel inventoryViewModel	= GameIoc.InventoryViewModel;
                    // Owning at least one completion ticket shows the ticket icon. Otherwise the
                    // coral cost from the biting info is shown. OnClickImmediateCompletion picks
                    // its cost type the same way.
                    int instantCompleteAmount				= inventoryViewModel.GetItemCount(BF_Define.PARTNER_FISHING_INSTANT_COMPLETION_ITEM_INDEX);
                    if( instantCompleteAmount > 0 )
                    {
                        _fightingBind.Ticket.SetActive( true );
                        _fightingBind.Coral.SetActive( false );
                    }
                    else
                    {
                        _fightingBind.Ticket.SetActive( false );
                        _fightingBind.Coral.SetActive( true );
                        _fightingBind.CoralAmount.text	= _fightingDesc.BitingInfo.cost_data.ToString();
                    }
                }

                // 시간 갱신 
                _fightingBind.Parent.SetActive( true );
                // Refreshes the countdown every second. Adding it under this object lets the next
                // ChangeState dispose it.
                DisposableManager.Add( this, Observable.Interval (TimeSpan.FromSeconds (1.0)).Subscribe (_ => 
                    {
                        CountdownRemainingTime();
                    }));
            }
                break;
            case PartnerFishingFightingState.Result:
                _resultBind.Parent.SetActive( true );
                break;
            }
        }

        //! 남은 시간 갱신
        private bool CountdownRemainingTime()
        {
            // 타임 계산
            TimeSpan TSpan = _fightingDesc.BitingInfo.GetEndTime() - DateTime.Now;

            // 남은 시간이 없으면 결과 화면으로
            if (TSpan.TotalSeconds < 0 || _fightingDesc.BitingInfo.timepassing)
            {
                // This runs inside the interval callback. ChangeState disposes that same interval,
                // so the countdown stops once the catch is over. The state becomes Result when the
                // end time has passed or timepassing is set.
                ChangeState(PartnerFishingFightingState.Result);
                return false;
            }

            // Example: 1 h 5 min 3 s left shows "01:05:03". Only the Hours, Minutes and Seconds
            // components are used.
            _fightingBind.Time.text		= string.Format("{0:00}:{1:00}:{2:00}", TSpan.Hours, TSpan.Minutes, TSpan.Seconds );
            return true;
        }

        //! 캐스팅 버튼 눌러서 낚시!
        private IEnumerator OnClickCasting()
        {
            // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            
            // 요청 대기
            PartnerFishingViewModel partnerFishingVm	= GameIoc.ViewModel.GetInstance<PartnerFishingViewModel>();
            // The request sends the stage, the selected partner and the current hook multiple.
            WaitForResponse<PartnerFishingCastingService, PartnerFishingCastingService.ResponseContext> wait = 
                partnerFishingVm.RequestFishingCasting(_desc.Stage.Index, _partnerRecord.Index, _hookMultiple);
            // The error check below relies on this yield, which lets the request finish first.
            yield return wait;

            // 에러가 발생했다면 
            if (wait.IsError())
                yield break;

            // 낚시 정보 세팅
            _fightingDesc	= partnerFishingVm.GetFightingDesc(wait.GetResponseContext().biting_info.idx);

            // 상태 변경
            ChangeState(PartnerFishingFightingState.Fighting);
            
            // 다른 관련 UI에 알림
            MessageBroker.Default.Publish( new PartnerFishingViewController.CastingMessage() );
            // Other UI is told only after this slot has already switched to Fighting.
            MessageBroker.Default.Publish( new PartnerFishingViewController.RefreshMessage() );
        }

        //! 낚시중 즉시 완료 버튼 눌러서 낚시!
        private IEnumerator OnClickImmediateCompletion()
        {
            // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            
            // 아이템 소모
            InventoryViewModel inventoryViewModel	= GameIoc.InventoryViewModel;
            int instantCompleteAmount				= inventoryViewModel.GetItemCount(BF_Define.PARTNER_FISHING_INSTANT_COMPLETION_ITEM_INDEX);
            // The ticket is deducted locally only after the request succeeds. Cost type 1 is the
            // ticket and 0 is coral, matching what the Fighting UI shows.
            int costType							= (instantCompleteAmount > 0) ? 1 : 0;    // 1 : 랜텐, 0: 코랄

            // 요청 대기
            WaitForResponse wait = GameIoc.ViewModel.GetInstance<PartnerFishingViewModel>().RequestFishingImmediateComplete(_fightingDesc, costType);
            yield return wait;
            if( costType == 1 && wait.IsError() == false )
                inventoryViewModel.DecreaseItem(BF_Define.PARTNER_FISHING_INSTANT_COMPLETION_ITEM_INDEX);

            // 에러가 발생했다면 
            if (wait.IsError())
                yield break;
            
            // 상태 변경
            ChangeState(PartnerFishingFightingState.Result);

            // 다른 관련 UI에 알림
            MessageBroker.Default.Publish( new PartnerFishingViewController.RefreshMessage() );
        }

        // 파트너 변경 버튼을 눌렀다.
        void OnClickPartnerChange()
        {
            // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // Moves to the next partner and wraps around. Example: with 3 partners, index 2
            // becomes 0.
            _selectedPartnerArrayIndex	= (_selectedPartnerArrayIndex + 1) % _partnerArray.Length;
            _partnerRecord				= _partnerArray[_selectedPartnerArrayIndex].Item;

            SetupPartner();
        }

        // 바늘 버튼 변경시
        void OnChangeValueNeedle(bool up)
        {
            // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);

            // The multiple stays between 1 and HookMaxMultiple. Example: CostHook 3, max 4:
            // pressing up from 4 keeps 4 (needles 12), and pressing down from 1 keeps 1 (needles
            // 3).
            _hookMultiple				= Mathf.Clamp(up ? _hookMultiple + 1 : _hookMultiple - 1, 1, _desc.HookMaxMultiple);
            _needleCount.Value			= _desc.CostHook * _hookMultiple;
        }

        // 결과물을 확인한다.
        private IEnumerator OnClickResult()
        {
            // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            
            // 빈 어항이 없다면 어항 바로가기 안내
            bool isExistEmptyFishTank	= GameIoc.ViewModel.GetInstance<FishTankViewModel>().CheckExistEmptyFishTank();
            // With no empty fish tank, no request is sent. A two-button popup offers a shortcut to
            // the fish tank scene.
            if( isExistEmptyFishTank == false )
            {
                string confirmText		= BF_Singleton<BF_Localization>.Instance.GetText("Common_ShortCut"		, eTextCategory.Common);
                string messageText		= BF_Singleton<BF_Localization>.Instance.GetText("InGame_Warning_FullFishTank"	, eTextCategory.InGame);
                BF_PopupManager.OpenOkText(ePopupType.ButtonType2, messageText, string.Empty, confirmText, DidCallBack_FullFishTank, false);
                yield break;
            }
            
            // 요청 대기
            WaitForResponse<PartnerFishingResultService, PartnerFishingResultService.ResponseContext> wait = GameIoc.ViewModel.GetInstance<PartnerFishingViewModel>().RequestFishingResult(_fightingDesc);
            yield return wait;

            // 에러가 발생했다면 
            if (wait.IsError())
                yield break;

            // 팝업 띄우기
            List<RewardItem> rewards	= wait.GetResponseContext().reward_info;
            // These keys are read by PartnerFishingResultViewController.Show. "list_item" lets
            // that popup report this slot back when it hides.
            var param					= FlowNavigationHelper.SpawnParam();
            param["biting"]				= _fightingDesc.BitingInfo;
            param["reward"]				= rewards;
            param["list_item"]			= this;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_PartnerFishingResult, param);
        }

        private void DidCallBack_FullFishTank()
        {
            // Runs from the full-tank popup's shortcut button.
            FlowNavigationHelper.ChangeScene(eScene.FishTank, null);
        }
    }
}

/*
 * Runs the ranking screen. On Show it binds the ranking view model and fills four areas from it:
 * the season header, the scroll list, the player's own row and the reward button. The season
 * paging buttons find the selected season in the view model's season list, move one position and
 * request that season's chart. On success the whole view is rebuilt through SetupView. The reward
 * buttons start coroutines that wait on view model requests and then open a notice popup or push
 * the reward info popup. The shared top menu title is set on Show and OnForeground and cleared on
 * Hide. _rankingVm stays null until Show runs Init.
 */
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    /// <summary>
    /// 50등 미만 랭징 데이터로 리스트가 한번에 모두 호출되어 LoopScrollView 적용
    /// </summary>

    public class RankingViewController : ViewController
    {
        /// <summary>
        /// Season header widgets assigned in the Inspector. Awake wires the two buttons, and their
        /// interactable state follows the selected season's position in the season list.
        /// </summary>
        [Serializable]
        class RankingSeasonGroup
        {
            public Text TitleText;
            public Text SeasonText;
            public Button PrevBtn;
            public Button NextBtn;
        }

        /// <summary>
        /// RewardedBtn claims the season reward and is interactable only when the view model
        /// reports a reward. RewardInfoBtn opens the reward chart popup.
        /// </summary>
        [Serializable]
        class RewardGroup
        {
            public Button RewardInfoBtn;
            public Button RewardedBtn;
        }

        /// <summary>
        /// Static texts for the season header. NoRankText is filled only when the ranking list is
        /// empty and is emptied otherwise.
        /// </summary>
        [Serializable]
        class RankingBaseGroup
        {
            public Text InfoText;             // 랭킹 정보 설명
            public Text EndDateText;          // 현재 시즌 종료일
            public Text NoRankText;           // 표시 랭킹 없을 경우 알림
            public RankingSeasonGroup SeasonInfo; // 시즌 제목, 이전/다음 버튼
        }

        /// <summary>
        /// Medal images for the player's own row. ParentObj and exactly one rank object are enabled
        /// only for ranks 1 to 3. All four are switched off first on every refresh.
        /// </summary>
        [Serializable]
        class TopRankGroup
        {
            public GameObject ParentObj;        // 탑3 부가 이미지 부모
            public GameObject Rank_1_Obj;       // 1등 이미지
            public GameObject Rank_2_Obj;       // 2등 이미지
            public GameObject Rank_3_Obj;       // 3등 이미지
        }

        /// <summary>
        /// The player's own ranking row, filled by SetMyRankingObject from the view model's data
        /// for the current user.
        /// </summary>
        [Serializable]
        class MyRankingGroup
        {
            public Text RankingText;             // 순위
            public RawImage ProfileImg;         // 프로필 이미지
            public RawImage ConturyImg;         // 국가 아이콘
            public Text LevelText;            // 레벨
            public Text NickNameText;         // 닉네임
            public RawImage GradeImg;           // 등급 이미지
            public Text GradeText;            // 등급 텍스트
            public Text RankSroreText;        // 누적 포인트
            public TopRankGroup TopRankingGroup;    // 탑3 부가이미지
        }

        /// <summary>
        /// Only the cell count of this scroll rect is set here. It is cleared and resized each time
        /// the view is set up.
        /// </summary>
        [SerializeField] private LoopVerticalScrollRect _scrollRect;
        [SerializeField] private RankingBaseGroup _baseGroup;
        [SerializeField] private RewardGroup _rewardGroup;
        [SerializeField] private MyRankingGroup _myRankingGroup;
        /// <summary>
        /// Assigned from GameIoc when Show calls Init. The button handlers read it, so they depend
        /// on Show having run first.
        /// </summary>
        private RankingViewModel _rankingVm = null;

        #region Unity Methods

        /// <summary>
        /// Listeners are added once for the component's lifetime rather than on each Show, so
        /// repeated Show calls do not stack duplicate handlers.
        /// </summary>
        private void Awake()
        {
            _baseGroup.SeasonInfo.PrevBtn.onClick.AddListener(ButtonPrevSeasonPage);
            _baseGroup.SeasonInfo.NextBtn.onClick.AddListener(ButtonNextSeasonPage);
            _rewardGroup.RewardedBtn.onClick.AddListener(ButtonGetRewarded);
            _rewardGroup.RewardInfoBtn.onClick.AddListener(ButtonRewardInfo);
        }

        /// <summary>
        /// Reapplies the ranking title when this view comes back to the front, because the top menu
        /// title is shared with other views.
        /// </summary>
        public override void OnForeground(string closedName)
        {
            base.OnForeground(closedName);
            SetUiTitle();
        }

        #endregion

        #region Show/Init/Set

        /// <summary>
        /// Runs in this order: base show, title, the ranking contents tutorial check, then Init,
        /// which binds the view model and draws every area.
        /// </summary>
        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            SetUiTitle();

            BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial(TutorialConst.CONTENTS_TYPE.RANK);

            Init();
        }

        /// <summary>
        /// SetupView runs before the paging buttons are reset. Previous follows IsPreviousSeason,
        /// while Next starts disabled, so the season selected on open is treated as the last one in
        /// the list.
        /// </summary>
        private void Init()
        {
            _rankingVm = GameIoc.RankingViewModel;
            SetupView();
            InitSeasonPageButtons();
        }

        private void SetUiTitle()
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(BF_Singleton<BF_Localization>.Instance.GetText("Common_Ranking", eTextCategory.Common));
        }

        /// <summary>
        /// Called from Init and again after each successful season chart request, so each step must
        /// be repeatable. The list is cleared and the medal objects are reset before they are set
        /// again.
        /// </summary>
        private void SetupView()
        {
            SetBaseSeasonInfo();
            SetRankingCreateObjects();
            SetMyRankingObject();
            SetSeasonRankingRewardBtnActivation();
        }

        // 기본 정보 설정
        private void SetBaseSeasonInfo()
        {
            // The selected season's descriptor supplies the end date, year and order number. Its
            // state decides how the end date is worded.
            RankingSeasonDesc seasonData = _rankingVm.GetRankingSeasonInfo();

            _baseGroup.InfoText.text = BF_Singleton<BF_Localization>.Instance.GetText("Ranking_Description", eTextCategory.Ranking);

            var seasonState = _rankingVm.GetSelectRankingSeasonState();
            var seasonEndDate = BF_Util.GetDateTimeCheck(seasonData.SeasonEndDate);

            switch (seasonState)
            {
                case RankSeasonState.NotStated:
                case RankSeasonState.Ing:
                    DateTime now = BF_Time.GetNowDateTime();
                    // The remaining time is end date minus now. For 2 days 5 h 30 m left, Days=2
                    // and Hours=5 use the day/hour format. For 0 days 5 h 30 m, Hours=5 and
                    // Minutes=30 use the hour/minute format.
                    TimeSpan time = seasonEndDate - now;

                    // Holds TimeSpan.Days, the whole days left, not calendar months.
                    int months = time.Days;
                    int hours = time.Hours; // 시간

                    if (months == 0)
                    {
                        int min = time.Minutes; // 분
                        _baseGroup.EndDateText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_End_Time", eTextCategory.Ranking), hours, min);
                    }
                    else
                    {
                        _baseGroup.EndDateText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_End_DayTime", eTextCategory.Ranking), months, hours);
                    }
                    break;
                // Seasons that are being settled or have ended show one fixed ended string with no
                // countdown.
                case RankSeasonState.BeingSettled:
                case RankSeasonState.End:
                    _baseGroup.EndDateText.text = BF_Singleton<BF_Localization>.Instance.GetText("Ranking_End", eTextCategory.Ranking);
                    break;
            }

            // The year goes into the localized season title format. The season order number is
            // shown as plain text.
            _baseGroup.SeasonInfo.TitleText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_Season", eTextCategory.Ranking), seasonData.SeasonYear);
            _baseGroup.SeasonInfo.SeasonText.text = seasonData.SeasonOrder.ToString();
        }

        // 50등 미만 데이터가 한번에 호출
        private void SetRankingCreateObjects()
        {
            // Existing cells are cleared first, so rows from a previously shown season do not
            // linger when the count changes or drops to the empty case.
            _scrollRect.ClearCells();

            if (_rankingVm.GetRankingObjectCount() == 0)
            {
                _baseGroup.NoRankText.text = BF_Singleton<BF_Localization>.Instance.GetText("Ranking_List_None", eTextCategory.Ranking);
            }
            else
            {
                _baseGroup.NoRankText.text = string.Empty;
                // The cell count is the fixed BF_Define.SHOW_RANKING_LIST_COUNT.
                // GetRankingObjectCount only chooses between the empty notice and showing the
                // list.
                _scrollRect.totalCount = BF_Define.SHOW_RANKING_LIST_COUNT;
            }
        }

        private void SetMyRankingObject()
        {
            // All medal objects are switched off before one may be switched on, so a rank from a
            // previously viewed season cannot leave a stale medal visible.
            InitTopRankObjsOfMyRank();

            RankingInfoDesc userRankData = _rankingVm.GetMyRankingData();

            // 유저 등수 - 탑3
            if (userRankData.Rank == 1 || userRankData.Rank == 2 || userRankData.Rank == 3)
            {
                // Ranks 1 to 3 show a medal image instead of a number, so the rank text is
                // emptied.
                _myRankingGroup.RankingText.text = string.Empty;
                _myRankingGroup.TopRankingGroup.ParentObj.SetActive(true);

                switch (userRankData.Rank)
                {
                    case 1:
                        _myRankingGroup.TopRankingGroup.Rank_1_Obj.SetActive(true);
                        break;
                    case 2:
                        _myRankingGroup.TopRankingGroup.Rank_2_Obj.SetActive(true);
                        break;
                    case 3:
                        _myRankingGroup.TopRankingGroup.Rank_3_Obj.SetActive(true);
                        break;
                    default:
                        _myRankingGroup.TopRankingGroup.Rank_3_Obj.SetActive(false);
                        _myRankingGroup.TopRankingGroup.Rank_3_Obj.SetActive(false);
                        _myRankingGroup.TopRankingGroup.Rank_3_Obj.SetActive(false);
                        break;
                }
            }
            // 유저 등수 - -1 (미참여)
            else if (userRankData.Rank == -1)
            {
                // A rank of -1 means the player did not take part, and it is shown as a dash.
                _myRankingGroup.RankingText.text = "-";
            }
            // 유저 등수 - 장외
            else
            {
                // Any other rank, such as 57, is shown as its number with no medal.
                _myRankingGroup.RankingText.text = userRankData.Rank.ToString();
            }

            // The profile picture comes from MyProfileViewModel, not from the ranking data, so it
            // always shows the local player's thumbnail.
            SetPlayerImage();

            _myRankingGroup.ConturyImg.texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIconFlag(userRankData.coutryMark);
            _myRankingGroup.LevelText.text = "Lv " + userRankData.UserLevel;
            _myRankingGroup.NickNameText.text = userRankData.UserNickname;

            // Every grade mapping entry is scanned, and the Index of each one whose UsergradeLv is
            // at or below the user's grade is kept. The last qualifying entry in enumeration order
            // wins. With thresholds 1, 5 and 10 mapped to indexes 1, 2 and 3 in that order, grade
            // 7 gives 2. If nothing qualifies, the index stays 0.
            int usergradeIndex = 0;
            var mapUserGradeModelMatchRaw = Data.TableData.Instance.GetUserGradeModelMatchRaw();
            foreach (var item in mapUserGradeModelMatchRaw)
            {
                if (item.Value.UsergradeLv <= userRankData.UserGrade)
                {
                    usergradeIndex = item.Value.Index;
                }
            }

            var myProfileVm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
            // The grade thumbnail comes from a static lookup by the index found above.
            _myRankingGroup.GradeImg.texture = MyProfileViewModel.GetGradeTextThumbnail(usergradeIndex);

            // The grade label text is taken from the grade level table row that matches the user's
            // grade.
            var userGradeData = Data.tb_UserGradeLevel.Manager.GetItemByGradeLevel(userRankData.UserGrade);
            _myRankingGroup.GradeText.text = userGradeData.GetUserGradeNumber();
            // The score is shown with thousands separators, for example 1234567 as 1,234,567.
            _myRankingGroup.RankSroreText.text = BF_Util.GetThousandCommaText(userRankData.UserScore);
        }

        private void InitTopRankObjsOfMyRank()
        {
            _myRankingGroup.TopRankingGroup.ParentObj.SetActive(false);
            _myRankingGroup.TopRankingGroup.Rank_1_Obj.SetActive(false);
            _myRankingGroup.TopRankingGroup.Rank_2_Obj.SetActive(false);
            _myRankingGroup.TopRankingGroup.Rank_3_Obj.SetActive(false);
        }

        private void InitSeasonPageButtons()
        {
            // Previous is enabled only when the view model reports an earlier season.
            _baseGroup.SeasonInfo.PrevBtn.interactable = _rankingVm.IsPreviousSeason();
            _baseGroup.SeasonInfo.NextBtn.interactable = false;
        }

        private void SetSeasonRankingRewardBtnActivation()
        {
            // The claim button is enabled only while the view model says the season reward can be
            // taken.
            _rewardGroup.RewardedBtn.interactable = _rankingVm.IsWhetherRankingReward();
        }
        #endregion

        #region Button - Season

        // 이전 시즌 버튼
        public void ButtonPrevSeasonPage()
        {
            // 현재 목록 조회
            var rankingSeasonInfoList = _rankingVm.GetRankingSeasonInfoList();
            // The selected value is a SeasonIndex, not a list position. FindIndex converts it into
            // the position used for paging, and gives -1 if no entry matches.
            int seasonIndex = _rankingVm.GetSelectRankingSeasonIndex();

            int idx = rankingSeasonInfoList.FindIndex(
                delegate (RankingSeasonDesc x)
                {
                    return x.SeasonIndex == seasonIndex;
                });

            // For a list at positions 0 to 3 with the selection at 2, idx becomes 1 and Previous
            // stays on. From 1, idx becomes 0 and Previous turns off. At position 0 or -1 nothing
            // happens. Next is turned on because a later season now exists.
            if (idx > 0)
            {
                idx--;
                if (idx == 0)
                {
                    _baseGroup.SeasonInfo.PrevBtn.interactable = false;
                }
                _baseGroup.SeasonInfo.NextBtn.interactable = true;

                var prevSeasonRankingData = rankingSeasonInfoList[idx];
                int prevSeasonIndex = prevSeasonRankingData.SeasonIndex;

                // The buttons are updated immediately. The chart is requested as a coroutine, and
                // the view is rebuilt only after the response succeeds.
                StartCoroutine(RequestSeasonRankingChart(prevSeasonIndex));
            }
        }

        // 다음 시즌 버튼
        public void ButtonNextSeasonPage()
        {
            // 현재 목록 조회
            var rankingSeasonInfoList = _rankingVm.GetRankingSeasonInfoList();
            int seasonIndex = _rankingVm.GetSelectRankingSeasonIndex();

            int idx = rankingSeasonInfoList.FindIndex(
                delegate (RankingSeasonDesc x)
                {
                    return x.SeasonIndex == seasonIndex;
                });

            // For Count 4 with the selection at 2, idx becomes 3, which equals Count-1, so Next
            // turns off. A position of -1 also passes this check and moves to position 0.
            if (idx < rankingSeasonInfoList.Count - 1)
            {
                idx++;
                if (idx == rankingSeasonInfoList.Count - 1)
                {
                    _baseGroup.SeasonInfo.NextBtn.interactable = false;
                }
                _baseGroup.SeasonInfo.PrevBtn.interactable = true;

                var nextSeasonRankingData = rankingSeasonInfoList[idx];
                int nextSeasonIndex = nextSeasonRankingData.SeasonIndex;

                StartCoroutine(RequestSeasonRankingChart(nextSeasonIndex));
            }
        }
        #endregion

        #region Button - Ranking Reward

        // 랭킹 시즌 보상 받기 버튼
        public void ButtonGetRewarded()
        {
            // The claim runs as a coroutine, so the popup appears only after the server response
            // arrives.
            StartCoroutine(RequestRankingReward());
        }

        // 랭킹 시즌 보상 정보 보기 버튼
        public void ButtonRewardInfo()
        {
            // The reward chart is fetched before the info popup is pushed, so the popup can read
            // it.
            StartCoroutine(RequestRankingRewardChart());
        }
        #endregion

        #region Request & Response

        /// <summary>
        /// Yields until the view model's response completes. On success the whole view is redrawn
        /// for the newly selected season. On failure the current display is left as it is.
        /// </summary>
        private IEnumerator RequestSeasonRankingChart(int index = 0)
        {
            WaitForResponse waitTask = _rankingVm.RequestSeasonRankingChart(index);
            yield return waitTask;

            if (waitTask.IsSuccess()) { SetupView(); }
        }

        /// <summary>
        /// After a successful claim, a one-button notice with no callback confirms the reward.
        /// </summary>
        private IEnumerator RequestRankingReward()
        {
            WaitForResponse waitTask = _rankingVm.RequestRankingReward();
            yield return waitTask;

            if (waitTask.IsSuccess())
            {
                string title = BF_Singleton<BF_Localization>.Instance.GetText("Common_Notify", eTextCategory.Common);
                string msg = BF_Singleton<BF_Localization>.Instance.GetText("Ranking_PopupMsg_Reward", eTextCategory.Ranking);

                BF_PopupManager.Open(ePopupType.ButtonType0, msg, title, null);
            }
        }

        /// <summary>
        /// The reward info popup is pushed only when the chart request succeeds.
        /// </summary>
        private IEnumerator RequestRankingRewardChart()
        {
            WaitForResponse waitTask = _rankingVm.RequestRankingRewardChart();
            yield return waitTask;

            if (waitTask.IsSuccess()) { FlowNavigationHelper.PushPopup<Ranking_PopupRewardInfo>(ePopupUi.Popup_RankingRewardInfo); }
        }
        #endregion

        /// <summary>
        /// Back pops this view from the navigation flow after the base handling.
        /// </summary>
        public override void OnBackKey()
        {
            base.OnBackKey();
            FlowNavigationHelper.Pop(this);
        }

        // 랭킹 리스트 프로필 이미지 셋팅
        private void SetPlayerImage()
        {
            var myProfileVm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
            Texture2D texture = myProfileVm.GetPlayerThumbnail();
            // When there is no thumbnail, the RawImage is made fully transparent instead of being
            // given a texture, so nothing is shown. Otherwise white shows the texture unchanged.
            if (texture == null)
            {
                _myRankingGroup.ProfileImg.color = Color.clear;
            }
            else
            {
                _myRankingGroup.ProfileImg.texture = texture;
                _myRankingGroup.ProfileImg.color = Color.white;
            }
        }

        /// <summary>
        /// The shared top menu title is cleared before hiding, so the next screen does not inherit
        /// the ranking title.
        /// </summary>
        public override void Hide()
        {
            // Title clear
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(string.Empty);
            base.Hide();
        }
    }
}

/*
 * Popup showing the master cup ranking list, the player's own ranking row and a countdown to the
 * next ranking renewal. Show calls Init, which caches the view model, fills the player's own row,
 * and then sets up the list. Depending on the selected cup's status, it then either starts the
 * countdown coroutine or shows the end text. The _coRenewTime field holds the current countdown,
 * so each setup can stop the previous one before starting another. The close button, the blind
 * button and the back key each pop the popup.
 */
using BaseFrame;
using DorteTor.Data;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class MasterCup_PopupRankingInfo : ViewController
    {
        [SerializeField]
        LoopVerticalScrollRect _scrollRect;

        [SerializeField]
        Button _closeBtn;

        [SerializeField]
        MyRankingGroup _myRankingGroup;

        /// <summary>
        /// Shows a localized notice when there are no ranking entries, and is emptied otherwise.
        /// </summary>
        [SerializeField]
        Text _noRanktext;

        [SerializeField]
        Text _nextRenewTimeText;

        [SerializeField]
        Button _blindBtn;

        MasterCupViewModel _masterCupVm;

        [Serializable]
        class MyRankingGroup
        {
            public Text RankingText;
            public RawImage ProfileImg;
            public RawImage ConturyImg;
            public Text LevelText;
            public Text NickNameText;
            public RawImage GradeImg;
            public Text GradeText;
            public Text RankSroreText;
            public Text ScoreUnitText;
            public TopRankGroup TopRankingGroup;
        }

        [Serializable]
        class TopRankGroup
        {
            public GameObject ParentObj;
            public GameObject Rank_1_Obj;
            public GameObject Rank_2_Obj;
            public GameObject Rank_3_Obj;
        }

        void Awake()
        {
            _closeBtn.onClick.AddListener(ButtonClose);
            _blindBtn.onClick.AddListener(ButtonBlind);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            Init();
        }

        void Init()
        {
            _masterCupVm = GameIoc.MasterCupViewModel;

            SetMyRankingObject();

            SetRankingChartCreateObjects();
        }

        void SetRankingChartCreateObjects()
        {
            _scrollRect.ClearCells();

            // When there is at least one entry, the list gets the fixed list size as its cell
            // count rather than the number of entries. Rows beyond the entries must therefore be
            // drawn as placeholders by the cells. When there are no entries, only the notice is
            // set and totalCount is not assigned here.
            if (_masterCupVm.GetMasterCupRankingChartCount() == 0)
            {
                _noRanktext.text = BF_Singleton<BF_Localization>
                .Instance.GetText("Ranking_List_None", eTextCategory.Ranking);
            }
            else
            {
                _noRanktext.text = string.Empty;
                _scrollRect.totalCount = BF_Define.SHOW_RANKING_LIST_COUNT;
            }

            // Preparing and in-progress cups count down to the next renewal. The three later
            // statuses stop any running countdown and show the end text. Statuses not listed leave
            // the timer as it is.
            switch (_masterCupVm.GetSelectedMasterCupStatus())
            {
                case MasterCupStatus.PREPARING:
                case MasterCupStatus.IN_PROGRESS:
                    NextRenewTimeCheck();
                    break;
                case MasterCupStatus.WAITING_RESULT:
                case MasterCupStatus.IN_SETTLEMENT:
                case MasterCupStatus.END:
                    if (_coRenewTime != null)
                    {
                        StopCoroutine(_coRenewTime);
                    }

                    _coRenewTime = null;

                    _nextRenewTimeText.text = BF_Singleton<BF_Localization>
                    .Instance.GetText("MasterCup_Renewal_Time_End", eTextCategory.MasterCup);

                    break;
            }


        }

        /// <summary>
        /// Stopping the previous coroutine first keeps two countdowns from writing the same text
        /// when Show runs again.
        /// </summary>
        void NextRenewTimeCheck()
        {
            if (_coRenewTime != null)
            {
                StopCoroutine(_coRenewTime);
            }
            _coRenewTime = null;

            DateTime eNextRenewTime = BF_Util.GetDateTimeCheck(_masterCupVm.GetNextRenewTime());
            _coRenewTime = RenewTime(eNextRenewTime);
            StartCoroutine(_coRenewTime);
        }

        IEnumerator _coRenewTime;
        /// <summary>
        /// If endTime has already passed, the loop is skipped and 00:00 is shown at once. Otherwise
        /// the remaining time is recomputed from the clock on each pass rather than counted down,
        /// so a delayed frame does not make the display drift. Only the Minutes and Seconds parts
        /// are shown; for example, 754 seconds left shows 12:34.
        /// </summary>
        IEnumerator RenewTime(System.DateTime endTime)
        {

            System.DateTime currentTime = BF_Util.GetNowDateTime(true);
            System.TimeSpan Timedifference = endTime - currentTime;

            while (Timedifference.TotalSeconds > 0)
            {
                currentTime = BF_Util.GetNowDateTime(true);
                Timedifference = endTime - currentTime;

                _nextRenewTimeText.text = string.Format("{0:00}:{1:00}", Timedifference.Minutes, Timedifference.Seconds);
                yield return new WaitForSeconds(1f);
            }

            _nextRenewTimeText.text = "00:00";
        }

        /// <summary>
        /// Fills the player's own row from GetMyRankingData. The badges are reset first so that a
        /// badge from an earlier Show does not remain.
        /// </summary>
        void SetMyRankingObject()
        {
            InitTopRankObjsOfMyRank();

            RankingInfoDesc myRanking = GameIoc.MasterCupViewModel.GetMyRankingData();

            if (myRanking.Rank == 1 || myRanking.Rank == 2 || myRanking.Rank == 3)
            {
                _myRankingGroup.RankingText.text = string.Empty;
                _myRankingGroup.TopRankingGroup.ParentObj.SetActive(true);
                switch (myRanking.Rank)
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
            else if (myRanking.Rank <= 0)
            {
                // Ranks of zero or below show the localized prediction text here, unlike list
                // rows, which show dashes only for -1.
                _myRankingGroup.RankingText.text = BF_Singleton<BF_Localization>
                .Instance.GetText("MasterCup_PredictionRanking", eTextCategory.MasterCup);
            }
            else
            {
                _myRankingGroup.RankingText.text = myRanking.Rank.ToString();
            }

            // The picture is the thumbnail already held by MyProfileViewModel, so nothing is
            // downloaded for this row.
            SetPlayerImage();

            _myRankingGroup.ConturyImg.texture = BF_App.Instance.GetTextureIconFlag(myRanking.coutryMark);

            _myRankingGroup.LevelText.text = "Lv " + myRanking.UserLevel.ToString();
            _myRankingGroup.NickNameText.text = myRanking.UserNickname;

            // 그레이드 처리,
            int gradeIndex = 0;
            // Same rule as the list rows: the Index of the last enumerated table entry whose
            // UsergradeLv is at or below UserGrade, or 0 if none match.
            var UserGradeModel = TableData.Instance.GetUserGradeModelMatchRaw();
            foreach (var modelData in UserGradeModel)
            {
                if (modelData.Value.UsergradeLv <= myRanking.UserGrade)
                {
                    gradeIndex = modelData.Value.Index;
                }
            }
            MyProfileViewModel myProfileViewModel = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
            _myRankingGroup.GradeImg.texture = MyProfileViewModel.GetGradeTextThumbnail(gradeIndex);

            // 그레이드
            tb_UserGradeLevel item = tb_UserGradeLevel.Manager.GetItemByGradeLevel(myRanking.UserGrade);
            _myRankingGroup.GradeText.text = item.GetUserGradeNumber();

            // 점수 처리 타입에 따라 텍스트가 바뀌어야 한다.
            BF_Enum.eMasterCupType nowSelectMasterCupType = _masterCupVm.SelectMstCupType;

            // Formatting depends on the selected cup type. UFF uses thousands separators. BIG_FISH
            // is divided by 100, with a CM or YD label for m or ft distances. TIME_ATTACK is
            // milliseconds split into minutes and seconds.
            int score = myRanking.UserScore;
            switch (nowSelectMasterCupType)
            {
                case BF_Enum.eMasterCupType.UFF:
                    _myRankingGroup.RankSroreText.text = BF_Util.GetThousandCommaText(score);
                    _myRankingGroup.ScoreUnitText.text = string.Empty;
                    break;
                case BF_Enum.eMasterCupType.BIG_FISH:

                    _myRankingGroup.RankSroreText.text = (score * 0.01f).ToString();
                    if (BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.m)
                    {
                        _myRankingGroup.ScoreUnitText.text = BF_Enum.eUnitType.cm.ToString().ToUpper();
                    }
                    else if (BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.ft)
                    {
                        _myRankingGroup.ScoreUnitText.text = BF_Enum.eUnitType.yd.ToString().ToUpper();
                    }
                    break;
                case BF_Enum.eMasterCupType.TIME_ATTACK:
                    // For 125000 ms, Minutes is 2, Seconds is 5 and Milliseconds is 0, so the
                    // seconds text is 5.00. Both values go into the localized template.
                    TimeSpan ts = TimeSpan.FromMilliseconds(score);
                    float _ms = ts.Milliseconds * 0.001f;
                    string _msString = string.Format("{0:F2}", ts.Seconds + _ms);
                    _myRankingGroup.RankSroreText.text = string.Format(
                    BF_Singleton<BF_Localization>.Instance.GetText("MasterCup_ResultTime", eTextCategory.MasterCup),
                    ts.Minutes, _msString);
                    _myRankingGroup.ScoreUnitText.text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Switches off the badge container and all three badges, so only the badge picked for the
        /// current rank is shown.
        /// </summary>
        void InitTopRankObjsOfMyRank()
        {
            _myRankingGroup.TopRankingGroup.ParentObj.SetActive(false);
            _myRankingGroup.TopRankingGroup.Rank_1_Obj.SetActive(false);
            _myRankingGroup.TopRankingGroup.Rank_2_Obj.SetActive(false);
            _myRankingGroup.TopRankingGroup.Rank_3_Obj.SetActive(false);
        }

        public void ButtonClose()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }

        public override void OnBackKey()
        {
            base.OnBackKey();

            ButtonClose();
        }

        public void ButtonBlind()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// A missing thumbnail makes the picture transparent rather than clearing its texture.
        /// </summary>
        void SetPlayerImage()
        {
            Texture2D playerTexture = GameIoc.ViewModel.GetInstance<MyProfileViewModel>().GetPlayerThumbnail();

            if (playerTexture == null)
            {
                _myRankingGroup.ProfileImg.color = Color.clear;
            }
            else
            {
                _myRankingGroup.ProfileImg.texture = playerTexture;
                _myRankingGroup.ProfileImg.color = Color.white;
            }
        }
    }
}

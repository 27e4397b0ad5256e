/*
 * Renders one row of a master cup ranking scroll list, either from a ranking entry or as an empty
 * placeholder. ScrollCellIndex is the entry point for a row position. It first resets the
 * top-three badges and both backgrounds, then picks a background by parity, and then either fills
 * placeholder values or hands off to SetRankingList. The profile picture is downloaded by a
 * coroutine. The playerTexture and _imageRequestId fields are shared between that coroutine and
 * both SetPlayerImage overloads, so a download started for an earlier row is dropped once the cell
 * shows another row.
 */
using System;
using System.Collections;
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace DorteTor
{
    public class MasterCupListUnit : MonoBehaviour
    {
        [SerializeField]
        Text RankingText;

        [SerializeField]
        RawImage ProfileImg;

        [SerializeField]
        RawImage ConturyImg;

        [SerializeField]
        Text LevelText;

        [SerializeField]
        Text NickNameText;

        [SerializeField]
        RawImage GradeImg;

        [SerializeField]
        Text GradeText;

        [SerializeField]
        Text RankSroreText;

        [SerializeField]
        Text ScoreUnitText;

        [SerializeField]
        TopRankGroup _rankObjs;

        [SerializeField]
        GameObject _emptyImgObj;

        [SerializeField]
        GameObject _bg1;

        [SerializeField]
        GameObject _bg2;

        /// <summary>
        /// Badge objects for ranks 1 to 3. ParentObj must be active for any of the three badges to
        /// be visible.
        /// </summary>
        [Serializable]
        class TopRankGroup
        {
            public GameObject ParentObj;
            public GameObject Rank_1_Obj;
            public GameObject Rank_2_Obj;
            public GameObject Rank_3_Obj;
        }

        /// <summary>
        /// Set in ScrollCellIndex. SetRankingList reads the selected cup type from it, so it relies
        /// on ScrollCellIndex having run first.
        /// </summary>
        MasterCupViewModel _masterCupVm;

        /// <summary>
        /// The badge and background resets come first because this cell object is reused for
        /// different positions. Without them it would keep the previous row's badge, or have both
        /// backgrounds on. Even positions use _bg1 and odd ones _bg2.
        /// </summary>
        public void ScrollCellIndex(int index)
        {
            SetTopRankObjs();
            SetBg();

            _masterCupVm = GameIoc.MasterCupViewModel;

            int rankCount = _masterCupVm.GetMasterCupRankingChartCount();
            // The number of fixed list slots that have no ranking entry. When this is zero or
            // negative, every position is filled from ranking data.
            int displayCount = BF_Define.SHOW_RANKING_LIST_COUNT - rankCount;

            if (index % 2 == 1)
            {
                _bg2.SetActive(true);
            }
            else
            {
                _bg1.SetActive(true);
            }

            if (displayCount > 0)
            {
                // Positions at or after the number of entries become placeholders. For example,
                // with a list size of 100 and 40 entries, positions 40 to 99 are empty rows, and
                // position 41 shows the number 42.
                if (rankCount <= index)
                {

                    _emptyImgObj.SetActive(true);
                    // Placeholders in the first three positions still get the matching badge. The
                    // badge is chosen by position rather than by rank, so with no entries the top
                    // three rows show badges 1 to 3 on empty rows.
                    if (index == 0 || index == 1 || index == 2)
                    {
                        RankingText.text = string.Empty;
                        _rankObjs.ParentObj.SetActive(true);
                        switch (index)
                        {
                            case 0:
                                _rankObjs.Rank_1_Obj.SetActive(true);
                                break;
                            case 1:
                                _rankObjs.Rank_2_Obj.SetActive(true);
                                break;
                            case 2:
                                _rankObjs.Rank_3_Obj.SetActive(true);
                                break;
                            default:
                                _rankObjs.Rank_3_Obj.SetActive(false);
                                _rankObjs.Rank_3_Obj.SetActive(false);
                                _rankObjs.Rank_3_Obj.SetActive(false);
                                break;
                        }
                    }
                    else
                    {
                        // 기존처럼
                        RankingText.text = (index + 1).ToString();
                    }

                    // Clearing the texture and bumping the request id makes any download still
                    // running for this cell's previous row discard its result. The parameterless
                    // SetPlayerImage then hides the picture.
                    playerTexture = null;
                    _imageRequestId++;
                    SetPlayerImage();
                    ConturyImg.gameObject.SetActive(false);

                    // 간단 정보
                    LevelText.text = string.Empty;
                    NickNameText.text = string.Empty;
                    GradeImg.gameObject.SetActive(false);
                    GradeText.text = string.Empty;
                    RankSroreText.text = string.Empty;
                    ScoreUnitText.text = string.Empty;
                }
                else
                {
                    SetRankingList(index);
                }
            }
            else
            {
                SetRankingList(index);
            }
        }

        /// <summary>
        /// Fills the row from the entry at index. The badge here is chosen by the entry's Rank, not
        /// its position, and a rank of -1 shows dashes instead of a number.
        /// </summary>
        void SetRankingList(int index)
        {
            _emptyImgObj.SetActive(false);

            RankingInfoDesc myRanking = GameIoc.MasterCupViewModel.GetRankingInfo(index);

            // 1,2,3 위 예외 처리.
            if (myRanking.Rank == 1 || myRanking.Rank == 2 || myRanking.Rank == 3)
            {
                RankingText.text = string.Empty;
                _rankObjs.ParentObj.SetActive(true);
                switch (myRanking.Rank)
                {
                    case 1:
                        _rankObjs.Rank_1_Obj.SetActive(true);
                        break;
                    case 2:
                        _rankObjs.Rank_2_Obj.SetActive(true);
                        break;
                    case 3:
                        _rankObjs.Rank_3_Obj.SetActive(true);
                        break;
                    default:
                        _rankObjs.Rank_3_Obj.SetActive(false);
                        _rankObjs.Rank_3_Obj.SetActive(false);
                        _rankObjs.Rank_3_Obj.SetActive(false);
                        break;
                }
            }
            else if (myRanking.Rank == -1)
            // 비랭킹 데이터 처리
            {
                RankingText.text = "- - - -";
            }
            else
            {
                // 기존처럼
                RankingText.text = myRanking.Rank.ToString();
            }

            // Starts the profile download, or hides the picture at once when the entry has no
            // image address.
            SetPlayerImage(myRanking.pf_img);

            ConturyImg.texture = BF_App.Instance.GetTextureIconFlag(myRanking.coutryMark);
            ConturyImg.gameObject.SetActive(true);

            // 간단 정보
            LevelText.text = "Lv " + myRanking.UserLevel.ToString();
            NickNameText.text = myRanking.UserNickname;

            // 그레이드 처리,
            var UserGradeModel = TableData.Instance.GetUserGradeModelMatchRaw();
            // Keeps the Index of the last table entry, in enumeration order, whose UsergradeLv is
            // at or below the user's grade, or 0 when none match. For example, entries with levels
            // 1, 5 and 10 and indexes 0, 1 and 2, enumerated in that order, give 1 for grade 7.
            int gradeIndex = 0;
            foreach (var modelData in UserGradeModel)
            {
                if (modelData.Value.UsergradeLv <= myRanking.UserGrade)
                {
                    gradeIndex = modelData.Value.Index;
                }
            }
            MyProfileViewModel myProfileViewModel = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
            GradeImg.texture = MyProfileViewModel.GetGradeTextThumbnail(gradeIndex);
            GradeImg.gameObject.SetActive(true);

            // 그레이드
            tb_UserGradeLevel item = tb_UserGradeLevel.Manager.GetItemByGradeLevel(myRanking.UserGrade);
            GradeText.text = item.GetUserGradeNumber();

            // 점수 처리 타입에 따라 텍스트가 바뀌어야 한다.
            BF_Enum.eMasterCupType nowSelectMasterCupType = _masterCupVm.SelectMstCupType;

            // UserScore is read as a plain count for UFF, as hundredths for BIG_FISH and as
            // milliseconds for TIME_ATTACK.
            int score = myRanking.UserScore;
            switch (nowSelectMasterCupType)
            {
                case BF_Enum.eMasterCupType.UFF:
                    RankSroreText.text = BF_Util.GetThousandCommaText(score);
                    ScoreUnitText.text = string.Empty;
                    break;
                case BF_Enum.eMasterCupType.BIG_FISH:

                    // A score of 12345 shows as 123.45. The unit label is CM when distances are in
                    // m and YD when they are in ft.
                    RankSroreText.text = (score * 0.01f).ToString();
                    if (BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.m)
                    {
                        ScoreUnitText.text = BF_Enum.eUnitType.cm.ToString().ToUpper();
                    }
                    else if (BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.ft)
                    {
                        ScoreUnitText.text = BF_Enum.eUnitType.yd.ToString().ToUpper();
                    }
                    break;
                case BF_Enum.eMasterCupType.TIME_ATTACK:
                    // Minutes and seconds-with-fraction are passed separately to the localized
                    // template. For example, 83456 ms gives Minutes 1, Seconds 23 and Milliseconds
                    // 456, so the seconds text is 23.46.
                    TimeSpan ts = TimeSpan.FromMilliseconds(score);
                    float _ms = ts.Milliseconds * 0.001f;
                    string _msString = string.Format("{0:F2}", ts.Seconds + _ms);
                    RankSroreText.text = string.Format(
                    BF_Singleton<BF_Localization>.Instance.GetText("MasterCup_ResultTime", eTextCategory.MasterCup),
                    ts.Minutes, _msString);
                    ScoreUnitText.text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Switches off the badge container and all three badges, so only the badge chosen for the
        /// current row is switched on afterwards.
        /// </summary>
        void SetTopRankObjs()
        {
            _rankObjs.ParentObj.SetActive(false);
            _rankObjs.Rank_1_Obj.SetActive(false);
            _rankObjs.Rank_2_Obj.SetActive(false);
            _rankObjs.Rank_3_Obj.SetActive(false);
        }
        void SetBg()
        {
            _bg1.SetActive(false);
            _bg2.SetActive(false);
        }

        void SetPlayerImage(string _imageUrl)
        {
            playerTexture = null;
            _imageRequestId++;
            if (string.IsNullOrEmpty(_imageUrl))
            {
                SetPlayerImage();
            }
            else
            {
                // The download runs on this cell. If the cell is reused before it finishes, the
                // finished texture is discarded.
                StartCoroutine(GetTexture(_imageUrl));
            }
        }

        /// <summary>
        /// playerTexture is the picture that the parameterless SetPlayerImage applies.
        /// _imageRequestId identifies the latest request, and only a download whose captured id
        /// still matches may set playerTexture.
        /// </summary>
        Texture2D playerTexture;
        int _imageRequestId;
        /// <summary>
        /// Captures the request id before sending and compares it with the current id once the
        /// request completes. A mismatch means the cell has moved on, so the request is disposed
        /// and nothing is applied. On a network or HTTP error, playerTexture stays null and the
        /// picture ends up transparent.
        /// </summary>
        IEnumerator GetTexture(string _url)
        {
            int requestId = _imageRequestId;
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(_url);
            yield return www.SendWebRequest();

            if (requestId != _imageRequestId)
            {
                www.DisposeSafe();
                yield break;
            }

            if (www.isNetworkError || www.isHttpError)
            {

            }
            else
            {
                playerTexture = DownloadHandlerTexture.GetContent(www);
            }

            www.DisposeSafe();
            www = null;
            SetPlayerImage();
        }

        /// <summary>
        /// Hides the picture by making its color transparent instead of clearing its texture, so an
        /// old texture may stay assigned but is not visible.
        /// </summary>
        void SetPlayerImage()
        {
            if (playerTexture == null)
            {
                ProfileImg.color = Color.clear;
            }
            else
            {
                ProfileImg.texture = playerTexture;
                ProfileImg.color = Color.white;
            }
        }
    }
}

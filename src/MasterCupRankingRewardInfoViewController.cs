/*
 * Fills one row of a ranking-reward table: a background by row parity, a marker for the reward
 * entry the view model reports as the one to be received, a rank label, and up to as many reward
 * icons as there are slots. ScrollCellIndex first hides every background, reward slot and top-rank
 * image, then turns on only what the fetched reward entry needs. It keeps that entry in a field so
 * that ButtonRewardItemInfoPopup can later open an item popup for one of its rewards.
 */
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

public class MasterCupRankingRewardInfoViewController : MonoBehaviour
{
    /// <summary>
    /// Reward slots in display order; slot i shows the entry's RewardIndex[i] and RewardCount[i].
    /// </summary>
    [SerializeField] private RewardInfo[] _rewardInfo;
    [SerializeField] private TopRankGroup _topRankGroup;
    [SerializeField] private GameObject _willRecieveObj;
    [SerializeField] private Text _rankText;
    [SerializeField] private GameObject _bg1;
    [SerializeField] private GameObject _bg2;

    private MasterCupViewModel _masterCupVm;
    /// <summary>
    /// Set only by ScrollCellIndex, so ButtonRewardItemInfoPopup needs at least one ScrollCellIndex
    /// call first.
    /// </summary>
    private RankingRewardDesc _rankingRewardDesc;

    public void ScrollCellIndex(int index)
    {
        // These resets run before anything is switched on, so a reused row never keeps a
        // background, slot or rank image from the index it showed before.
        SetBg();
        InitializeRewardList();
        InitTopRankObjs();
        _masterCupVm = GameIoc.MasterCupViewModel;
        _rankingRewardDesc = _masterCupVm.GetMasterCupRankingRewardChart(index);

        var _willIndex = _masterCupVm.GetWiilRecieveMasterCupRankRewardIndex();
        // Odd rows use _bg2 and even rows use _bg1; for example, index 3 shows _bg2.
        if (index % 2 == 1)
            _bg2.SetActive(true);
        else
            _bg1.SetActive(true);

        if (_rankingRewardDesc.RankingRewardIdx == _willIndex)
            _willRecieveObj.SetActive(true);
        else
            _willRecieveObj.SetActive(false);


        // Only a single-rank entry of 1, 2 or 3 gets an image. For example, Min = Max = 2 clears
        // the text and shows Rank_2_Obj, while Min = 4, Max = 10 falls through to SetRankingText.
        if (_rankingRewardDesc.MaxValue == _rankingRewardDesc.MinValue)
        {
            if (_rankingRewardDesc.MinValue == 1 || _rankingRewardDesc.MinValue == 2 ||
                _rankingRewardDesc.MinValue == 3)
            {
                _rankText.text = string.Empty;
                //display topImgText
                _topRankGroup.ParentObj.SetActive(true);
                switch (_rankingRewardDesc.MinValue)
                {
                    case 1:
                        _topRankGroup.Rank_1_Obj.SetActive(true);
                        break;
                    case 2:
                        _topRankGroup.Rank_2_Obj.SetActive(true);
                        break;
                    case 3:
                        _topRankGroup.Rank_3_Obj.SetActive(true);
                        break;
                    default:
                        _topRankGroup.Rank_3_Obj.SetActive(false);
                        _topRankGroup.Rank_3_Obj.SetActive(false);
                        _topRankGroup.Rank_3_Obj.SetActive(false);
                        break;
                }
            }
            else
                SetRankingText();
        }
        else
            SetRankingText();


        // Picks a localized format by chart type and fills it with MaxValue. A chart type not
        // listed leaves _rankText as it was.
        void SetRankingText()
        {
            switch (_rankingRewardDesc.RankRewardChartType)
            {
                // None and FixedValue_FixedValue share the same text key.
                case RankRewardChartType.None:
                    _rankText.text = string.Format(
                        BF_Localization.Instance.GetText("Ranking_List_1", eTextCategory.Ranking),
                        _rankingRewardDesc.MaxValue);
                    break;
                case RankRewardChartType.FixedValue_FixedValue:
                    _rankText.text = string.Format(
                        BF_Localization.Instance.GetText("Ranking_List_1", eTextCategory.Ranking),
                        _rankingRewardDesc.MaxValue);
                    break;
                case RankRewardChartType.PercentValue_PercentValue:
                    _rankText.text = string.Format(
                        BF_Localization.Instance.GetText("Ranking_List_2", eTextCategory.Ranking),
                        _rankingRewardDesc.MaxValue);
                    break;
                case RankRewardChartType.FixedValue_PercentValue:
                    _rankText.text = string.Format(
                        BF_Localization.Instance.GetText("Ranking_List_3", eTextCategory.Ranking),
                        _rankingRewardDesc.MaxValue);
                    break;
                case RankRewardChartType.PercentValue_FixedValue:
                    _rankText.text = string.Format(
                        BF_Localization.Instance.GetText("Ranking_List_4", eTextCategory.Ranking),
                        _rankingRewardDesc.MaxValue);
                    break;
            }
        }


        //ItemSettings
        for (int i = 0; i < _rankingRewardDesc.RewardIndex.Length; i++)
        {
            // A reward index of 0 marks an empty entry, and its slot stays hidden. Slot i always
            // pairs with entry i, so RewardIndex must not be longer than _rewardInfo.
            if (_rankingRewardDesc.RewardIndex[i] == 0)
                continue;
            _rewardInfo[i].ParentObj.SetActive(true);
            _rewardInfo[i].Image.spriteName = ResourceHelper.ItemSpriteName(_rankingRewardDesc.RewardIndex[i]);
            // A count of 5 shows as "x5".
            _rewardInfo[i].Count.text = "x" + _rankingRewardDesc.RewardCount[i].ToString();
        }
    }


    /// <summary>
    /// Hides every reward slot. ScrollCellIndex then shows only the slots its entry fills.
    /// </summary>
    public void InitializeRewardList()
    {
        for (int i = 0; i < _rewardInfo.Length; i++)
            _rewardInfo[i].ParentObj.SetActive(false);
    }

    [System.Serializable]
    public class RewardInfo
    {
        public GameObject ParentObj;
        public AtlasImage Image;
        public Text Count;
    }

    public void ButtonRewardItemInfoPopup(int index)
    {
        // The check reads RewardType, but the popup gets the item from RewardIndex at the same
        // position.
        if (_rankingRewardDesc.RewardType[index] != 0)
        {
            Popup_CommonItemInfo popup =
                FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo, null);
            int itemIndex = _rankingRewardDesc.RewardIndex[index];
            popup.Open(itemIndex, eCommonItemInfo_ButtonType.Normal, null);
        }
    }

    [System.Serializable]
    class TopRankGroup
    {
        public GameObject ParentObj;
        public GameObject Rank_1_Obj;
        public GameObject Rank_2_Obj;
        public GameObject Rank_3_Obj;
    }

    /// <summary>
    /// Turns the top-rank group off. ScrollCellIndex turns on the group and one rank image only for
    /// ranks 1 to 3.
    /// </summary>
    void InitTopRankObjs()
    {
        _topRankGroup.ParentObj.SetActive(false);
        _topRankGroup.Rank_1_Obj.SetActive(false);
        _topRankGroup.Rank_2_Obj.SetActive(false);
        _topRankGroup.Rank_3_Obj.SetActive(false);
    }

    void SetBg()
    {
        _bg1.SetActive(false);
        _bg2.SetActive(false);
    }
}

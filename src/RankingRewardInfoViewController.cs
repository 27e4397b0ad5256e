/*
 * Fills one row of the ranking reward table for the index the scroll list passes in. Each call
 * hides all reward slots and rank badges, shows one background by index parity, and marks the row
 * when its reward index equals the one the view model says the player will receive. A row covering
 * exactly rank 1, 2 or 3 shows a badge. Every other row shows a localized label picked by chart
 * type and formatted with MaxValue. Reward slots are filled for each nonzero reward index. The
 * stored description is also used by the item info button.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

	public class RankingRewardInfoViewController : MonoBehaviour
	{
    [SerializeField]
    private RewardInfo[] _rewardInfo = null;

    [SerializeField]
    private TopRankGroup _topRankGroup = null;

    [SerializeField]
    private GameObject _willRecieveObj = null;
    [SerializeField]
    private Text _rankText = null;

    [SerializeField]
    private GameObject _bg1 = null;
    [SerializeField]
    private GameObject _bg2 = null;

    [System.Serializable]
    public class RewardInfo
    {
      public GameObject ParentObj = null;
      public AtlasImage Image = null;
      public Text Count = null;
    }

    private RankingViewModel _rankingVm = null;
    /// <summary>
    /// Holds the description of the last index shown, which ButtonRewardItemInfoPopup reads.
    /// </summary>
    private RankingRewardDesc _rankingRewardDesc = null;

    public void ScrollCellIndex(int index)
    {
      InitializeRewardList();

      InitTopRankObjs();
      SetBg();

      _rankingVm = GameIoc.RankingViewModel;
      _rankingRewardDesc = _rankingVm.GetRankingRewardChart(index);

      int willRecieveRewardIndex = _rankingVm.GetWiilRecieveRewardIndex();

      if(index % 2 == 1)
      {
        _bg2.SetActive(true);
      }
      else
      {
        _bg1.SetActive(true);
      }

      //Will Recieve 오브젝트 활성/비활성 처리
      if (_rankingRewardDesc.RankingRewardIdx == willRecieveRewardIndex)
      {
        _willRecieveObj.SetActive(true);
      }
      else
      {
        _willRecieveObj.SetActive(false);
      }

      bool isTopRank = false;

      //TopRank Object 활성화 처리
      if (_rankingRewardDesc.MaxValue == _rankingRewardDesc.MinValue)
      {
        if (_rankingRewardDesc.MinValue == 1 || _rankingRewardDesc.MinValue == 2 || _rankingRewardDesc.MinValue == 3)    
        {
          _rankText.text = string.Empty;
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
              _topRankGroup.Rank_1_Obj.SetActive(false);
              _topRankGroup.Rank_2_Obj.SetActive(false);
              _topRankGroup.Rank_3_Obj.SetActive(false);
              break;
          }
          isTopRank = true;
        }
      }

      // For example, a FixedValue_FixedValue row with MinValue 4 and MaxValue 10 formats the
      // "Ranking_List_1" text with 10. None uses the same key.
      if (!isTopRank)
      {
        switch (_rankingRewardDesc.RankRewardChartType)
        {
          case RankRewardChartType.None:
            _rankText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_List_1", eTextCategory.Ranking), _rankingRewardDesc.MaxValue);
            break;

          case RankRewardChartType.FixedValue_FixedValue:
            _rankText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_List_1", eTextCategory.Ranking), _rankingRewardDesc.MaxValue);
            break;

          case RankRewardChartType.PercentValue_PercentValue:
            _rankText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_List_2", eTextCategory.Ranking), _rankingRewardDesc.MaxValue);
            break;

          case RankRewardChartType.FixedValue_PercentValue:
            _rankText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_List_3", eTextCategory.Ranking), _rankingRewardDesc.MaxValue);
            break;

          case RankRewardChartType.PercentValue_FixedValue:
            _rankText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Ranking_List_4", eTextCategory.Ranking), _rankingRewardDesc.MaxValue);
            break;

          default:
            break;
        }
      }

      //Reward 정보 출력
      for (int i = 0; i < _rankingRewardDesc.RewardIndex.Length; i++)
      {
        if (_rankingRewardDesc.RewardIndex[i] == 0)
        {
          continue;
        }

        _rewardInfo[i].ParentObj.SetActive(true);
        _rewardInfo[i].Image.spriteName = ResourceHelper.ItemSpriteName(_rankingRewardDesc.RewardIndex[i]);
        _rewardInfo[i].Count.text = "x" + _rankingRewardDesc.RewardCount[i].ToString();
      }
    }

    public void InitializeRewardList()
    {
      for (int i = 0; i < _rewardInfo.Length; i++)
      {
        _rewardInfo[i].ParentObj.SetActive(false);
      }
    }

    /// <summary>
    /// Checks RewardType at the given slot but opens the popup with the item from RewardIndex at
    /// that slot. Needs ScrollCellIndex to have run first, so that the description is set.
    /// </summary>
    public void ButtonRewardItemInfoPopup(int index)
    {
      if (_rankingRewardDesc.RewardType[index] != 0)
      {
        Popup_CommonItemInfo popup = DorteTor.FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
        int itemIndex = _rankingRewardDesc.RewardIndex[index];

        popup.Open(itemIndex, eCommonItemInfo_ButtonType.Normal);
      }
    }

		private void InitTopRankObjs()
		{
			_topRankGroup.ParentObj.SetActive(false);
			_topRankGroup.Rank_1_Obj.SetActive(false);
			_topRankGroup.Rank_2_Obj.SetActive(false);
			_topRankGroup.Rank_3_Obj.SetActive(false);
		}

		private void SetBg()
		{
			_bg1.SetActive(false);
			_bg2.SetActive(false);
		}

		[System.Serializable]
		private class TopRankGroup
		{
			public GameObject ParentObj = null;
			public GameObject Rank_1_Obj = null;
			public GameObject Rank_2_Obj = null;
			public GameObject Rank_3_Obj = null;
		}
	}

/*
 * Fills one row of a ranking scroll list for the cell index it is given. Every call first hides
 * the rank badges and both backgrounds, then shows one background by index parity. When the view
 * model holds fewer rankings than BF_Define.SHOW_RANKING_LIST_COUNT, indexes past the last ranking
 * get placeholder rows; all other rows are filled from RankingInfoDesc. Profile pictures are
 * downloaded in a coroutine. An increasing request id makes sure a download that finishes after
 * the cell was refilled is thrown away.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;
using DorteTor.Data;
using System.Collections;
using System.Collections.Generic;
using DorteTor.Service;
using BaseFrame;

namespace DorteTor
{
public class RankingListItem : MonoBehaviour
{
    [SerializeField]
    private Text RankingText;
    [SerializeField]
    private RawImage ProfileImg;
    [SerializeField]
    private RawImage ConturyImg;
    [SerializeField]
    private Text LevelText;
    [SerializeField]
    private Text NickNameText;
    [SerializeField]
    private RawImage GradeImg;
    [SerializeField]
    private Text GradeText;
    [SerializeField]
    private Text RankSroreText;
    [SerializeField]
    private TopRankGroup _rankObjs = null;
    [SerializeField]
    private GameObject _emptyImgObj;
    [SerializeField]
    private GameObject _bg1;
    [SerializeField]
    private GameObject _bg2;

    private RankingViewModel _rankingVm = null;

    private Texture2D playerTexture;

    /// <summary>
    /// Bumped on each new image request or clear. A download only applies its texture if this still
    /// matches the value it captured.
    /// </summary>
    private int _imageRequestId = 0;

    /// <summary>
    /// The badge and background reset at the start lets a reused cell show only what this index
    /// needs.
    /// </summary>
    public void ScrollCellIndex(int index)
    {
      SetTopRankObjs();
      SetBg();

      _rankingVm = GameIoc.RankingViewModel;

      int showRankingCount = _rankingVm.GetRankingObjectCount();
      int emptyObjCount = BF_Define.SHOW_RANKING_LIST_COUNT - showRankingCount;

      // Odd indexes use _bg2 and even ones use _bg1, giving alternating row colours.
      if(index % 2 == 1)
      {
        _bg2.SetActive(true);
      }
      else
      {
        _bg1.SetActive(true);
      }

      //현재 랭킹 수보다 대기목록이 많을 경우
      if (emptyObjCount > 0)
      {
        //랭킹 리스트 초과할 경우 (빈 오브젝트를 채운 후 빈 Scrollcell을 초기화 하기 위함)
        if (showRankingCount <= index)
				{
          _emptyImgObj.SetActive(true);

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
						RankingText.text = (index + 1).ToString();
					}

					playerTexture = null;
					// Bumping the id drops any download still pending for this cell, so the image
					// stays cleared.
					_imageRequestId++;
					SetPlayerImage();
          ConturyImg.gameObject.SetActive(false);
          LevelText.text = string.Empty;
          NickNameText.text = string.Empty;
          GradeImg.gameObject.SetActive(false);
          GradeText.text = string.Empty;
          RankSroreText.text = string.Empty;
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
    /// The badge is chosen by info.Rank, not by the cell index. A rank of -1 is shown as "-".
    /// </summary>
    private void SetRankingList(int index)
    {
      _emptyImgObj.SetActive(false);

			RankingInfoDesc info = GameIoc.RankingViewModel.GetRankingInfo(index);

			if (info.Rank == 1 || info.Rank == 2 || info.Rank == 3)
			{
				RankingText.text = string.Empty;
				_rankObjs.ParentObj.SetActive(true);
				switch (info.Rank)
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
			else if (info.Rank == -1)
			{
				RankingText.text = "-";
			}
			else
			{
				RankingText.text = info.Rank.ToString();
			}

      SetPlayerImage(info.pf_img);

			ConturyImg.texture = BF_App.Instance.GetTextureIconFlag(info.coutryMark);
      ConturyImg.gameObject.SetActive(true);

			LevelText.text = "Lv " + info.UserLevel.ToString();
			NickNameText.text = info.UserNickname;

			var userGradeList = TableData.Instance.GetUserGradeModelMatchRaw();

			// Keeps the Index of the last grade entry, in enumeration order, whose UsergradeLv
			// does not exceed the user's grade, and 0 if none does. For example, levels 1, 5 and
			// 10 with a grade of 7 give the entry at level 5.
			int gradeThumbnailIdx = 0;
			foreach (var item in userGradeList)
			{
				if (item.Value.UsergradeLv <= info.UserGrade)
				{
					gradeThumbnailIdx = item.Value.Index;
				}
			}

			MyProfileViewModel profileVm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();

			//그레이드 사진 처리
			GradeImg.texture = MyProfileViewModel.GetGradeTextThumbnail(gradeThumbnailIdx);
      GradeImg.gameObject.SetActive(true);

      tb_UserGradeLevel UserGrade = tb_UserGradeLevel.Manager.GetItemByGradeLevel(info.UserGrade);
      GradeText.text = UserGrade.GetUserGradeNumber();
			RankSroreText.text = BF_Util.GetThousandCommaText(info.UserScore);
		}

    private void SetTopRankObjs()
    {
      _rankObjs.ParentObj.SetActive(false);
      _rankObjs.Rank_1_Obj.SetActive(false);
      _rankObjs.Rank_2_Obj.SetActive(false);
      _rankObjs.Rank_3_Obj.SetActive(false);
    }

    private void SetBg()
    {
      _bg1.SetActive(false);
      _bg2.SetActive(false);
    }

    /// <summary>
    /// An empty URL clears the picture at once. Otherwise the download result is applied later by
    /// GetTexture.
    /// </summary>
    private void SetPlayerImage(string _imageUrl)
    {
			playerTexture = null;
			_imageRequestId++;
			if (string.IsNullOrEmpty(_imageUrl))
			{
				SetPlayerImage();
			}
			else
			{
				StartCoroutine(GetTexture(_imageUrl));
			}
		}

		private IEnumerator GetTexture(string _url)
		{
			// Captured before waiting, so that a newer request started during the download can be
			// detected afterwards.
			int requestId = _imageRequestId;
			UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequestTexture.GetTexture(_url);

			yield return www.SendWebRequest();

			if (requestId != _imageRequestId)
			{
				www.DisposeSafe();
				yield break;
			}

			// On a network or HTTP error playerTexture stays null, and the picture is hidden
			// below.
			if (www.isNetworkError || www.isHttpError)
			{
			}
			else
			{

				playerTexture = ((UnityEngine.Networking.DownloadHandlerTexture)www.downloadHandler).texture;

			}

			www.DisposeSafe();
			www = null;

			SetPlayerImage();
		}

		/// <summary>
		/// A null texture hides the picture by making its colour transparent. The old texture stays
		/// assigned but cannot be seen.
		/// </summary>
		private void SetPlayerImage()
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

		[System.Serializable]
    private class TopRankGroup
    {
      public GameObject ParentObj = null;
      public GameObject Rank_1_Obj = null;
      public GameObject Rank_2_Obj = null;
      public GameObject Rank_3_Obj = null;
    }
  }
}

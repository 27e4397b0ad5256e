/*
 * In master cup mode, shows the cup title, the top entries of the in-game ranking and a countdown
 * to the cup's end; in other modes the panel hides itself. The countdown is drawn once
 * immediately, then a coroutine refreshes it once a second. When the countdown reaches zero it
 * shows the end text, locks the back key and opens a one-button popup. That popup's callback,
 * GoMasterCupUi, unlocks the key and returns to the lobby's master cup page. On resume from a
 * pause, the countdown is rebuilt from the current time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFrame;
using DorteTor;

namespace BaseFrame
{
	public class FF_InGame_MasterCupRankingInfo : MonoBehaviour
	{
		[SerializeField] FF_InGame_Ui inGame;

		[SerializeField]	private Text				textTitle;
		[SerializeField]	private Text				textRemainTime;

		[SerializeField] private InGameMasterCupRankingListUnit[]		inGameMasterCupRankingList;

		private MasterCupScheduleDesc masterCupScheduleDesc;

		/// <summary>
		/// Handle to the running countdown coroutine, kept so a restart can stop the old one before
		/// starting another.
		/// </summary>
		private System.Collections.IEnumerator				_coPlayerEntryTime;

		private DateTime endTime;

		/// <summary>
		/// Cap on how many ranking rows are filled.
		/// </summary>
		private int MAX_VIEW_RANKING_COUNT = 3;

		private void SetActive( bool _isActive )
		{
			this.gameObject.SetActive( _isActive );
		}

		public void Init()
		{
			if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
			{
				SetActive(true);

				masterCupScheduleDesc = GameIoc.MasterCupViewModel.GetNowMasterCupDesc();

					// Every row is cleared first, so rows beyond the available entries show empty
					// data.
					for (int rankingListIndex = 0; rankingListIndex < inGameMasterCupRankingList.Length; rankingListIndex++) {
						inGameMasterCupRankingList [rankingListIndex].SetData (null);
					}

					// Fills the lesser of the entry count and the cap: 5 entries fill 3 rows, and
					// 2 entries fill rows 0 and 1 while row 2 stays cleared.
					int rankingListCount = GameIoc.MasterCupViewModel.masterCupRankingForInGame.Count;
					if (MAX_VIEW_RANKING_COUNT < rankingListCount) {
						rankingListCount = MAX_VIEW_RANKING_COUNT;
					}
					for (int rankingListIndex = 0; rankingListIndex < rankingListCount; rankingListIndex++) {
						inGameMasterCupRankingList [rankingListIndex].SetData (GameIoc.MasterCupViewModel.masterCupRankingForInGame [rankingListIndex]);
					}

				// The title key is built from the cup type's integer value.
				textTitle.text = BF_Singleton<BF_Localization>.Instance.GetText("MasterCup_Title_" + (int)masterCupScheduleDesc.MasterCupType, eTextCategory.MasterCup);
				MasterCupRemainTimeCheck();
			}
			else
			{
				SetActive(false);
			}
		}

		private void MasterCupRemainTimeCheck()
		{
			// Stopping the previous coroutine keeps a resume from running two countdowns at once.
			if (_coPlayerEntryTime != null)
			{
				StopCoroutine (_coPlayerEntryTime);
			}
			_coPlayerEntryTime = null;

			endTime = BF_Util.GetDateTimeCheck(masterCupScheduleDesc.EndDate);
			var timeDifference = endTime - BF_Util.GetNowDateTime(true);

			// Whole days are counted into the hours, so 1 day and 2 hours left shows as "26:…".
			if (timeDifference.TotalSeconds > 0)
			{
				// Whole days are counted into the hours; 1 day 2 hours left shows as "26:…".
				textRemainTime.text = string.Format("{0}:{1:D2}:{2:D2}", (int)timeDifference.TotalHours, timeDifference.Minutes, timeDifference.Seconds);
			}
			else 
			{
				// The coroutine is started even after the end; its loop is then skipped, so the
				// end popup opens at once.
				textRemainTime.text = BF_Singleton<BF_Localization>.Instance.GetText("MasterCup_End", eTextCategory.MasterCup);
			}

			_coPlayerEntryTime = MasterCupRemainTime(endTime);
			StartCoroutine(_coPlayerEntryTime);
		}

		private System.Collections.IEnumerator MasterCupRemainTime(DateTime endTime)
		{
			var timeDifference = endTime - BF_Util.GetNowDateTime(true);

			while (timeDifference.TotalSeconds > 0) 
			{			
				// Each refresh waits one second first, and the loop condition is checked after the
				// refresh.
				yield return new WaitForSeconds (1.0f);
				timeDifference = endTime - BF_Util.GetNowDateTime(true);
				textRemainTime.text = string.Format ("{0}:{1:D2}:{2:D2}", (int)timeDifference.TotalHours, timeDifference.Minutes, timeDifference.Seconds);
			}
			textRemainTime.text = BF_Singleton<BF_Localization>.Instance.GetText("MasterCup_End", eTextCategory.MasterCup);

			// Lock BackKey
			BF_Singleton_MonoBehaviour<BF_App>.Instance.isLockBackKey = true;

			string info = BF_Singleton<BF_Localization>.Instance.GetText("MasterCup_Ingame_MasterCupEnd", eTextCategory.MasterCup);
			// The popup's single button calls GoMasterCupUi, which releases the back key locked
			// above.
			BF_PopupManager.Open( ePopupType.ButtonType1, info, string.Empty, GoMasterCupUi, true );
			yield break;
		}

		void OnApplicationPause(bool _bPause)
		{
			// Nothing is stored on pause, because the end time is recomputed on resume.
			if( _bPause == true )
			{
			}
			else
			{
				if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
				{
					MasterCupRemainTimeCheck();
				}
			}
		}

		/// <summary>
		/// Go masterCup ui
		/// </summary>
		public void GoMasterCupUi()
		{
			BF_Singleton_MonoBehaviour<BF_App>.Instance.isLockBackKey = false;
			inGame.StopAllSound();
			Parameters param = FlowNavigationHelper.SpawnParam();
			// The sub_page parameter tells the lobby scene which page to open.
			param["sub_page"] = ePageUi.MasterCup_Ui;

			FlowNavigationHelper.ChangeScene(eScene.Lobby, param);
		}
	}
}

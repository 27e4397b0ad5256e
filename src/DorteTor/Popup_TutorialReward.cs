/*
 * Shows the reward popup for a tutorial chapter. Open writes the localized chapter title and info,
 * fills one TutorialRewardListUnit per reward slot from the chapter's reward table row, and then
 * shows itself. OnBtnOk runs the stored callback and pops the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
	public class Popup_TutorialReward : PopupViewController
	{
		[SerializeField]
		private Text			textInfo = null;					// 튜토리얼 정보.

		[SerializeField]
		private TutorialRewardListUnit[]	tutorialRewardList = null;

		private Action		m_didOk;
		
		//------------------------------------------------------------------
		public override bool IsCloseableAsBackKey()
		{
			// The back key cannot close the popup while a tutorial is running.
			return (false == BF_Singleton_MonoBehaviour<TutorialManager>.Instance.isTutorial);
		}

		//------------------------------------------------------------------
		public void Open(int _chapterIndex, string _info, Action _didOk = null)
		{
			m_didOk = _didOk;

			var strChapter = BF_Singleton<BF_Localization>.Instance.GetText("Tutorial_Chapter", eTextCategory.Tutorial);
			var strChapterInfo = string.Format(strChapter, _chapterIndex);
			textInfo.text = string.Format("<color=#ffff00>{0}</color> {1}", strChapterInfo, _info);

			tb_TutorialReward tbTutorialReward = TableData.Instance.GetTutorialReward(_chapterIndex);
			for (int i = 0; i < tutorialRewardList.Length; i++)
			{
				// Slot i is shown only when RewardCount[i] is positive. The table's reward arrays
				// must be at least as long as tutorialRewardList.
				if (0 < tbTutorialReward.RewardCount[i])
				{
					tutorialRewardList[i].SetData(i, tbTutorialReward);
				}
				else
				{
					tutorialRewardList[i].SetActive(false);
				}
			}
			Show();
		}

		//------------------------------------------------------------------
		public void OnBtnOk()
		{
			m_didOk.CallSafe();
			FlowNavigationHelper.Pop(this);
		}
	}	// End class ######################################################################################
}

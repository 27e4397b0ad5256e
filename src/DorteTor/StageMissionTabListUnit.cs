/*
 * Draws one stage tab with two buttons, one for the unselected state and one for the selected
 * state, each with a name label. It also shows a mark when any mission of that stage has a reward
 * waiting. Init must run first, because Refresh reads the stored stage and owner.
 */
using UnityEngine;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
	/// <summary>
	/// StageMissionTabListUnit
	/// </summary>
	public class StageMissionTabListUnit : MonoBehaviour
	{
		[HideInInspector]
		public tb_Stage tbStage;

		private MissionStageObj missionStageObj;

		[SerializeField]
		private Text[] txtName;

		[SerializeField]
		private Button[] buttons;

		[SerializeField]
		private Image rewardMark;

		private int count;
		private bool isSelected;

		public void Init(MissionStageObj _missionStageObj, tb_Stage _tbStage, int _count)
		{
			missionStageObj = _missionStageObj;
			tbStage = _tbStage;
			count = _count;
			txtName[0].text = tbStage.GetName();
			txtName[1].text = tbStage.GetName();

			Refresh();
		}

		/// <summary>
		/// 갱신
		/// </summary>
		public void Refresh()
		{
			// A tab counts as selected only when the owner's current tab stage index equals this
			// stage's Index.
			isSelected = (missionStageObj.nowTabStageIndex == tbStage.Index);
			buttons[0].gameObject.SetActive(!isSelected);
			buttons[1].gameObject.SetActive(isSelected);

			bool isReward = ExistRewardMission();
			rewardMark.gameObject.SetActive(isReward);
		}

		public bool ExistRewardMission()
		{
			// The loop stops at the first mission in Reward status; an empty list leaves the mark
			// hidden.
			bool isReward = false;
			List<MissionDataInfo> listMissionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionDataInfolistForStage(tbStage.Index);
			for (int i = 0; i < listMissionDataInfo.Count; i++)
			{
				if (listMissionDataInfo[i].missionStatus == eMissionStatus.Reward)
				{
					isReward = true;
					break;
				}
			}
			return isReward;
		}

		/// <summary>
		/// 스테이지 선택
		/// </summary>
		public void OnBtnSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect(BaseFrame.BF_Enum.eSound.FX_BT_Tab);
			missionStageObj.OnSelectFromTabSlot(tbStage);
		}
	}
}

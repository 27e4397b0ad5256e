/*
 * Holds one tutorial story step copied from a tb_MissionStageStory table row, and drives one
 * reward slot of the tutorial reward popup. TutorialData is a plain field-for-field copy made by
 * CopyData. TutorialRewardListUnit reads the reward row's RewardIndex and RewardCount arrays at
 * one shared position to fill its icon and its count text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DorteTor.Data;

namespace BaseFrame
{
	public class TutorialData
	{
		public int Index;
		public int StoryId;
		public int StageMissionIndex;
		public int StartType;
		public int ChatImageId;
		public string ChatImageAni;
		public int ActivePosition;
		public string LeftNpcAni;
		public int LeftNpcId;
		public int LeftNpcFace;

		public string RightNpcAni;
		public int RightNpcId;
		public int RightNpcFace;

		public int ExtraImageId;
		public int ObjectChange;
		public int BackgroundTime;
		public int ScreenEffect;
		public float AutoProgressWaitTime;

		//------------------------------------------------------------------
		public void CopyData( tb_MissionStageStory _tbData )
		{
			// Every field is overwritten from the row, so one instance can be reused for several
			// rows without leftover values.
			Index					= _tbData.Index;
			StoryId					= _tbData.StoryId;
			StageMissionIndex		= _tbData.StageMissionIndex;
			StartType				= _tbData.StartType;
			ChatImageId				= _tbData.ChatImageId;
			ChatImageAni			= _tbData.ChatImageAni;

			ActivePosition			= _tbData.ActivePosition;
			LeftNpcAni				= _tbData.LeftNpcAni;
			LeftNpcId				= _tbData.LeftNpcId;
			LeftNpcFace				= _tbData.LeftNpcFace;
			RightNpcAni				= _tbData.RightNpcAni;
			RightNpcId				= _tbData.RightNpcId;
			RightNpcFace			= _tbData.RightNpcFace;

			ExtraImageId			= _tbData.ExtraImageId;
			ObjectChange			= _tbData.ObjectChange;
			BackgroundTime			= _tbData.BackgroundTime;
			ScreenEffect			= _tbData.ScreenEffect;

			AutoProgressWaitTime	= _tbData.AutoProgressWaitTime;
		}
	}
} // namespace BaseFrame



namespace DorteTor
{
	public class TutorialRewardListUnit : MonoBehaviour
	{
		[SerializeField]
		private AtlasImage	iconItem = null;			// 보상 아이콘 이미지.

		[SerializeField]
		private Text textRewradInfo = null;				// 보상 설명 갯수.

		private tb_TutorialReward tbTutorialReward;

		//------------------------------------------------------------------
		public void		SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		//------------------------------------------------------------------
		public void		SetData(int _arrIndex, tb_TutorialReward _tbTutorialReward)
		{
			// The unit activates itself before filling, so the popup only needs to call SetData
			// for slots that should be shown. _arrIndex must be a valid position in both
			// RewardIndex and RewardCount.
			SetActive(true);

			iconItem.spriteName = ResourceHelper.ItemSpriteName(_tbTutorialReward.RewardIndex[_arrIndex]);
			// Example: a count of 3 is shown as "x 3".
			textRewradInfo.text = string.Format("x {0}", _tbTutorialReward.RewardCount[_arrIndex]);
		}
	}	// End class ######################################################################################
}

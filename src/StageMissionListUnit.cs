/*
 * Fills one stage mission cell from the entry at a given position in the mission data's temporary
 * list. The cell shows a title, name, reward icons with rarity backgrounds and counts, progress,
 * and a status object. Placeholders replace the title and name while the mission is locked.
 * Refresh redraws only the progress and status.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using static BaseFrame.BF_Enum;
using System;
using DG.Tweening;

/// <summary>
/// StageMissionListUnit
/// </summary>
public class StageMissionListUnit : MonoBehaviour
{
	#region [SerializeField]

	[SerializeField]
	private Text txtTitle;

	[SerializeField]
	private Text txtName;

	[SerializeField]
	private Text txtAchieveCount;

	[SerializeField]
	private GameObject[] statusObj;

	[SerializeField]
	private Button[] btnReward;

	[SerializeField]
	private AtlasImage[] rewardIcon;

	[SerializeField]
	private RawImage[] rewardBg;

	[SerializeField]
	private Text[] rewardCount;

	#endregion

	#region [Variable]

	private MissionDataInfo missionDataInfo;

	private int count;

	#endregion

	private void ScrollCellIndex(int _count)
	{
		missionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.tempMissionDataList[_count];
		count = _count;

		tb_MissionStage tb_MissionStage = TableData.Instance.GetMissionStage(missionDataInfo.missionIndex);
		txtTitle.text = tb_MissionStage.GetTitle();

		txtName.text = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionName(tb_MissionStage.GetName(), missionDataInfo);

		if (missionDataInfo.missionStatus == eMissionStatus.Locked)
		{
			// Locked missions show placeholders in place of the title and name set above.
			txtTitle.text = "???";
			txtName.text = "?????";
		}

		// Every reward slot is hidden first, then one is shown for each reward index, so a
		// rewardIndex array longer than btnReward throws.
		for (int i = 0; i < rewardIcon.Length; i++)
		{
			btnReward[i].gameObject.SetActive(false);
			rewardIcon[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < missionDataInfo.rewardIndex.Length; i++)
		{
			btnReward[i].gameObject.SetActive(true);
			rewardIcon[i].gameObject.SetActive(true);

			// Partner item rewards take their icon and rarity from the partner item table; every
			// other reward uses the item table.
			if (ResourceHelper.IsPartnerItemFromIndex(missionDataInfo.rewardIndex[i]))
			{
				rewardIcon[i].atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
				rewardIcon[i].spriteName = ResourceHelper.PartnerItemSpriteName(missionDataInfo.rewardIndex[i]);

				tb_PartnerItemEx partnerItemEx = tb_PartnerItem.Manager.GetItemByIndex(missionDataInfo.rewardIndex[i]);
				rewardBg[i].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(eIconType.ItemRarity_Bg, partnerItemEx.Rarity);
			}
			else
			{
				tb_ItemEx itemEx = tb_Item.Manager.GetItemByIndex(missionDataInfo.rewardIndex[i]);
				rewardIcon[i].atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
				rewardIcon[i].spriteName = ResourceHelper.ItemSpriteName(missionDataInfo.rewardIndex[i]);

				rewardBg[i].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(eIconType.ItemRarity_Bg, itemEx.Rarity);
			}

			rewardCount[i].text = string.Format("{0}", missionDataInfo.rewardCount[i]);
		}

		SetAchieveCount();
		SetMissionStatus();
	}

	private void SetAchieveCount()
	{
		// Progress is capped at the target and written back into the shared entry; 12 against a
		// target of 10 shows 10 / 10.
		if (missionDataInfo.target_count < missionDataInfo.nowCount)
		{
			missionDataInfo.nowCount = missionDataInfo.target_count;
		}

		txtAchieveCount.text = string.Format("{0} / {1}", missionDataInfo.nowCount, missionDataInfo.target_count);
	}

	private void SetMissionStatus()
	{
		for (int i = 0; i < statusObj.Length; i++)
		{
			// Only the object whose position equals the status's integer value is active; a value
			// outside the array shows none.
			statusObj[i].SetActive((int)missionDataInfo.missionStatus == i);
		}
	}

	/// <summary>
	/// 갱신
	/// </summary>
	public void Refresh()
	{
		SetAchieveCount();
		SetMissionStatus();
	}

	/// <summary>
	/// 스테이지 이동
	/// </summary>
	public void OnBtnSelect()
	{
		Debug.Log("[StageMissionListUnit] OnBtnSelect missionStatus: " + missionDataInfo.missionStatus + " count: " + count + " " + txtName.text);
		// Only Progress and Complete open the stage info; other statuses do nothing.
		switch (missionDataInfo.missionStatus)
		{
			case eMissionStatus.Progress:
			case eMissionStatus.Complete:
				BF_Singleton_MonoBehaviour<MissionStageStoryManager>.Instance.OpenMissionStageInfo(missionDataInfo);
				break;
		}
	}

	public void OnBtnReward()
	{
	}

	public void OnBtnRewardInfo(int _arrIndex)
	{
		Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
		// _arrIndex picks the reward slot whose index and count are shown.
		popup.OpenGainItem(missionDataInfo.rewardIndex[_arrIndex], missionDataInfo.rewardCount[_arrIndex], eCommonItemInfo_ButtonType.Normal);
	}
}

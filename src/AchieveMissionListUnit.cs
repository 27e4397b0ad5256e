/*
 * Fills one row of the achievement mission list from an entry in the data manager's temporary
 * mission list, and lets the player claim that mission's reward through a server request.
 * ScrollCellIndex loads the row: it shows the title, the name and as many reward slots as the
 * mission has. It then calls SetAchieveCount and SetMissionStatus, which Refresh reruns without
 * reloading the row. A successful claim updates the shared mission data first, then broadcasts a
 * refresh-all message and opens the reward popup, whose callback may chain into the contents guide
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;

public class AchieveMissionListUnit : MonoBehaviour {
	
    [SerializeField]
    private Text txtTitle = null;
    [SerializeField]
    private Text txtName = null;
    [SerializeField]
    private Text txtAchieveCount = null;
    [SerializeField]
    private GameObject[] statusObj = null;
    [SerializeField]
    private Button[] btnReward = null;
    [SerializeField]
    private AtlasImage[] rewardIcon = null;
    [SerializeField]
    private Text[] rewardCount = null;
    [SerializeField]
    private RawImage[] rewardBg;

    /// <summary>
    /// Row data set in ScrollCellIndex and read by every other method, so ScrollCellIndex must run
    /// before Refresh or any button handler.
    /// </summary>
    private MissionDataInfo missionDataInfo;
    private int count;

    private void ScrollCellIndex(int _count)
    {
        // _count is a position in tempMissionDataList, not a mission index; the table row is
        // looked up afterwards by the entry's missionIndex.
        missionDataInfo = BF_Singleton<BF_DataManager>.Instance.missionData.tempMissionDataList[_count];
        count = _count;
        tb_MissionAchieve tbMissionAchieve = TableData.Instance.GetMissionAchieve(missionDataInfo.missionIndex);
        txtTitle.text = tbMissionAchieve.GetTitle();
        txtName.text = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionName(tbMissionAchieve.GetName(), missionDataInfo);
        // Hides every slot first so a recycled row keeps no icons from a mission with more
        // rewards. The second loop then shows only the first rewardIndex.Length slots, which
        // requires btnReward, rewardBg and rewardCount to be at least that long.
        for (int i = 0; i < rewardIcon.Length; ++i)
        {
            btnReward[i].gameObject.SetActive(false);
            rewardIcon[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < missionDataInfo.rewardIndex.Length; ++i)
        {
            btnReward[i].gameObject.SetActive(true);
            rewardIcon[i].gameObject.SetActive(true);
            // Partner items and ordinary items use separate atlases, sprite-name helpers and item
            // tables; each branch reads the rarity from its own table to pick the background
            // texture.
            if (ResourceHelper.IsPartnerItemFromIndex(missionDataInfo.rewardIndex[i]))
            {
                rewardIcon[i].atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
                rewardIcon[i].spriteName = ResourceHelper.PartnerItemSpriteName(missionDataInfo.rewardIndex[i]);
                DorteTor.Data.tb_PartnerItemEx tbItem = tb_PartnerItem.Manager.GetItemByIndex(missionDataInfo.rewardIndex[i]);
                rewardBg[i].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);
            }
            else
            {
                rewardIcon[i].atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                rewardIcon[i].spriteName = ResourceHelper.ItemSpriteName(missionDataInfo.rewardIndex[i]);
                DorteTor.Data.tb_ItemEx tbItem = tb_Item.Manager.GetItemByIndex(missionDataInfo.rewardIndex[i]);
                rewardBg[i].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);
            }            
            rewardCount[i].text = string.Format("{0}", missionDataInfo.rewardCount[i]);
        }
        SetAchieveCount();
        SetMissionStatus();
    }

    private void SetAchieveCount()
    {
        // Clamps progress to the goal and stores the clamped value back in missionDataInfo, so
        // nowCount 12 with target_count 10 displays "10 / 10".
        if (missionDataInfo.target_count < missionDataInfo.nowCount)
        {
            missionDataInfo.nowCount = missionDataInfo.target_count;
        }
        txtAchieveCount.text = string.Format("{0} / {1}", missionDataInfo.nowCount, missionDataInfo.target_count);
    }

    private void SetMissionStatus()
    {
        // Turns on only the status object whose array position equals the status value; for
        // example, a status with value 2 activates statusObj[2] and deactivates the rest.
        for (int i = 0; i < statusObj.Length; ++i)
        {
            statusObj[i].SetActive(missionDataInfo.missionStatus == (eMissionStatus)i);
        }
    }

    public void Refresh ()
    {
        SetAchieveCount();
        SetMissionStatus();
    }

    public void OnBtnSelect()
    {
    }

    public void OnBtnReward()
    {
        // Without a server connection the click does nothing.
        if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer())
        {
            MissionRewardService service = MissionRewardService.Spawn();
            service.Context.mission_idx = missionDataInfo.missionIndex;
            service.Request(true)
                .OnSuccess(res =>
                {
                    OnCompleteServerMissionReward(res);
				});
        }
    }

    private void OnCompleteServerMissionReward(MissionRewardService.ResponseContext res)
    {
        // With no follow-up mission, the claimed entry is updated in place from the response.
        // Otherwise the claimed mission is removed, the next mission in the chain is stored in its
        // place, and that next mission is passed to the platform achievement check.
        if (res.next_mission == null)
        {
            BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(res.mission, 0);
        }
        else
        {
            BF_Singleton<BF_DataManager>.Instance.missionData.RemoveMissionDataInfo(res.mission.mission_idx);
            BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(res.next_mission, 0);
            BF_Singleton<BF_DataManager>.Instance.missionData.CheckPlatformAchievement(res.next_mission);
        }

        // Send mission achievement notification.
        GameMessenger.Instance.Send(new MissionAchieveObj.RefreshAllMessage());

        // Runs after the data update, so the popup and the refreshed lists both see the new state.
        // CheckUnlockContents is passed as the popup's callback rather than called here.
        BF_PopupManager.PopupMissionRewardReceiveNotify(res.player, res.reward_currencies, res.reward_items, res.reward_partner_invens, res.reward_gifts, res.reward_exp,
                                                        res.reward_supply_boxes, CheckUnlockContents);
    }

    private void CheckUnlockContents()
    {
        // Only a positive unlockContentsType pushes the contents guide popup; its did_ok entry is
        // set to null.
        if (0 < BF_Singleton<BF_DataManager>.Instance.unlockContentsType)
        {
            Parameters notifyPopupParam = FlowNavigationHelper.SpawnParam();
            notifyPopupParam["did_ok"] = null;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ContentsOpenGuide, notifyPopupParam);
        }
    }

    public void OnBtnRewardInfo(int _arrIndex)
    {
        Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
        // _arrIndex must be a valid reward position for this mission, the same index that selects
        // the slot's button in ScrollCellIndex.
        popup.OpenGainItem(missionDataInfo.rewardIndex[_arrIndex], missionDataInfo.rewardCount[_arrIndex], eCommonItemInfo_ButtonType.Normal);
    }
}

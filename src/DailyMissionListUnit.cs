/*
 * Fills one row of the daily mission list from a MissionDataInfo handed in by its owning
 * MissionDailyObj, and handles that mission's reward claim. Init caches the owner and data, shows
 * the title, name and reward slots, then the progress and status; Refresh reruns only the last
 * two. When connected, a claim goes through a server request; otherwise the mission is marked
 * Complete locally. Both paths change the data before refreshing the owner and its ui.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;

public class DailyMissionListUnit : MonoBehaviour
{
    /// <summary>
    /// Owning list object; both reward paths call its ui.Refresh and Refresh, so the whole list
    /// redraws, not only this row.
    /// </summary>
    private MissionDailyObj missionObj;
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

    private MissionDataInfo missionDataInfo;
    private int count;

    public void Init(MissionDailyObj _missionObj, MissionDataInfo _missionData, int _count)
    {
        missionObj = _missionObj;
        missionDataInfo = _missionData;
        count = _count;
        // Title and name come from the daily mission table row for missionIndex; missionData
        // builds the displayed name from the table name and this row's data.
        tb_MissionDaily tbMission = TableData.Instance.GetMissionDaily(missionDataInfo.missionIndex);
        txtTitle.text = tbMission.GetTitle();
        txtName.text = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionName(tbMission.GetName(), missionDataInfo);
        // Hides every slot first so a recycled row keeps no icons from a mission with more
        // rewards. The second loop shows only the first rewardIndex.Length slots, which requires
        // btnReward, rewardBg and rewardCount to be at least that long.
        for (int i = 0; i < rewardIcon.Length; ++i)
        {
            btnReward[i].gameObject.SetActive(false);
            rewardIcon[i].gameObject.SetActive(false);
        }
        for(int i = 0; i < missionDataInfo.rewardIndex.Length; ++i)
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
        // nowCount 7 with target_count 5 displays "5 / 5".
        if (missionDataInfo.target_count < missionDataInfo.nowCount)
        {
            missionDataInfo.nowCount = missionDataInfo.target_count;
        }
        txtAchieveCount.text = string.Format("{0} / {1}", missionDataInfo.nowCount, missionDataInfo.target_count);
    }

    private void SetMissionStatus()
    {
        // Turns on only the status object whose array position equals the status value; all the
        // others are turned off.
        for(int i = 0; i < statusObj.Length; ++i)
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
        BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
    }

    public void OnBtnReward()
    {
        BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
        // With a server, the status changes only after the response arrives. Without one, the
        // mission is marked Complete at once and no reward popup appears.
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
        else
        {
            missionDataInfo.missionStatus = eMissionStatus.Complete;
            missionObj.ui.Refresh();
            missionObj.Refresh();
        }
    }

    private void OnCompleteServerMissionReward(MissionRewardService.ResponseContext res)
    {
        // Daily missions have no follow-up mission: the response's mission replaces the stored
        // state before the owner redraws.
        BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(res.mission, 0);
        missionObj.ui.Refresh();
        missionObj.Refresh();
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
        BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
        Popup_CommonItemInfo popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
        // _arrIndex must be a valid reward position for this mission, the same index that selects
        // the slot's button in Init.
        popup.OpenGainItem(missionDataInfo.rewardIndex[_arrIndex], missionDataInfo.rewardCount[_arrIndex], eCommonItemInfo_ButtonType.Normal);
    }
}

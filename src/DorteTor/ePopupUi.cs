/*
 * Enumerates popup and UI screen ids, numbered implicitly from Null at 0 up to Popup_Shop_Daily at
 * 81. The two explicit values in the list equal what implicit counting already gives.
 */
using UnityEngine;

namespace DorteTor
{
    public enum ePopupUi {

        Null = 0,
        Popup,
        Popup_2did,
        PartnerNotice,

		Popup_MissionStageInfo,
		Popup_MissionStageStory,
		Popup_MissionRewardReceiveNotify,
		Popup_PartnerItemShopInfo,
        Popup_Lobby,

        Popup_LandingFishHandleResult,

		/// <summary>
		/// LandingFishHandleResult is implicitly 9, so 10 continues the count; adding a member
		/// above this line would also get 10 and make two names share a value.
		/// </summary>
		Popup_LevelUp = 10,
		Popup_PartnerChange,
		Popup_PartnerSkill,
		Popup_PartnerStatus,
		Popup_PartnerCloth,
		Popup_PartnerFishBowl,
		Popup_PartnerGift,
		Popup_PartnerInventory,
		Popup_Mission,
		Popup_DailyCompleteReward,
		Popup_Help,
		Popup_InputNickName,
		Popup_RankingRewardInfo,
		Popup_LandingReward,
		Popup_LandingReward_Effect,
		Popup_ChangePlayerImage,
		Popup_HelpDetail,
		Popup_FishTankBuy,
		Popup_SelectStageInfo,
		Popup_InputPartnerName,
		Popup_FishInfo,
		Popup_PlayerInfo,
		Popup_ItemReinforce,
		Popup_ItemRepair,
		Popup_ItemRepairAll,
		/// <summary>
		/// Popup_ItemRepairAll is implicitly 34, so 35 again matches the count. Every member after
		/// this one is implicit, so inserting a member shifts all later values by one.
		/// </summary>
		Popup_ItemSell = 35,
		Popup_ItemReinforceResult,
		Popup_FishTankSlotBuy,
		Popup_FishTankChange,
		Popup_FishTankSellFish,
		InGame_PopupPause,
		InGame_PopupMenu,
		InGame_PopupRadar,
		Popup_InGameSettingUi,
		Popup_CoinShopBuy,
		Popup_InventorySlotBuy,
		Popup_ItemTrade,
		Popup_ItemTradeResult,
		Popup_HaveItemSelectList,
		Popup_CommonItemInfo,
		Popup_MyProfile,
		Popup_PartnerFishing,
		Popup_PartnerFishingResult,
		Popup_Option,
		Popup_Attendance,
		Popup_Language,
		Popup_PartnerCheer,
		Popup_PartnerCheerInfo,
		Popup_PartnerSkillDetail,
		Popup_PartnerPassiveInfo,
		Popup_PartnerRoomItem,
		Popup_PartnerResultView,
		Popup_ConfirmConsumption,
		Popup_MasterCupResult,
		Popup_TutorialIntro,
		Popup_TutorialChapter,
		Popup_TutorialReward,
        Popup_Cs,
        Popup_GradeShop,
        Popup_SupplyBoxInfo,
		Popup_SupplyBox,
		Popup_PartnerlReward,
        Popup_MasterCupRankingRewardInfo,
		Popup_LobbyContentsOpen,
		Popup_ContentsOpenGuide,
		Popup_ContentsTutorial,
		MoreSceneUI,
		Popup_QuickEquipment,
		Popup_PartnerLevelUp,
		Popup_PartnerLevelUpNoti,
		Popup_StageClear,
        Popup_Shop_Daily
	}
}

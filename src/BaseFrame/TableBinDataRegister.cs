/*
 * Shared BaseFrame data types with no behaviour: a value struct describing one pooled prefab
 * entry, and enums for fishing states, partner skills, missions, popups, text categories and
 * tutorials. Their meaning lies entirely in the integer values they carry, so reordering or
 * inserting a member shifts every later implicit value.
 */
using System;
using BaseFrame;
using UnityEngine;
using UnityEngine.Events;

namespace BaseFrame
{
	/// <summary>
	/// As a struct, a default tbl_pool has hasValue false, every int zero and every string null,
	/// and assigning one copies all eleven fields.
	/// </summary>
	public struct tbl_pool
	{
		public bool hasValue;
		public int index;
		public string category;
		public string path;
		public string prefabName;
		public int preloadAmount;
		public bool bLimiInstances;
		public int limitAmount;
		public bool bLimitFIFO;
		public string parentName;
		public bool bNeedCanvas;
	}

	public enum eFishStatusBuffType
	{
		None,
		Partner_Skill_Active,
		Partner_Skill_Auto
	}
	public enum eFishStatusType
	{
		None,
		Bleeding,
		Stun,
		Slow,
		Weak,
		/// <summary>
		/// MAX is 5, the count of the members before it including None.
		/// </summary>
		MAX
	}
	public enum eMissionFightingActionType
	{
		FeverTime,
		FinalPin,
		Combo,
		PartnerActiveSkill
	}

	public enum ePartnerActiveSkillType
	{
		None,
		/// <summary>
		/// Explicit values 80001 and 80008; casting any other int to this type still compiles but
		/// matches no named member.
		/// </summary>
		ActiveSkill_80001 = 80001,
		ActiveSkill_80008 = 80008
	}

	public enum eFishAni
	{
		none,
		f_swim,
		Struggle,
		Landing_Struggle,
		landing_idle,
		f_aqua_touch,
		f_bitten
	}
	public enum eInGamePartnerViewStatus
	{
		Cast_Ready,
		Moving_View,
		Partner_View
	}
	public enum eInGameStatus
	{
		/// <summary>
		/// None is -1, so Fishing_Prepare_Delay is 0 and Partner_View ends at 21.
		/// </summary>
		None = -1,
		Fishing_Prepare_Delay,
		Fishing_Sunglasses_Give,
		Fishing_Sunglasses,
		Fishing_Sunglasses_Info,
		Fishing_Hifive,
		Fishing_Hifive_1,
		Fishing_Hifive_2,
		Fishing_Hifive_3,
		Fishing_Hifive_end,
		Cast_ready,
		Cast_pinMove,
		Casting,
		Bite_ready,
		Bite_action,
		Biting,
		Fighting,
		Fish_catch,
		Fish_escape,
		Fail,
		Landing,
		Predation,
		Partner_View,
	}
	public enum eItemReinforceNeedItemType
	{
		/// <summary>
		/// None is -1, so Item is 0, StackItem 1 and Max 2.
		/// </summary>
		None = -1,
		Item,
		StackItem,
		Max
	}
	public enum eMasterCupStatus
	{
		End,
		Progress,
		Wait
	}
	public enum eMissionListSortType
	{
		Complete,
		Wait,
		Progress,
		Reward
	}
	public enum eMissionStatus
	{
		Wait,
		Progress,
		Reward,
		Complete,
		Locked
	}
	public enum eMissionStoryActivePos
	{
		/// <summary>
		/// Ready is -10 and None is -1, leaving Left 0, Right 1 and All 2.
		/// </summary>
		Ready = -10,
		None = -1,
		Left,
		Right,
		All
	}
	public enum eMissionType
	{
		Stage,
		Daily,
		Achieve,
		Sudden,
		/// <summary>
		/// Max_View is set to 3, the same value as Sudden, so the two compare equal;
		/// Max_MissionType then follows at 4.
		/// </summary>
		Max_View = 3,
		Max_MissionType
	}
	public enum ePopupType
	{
		ButtonType0,
		ButtonType1,
		ButtonType2,
		ExitPopupType
	}
	public enum eStageMissionStoryStartType
	{
		None,
		Wait,
		Progress,
		Reward
	}
	public enum eTextCategory
	{
		Null,
		Common,
		TextMeshPro,
		OnlyEn,
		Itemtrade,
		Title,
		Item,
		ItemExplain,
		Shop,
		Partner,
		AbilityName,
		FishTank,
		Setting,
		Popup,
		InGame,
		Help,
		tb_Fish,
		tb_FishTank,
		tb_Stage,
		tb_Item,
		tb_PartnerItem,
		tb_Shop,
		tb_PartnerEtcData,
		tb_PartnerName,
		tb_MissionItem,
		tb_FishEventList,
		Mission,
		MissionTitle,
		MissionName,
		MissionInfo,
		MissionStageStory,
		MissionSuddenStory,
		MissionNpc,
		Tutorial,
		TutorialStory,
		Update,
		UserGrade,
		PartnerFishing,
		PartnerFishBowl,
		Attendance,
		Ranking,
		Reinforce,
		Tier,
		StatusEffect,
		MasterCup,
		SystemMessage,
		Option,
		SupplyBox,
		MailBox,
		Collection,
		ContentsUnlock,
		ProtocolResult,
		Push
	}
	public enum eTopInfoMode
	{
		None,
		Lobby,
		Contents,
		InGame
	}
	public enum eTutorialChapterType
	{
		Intro,
		Chapter1,
		Chapter2,
		Chapter3,
		End
	}
	public enum eTutorialNextConditionType
	{
		None,
		Select_Map_Ui,
		InGame_Ready,
		InGame_CompleteCasting,
		InGame_CompleteBiting,
		InGame_Success,
		InGame_Fail,
		InGame_Up_5thDamagePin,
		InGame_Down_1stDamagePin,
		InGame_Up_DamagePin,
		InGame_Tension_Combo,
		InGame_Predator_Radar,
		/// <summary>
		/// Set to 100, apart from the 0 to 11 run of the other members.
		/// </summary>
		InGame_TensionLimit = 100
	}
	public enum eTutorialObjectType
	{
		None,
		Game_Button,
		Game_Ui,
		Game_List_Button,
		Game_List_Ui,
		Tutorial_Button,
		Tutorial_Ui
	}
}

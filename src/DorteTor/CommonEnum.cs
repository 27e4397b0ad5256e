/*
 * Shared enums for the DorteTor game covering fish tanks, fish events, item trading, shops,
 * inventory, partners, pages, popups and help topics. They hold no logic, and most use implicit
 * values from 0, though a few start from explicit ones.
 */
namespace DorteTor
{
	public enum eFishTankSellType
	{
		SelectFish,
		AllMaxFish,
		AllFish
	}
	public enum PopupHaveItemSelectListUiType
	{
		itemTrade,
		itemReinforce
	}
	public enum eFishEventConditionType
	{
		None,
		FishHp,
		Distance,
		TensionValue
	}
	public enum eFishEventType
	{
		None,
		LimitTension,
		DecreaseDamage,
		ResetCombo,
		DecreaseDamage_FinalPin,
		HpRecovery,
		Runaway,
		Resurrection,
		Angry,
		Jumping,
		Reverse,
		Excitement,
		Hold
	}
	public enum eLandingFishHandleType
	{
		Sell,
		Contain,
		Gift
	}
	public enum eFishTankSlotType
	{
		Fish,
		Empty,
		AddSlot,
		/// <summary>
		/// Max is 3, after Fish, Empty and AddSlot.
		/// </summary>
		Max
	}
	public enum AttendanceType
	{
		Basic,
		Event_07,
		Event_14
	}
	public enum eItemTradeTabType
	{
		Rod,
		Reel,
		Lure,
		Line,
		PartnerItem,
		MaterialItem,
		/// <summary>
		/// Max is 6, the count of tabs from Rod through MaterialItem.
		/// </summary>
		Max
	}
	public enum eItemTradeSuccessType
	{
		None,
		BigFail,
		Fail,
		Success,
		BigSuccess
	}
	public enum eItemTradeCountAddType
	{
		Min,
		Sub,
		Add,
		Max
	}
	public enum eCurrencyShopListType
	{
		/// <summary>
		/// Null is -1 and Coral is set to 2, so Coin, Pearl and Hook follow at 3, 4 and 5 and Max
		/// is 6; the values 0 and 1 have no member.
		/// </summary>
		Null = -1,
		Coral = 2,
		Coin,
		Pearl,
		Hook,
		Max
	}
	public enum eItemShopListType
	{
		Rod,
		Reel,
		Lure,
		Line,
		Capsule,
		Etc,
		/// <summary>
		/// Max is 6, the count of categories above it; eInventoryListType repeats the same six
		/// names and values.
		/// </summary>
		Max
	}
	public enum eInventoryListType
	{
		Rod,
		Reel,
		Lure,
		Line,
		Capsule,
		Etc,
		Max
	}
	public enum eInventorySlotType
	{
		Item,
		StackItem,
		Empty,
		AddSlot,
		Max
	}
	public enum PartnerInventoryCategory
	{
		Clothes,
		Gift,
		Etc,
		Max
	}
	public enum PartnerFishingFightingState
	{
		/// <summary>
		/// Null is 0, so a default value of this type reads as Null.
		/// </summary>
		Null,
		Casting,
		Fighting,
		Result
	}
	public enum PartnerStatusFilter
	{
		SelectedPartner,
		AllPartner
	}
	public enum PartnerRoomPopupType
	{
		use,
		sell,
		gift,
		/// <summary>
		/// Members are lowercase and none comes last at 3, so a default value of 0 is use rather
		/// than none.
		/// </summary>
		none
	}
	public enum ePageUi
	{
		Null,
		Title_Ui,
		Lobby_Ui,
		SelectMap_Ui,
		FishTank_Ui,
		InGame_Ui,
		Partner_Ui,
		Shop_Ui,
		Inventory_Ui,
		Collection_Ui,
		Mail_Ui,
		Ranking_Ui,
		MasterCup_Ui,
		/// <summary>
		/// Max is 13, one past MasterCup at 12 and equal to the number of members before it, Null
		/// included.
		/// </summary>
		Max
	}
	public enum eFishIcon
	{
		normal,
		angry,
		confusion,
		die
	}
	public enum eCommonItemInfo_ButtonType
	{
		Normal,//노말 정보 창
		Shop,// 상점
		Inventory,
		InGame,
		GradeShop
	}
	public enum eHelp
	{
		/// <summary>
		/// Fighting is set to 1, so members run from 1 to 10 and a default value of 0 matches no
		/// named member.
		/// </summary>
		Fighting = 1,
		EquipItem,
		FishTank,
		Partner,
		MasterCup,
		Ranking,
		TradeItem,
		Shop,
		Mission,
		Grade
	}
}

namespace DorteTor
{
	// 서버 응답 code
	public enum ProtocolResult
	{
		ClientNetworkRequestFail = -1,	// 클라이언트 내부 통신 실패
		Fine = 1000,						// ProtocolResultCode.ErrNone: WaitForResponse.IsSuccess counts only 1000
		ForceLogoutRequired = 401,
		AppUpdateRequie = 1091,
		AdbanLogin = 1104,
		MaintenanceTimeError = 9999,
	}

	public enum eProtocol
	{
		SUCCESS = 1000,
		NOT_FOUND_USER_MAP_INFO = 401,
		NOT_RUNNING_MTS = 1402,	// ErrNotInProgressMastercup
	}

	// Popup_QuickEquipment 슬롯 순서
	public enum eRodItemType
	{
		MATCH_ROD,
		REEL,
		BAIT,
		LINE,
	}

	public enum eOption
	{
		OFF,
		ON,
	}

	// Item 테이블 ItemType 열
	public enum eItemTableItemType
	{
		ROD = 1,
		SPOOL = 2,
		COATING = 3,
		LINE = 4,
	}

	public enum eEquipItemType
	{
		Rod = 1,
		Reel = 2,
		Lure = 3,
		Line = 4,
	}

	// 능력치 번호 1 ~ 32 (BF_Enum.eAbilityType)
	public enum eItemAbility
	{
		Max = 33,
	}

	public enum eAbilityArrowIcon
	{
		DOWN,
		UP,
	}

	// TutorialChapter 테이블 NextStepConditionType 열: 9, 10 (eTutorialNextConditionType.InGame_Up_DamagePin, InGame_Tension_Combo) show the in-game counter
	public enum eTutorialNextStepConditionType
	{
		None = 0,
		Shoot_Count = 9,
		Shoot_To_Sea_Life = 10,
	}

	// Collection 테이블 CollectionType 열
	public enum eCollectionType
	{
		Rarity = 1,
		Region = 2,
	}

	public enum eFishCollectionType
	{
		ACCOUNT = 3,
	}

	// 인벤토리 개수 조회 분류 (아이템 종류 값)
	public enum eCategoryType
	{
		Usable = 10,
		PartnerFishing = 11,
	}

	// 컨텐츠 튜토리얼 번호 (contents_type)
	public enum eTutorialQuestType
	{
		SupplyBox = 6,
	}

	public enum eRelease_Type
	{
		GradeShop = 5,
	}

	public static class eTutorialEvent
	{
		public const int FishTank_ck = 3;
	}

	public static class eTutorialAchievementType
	{
		public const int FishAquarium = 4;
	}

	// TensionDamage 테이블 DamagePinGroup 열
	public enum eTensionDamageTypes
	{
		IsLine = 0,
	}

	// 상점 상품의 아이템 종류: 이 값까지 Item 테이블, 그 위는 PartnerItem 테이블
	public enum ItemType
	{
		Scroll = 21,
	}

	// GDPR 대상 국가 코드
	public enum EUCountry
	{
		AT, BE, BG, HR, CY, CZ, DK, EE, FI, FR, DE, GR, HU, IE, IT, LV, LT, LU, MT, NL, PL, PT, RO, SK, SI, ES, SE, GB, IS, LI, NO,
	}
}

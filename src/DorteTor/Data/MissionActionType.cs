
/*
 * Lists the mission action kinds as explicit, sparse integer codes grouped into blocks of twenty,
 * with one block per verb such as stage play, fish caught or item buy. Each name joins fixed slots
 * in order: category, verb, target, Any or Certain scope, then an optional sub-condition and
 * comparator such as FishRarity with Eq or Gte. None fills any unused slot. A stored int maps back
 * to a name only if it equals one of these exact numbers.
 */
namespace DorteTor.Data
{
	/// <summary>
	/// No member is 0, so default(MissionActionType) and an unset field of this type hold a value
	/// that matches no name.
	/// </summary>
	public enum MissionActionType {
		NoneNoneNoneNoneNone = 1,
		UserLevelNoneNoneNoneNone = 2,
		UserGradeNoneNoneNoneNone = 3,
		InventoryExtendNoneNoneNoneNone = 4,

		StagePlayStageAnyNoneNone = 21,
		StagePlayStageCertainNoneNone = 22,

		StageRetryStageAnyNoneNone = 23,
		StageRetryStageCertainNoneNone = 24,

		StageStar3ClearStageAnyNoneNone = 25,
		StageStar3ClearStageCertainNoneNone = 26,

		StageRadarUseStageAnyNoneNone = 27,

		/// <summary>
		/// Fish blocks use the same offsets from the block base: +1 any fish, +2 a certain fish, +3
		/// rarity equal, +4 rarity at least, +7 boss and +9 Pradator. For example, selling a boss
		/// is 60 + 7 = 67.
		/// </summary>
		FishCaughtFishAnyNoneNone = 41,
		FishCaughtFishCertainNoneNone = 42,
		FishCaughtFishAnyFishRarityEq = 43,  		
		FishCaughtFishAnyFishRarityGte = 44,  		
		FishCaughtBossAnyNoneNone = 47,
		FishCaughtPradatorAnyNoneNone = 49,

		FishSellFishAnyNoneNone = 61,
		FishSellFishCertainNoneNone = 62,
		FishSellFishAnyFishRarityEq = 63,  
		FishSellBossAnyNoneNone = 67,
		FishSellPradatorAnyNoneNone = 69,

		FishPutFishAnyNoneNone = 81,
		FishPutFishAnyFishRarityEq = 83,
		FishPutBossAnyNoneNone = 87,
		FishPutPradatorAnyNoneNone = 89,

		FishPresentFishAnyNoneNone = 101,
		FishPresentFishAnyFishRarityEq = 103,
		FishPresentBossAnyNoneNone = 107,
		FishPresentPradatorAnyNoneNone = 109,

		/// <summary>
		/// Item blocks also keep fixed target offsets: Rod +2, Reel +3, Lure +4, Line +5, Capsule
		/// +8 and Material +10. So 122 here lines up with 142 for selling and 222 for getting.
		/// </summary>
		ItemBuyToolAnyRodNoneNone = 122,
		ItemBuyToolAnyReelNoneNone = 123,
		ItemBuyToolAnyLureNoneNone = 124,
		ItemBuyToolAnyLineNoneNone = 125,
		ItemBuyItemAnyCapsuleNoneNone = 128,
		ItemBuyMaterialAnyNoneNone = 130,

		ItemSellToolAnyRodNoneNone = 142,
		ItemSellToolAnyReelNoneNone = 143,
		ItemSellToolAnyLureNoneNone = 144,
		ItemSellToolAnyLineNoneNone = 145,
		ItemSellItemAnyCapsuleNoneNone = 148,
		ItemSellMaterialAnyNoneNone = 150,

		ItemUseItemAnyCapsuleNoneNone = 168,

		ItemReinforeceToolAnyNoneNone = 181,
		ItemReinforeceToolAnyRodNoneNone = 182,
		ItemReinforeceToolAnyReelNoneNone = 183,

		ItemRepairToolAnyNoneNone = 201,
		ItemRepairToolAnyRodNoneNone = 202,
		ItemRepairToolAnyReelNoneNone = 203,
		ItemRepairToolAnyLureNoneNone = 204,
		ItemRepairToolAnyLineNoneNone = 205,

		ItemGetToolAnyNoneNone = 221,
		ItemGetToolAnyRodNoneNone = 222,
		ItemGetToolAnyReelNoneNone = 223,
		ItemGetToolAnyLureNoneNone = 224,
		ItemGetToolAnyLineNoneNone = 225,
		ItemGetMaterialAnyNoneNone = 230,
		ItemGetMissionitemCertainNoneNone = 232,

		ItemExchangeToolAnyNoneNone = 241,
		ItemExchangeToolAnyRarityEq = 242,
		/// <summary>
		/// The exchange block shifts these offsets by one because 242 is taken by the rarity form,
		/// so Rod is 243 here instead of 242.
		/// </summary>
		ItemExchangeToolAnyRodNoneNone = 243,
		ItemExchangeToolAnyReelNoneNone = 244,
		ItemExchangeToolAnyLureNoneNone = 245,
		ItemExchangeToolAnyLineNoneNone = 246,

		CurrencyUseHookAnyNoneNone = 261,
		CurrencyUseCoinAnyNoneNone = 262,
		CurrencyUseCoralAnyNoneNone = 263,
		CurrencyUsePearlAnyNoneNone = 264,

		CurrencyGetHookAnyNoneNone = 281,
		CurrencyGetCoinAnyNoneNone = 282,
		CurrencyGetCoralAnyNoneNone = 283,
		CurrencyGetPearlAnyNoneNone = 284,

		CurrencyBuyHookAnyNoneNone = 301,
		CurrencyBuyCoinAnyNoneNone = 302,
		CurrencyBuyCoralAnyNoneNone = 303,
		CurrencyBuyPearlAnyNoneNone = 304,

		AquariumBuyAquariumAnyNoneNone = 321,
		AquariumExtendAquariumAnyNoneNone = 323,
		AquariumMaxFishSellAquariumAnyNoneNone = 325,

		FriendCountFriendAnyNoneNone = 341,
		FriendPointSendFriendAnyNoneNone = 342,

		/// <summary>
		/// Partner codes come in pairs: the odd value is the Any form and the next even value is
		/// the Certain form, as with 361 and 362.
		/// </summary>
		PartnerUnlockPartnerAnyNoneNone = 361,
		PartnerUnlockPartnerCertainNoneNone = 362,
		PartnerLevelPartnerAnyNoneNone = 363,
		PartnerLevelPartnerCertainNoneNone = 364,
		PartnerPassiveSkillLevelPartnerAnyNoneNone = 365,
		PartnerPassiveSkillLevelPartnerCertainNoneNone = 366,
		PartnerActiveSkillLevelPartnerAnyNoneNone = 367,
		PartnerActiveSkillLevelPartnerCertainNoneNone = 368,
		PartnerCheeringPartnerAnyNoneNone = 369,
		PartnerCheeringPartnerCertainNoneNone = 370,
		PartnerPresentPartnerAnyNoneNone = 371,
		PartnerPresentPartnerCertainNoneNone = 372,
		PartnerBowlRewardPartnerAnyNoneNone = 373,
		PartnerBowlRewardPartnerCertainNoneNone = 374,
		PartnerFishingPlayPartnerAnyNoneNone = 377,
		PartnerFishingPlayPartnerCertainNoneNone = 378,

		ContestPlayContestAnyNoneNone = 401,

		CollectionStageCompleteStageAllNoneNone = 421,
		CollectionRarityCompleteRarityAllNoneNone = 424,

		/// <summary>
		/// 426 falls inside the collection block's range instead of opening a block of its own.
		/// </summary>
		ContentsTutorialTutorialAnyNoneNone = 426
	}
}

/*
 * Enumerates the result codes a protocol call can report, mixing low transport-level values with
 * server codes grouped by feature: account and partner in the 1100s, currency and items in the
 * 1200s, aquarium in the 1300s, then mastercup, collection, mission, ranking and friend. Members
 * are not listed in value order, but every value is distinct, so each code maps to exactly one
 * name.
 */
using UnityEngine;

namespace DorteTor.Data
{
	public enum ProtocolResultCode
	{
		/// <summary>
		/// Because it is 0, ErrTimeOut is also the enum's default, so an unassigned
		/// ProtocolResultCode reads as a timeout.
		/// </summary>
		ErrTimeOut = 0,
		/// <summary>
		/// 400, 401 and 500 carry the HTTP status numbers for bad request, unauthorized and
		/// internal server error; 401 is declared separately just below.
		/// </summary>
		ErrBadRequest = 400,
		ErrUnknown = 500,

		ErrUnauthorized = 401,

		ErrNone = 1000,
		ErrEmptyParams = 1001,
		ErrInvalidParams = 1002,
		ErrDbConnection = 1003,
		ErrDbQuery = 1004,
		ErrDbTransaction = 1005,
		ErrInvalidDbData = 1006,

		ErrInMaintenance = 9999,
		/// <summary>
		/// The account group is out of order: 1102 to 1105 come first, then 1081 to 1083, 1091 and
		/// 1131 onward, with 1101 listed further down as ErrNotExistUser.
		/// </summary>
		ErrAlreadyExistsAccount = 1102,
		ErrAccountPause = 1103,
		ErrAccountBlock = 1104,
		ErrAccountWithdraw = 1105,
		ErrPlatformAlreadyRegistered = 1081,
		ErrDeviceAlreadyRegistered = 1082,
		ErrConnectionRefusedCauseOtherDevice = 1083,
		ErrClientRequireUpdate = 1091,
		ErrNicknameAlreadyExist = 1131,
		ErrNicknameBanned = 1132,
		ErrNotEqualDeviceId = 1133,
		ErrAlreadyExistReceipt = 1191,
		ErrInvalidReceipt = 1192,
		ErrPayFinishedReceipt = 1193,
		ErrCanceledReceipt = 1194,
		ErrRefundedReceipt = 1195,

		ErrNotExistUser = 1101,
		ErrNotExistPartner = 1140,
		ErrNotExistPartnerFishbowl = 1141,
		ErrNotExistPartnerRod = 1142,
		ErrLimitPartnerFishing = 1143,

		/// <summary>
		/// These partner codes, 1106 to 1122, fill the gap between the account codes 1105 and 1131.
		/// </summary>
		ErrNotPartnerExchange = 1106,
		ErrNotExistPartnerFishing = 1107,
		ErrNotPartnerFishingEnd = 1108,
		ErrNotPartnerFishingEndTime = 1109,
		ErrNotExistFishingCoupon = 1110,
		ErrPartnerBagIsFull = 1111,
		ErrNotFishingUseCost = 1112,
		ErrNotReleasePartnerPresent = 1113,
		ErrNotPartnerCostumePresent = 1114,
		ErrNotPartnerFishingData = 1115,
		ErrNotEqualPartnerName = 1116,
		ErrNotSkillUp = 1117,
		ErrExistsCostume = 1118,
		ErrNotLevelUp = 1119,
		ErrExistPartner = 1120,
		ErrNotEnoughPoint = 1121,
		ErrNotTierUp = 1122,

		ErrInvalidCurrency = 1200,
		ErrNotEnoughHook = 1201,
		ErrNotEnoughCoin = 1202,
		ErrNotEnoughPearl = 1203,
		ErrNotEnoughCoral = 1204,
		ErrNotEnoughFriendPoint = 1205,
		ErrLimitedBuyCount = 1206,
		ErrNotEnoughCoupon = 1207,
		ErrNotEnoughMaterial = 1208,
		ErrNotExistsExchangeItem = 1209,
		ErrNotEnoughNeedItems = 1210,
		ErrNotEnoughNeedItemsIsequip = 1211,
		ErrNotExistItem = 1212,
		ErrNotExistShopItem = 1213,
		ErrNotExistGift = 1214,
		ErrBagIsFull = 1215,
		ErrNotEnoughItemCount = 1216,
		ErrCanNotEquipItem = 1217,
		ErrCantReceiveGiftNotEnoughItemInventory = 1218,
		ErrNotBuyUserTier = 1219,
		ErrNotResetMax = 1220,
		ErrNotBuyUserItem = 1221,
		ErrNotUseUserTier = 1222,
		ErrCanNotReinforce = 1223,
		ErrBagSizeMax = 1224,
		ErrSupplyBagIsFull = 1225,
		ErrAlreadyReceiveReward = 1226,
		ErrCanNotReceiveReward = 1227,
		ErrNotHaveNeedPartner = 1228,
		ErrCantBuyDsRemained = 1229,


		ErrNotExistAquarium = 1301,
		ErrNotExistUserAquarium = 1302,
		ErrNotExistUserFish = 1303,
		ErrCanNotSellUserFish = 1304,
		ErrCanNotCaughtFish = 1305,
		ErrUserFishNoRareRate = 1306,
		ErrAlreadyExistsAquarium = 1307,
		ErrAquariumIsFull = 1308,
		ErrCanNotExtendAquarium = 1309,
		ErrNotExistFishLog = 1310,
		ErrPointAlreadyFull = 1311,
		/// <summary>
		/// 1390 stands apart from the 1301 to 1311 run of aquarium codes.
		/// </summary>
		ErrNetFishSendedToAquarium = 1390,

		ErrNotExistsMastercup = 1401,
		ErrNotInProgressMastercup = 1402,
		ErrNotExistsMastercupSchedule = 1431,

		ErrNotExistCollection = 1501,
		ErrCollectionIncomplete = 1502,

		ErrNotTutorial = 2101,
		ErrNotExistsMission = 2102,
		ErrExistsInProgressSuddenMission = 2103,

		ErrNotExistUserSeasonRanking = 3101,

		ErrNotBeAFriendAnyMore = 4101,
		ErrIngFriendRequest = 4102,
		ErrIngFriendReceive = 4103,
		ErrAlreadyFriend = 4104,
		ErrRequesterHaveMaxFriends = 4105,
		ErrNotBeAFriendBySelf = 4106,
		ErrNotFriend = 4107,
		ErrNotExistFriend = 4108,
	}
}

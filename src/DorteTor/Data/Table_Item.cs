/*
 * Declares enums for partner item categories, shop types, partner attachment parts and partner
 * item shop tabs.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace DorteTor.Data
{
	public enum PartnerItemType
	{
		Clothes = 31,
		AccHead = 32,
		AccFace = 33,
		AccUpperBody = 34,
		AccArm = 35,
		PartnerUnlock = 36,
		Coupling = 37,
		Gift = 38,
		BuffUnlock = 39,
		SkillUnlock = 40,
        Hair = 41,

		// 상점 파트너 아이템 탭의 구간 (ShopViewModel): Boots~Hat, Suit~Consume 미만
		Boots = AccHead,
		Hat = AccArm,
		Suit = PartnerUnlock,
		Consume = Hair,
    }

	public enum ShopType
	{
		None = 0,
		Item = 1,
		Currency = 2,
		PartnerItem = 3,
		Package = 4
	}

	public enum PartnerPartsType
	{
        None = 0,
		HeadTop = 1,
		TopLeftShoulder = 2,
		TopRightShoulder = 3,
		TopBreast = 4,
		TopNeckUpper = 5,
		TopHip = 6,

		ArmLeftArm = 7,
		ArmRightArm = 8,
		ArmLeftWrist = 9,
		ArmLeftRingFinger = 10,

		ArmRightWrist = 11,
		ArmRightRingFinger = 12,
		ArmLeftForeFinger = 13,
		ArmRightForeFinger = 14,
		
		ArmLeftHand = 15,
		ArmRightHand = 16,

		/// <summary>
		/// HairRoot, at 101, stands outside the 1 to 16 run of body parts.
		/// </summary>
		HairRoot = 101
	}
}

namespace DorteTor
{
	public enum ePartnerItemShopListType
	{
		Costume = 0,
		Accessory = 1,
		Present = 2,
		/// <summary>
		/// Max equals 3, the number of members declared before it.
		/// </summary>
		Max = 3
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// One equipment or item row, with prices, options and base stats.
    /// </summary>
    [System.Serializable]
    public class tb_Item: BaseTable
    {
        public int Index;
		public string ItemName;					//아이템 이름
		public int ItemType;					//종류
		public int ItemSetType;					//세트 종류
		public int MeshType;					//메시 종류
		public int PartsType;					//부위 종류
		public string[] LineColor;
		public int ItemLevel;					//아이템 레벨
		public int Durability;					//내구도
		public int ItemStack;					//중첩 수량
		public int BuyCoinCost;					//구매 가격 Coin 가격
		public int BuyCoralCost;					//구매 가격 Coral 가격
		public int DurabilityRepair;					//내구도 수리 가격
		public int DurabilitySales;					//내구도 판매 가격
		public int SalesCost;					//판매 가격
		/// <summary>
		/// CostCoin and CostPearl are alternative price lists, as their comments describe them.
		/// </summary>
		public int[] CostCoin;					//복수의 가격 리스트1
		public int[] CostPearl;					//복수의 가격 리스트2
		public int MainOption1;					//주옵션 코드1
		public int[] MainOption2;					//주옵션 코드2
		public double[] SubOption1;					//부옵션 코드1
		public int Rarity;					//희귀도
		public int Atk;					//공격력
		public int Str;					//파워
		public int CriRate;					//치명타율
		public int CriDmg;					//치명타 대미지
		public int AddDmg;					//추가 대미지
		public int FeverDmg;					//피버타임 대미지
		public int FeverCriRate;					//피버 크리
		public int FeverCriDmg;					//피버 크리대미지
		public int RareRate;					//전설확률
		public int BigFishRate;					//대물 확률
		public int LineLength;					//낚싯줄
		public int Elasticity;					//내구력
		public int AddExpIncrease;					//경험치 추가
		public int AddCoinIncrease;					//코인 추가
		public int GrowthTimeDec;					//성장시간 축소
		public int AccuracyRate;					//명중률
		public int BleedingRateDecResit;					//출혈성공확률 - 저항
		public int StunRateDecResit;					//기절성공확률 - 저항
		public int SlowRateDecResit;					//둔화성공확률 - 저항
		public int WeakRateDecResit;					//쇠약성공확률 - 저항
		public int BleedingTimeDecResit;					//출혈유지시간 - 저항
		public int StunTimeDecResit;					//기절유지시간 - 저항
		public int SlowTimeDecResit;					//둔화유지시간 - 저항
		public int WeakTimeDecResit;					//쇠약유지시간 - 저항
		public int FeverGaugeDecResit;					//피버게이지 감소 - 저항
		public int ResurrectionRateDec;					//부활발동률 - 저항
		public int HpRecoveryDec;					//감소재생력 - 저항
		public int NormalFeverIncrease;					//일반 피버포인트 증가
		public int HighFeverIncrease;					//긴장 피버포인트 증가
		public int DamageIncrease;					//추가 피해량
		public int DragLength;					//추가 당김 거리 옵션
		public int FinalPinDmgIncrease;					//최종 편치 대미지 증가
		/// <summary>
		/// ReinforceType separates equipment into groups. It is expected to match the ReinforceType
		/// of the tb_ItemReinforce rows that apply to the item.
		/// </summary>
		public int ReinforceType;					//강화 타입 장비를 구분지어 줌.
		public int TierMatch;

		public static Dictionary<int, tb_ItemEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// Manager stores tb_ItemEx values, while the serialized type is tb_Item.
		/// </summary>
		public static tb_ItemManager Manager = new tb_ItemManager();
    }
	

	// 매니저   
	public class tb_ItemManager : Dictionary<int, tb_ItemEx>
    {
        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        public tb_ItemEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) == true ? this[index] : null;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// The cost, success rate and stat gain for one reinforcement level of one ReinforceType.
    /// </summary>
    [System.Serializable]
    public class tb_ItemReinforce: BaseTable
    {
        public int Index;					//인덱스
		public int ReinforceType;					//강화 타입
		public int ReinforceLv;					//강화 Lv
		/// <summary>
		/// The success rate is on a base of 10000, so 10000 means 100% and 2500 means 25%.
		/// </summary>
		public int ReinforceRateTextkey;					//성공 확률 실제 값 10000가 기준
		public int CostPearl;					//가격 복수의 가격 리스트_2
		public int CostCoin;					//가격 복수의 가격 리스트_1
		public int CostItemType;					//파편_아이템_재화 종류
		public int CostItemIndex;					//파편_아이템_Index
		public int CostItemCount;					//파편_아이템_수량
		public int CostCoral;					//산호 가격
		public int[] CouponIndex;					//쿠폰 옵션_인덱스 값_리스트
		/// <summary>
		/// The values are percent times 10, so 30% is stored as 300. This array runs parallel to
		/// CouponIndex.
		/// </summary>
		public int[] CouponEffect;					//쿠폰 효과_확률 값_리스트. *10. E.G30%이면 300 40%이면 400
		public int Atk;					//공격력
		public int Str;					//파워
		public int CritRate;					//치명타율
		public int CritDmg;					//치명타 대미지
		public int AddDmg;					//추가 대미지
		public int FeverDmg;					//피버타임 대미지
		public int FeverCritRate;					//피버 크리
		public int FeverCritDmg;					//피버 크리대미지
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
		public int FeverPointDecResit;					//피버게이지 감소 - 저항
		public int LandingDecResit;					//착수 문제 실패시 페널티  감소 - 저항
		public int ResitenerativePowerDec;					//감소재생력 - 저항
		public int NormalFeverPointIncrease;					//일반 피버포인트 증가
		public int HighFeverPointIncrease;					//긴장 피버포인트 증가
		public int DamageIncrease;					//추가 피해량
		public int FishDragLength;					//추가 당김 거리 옵션
		public int FinalPinDmgIncrease;					//최종 편치 대미지 증가

		public static Dictionary<int, tb_ItemReinforceEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// Manager stores tb_ItemReinforceEx values.
		/// </summary>
		public static tb_ItemReinforceManager Manager = new tb_ItemReinforceManager();
    }
	
    
    /// <summary>
    /// A row type with no fields of its own. It only carries a static store.
    /// </summary>
    [System.Serializable]
    public class tb_ItemReinforceTrans: BaseTable
    {
		public static Dictionary<int, tb_ItemReinforceTrans>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_ItemReinforceTransManager Manager = new tb_ItemReinforceTransManager();
    }
    
    #region 테이블_매니저
	// 매니저   
	public class tb_ItemReinforceTransManager : Dictionary<int, tb_ItemReinforceTrans>
       {
           /// <summary>
           /// Returns null for an unknown index.
           /// </summary>
           public tb_ItemReinforceTrans GetItemByIndex(int index)
           {
               return this.ContainsKey(index) == true ? this[index] : null;
           }
       }
    #endregion
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// A design row for one fish, covering size range, rewards, encyclopedia layout, combat stats,
    /// event links and drop lists. Rows are read through the static Manager, keyed by index.
    /// </summary>
    [System.Serializable]
    public class tb_Fish: BaseTable
    {
        public int Index;					//인덱스
		public int FishLevel;					//물고기 등급
		public string FishName;					//물고기 이름
		public int Rarity;					//희귀도
		public int Boss;					//보스
		public int FishType;					//물고기 종류
		public int Predator;					//천적크기
		/// <summary>
		/// MinLength and MaxLength give the length range for this fish. Keep MinLength no greater
		/// than MaxLength in the data.
		/// </summary>
		public int MinLength;					//최소길이
		public int MaxLength;					//최대길이
		public int Exp;					//물고기 확보 시 경험치
		public int Coin;					//물고기 잡을 시 골드
		public int MaxGrowthCoin;					//성장 최대 시 추가 골드
		public int BookX;					//도감 X값
		public int BookY;					//도감 Y값
		public int BookSize;					//도감 사이즈
		public int BookPopX;					//물고기선택팝업 도감 X값
		public int BookPopY;					//물고기선택팝업 도감 Y값
		public int BookPopSize;					//물고기선택팝업 도감 사이즈
		public string Code;					//코드
		public int Viewhp;					//HP_확인용
		public int Viewstr;					//STR_확인용
		public int Viewdex;					//DEX_확인용
		public int RankPoint;					//투어참여 포인트
		public int RetryType;					//확인실험_다시제작유형_1
												//다시제작 유형_1,2,3
												//1을 제외한 유형에서는 수정하지 못하도록 함.
		public int LandingRewardRate;					//착수 문제 성공확률
		public int LandingRewardType;					//착수 문제 성공(리워드 종류)
		public int LandingRewardCount;					//착수 문제 성공(리워드 수량)
		public int GroupEventType;					//그룹 이벤트 유형
		public int ResurrectionCount;					//부활횟수
		public int PartnerFightingPoint;					//함께느끼기 점수량
		public int PartnerFishbowlPoint;					//함께완성하기 점수량
		public int Dp;					// 날카로운 눈, dex에 더하는 수치
		public int DpPer;					// 날카로운 눈, dex에 더하는 수치(지분)
		public int Str;					//파워 인상
		public int Dex;					//파워 인상
		public int Hp;
		public int CriRateDec;					//몬스터 치명타율
		public int CriDmgDec;					//몬스터 치명타 대미지
		public int AddDmgDec;					//몬스터 추가 대미지
		public int FeverDmgDec;					//몬스터 피버타임 대미지
		/// <summary>
		/// The stored value is a percent times one. The existing note reads 30 as 0.3 and 150 as a
		/// 1.5 multiplier.
		/// </summary>
		public int FeverCriRateDec;					//몬스터 피버타임 치명타율 %(30 -> 0.3)
		public int FeverCriDmgDec;					//몬스터 피버타임 치명타 배율 %(150 -> 1.5)
		public int ElasticityDec;					//몬스터 내구도 뺏음
		public int EvasionRate;					//몬스터 회피율
		public int BleedingRateDec;					//출혈 성공 수치
		public int StunRateDec;					//기절 성공 수치
		public int SlowRateDec;					//둔화 성공 수치
		public int WeakRateDec;					//쇠약 성공 수치
		public int BleedingTimeDec;					//출혈 지속 시간
		public int StunTimeDec;					//기절 지속 시간
		public int SlowTimeDec;					//둔화 지속 시간
		public int WeakTimeDec;					//쇠약 지속 시간
		public int FeverGaugeDec;					//몬스터 피버게이지 뺏음
		/// <summary>
		/// This is read as percent over 100 in the same way, so 30 means a 0.3 chance.
		/// </summary>
		public int ResurrectionRate;					//몬스터 부활 확률 %(30 -> 0.3)
		public int HpRecovery;					//몬스터 재생력 뺏음
		public int NormalFeverDec;					//전투완화 피버포인트
		public int HighFeverDec;					//전투완화 긴장상황 피버포인트
		public int DamageDec;					//대미지 감소
		public int MoveSpeed;					//전투 이동 속도
		public int FinalPinDmgDec;					//일격의 대미지
		public int AngryCount;					//분노횟수
		/// <summary>
		/// This holds the tb_FishEventCondition indices for this fish, per the existing note.
		/// </summary>
		public int[] ConditionEventGroup;					//현재 물고기 fishEventCondtion변수
		public int[] MissionIndex;					// 물고기 잡기 미션
		/// <summary>
		/// The drop rate array and the min and max count arrays are parallel. Entry i of each
		/// belongs to the same drop, so keep all three the same length and in the same order.
		/// </summary>
		public int[] MissionItemDropRate;					// 물고기 멸종기원, 물고기 비늘
		public int[] MinMissionItemDropCount;					// 물고기 멸종기원, 물고기 비늘
		public int[] MaxMissionItemDropCount;					// 물고기 멸종기원, 물고기 비늘

		public int PartnerFishingTime;					// 파트너낚시시간
		public int SkipCost;					//부분성장 스킵 골드
		public int MaxGrowthType;					//성장 최대 유형
		public int MaxGrowthNumber;					//성장 최대 숫자
		public int MaxGrowthTime;					//성장 최대 시간
		public int PresentAffection;					//준 호감도
		public int[] EventRateChange;					//이벤트 레이트 변동

		/// <summary>
		/// This is a live view over Manager's values, not a copy. It reflects later adds and
		/// removals, and it must not be enumerated while the store is being changed.
		/// </summary>
		public static Dictionary<int, tb_FishEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// This single static store is shared by every caller. Objects and all lookups read through
		/// it, so replacing this instance detaches any view that was taken earlier.
		/// </summary>
		public static tb_FishManager Manager = new tb_FishManager();
    }
	

	// 매니저   
	public class tb_FishManager : Dictionary<int, tb_FishEx>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_FishEx GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

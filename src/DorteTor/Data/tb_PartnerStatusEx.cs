/*
 * Partner status rows get a 33-slot float ability array in PostProcess, and the class keeps two
 * static lists of ability types: a short default set and a longer full set. The store finds a row
 * by partner and level or by key, and finds a partner's highest level. The lookups by partner and
 * level scan every row and return null when nothing matches; the max-level query throws instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// Ability holds values only after PostProcess has run on the row's raw data; until then it is
    /// null.
    /// </summary>
    public class tb_PartnerStatusEx : tb_PartnerStatus
    {
        /// <summary>
        /// Indexed by ability slot from 1 to 32; PostProcess never writes slot 0, which keeps the
        /// default 0.
        /// </summary>
        public float[] Ability;

        public override void PostProcess(string[] rawData)
        {
            Ability = new float[33];
            for (int i = 1;
                i < Ability.Length;
                ++i)
            {
                // Slot i comes from rawData[4 + i], so slot 1 reads rawData[5] and slot 32 reads
                // rawData[36].
                Ability[i] = float.Parse(rawData[4 + i]);
                // Abilities that CheckIntegerValueForAbility does not mark as integers are scaled
                // down by BF_Define.ABILITY_DIVISION_VALUE, and integer ones keep their parsed
                // value.
                if (false == CheckIntegerValueForAbility(i))
                    Ability[i] /= BaseFrame.BF_Define.ABILITY_DIVISION_VALUE;
            }
        }

        /// <summary> 기본 능력치(하단에서 설정해라!) </summary>
        public static BaseFrame.BF_Enum.eAbilityType[] DefaultStatus = new BaseFrame.BF_Enum.eAbilityType[]
        {
            BaseFrame.BF_Enum.eAbilityType.Atk,             // 공격력
            BaseFrame.BF_Enum.eAbilityType.Str,             // 체력
            BaseFrame.BF_Enum.eAbilityType.CriRate,         // 크리티컬확률
            BaseFrame.BF_Enum.eAbilityType.AddDamage,       // 추가피해-ux:일반 추가 데미지
            BaseFrame.BF_Enum.eAbilityType.RareRate,        // 유물확률
            BaseFrame.BF_Enum.eAbilityType.BigFishRate,     // 빅피쉬보급률
            BaseFrame.BF_Enum.eAbilityType.LineLength,      // 줄길이
            BaseFrame.BF_Enum.eAbilityType.Elasticity,      // 탄성
            BaseFrame.BF_Enum.eAbilityType.AccuracyRate,    // 낚시성공률-ux:낚시 성공률(함수에서 base값 셋팅해줘야함)
            BaseFrame.BF_Enum.eAbilityType.DragLength,      // 드래그 길이
        };

        /// <summary> 추가 능력치 (하단에서 설정해라!) </summary>
        public static BaseFrame.BF_Enum.eAbilityType[] AllStatus = new BaseFrame.BF_Enum.eAbilityType[]
        {
            BaseFrame.BF_Enum.eAbilityType.Atk,             // 공격력
            BaseFrame.BF_Enum.eAbilityType.Str,             // 체력
            BaseFrame.BF_Enum.eAbilityType.CriRate,         // 크리티컬확률
            BaseFrame.BF_Enum.eAbilityType.CriDamage,       // 크리티컬데미지
            BaseFrame.BF_Enum.eAbilityType.AddDamage,       // 추가피해-ux:일반 추가 데미지
            BaseFrame.BF_Enum.eAbilityType.FeverDamage,     // 추가피해-ux:피버 추가 데미지
            BaseFrame.BF_Enum.eAbilityType.FeverCriRate,    // 피버추가 크리티컬확률
            BaseFrame.BF_Enum.eAbilityType.FeverCriDamage,  // 피버추가 크리티컬 데미지
            BaseFrame.BF_Enum.eAbilityType.RareRate,        // 유물확률
            BaseFrame.BF_Enum.eAbilityType.BigFishRate,     // 빅피쉬보급률
            BaseFrame.BF_Enum.eAbilityType.LineLength,      // 줄길이
            BaseFrame.BF_Enum.eAbilityType.Elasticity,      // 탄성
            BaseFrame.BF_Enum.eAbilityType.AddExpRate,      // 경험치추가
            BaseFrame.BF_Enum.eAbilityType.AddCoinRate,     // 코인추가
            BaseFrame.BF_Enum.eAbilityType.GrowthTimeDec,   // 성장시간단축
            BaseFrame.BF_Enum.eAbilityType.AccuracyRate,    // 낚시성공률-ux:낚시 성공률(함수에서 base값 셋팅해줘야함)
            BaseFrame.BF_Enum.eAbilityType.BleedingRateDecResit,    // 감염확률감소저항
            BaseFrame.BF_Enum.eAbilityType.StunRateDecResit,    // 기절확률감소저항
            BaseFrame.BF_Enum.eAbilityType.SlowRateDecResit,    // 속박확률감소저항
            BaseFrame.BF_Enum.eAbilityType.WeakRateDecResit,    // 약화확률감소저항
            BaseFrame.BF_Enum.eAbilityType.BleedingTimeDecResit,    // 감염지속시간감소저항
            BaseFrame.BF_Enum.eAbilityType.StunTimeDecResit,    // 기절지속시간감소저항
            BaseFrame.BF_Enum.eAbilityType.SlowTimeDecResit,    // 속박지속시간감소저항
            BaseFrame.BF_Enum.eAbilityType.WeakTimeDecResit,    // 약화지속시간감소저항
            BaseFrame.BF_Enum.eAbilityType.FeverGaugeDecResit,  // 피버게이지감소저항
            BaseFrame.BF_Enum.eAbilityType.ResurrectionRateDec,  // 부활감소
            BaseFrame.BF_Enum.eAbilityType.HpRecoveryDec,   // HP회복감소
            BaseFrame.BF_Enum.eAbilityType.NormalFeverInc,  // 노멀(일반)피버 강화
            BaseFrame.BF_Enum.eAbilityType.HighFeverInc,    // 하이(고급)피버 강화
            BaseFrame.BF_Enum.eAbilityType.DamageInc,       // 공격 피해 강화
            BaseFrame.BF_Enum.eAbilityType.DragLength,      // 드래그 길이
            BaseFrame.BF_Enum.eAbilityType.FinalPinDamageInc,
        };
    }
    /// <summary>
    /// A dictionary of processed status rows keyed by int; its search methods walk Values linearly.
    /// </summary>
    public class tb_PartnerStatusManager : Dictionary<int, tb_PartnerStatusEx>
    {
        // partnerId와 Level로 찾는다
        public tb_PartnerStatusEx GetItem(int partnerIndex, int level)
        {
            // The two chained filters act as one AND, and every row is scanned on each call.
            var linq = this.Values.Where(x => x.PartnerIdx == partnerIndex
                    ).Where(x => x.PartnerLevel == level)
                    .ToArray();
            // When several rows share the same partner and level, the first in enumeration order
            // is returned.
            return linq.Length == 0 ? null : linq[0];
        }

        // partnerIndex의 최대 레벨을 구한다
        public int GetMaxLevel(int partnerIndex)
        {
            // Max on an empty sequence throws InvalidOperationException, so for a partner with no
            // rows this throws instead of returning a level.
            return this.Values.Where(x => x.PartnerIdx == partnerIndex
                    ).Max(x=>x.PartnerLevel);
        }

        public tb_PartnerStatusEx GetItemByIndex(int index)
        {
            // Returns null when the key is missing.
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}

using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using UniRx;
using UnityEngine;

namespace DorteTor
{
    /// <summary>
    /// 파트너 낚시 스테이지 상세 정보
    /// </summary>
    public class PartnerFishingStageDesc
    {
        /// <summary>
        /// Table row for the stage; the other fields add partner-fishing values on top of it.
        /// </summary>
        public tb_Stage Stage;
        /// <summary>
        /// 기본 소모 낚시바늘 갯수
        /// </summary>
        public int CostHook;
        /// <summary>
        /// 낚시바늘 갯수 X배수
        /// </summary>
        public int HookMaxMultiple;
        /// <summary>
        /// 잠금 해제 여부 
        /// </summary>
        public BoolReactiveProperty Notice = new BoolReactiveProperty(false);
    }

    /// <summary>
    /// 파트너 낚시 
    /// </summary>
    public class PartnerFishingFightingDesc
    {
        /// <summary>
        /// 스테이지 고유 번호
        /// </summary>
        public int StageIndex;
        /// <summary>
        /// 현재 낚시 정보
        /// </summary>
        public PartnerBitingInfo BitingInfo;
        /// <summary>
        /// 낚시 타입
        /// </summary>
        public PartnerFishingFightingState State;
    }
}

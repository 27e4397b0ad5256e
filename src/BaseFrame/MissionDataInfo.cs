using UnityEngine;



namespace BaseFrame
{
    public class MissionDataInfo
    {
        public int missionType;
        public int missionIndex;
        public int nowCount;

        public eMissionStatus missionStatus;

        public eMissionListSortType missionListSortType;


        /// <summary>
        /// Action_Index에 따른 Name format
        /// </summary>
        public int attr1_value;
        public int attr2_value;




        // Mission Table 정보
        public int actionIndex;                     // ex) FishDb FishIdx 값 비교할 때 사용

        public int middle_story_target_count; 	    // 조건 1)중간 스토리 진행을 위한 현재 count
        public int target_count; 	                // 조건 2)미션 클리어 조건 count

		public int stageIndex;

        public int start_cond_type;
        public int start_cond_index;
        public int start_cond_count;

		public int daily_all_reward_type;

        /// <summary>
        /// Zero for non-achievement missions; GetMissionDataInfolistForAchieve filters on it.
        /// </summary>
        public int repeat_info;                     // ex) Achieve 일때 반복여부

        public int[] rewardIndex;
        public int[] rewardCount;

        public int missionStageInfoImageId;
        
        public MissionDataInfo()
        {
			rewardIndex						= new int[3];
			rewardCount						= new int[3];
        }
    }
}

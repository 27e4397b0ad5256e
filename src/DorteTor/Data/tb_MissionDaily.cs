/*
 * Serializable daily-mission row with level bounds, group fields and three reward arrays, stored
 * in a static int-keyed dictionary shared by the whole process.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_MissionDaily: BaseTable
    {
        public int Index;					//인덱스
		public int MinLevel;
		public int MaxLevel;
		public int LevelType;					//레벨제한방식
		public int ListCount;					//목록에 등장하는 횟수
		public int GroupRate;					//그룹 당첨 확률
		public string MissionInfo;					//이름
		public int GroupIndex;					//그룹 인덱스
		public int CompleteType;					//완료방식
		public int TargetCount;					//목표치
		public int[] RewardType;
		public int[] RewardIndex;
		public int[] RewardCount;

		public static Dictionary<int, tb_MissionDaily>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_MissionDailyManager Manager = new tb_MissionDailyManager();
    }
	

	// 매니저   
	public class tb_MissionDailyManager : Dictionary<int, tb_MissionDaily>
	{
		public tb_MissionDaily GetItemByIndex(int index)
		{
			// The ContainsKey guard means a missing index yields null instead of
			// KeyNotFoundException; a present key costs two hash lookups.
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

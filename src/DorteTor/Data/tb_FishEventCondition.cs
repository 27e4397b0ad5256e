/*
 * Serializable event-condition row with a shared static dictionary whose entries are
 * tb_FishEventConditionEx, not this class, so anything added to Manager must be that type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_FishEventCondition: BaseTable
    {
        public int Index;					//인덱스
		public int CondType;					//이벤트 조건 유형
		public float MinValue;					//최소값 
		public float MaxValue;					//최대값
		public float MinTime;					//최소 시간
		public float MaxTime;					//최대 시간
		public int FishEventIndex;					//이벤트 인덱스
		public float FishEventRate;					//이벤트 발생 확률

		public static Dictionary<int, tb_FishEventConditionEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_FishEventConditionManager Manager = new tb_FishEventConditionManager();
    }
	

	// 매니저   
	public class tb_FishEventConditionManager : Dictionary<int, tb_FishEventConditionEx>
	{
		public tb_FishEventConditionEx GetItemByIndex(int index)
		{
			// ContainsKey then the indexer: an absent index gives null instead of
			// KeyNotFoundException, so callers must null-check.
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

/*
 * Serializable achievement-mission row with three reward arrays, kept in a static int-keyed
 * dictionary; Objects enumerates it and GetItemByIndex returns null for unknown keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_MissionAchieve: BaseTable
    {
        public int Index;					//인덱스
		public string MissionInfo;					//이름
		public int GroupIndex;					//미션그룹 인덱스
		public int RepeatInfo;					//반복여부
		public int SequenceValue;					//순서 정렬
		public int CondEnd;					//조건 완료여부
		public int TargetCount;					//목표치
		/// <summary>
		/// The three reward arrays are separate fields; they are null on a row built with new until
		/// assigned.
		/// </summary>
		public int[] RewardType;
		public int[] RewardIndex;
		public int[] RewardCount;

		public static Dictionary<int, tb_MissionAchieve>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_MissionAchieveManager Manager = new tb_MissionAchieveManager();
    }
	

	// 매니저   
	public class tb_MissionAchieveManager : Dictionary<int, tb_MissionAchieve>
	{
		public tb_MissionAchieve GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

/*
 * Serializable length-reward row with a static int-keyed dictionary of rows; Objects enumerates it
 * and GetItemByIndex looks rows up by key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_FishLengthReward: BaseTable
    {
        public int Index;					//인덱스
		public int Min;					//최소
		public int Max;					//최대
		public int IncreaseCoin;					//증가 골드
		public int IncreaseExp;					//증가 경험치

		public static Dictionary<int, tb_FishLengthReward>.ValueCollection Objects
		{
			// Live value view, not a copy: enumerating it while Manager is modified throws
			// InvalidOperationException.
			get { return Manager.Values; }
		}
		public static tb_FishLengthRewardManager Manager = new tb_FishLengthRewardManager();
    }
	

	// 매니저   
	public class tb_FishLengthRewardManager : Dictionary<int, tb_FishLengthReward>
	{
		public tb_FishLengthReward GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

/*
 * Serializable row type holding a condition range and an AddRate array, with a static int-keyed
 * dictionary shared by all callers in the process.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_FishEventGroupCondition: BaseTable
    {
        public int Index;					//인덱스
		public int CondType;					//이벤트 조건 유형
		public float MinValue;					//최소값 
		public float MaxValue;					//최대값
		/// <summary>
		/// Null on a row built with new until assigned, since C# array fields default to null.
		/// </summary>
		public int[] AddRate;					//추가 될 발생 확률의 값

		public static Dictionary<int, tb_FishEventGroupCondition>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_FishEventGroupConditionManager Manager = new tb_FishEventGroupConditionManager();
    }
	

	// 매니저   
	public class tb_FishEventGroupConditionManager : Dictionary<int, tb_FishEventGroupCondition>
	{
		public tb_FishEventGroupCondition GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// One fish event with up to five ability slots.
    /// </summary>
    [System.Serializable]
    public class tb_FishEventList: BaseTable
    {
        public int Index;					//인덱스
		public string Name;					//이름
		public int EventType;					//이벤트 종류
		public int EventLevel;					//이벤트 레벨
		/// <summary>
		/// MaxAbilityCount tells how many of the numbered type and value pairs below are in use.
		/// Slots past that count are not meant to be read.
		/// </summary>
		public int MaxAbilityCount;					//옵션 총 갯수
		public int AbilityType1;					//옵션 종류 1
		public float AbilityValue1;					//옵션 값 1
		public int AbilityType2;					//옵션 종류 2
		public float AbilityValue2;					//옵션 값 2
		public int AbilityType3;					//옵션 종류 3
		public float AbilityValue3;					//옵션 값 3
		public int AbilityType4;					//옵션 종류 4
		public float AbilityValue4;					//옵션 값 4
		public int AbilityType5;					//옵션 종류 5
		public float AbilityValue5;					//옵션 값 5

		/// <summary>
		/// This is a live view over Manager's values. The values are tb_FishEventListEx instances.
		/// </summary>
		public static Dictionary<int, tb_FishEventListEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_FishEventListManager Manager = new tb_FishEventListManager();
    }
	

	// 매니저   
	public class tb_FishEventListManager : Dictionary<int, tb_FishEventListEx>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_FishEventListEx GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

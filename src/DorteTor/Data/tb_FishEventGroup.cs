using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// A group of fish events. Every array is parallel by position, with one entry per event.
    /// </summary>
    [System.Serializable]
    public class tb_FishEventGroup: BaseTable
    {
        public int Index;					//인덱스
		/// <summary>
		/// FishEventIndex, FishEventRate, MinTime and MaxTime must all have the same length,
		/// because entry i of each describes the same event.
		/// </summary>
		public int[] FishEventIndex;					//이벤트 인덱스
		public int[] FishEventRate;					//이벤트 발생 확률
		public float[] MinTime;					//이벤트 최소 진행 시간
		public float[] MaxTime;					//이벤트 최대 진행 시간

		public static Dictionary<int, tb_FishEventGroup>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_FishEventGroupManager Manager = new tb_FishEventGroupManager();
    }
	

	// 매니저   
	public class tb_FishEventGroupManager : Dictionary<int, tb_FishEventGroup>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_FishEventGroup GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}

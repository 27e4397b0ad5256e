/*
 * Serializable mission-item row naming a mission group index, held in a static int-keyed
 * dictionary whose Values back Objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_MissionItem: BaseTable
    {
        public int Index;					//인덱스
		public string Name;					//이름
		public int MissionGroupIndex;					//미션그룹 인덱스

		public static Dictionary<int, tb_MissionItem>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_MissionItemManager Manager = new tb_MissionItemManager();
    }
	

	// 매니저   
	public class tb_MissionItemManager : Dictionary<int, tb_MissionItem>
	{
		/// <summary>
		/// An unknown index returns null rather than throwing KeyNotFoundException, so callers
		/// check for null.
		/// </summary>
		public tb_MissionItem GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
